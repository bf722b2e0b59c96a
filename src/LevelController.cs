/*
 * Keeps one controller that loads scenes. The first GetInstance call creates it and it survives
 * scene loads. It pushes each scene it leaves onto a stack so that backLastLevel can return to it.
 */
using System.Collections.Generic;
using UnityEngine;

// Lives across levels; loads levels and remembers the ones it left.
public class LevelController : MonoBehaviour
{
    private static LevelController instance;

    public object transmitObject;
    private List<string> lastLevels = new List<string>();

    public static LevelController GetInstance()
    {
        if (instance == null)
        {
            var go = new GameObject("LevelController");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<LevelController>();
        }
        return instance;
    }

    public void loadLevel(string name)
    {
        lastLevels.Add(Application.loadedLevelName);
        Application.LoadLevel(name);
    }

    public void loadLevelAsync(string name)
    {
        lastLevels.Add(Application.loadedLevelName);
        Application.LoadLevelAsync(name);
    }

    public void backLastLevel()
    {
        if (lastLevels.Count == 0)
        {
            return;
        }
        // Pops the scene left most recently. Loading it directly does not push the current scene,
        // so repeated calls walk further back.
        var name = lastLevels[lastLevels.Count - 1];
        lastLevels.RemoveAt(lastLevels.Count - 1);
        Application.LoadLevel(name);
    }
}
