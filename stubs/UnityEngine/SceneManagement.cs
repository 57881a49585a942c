// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager, LoadSceneMode): a scene
// holds nothing here; loading or unloading one completes on the next frame.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        // Build indices of the scenes loaded on top of the first one.
        static readonly List<int> loaded = new List<int>();

        static SceneManager() { Host.OnReset += loaded.Clear; }

        public static int sceneCount { get { return 1 + loaded.Count; } }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return Later(() => { if (mode == LoadSceneMode.Single) loaded.Clear(); else loaded.Add(sceneBuildIndex); });
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            return Later(() => loaded.Remove(sceneBuildIndex));
        }

        static AsyncOperation Later(System.Action change)
        {
            var op = new AsyncOperation();
            Host.Post(() => { change(); op.Complete(); });
            return op;
        }
    }
}
