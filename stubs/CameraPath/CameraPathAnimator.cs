// Stands in for the Camera Path plug-in's CameraPathAnimator (held in fields only).
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
}
