// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes load what EngineHost has registered for them.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }
        public int buildIndex { get { return EngineHost.BuildScenes.IndexOf(sceneName); } }
        public bool isLoaded { get { return sceneName == EngineHost.ActiveScene; } }
        public bool IsValid() { return !string.IsNullOrEmpty(sceneName); }
        public static bool operator ==(Scene a, Scene b) { return a.sceneName == b.sceneName; }
        public static bool operator !=(Scene a, Scene b) { return a.sceneName != b.sceneName; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return (sceneName ?? "").GetHashCode(); }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return EngineHost.BuildScenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(EngineHost.ActiveScene); }
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineHost.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestScene(EngineHost.BuildScenes[sceneBuildIndex]); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineHost.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineHost.RequestScene(EngineHost.BuildScenes[sceneBuildIndex]); }

        internal static void RaiseLoaded(Scene previous, Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(previous, scene);
        }
    }
}
