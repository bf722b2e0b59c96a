// Stands in for NGUI's UIWidget: a UI element with a color and alpha, drawn by the panel above it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;
    UIPanel mPanel;

    public Color color
    {
        get { return mColor; }
        set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; color = c; }
    }

    // Found in the parents on first use and registered with it.
    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
                if (mPanel != null) mPanel.AddWidget(this);
            }
            return mPanel;
        }
        set { mPanel = value; }
    }

    // Asks the panel to rebuild this widget; this stand-in draws nothing, so there is nothing to rebuild.
    public void MarkAsChanged()
    {
    }

    protected void OnDisable()
    {
        if (mPanel != null) mPanel.RemoveWidget(this);
        mPanel = null;
    }
}
