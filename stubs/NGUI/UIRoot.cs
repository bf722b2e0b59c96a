// Stands in for NGUI's UIRoot: marks the top object of a UI (found by NGUITools.GetRoot).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
