// Stands in for NGUI's UIToggle: a checkbox, or with a group a radio button; a change fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    // The toggle whose onChange is running.
    public static UIToggle current;

    static List<UIToggle> list = new List<UIToggle>();

    public int group = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set { Set(value); }
    }

    void OnEnable()
    {
        list.RemoveAll(t => t == null);
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void OnClick()
    {
        if (enabled) value = group != 0 || !mIsActive;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;

        // Switching one on in a group switches the others of that group off.
        if (state && group != 0)
        {
            foreach (UIToggle t in list.ToArray())
            {
                if (t != null && t != this && t.group == group) t.Set(false);
            }
        }

        mIsActive = state;
        UIToggle prev = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = prev;
    }
}
