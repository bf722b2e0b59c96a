// Stands in for NGUI's TweenVolume: fades the volume of the AudioSource on its object.
using UnityEngine;

public class TweenVolume : UITweener
{
    public float from = 0f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        AudioSource s = GetComponent<AudioSource>();
        if (s != null) s.volume = Mathf.Lerp(from, to, factor);
    }
}
