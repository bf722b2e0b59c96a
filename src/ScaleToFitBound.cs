using UnityEngine;

// Marks a slot icon to be fitted to its bound; the equip screen only turns it on.
public class ScaleToFitBound : MonoBehaviour
{
}
