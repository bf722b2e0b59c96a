// Stands in for NGUI's UIScrollView: the panel dragged to scroll; ResetPosition scrolls it back to its start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPos;
    Vector4 mStartClip;
    bool mStarted;

    void Start()
    {
        mStarted = true;
        mStartPos = transform.localPosition;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) mStartClip = p.clipRange;
    }

    public void ResetPosition()
    {
        if (!mStarted) return;
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPos;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipRange = mStartClip;
    }
}
