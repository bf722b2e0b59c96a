// Stand-in for Unity's engine: the built-in components and assets the game uses. They hold their state only:
// nothing is rendered, simulated or played aloud.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float[] layerCullDistances = new float[32];
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.Objects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        public bool orthographic;
        public float orthographicSize = 5;
        float HalfHeight(float z) { return orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z), w = h * Screen.width / Screen.height;
            return new Vector3(0.5f + l.x / (2 * w), 0.5f + l.y / (2 * h), l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z), w = h * Screen.width / Screen.height;
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z);
        }
    }

    public class Flare : Object { }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Flare flare;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Behaviour
    {
        Material[] mats = new Material[0];
        public bool castShadows = true, receiveShadows = true;
        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
        public Material material
        {
            get { if (sharedMaterial != null && !sharedMaterial.name.EndsWith("(Instance)")) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; return sharedMaterial; }
        }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { set { sharedMesh = value; } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        /// <summary>
        /// isPlaying stays true after Play until Stop, however long the clip, since nothing plays
        /// here; in Unity it turns false when a clip that does not loop reaches its end.
        /// </summary>
        public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy; } }
        public void Play() { playing = clip != null; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
        /// <summary>
        /// Writes a Debug.Log line with the clip's name and ignores volumeScale, unlike Unity,
        /// which plays the clip and logs nothing.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) Debug.Log("PlayOneShot " + c.name); }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10, startSpeed = 5;
        public Color startColor = Color.white;
    }

    /// <summary>
    /// Keys here have no tangents, so curves are not the Hermite curves Unity builds from each
    /// key's in and out tangents.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time, value;
    }

    // Evaluated piecewise linearly between its keys.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}
