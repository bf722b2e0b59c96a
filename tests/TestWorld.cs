using UnityEngine;

// Small builders shared by the tests: objects as a scene would hold them.
static class TestWorld
{
    public static GameObject Go(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }
}
