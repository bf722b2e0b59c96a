/*
 * Tutorial step 18: Start shows word "m19" and makes this object the controller's eventObject. The
 * first mask release starts a 2-second wait, after which state 18 ends, state 19 is loaded after
 * 0.2 seconds, the first child fades out, the UI is restored and this object is destroyed 0.4
 * seconds later.
 */
using UnityEngine;

public class Tutorials_18_Controller : TutorialsBase
{
    System.Collections.IEnumerator finishDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        playerTutorialsController.OnStateOver(18);
        playerTutorialsController.loadTutorialsState(19, 0.2f);

        TweenAlpha alpha = transform.GetChild(0).gameObject.AddComponent<TweenAlpha>();
        alpha.duration = 0.35f;
        alpha.from = 1.0f;
        alpha.to = 0.0f;

        controller.ShowMaskDisappear();

        enabled = false;
        GameObject.Destroy(gameObject, 0.40f);
    }

    public void OnMaskRelease()
    {
        // Disabling here makes later releases during the 2-second wait start no further coroutine.
        if (enabled)
        {
            StartCoroutine(finishDelay(2.0f));
            enabled = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        controller.ShowMMAndWord(GameSetting.GetInstance().wordManager.GetWord("m19"));
        controller.eventObject = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
