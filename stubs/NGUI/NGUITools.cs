// Stands in for NGUI's NGUITools: finding the UI root or a component up the hierarchy, and UI sounds.
using UnityEngine;

public static class NGUITools
{
    static AudioSource mSource;

    // The topmost object above go (go itself when it has no parent).
    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    // The first T on go or on one of its parents, or null.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static AudioSource PlaySound(AudioClip clip)
    {
        return PlaySound(clip, 1f);
    }

    // Plays clip once on a shared UI sound source, kept across level loads.
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        if (clip == null || volume <= 0.01f) return null;
        if (mSource == null)
        {
            GameObject go = new GameObject("NGUI Sound");
            Object.DontDestroyOnLoad(go);
            mSource = go.AddComponent<AudioSource>();
        }
        mSource.PlayOneShot(clip, volume);
        return mSource;
    }
}
