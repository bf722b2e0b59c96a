// Stands in for NGUI's UIPanel: keeps the widgets it draws, with their alpha and clip range.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
    public List<UIWidget> widgets = new List<UIWidget>();

    float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public void AddWidget(UIWidget w)
    {
        if (w != null && !widgets.Contains(w)) widgets.Add(w);
    }

    public void RemoveWidget(UIWidget w)
    {
        widgets.Remove(w);
    }

    // Rebuilds at once: drops destroyed widgets.
    public void Refresh()
    {
        widgets.RemoveAll(w => w == null);
    }

    // This stand-in has no anchors; it brings the widgets up to date.
    public void UpdateAnchors()
    {
        Refresh();
    }
}
