// Helpers the scene builders share: an object at a '/' path, and a component on it.
using UnityEngine;

public static class SceneKit
{
    // Finds or creates the object at the path under parent (null: a scene root); missing parts are created.
    public static GameObject Path(Transform parent, string path)
    {
        Transform t = parent;
        foreach (string part in path.Split('/'))
        {
            Transform next = t == null ? Root(part) : t.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.gameObject;
    }
    public static GameObject Path(GameObject parent, string path) { return Path(parent == null ? null : parent.transform, path); }

    static Transform Root(string name)
    {
        GameObject found = GameObject.Find("/" + name);
        return found == null ? null : found.transform;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }
    public static T At<T>(GameObject parent, string path) where T : Component { return Add<T>(Path(parent, path)); }
    public static T At<T>(string path) where T : Component { return Add<T>(Path((Transform)null, path)); }
}
