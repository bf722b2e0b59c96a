// Stands in for NGUI's UISlider: a value from 0 to 1 shown by the thumb's place; a change fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    // The slider whose onChange is running.
    public static UISlider current;

    public Transform thumb;
    public Vector2 fullSize = new Vector2(100f, 20f);
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            ForceUpdate();
            UISlider prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    // The older name of value.
    public float sliderValue
    {
        set { this.value = value; }
    }

    // Moves the thumb along fullSize.x to the value.
    public void ForceUpdate()
    {
        if (thumb == null) return;
        Vector3 p = thumb.localPosition;
        p.x = mValue * fullSize.x;
        thumb.localPosition = p;
    }
}
