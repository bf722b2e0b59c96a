// Stands in for NGUI's SpringPanel: eases its panel to target, moving the clip range the other way.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
        if ((after - target).sqrMagnitude < 0.0001f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;

        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            Vector4 cr = p.clipRange;
            cr.x -= after.x - before.x;
            cr.y -= after.y - before.y;
            p.clipRange = cr;
        }
    }
}
