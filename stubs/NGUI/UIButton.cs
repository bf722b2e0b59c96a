// Stands in for NGUI's UIButton: colors its target widget by state; disabled, its collider is off.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color disabledColor = Color.grey;

    Color mDefaultColor;
    bool mInit;

    // The color of the target widget while enabled, taken from the widget at first use.
    public Color defaultColor
    {
        set { Init(); mDefaultColor = value; UpdateColor(true); }
    }

    public bool isEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return enabled && (c == null || c.enabled);
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
        }
    }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = w != null ? w.color : Color.white;
    }

    // Shows the state's color; it is applied at once, instant or not.
    public void UpdateColor(bool instant)
    {
        Init();
        UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (w != null) w.color = isEnabled ? mDefaultColor : disabledColor;
    }
}
