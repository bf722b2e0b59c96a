using UnityEngine;

/// <summary>
/// Messages the target when the button click even occurs.
/// </summary>

[AddComponentMenu("NGUI/Interaction/BRAVANIA UIButtonSoundGobal")]
public class UIButtonSoundGobal : MonoBehaviour
{
    public string messageName;
    /// <summary>
    /// Sends messageName to the shared UIBackgroundAudio object, or to SnipUIManager if that is
    /// missing. Nothing is sent when sound is off or neither object exists. SendMessage without
    /// options requires a receiver.
    /// </summary>
    void OnClick()
    {
        if (GameSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            GameObject g = GameObject.Find("UIBackgroundAudio");
		
            if (g != null)
            {
                g.SendMessage(messageName);
            }
            else
            {
                g = GameObject.Find("SnipUIManager");
                if (g != null)
                {
                    g.SendMessage(messageName);
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
