// Stands in for NGUI's UITweener: plays a change over duration seconds, frame by frame, while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    float mFactor;
    float mDirection = 1f;

    // Adds the tweener to go, or reuses the one there, and plays it forward from the start.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        UITweener tw = comp;
        tw.duration = duration;
        tw.mFactor = 0f;
        tw.mDirection = 1f;
        tw.enabled = true;
        return comp;
    }

    protected void Update()
    {
        mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
        bool finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, finished);
        if (finished) enabled = false;
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    // Plays back from where it is to the start.
    public void PlayReverse()
    {
        Play(false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
