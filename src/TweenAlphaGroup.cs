/*
 * NGUI tweener that fades either the UIPanel on this object or, when there is none, every UIWidget
 * under it. Awake picks the target once; the alpha property reads from and writes to it; Begin
 * starts from the current alpha and OnUpdate interpolates toward to.
 */
using UnityEngine;

/// <summary>
/// Tween the object's alpha.
/// </summary>

[AddComponentMenu("NGUI/Tween/AlphaGroup")]
public class TweenAlphaGroup : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIPanel mPanel;

    UIWidget[] mWidgets;

    Transform mTrans;

    /// <summary>
    /// Current alpha value.
    /// </summary>

    public float alpha
    {
        get
        {
            // With widgets, the first widget's alpha stands for the whole group; with no panel and
            // no widgets 0 is returned, so Begin would then start from 0.
            if (mWidgets != null && mWidgets.Length > 0)
            {
                return mWidgets[0].alpha;
            }
            else if (mPanel != null)
            {
                return mPanel.alpha;
            }
            else
            {
                return 0;
            }
        }
        set
        {
            // Every widget gets the same value; with neither panel nor widgets the set does
            // nothing.
            if (mWidgets != null && mWidgets.Length > 0)
            {
                foreach (UIWidget widget in mWidgets)
                {
                    widget.alpha = value;
                }
            }
            else if (mPanel != null)
            {
                mPanel.alpha = value;
            }
        }
    }

    void Awake()
    {
        mPanel = GetComponent<UIPanel>();
        if (mPanel == null)
        {
            // Widgets are collected only here, so ones added under the object later are not faded.
            mWidgets = this.GetComponentsInChildren<UIWidget>();
        }
    }

    /// <summary>
    /// Tween the value.
    /// </summary>

    static public TweenAlphaGroup Begin(GameObject go, float duration, float alpha)
    {
        TweenAlphaGroup comp = Begin<TweenAlphaGroup>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;

        // A zero or negative duration jumps straight to the end value and disables the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // For from 1 and to 0, a factor of 0.25 gives alpha 0.75.
        alpha = Mathf.Lerp(from, to, factor);
    }
}
