using UnityEngine;

// Keeps which tutorial states are done and creates a state's tutorial from its prefab.
public class PlayerTutorialsController : MonoBehaviour
{
    // Indexed by state; null where this scene has no tutorial for that state.
    public GameObject[] tutorialPrefabs;

    public void OnStateOver(int state)
    {
        PlayerPrefs.SetInt("TutorialsState_" + state, 1);
    }

    public void loadTutorialsState(int state, float delay)
    {
        StartCoroutine(createTutorial(state, delay));
    }

    System.Collections.IEnumerator createTutorial(int state, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        if (PlayerPrefs.GetInt("TutorialsState_" + state, 0) == 1
            || state >= tutorialPrefabs.Length || tutorialPrefabs[state] == null)
        {
            yield break;
        }

        GameObject prefab = tutorialPrefabs[state];
        GameObject t = Instantiate(prefab) as GameObject;
        t.transform.parent = transform;
        t.transform.localPosition = prefab.transform.localPosition;
        t.transform.localScale = prefab.transform.localScale;

        foreach (TutorialsBase tutorial in t.GetComponentsInChildren<TutorialsBase>(true))
        {
            tutorial.playerTutorialsController = this;
        }
    }
}
