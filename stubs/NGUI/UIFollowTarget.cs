// Stands in for NGUI's UIFollowTarget: keeps this UI object over its target as the game camera sees it.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;

    void Update()
    {
        Camera gc = gameCamera != null ? gameCamera : Camera.main;
        if (target == null || gc == null || uiCamera == null) return;

        Vector3 pos = gc.WorldToViewportPoint(target.position);
        transform.position = uiCamera.ViewportToWorldPoint(pos);
        pos = transform.localPosition;
        pos.z = 0f;
        transform.localPosition = pos;
    }
}
