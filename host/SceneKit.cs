// Helpers the scene builders share: an object at a '/' path, and a component on it; the main camera; an animated UI part; the inspector's
// references of a component.
using System;
using System.Reflection;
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

    // A root of the scene being built: one an earlier scene kept (DontDestroyOnLoad) is not, the scene brings its own.
    static Transform Root(string name)
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null && t.name == name && t.gameObject.scene.name != "DontDestroyOnLoad") return t;
        return null;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }
    public static T At<T>(GameObject parent, string path) where T : Component { return Add<T>(Path(parent, path)); }
    public static T At<T>(string path) where T : Component { return Add<T>(Path((Transform)null, path)); }

    // The scene's camera as Camera.main finds it: the root "Main Camera", tagged MainCamera, with its Camera.
    public static GameObject MainCamera()
    {
        GameObject camera = Path((Transform)null, "Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        return camera;
    }

    // An animated UI part: HFAnimUIObjectScript popping in and out with its animator, and the Base/Content its Start reads.
    public static HFAnimUIObjectScript Anim(GameObject go)
    {
        Path(go, "Base/Content");
        HFAnimUIObjectScript anim = Add<HFAnimUIObjectScript>(go);
        anim.currentAnimator = Add<Animator>(go);
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(HFAnimUIObjectScript).GetField("currentAppearType", Fields).SetValue(anim, HFAnimUIObjectScript.AppearType.Panel_Pop);
        typeof(HFAnimUIObjectScript).GetField("currentDisappearType", Fields).SetValue(anim, HFAnimUIObjectScript.DisappearType.Panel_Pop);
        return anim;
    }

    // What the inspector holds for the serialized object fields of a component still unassigned: a child of `under` named
    // after the field, with a component of the field's type (GameObject and Transform fields get the child itself). The
    // game's own components made so are filled in turn; singletons (classes with a static S) and the fields named in `skip`
    // (which the script finds itself) are left to the scene.
    public static void Fill(Component owner, GameObject under, params string[] skip)
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type type = owner.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            foreach (FieldInfo f in type.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                Type t = f.FieldType;
                bool serialized = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField));
                if (!serialized || !(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) || f.GetValue(owner) as UnityEngine.Object != null
                    || t.GetField("S", BindingFlags.Static | BindingFlags.Public) != null || Array.IndexOf(skip, f.Name) > -1) continue;
                GameObject go = Path(under, f.Name);
                if (t == typeof(GameObject)) { f.SetValue(owner, go); continue; }
                if (typeof(Transform).IsAssignableFrom(t)) { f.SetValue(owner, go.transform); continue; }
                Component c = go.GetComponent(t);
                bool made = c == null;
                if (made) c = t == typeof(HFAnimUIObjectScript) ? Anim(go) : go.AddComponent(t);
                f.SetValue(owner, c);
                if (made && c is MonoBehaviour && t.Assembly == typeof(HFAnimUIObjectScript).Assembly) Fill(c, go);
            }
    }
}
