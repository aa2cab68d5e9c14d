// Stand-in for UnityEngine.SceneManagement: scenes in build order, each made by a builder the host registers.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(int index) => buildIndex = index;

        public int buildIndex { get; }
        public string name => buildIndex >= 0 && buildIndex < Engine.Scenes.Count ? Engine.Scenes[buildIndex].name : null;
        /// <summary>
        /// The path is always Assets/Scenes/ plus the name and .unity, unlike Unity, which gives
        /// the scene asset's actual location in the project.
        /// </summary>
        public string path => name == null ? null : $"Assets/Scenes/{name}.unity";
        public static bool operator ==(Scene a, Scene b) => a.buildIndex == b.buildIndex;
        public static bool operator !=(Scene a, Scene b) => a.buildIndex != b.buildIndex;
        public override bool Equals(object obj) => obj is Scene s && s == this;
        public override int GetHashCode() => buildIndex;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => Engine.Scenes.Count;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(IndexOf(sceneName));

        internal static int IndexOf(string sceneName)
        {
            for (var i = 0; i < Engine.Scenes.Count; i++)
                if (Engine.Scenes[i].name == sceneName || $"Assets/Scenes/{Engine.Scenes[i].name}.unity" == sceneName)
                    return i;
            return -1;
        }

        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ResetEvents() => sceneLoaded = null;
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) => new Scene(buildIndex).path ?? "";
    }
}
