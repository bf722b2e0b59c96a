/*
 * Sends functionName to target, passing this object, once a press has lasted more than 2 seconds.
 * OnPress records the press time and Update checks the elapsed time each frame.
 */
using UnityEngine;

public class UIButtonLongPressMessage : MonoBehaviour
{
    public string functionName;

    public GameObject target;
    /// <summary>
    /// -1 means no press in progress; Update only times values above 0.
    /// </summary>
    private float pressTime = -1;

    private void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (isPressed)
            {
                // Real time since startup is unaffected by Time.timeScale, so a paused game still
                // counts the hold.
                pressTime = Time.realtimeSinceStartup;
            }
            else
            {
                pressTime = -1;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        pressTime = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (pressTime > 0)
        {
            if (Time.realtimeSinceStartup - pressTime > 2)
            {
                // Cleared before sending, so one hold fires once; a press that started at 10.0
                // fires at the first frame after 12.0.
                pressTime = -1;
                if (target != null && functionName != null)
                {
                    target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
                }
                UIButtonMessage ub = GetComponent<UIButtonMessage>();
                if (ub != null)
                {
                }
            }
        }
    }
}
