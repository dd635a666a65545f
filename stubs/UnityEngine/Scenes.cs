// Stand-in for the Unity engine's SceneManager and Scene (stubs/UnityEngine.SceneManagement).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(int handle, string name, int buildIndex) { this.handle = handle; this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>
        /// Only single-mode loading is offered. Unity's LoadScene also takes a LoadSceneMode for
        /// additive loads, and sceneLoaded then reports that mode.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(Engine.SceneName(sceneBuildIndex));
        public static Scene GetActiveScene() => Engine.active;
        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;
    }
}
