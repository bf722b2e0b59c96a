using UnityEngine;

// The message box of the menu.
public class MessageUI : MonoBehaviour
{
}
