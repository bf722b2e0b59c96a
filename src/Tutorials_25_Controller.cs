/*
 * Tutorial step 25, run on the pause screen's sensitivity slider. Start finds the "PauseUI_C"
 * object, adds UIButtonMessage components to the slider and its thumb that call OnRegionClick when
 * released, and shows "m26". OnRegionClick finishes the step only while enabled and once
 * sensitivity is above 0.4: it removes both added components, ends state 25, loads 26 after 0.35
 * seconds, fades the first child, restores the UI, sets sensitivity to 0.5 and destroys this
 * object after 0.4 seconds.
 */
using BravaniaLib;
using UnityEngine;

public class Tutorials_25_Controller : TutorialsBase
{
    public SnipUIPauseManager pauseManager;
    private UIButtonMessage message;
    private UIButtonMessage messageThumb;

    public void OnRegionClick()
    {
        Debug.Log("OnRegionClick");

        // A release at sensitivity 0.3 leaves the step waiting; one at 0.45 completes it. The
        // enabled check keeps a second release from repeating the work.
        if (enabled && GameSetting.GetInstance().playerConfiguration.sensitivity > 0.4f)
        {
            GameObject.Destroy(message);
            GameObject.Destroy(messageThumb);
            playerTutorialsController.OnStateOver(25);
            playerTutorialsController.loadTutorialsState(26, 0.35f);

            TweenAlpha alpha = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
            alpha.duration = 0.35f;
            alpha.from = 1.0f;
            alpha.to = 0.0f;

            controller.ShowMaskDisappear();

            enabled = false;
            // Whatever value the player dragged to, sensitivity is left at exactly 0.5.
            GameSetting.GetInstance().playerConfiguration.sensitivity = 0.5;
            GameObject.Destroy(gameObject, 0.40f);
        }
    }

    // Use this for initialization
    void Start()
    {
        controller.eventObject = gameObject;
        pauseManager =
            GameObject.Find("PauseUI_C").GetComponent<SnipUIPauseManager>();

        message = pauseManager.sensitivitySlider.gameObject.AddComponent<UIButtonMessage>();
        message.trigger = UIButtonMessage.Trigger.OnRelease;
        message.target = gameObject;
        message.functionName = "OnRegionClick";

        // Same setup on the thumb, so a release on either the slider body or the thumb reports
        // here.
        messageThumb = pauseManager.sensitivitySlider.thumb.gameObject.AddComponent<UIButtonMessage>();
        messageThumb.trigger = UIButtonMessage.Trigger.OnRelease;
        messageThumb.target = gameObject;
        messageThumb.functionName = "OnRegionClick";
        controller.ShowMMAndWord(GameSetting.GetInstance().wordManager.GetWord("m26"));
    }

    // Update is called once per frame
    void Update()
    {
    }
}
