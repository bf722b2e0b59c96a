using UnityEngine;

public class UIBackgroundAudioController : MonoBehaviour
{
    public GameObject backgroundAudio;

    // Use this for initialization
    void Start()
    {
        // The lookup is by name. The new instance is renamed so that later scenes find it and
        // create no second copy.
        if (GameObject.Find("UIBackgroundAudio") == null)
        {
            GameObject t = GameObject.Instantiate(backgroundAudio) as GameObject;
            t.name = "UIBackgroundAudio";
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
