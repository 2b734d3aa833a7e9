// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes by build index from the host's scene table).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        readonly int index;

        internal Scene(int index) { this.index = index + 1; }

        public int buildIndex { get { return index - 1; } }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return activeScene; }

        // The load happens over the next few frames, as in the engine; progress reaches 1 when it is done.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.sceneOps.Add(new Engine.SceneOp { op = op, index = sceneBuildIndex });
            return op;
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            try { sceneLoaded?.Invoke(scene, mode); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Clear() { activeScene = default(Scene); sceneLoaded = null; }
    }
}
