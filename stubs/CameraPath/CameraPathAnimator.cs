using UnityEngine;

// Stands in for the Camera Path plug-in's CameraPathAnimator (held in fields only).
public class CameraPathAnimator : MonoBehaviour
{
}
