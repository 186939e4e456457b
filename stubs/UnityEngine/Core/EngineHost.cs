// The engine stand-in's own entry (no Unity counterpart): the host and the tests build scenes and prefabs
// through it and run frames with Step/Run; it calls the MonoBehaviour messages, coroutines and Invokes as Unity's player loop does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Behaviour> pending = new List<Behaviour>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static int buildDepth, prefabDepth;
        static string pendingScene;
        static AsyncOperation pendingOp;

        // Seconds the clock advances each frame.
        public static float DeltaTime = 1f / 30f;
        public static string ActiveScene = "";
        // Scene names in build order, for LoadScene(int).
        public static readonly List<string> BuildScenes = new List<string>();

        // Registers what a scene holds: the builder creates its objects when the scene loads.
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; if (!BuildScenes.Contains(name)) BuildScenes.Add(name); }

        // Builds objects as a scene would hold them: Awake and OnEnable run once the builder returns.
        public static void Build(Action build) { using (Building()) build(); }

        // Builds a prefab (kept out of the scenes, never awake); Instantiate copies it into the scene.
        public static T Prefab<T>(Func<T> build) where T : Object
        {
            prefabDepth++;
            try { return build(); }
            finally { prefabDepth--; }
        }

        public static void Step()
        {
            DestroyDue();    // what was destroyed between frames goes before the next frame (and the scene it loads)
            if (pendingScene != null) LoadPending();
            Time.Advance(DeltaTime);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.started && b.awoken && b.isActiveAndEnabled && !Doomed(b)) { b.started = true; Messages.Call(b, "Start"); }
            Physics.FrameStep(Time.deltaTime);
            Call("FixedUpdate");    // one fixed step a frame
            Call("Update");
            foreach (MonoBehaviour b in behaviours.ToList()) if (Live(b)) b.RunInvokes();
            foreach (MonoBehaviour b in behaviours.ToList()) if (Live(b)) b.RunCoroutines(false);
            MediaHost.Tick(Time.deltaTime);
            Call("LateUpdate");
            foreach (MonoBehaviour b in behaviours.ToList()) if (Live(b)) b.RunCoroutines(true);
            DestroyDue();
        }
        static void DestroyDue()
        {
            foreach (var d in destroyQueue.ToList())
                if (Time.time >= d.at) { destroyQueue.Remove(d); DestroyNow(d.obj); }
        }
        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static void RunFor(float seconds) { float end = Time.time + seconds; while (Time.time < end - 1e-5f) Step(); }
        // Runs frames until the condition holds; false if it didn't within maxFrames. Each frame waits a
        // millisecond of real time, so that replies of the HTTP requests in flight can arrive.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); System.Threading.Thread.Sleep(1); }
            return condition();
        }

        // Destroys every object, forgets prefabs and pending work, and restarts the clock.
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); prefabs.Clear(); destroyQueue.Clear(); pending.Clear();
            pendingScene = null; ActiveScene = ""; buildDepth = prefabDepth = 0;
            Time.Reset();
        }

        // Destroyed before its Start (by its own Awake, say): Unity calls no Start on it.
        static bool Doomed(Component c) { return destroyQueue.Any(d => d.at <= Time.time && (d.obj == c || d.obj is GameObject g && c.transform.IsChildOf(g.transform))); }
        static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }
        static void Call(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled && Messages.Find(b.GetType(), message) != null) Messages.Call(b, message);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }
        internal static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }
        internal static bool IsPrefab(GameObject go) { return prefabs.Contains(go.transform.root.gameObject) || prefabs.Contains(go); }

        internal static void Register(GameObject go)
        {
            if (prefabDepth > 0) { prefabs.Add(go); return; }
            go.sceneName = ActiveScene;
            objects.Add(go);
        }

        internal static IDisposable Building() { buildDepth++; return new Scope(); }
        sealed class Scope : IDisposable
        {
            bool done;
            public void Dispose()
            {
                if (done) return;
                done = true;
                if (--buildDepth > 0) return;
                var list = pending.ToList();
                pending.Clear();
                foreach (Behaviour b in list) Activate(b);
            }
        }
        internal static bool IsDeferred(Behaviour b) { return buildDepth > 0 && pending.Contains(b); }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (IsPrefab(c.gameObject)) return;
            if (b is MonoBehaviour mb) behaviours.Add(mb);
            if (buildDepth > 0) { pending.Add(b); return; }
            Activate(b);
        }

        static void Activate(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour mb) Messages.Call(mb, "Awake"); }
            if (b.enabled && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                if (b is MonoBehaviour mb2) Messages.Call(mb2, "OnEnable");
            }
        }
        static void Deactivate(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            if (b is MonoBehaviour mb) Messages.Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (IsPrefab(b.gameObject)) return;
            if (b.enabled) Activate(b); else Deactivate(b);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (buildDepth > 0 || IsPrefab(go)) return;
            foreach (GameObject g in Subtree(go))
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (nowActive) Activate(b);
                    else { Deactivate(b); if (b is MonoBehaviour mb) mb.StopAllCoroutines(); }
                }
        }
        // The object and the descendants whose own active flags are set.
        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                if (c.gameObject.activeSelf) foreach (GameObject g in Subtree(c.gameObject)) yield return g;
        }

        internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
                foreach (Component c in go.components.ToList()) if (!(c is Transform)) DestroyComponent(c);
                go.transform.SetParentRaw(null);
                go.destroyed = true;
                go.transform.destroyed = true;
                objects.Remove(go);
                prefabs.Remove(go);
            }
            else if (obj is Component c) { if (c is Transform) DestroyNow(c.gameObject); else DestroyComponent(c); }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (c.gameObject.activeInHierarchy) Deactivate(b);
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); if (b.awoken) Messages.Call(mb, "OnDestroy"); behaviours.Remove(mb); }
            }
            c.destroyed = true;
            c.Detach();
        }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        static void LoadPending()
        {
            string name = pendingScene;
            AsyncOperation op = pendingOp;
            pendingScene = null;
            foreach (GameObject root in Roots()) if (!root.dontDestroy) DestroyNow(root);
            Scene previous = SceneManager.GetActiveScene();
            ActiveScene = name;
            Debug.Log("[EngineHost] scene " + name);
            if (sceneBuilders.TryGetValue(name, out Action build)) Build(build);
            else Debug.LogWarning("[EngineHost] scene " + name + " has no builder: it loads empty");
            Time.SceneLoaded();
            SceneManager.RaiseLoaded(previous, new Scene(name));
            op.Complete();
        }
    }
}
