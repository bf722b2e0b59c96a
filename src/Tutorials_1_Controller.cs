/*
 * Tutorial step 1, with two messages: Start shows "m1" and sets step to 1; the first mask release
 * shows "m2" and moves step to 2, and the next one ends state 1, loads state 2 with no delay and
 * destroys this object.
 */
using UnityEngine;

public class Tutorials_1_Controller : TutorialsBase
{
    public int step;

    public void OnMaskRelease()
    {
        if (step == 1)
        {
            controller.ShowMMAndWord(
                GameSetting.GetInstance().wordManager.GetWord("m2"));
            ++step;
        }
        else if (step > 1)
        {
            playerTutorialsController.OnStateOver(1);
            playerTutorialsController.loadTutorialsState(2, 0f);
            GameObject.Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Set before anything else so the controller's mask releases reach this object.
        controller.eventObject = gameObject;
        controller.ShowMMAndWord(GameSetting.GetInstance().wordManager.GetWord("m1"));
        step = 1;
    }

    // Update is called once per frame
    void Update()
    {
      
    }
}
