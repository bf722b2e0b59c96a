// Stands in for the Camera Path plug-in's CameraPathBezierAnimator: pathTime is the seconds its path takes.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
    public float pathTime = 10f;
}
