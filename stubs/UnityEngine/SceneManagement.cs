// Stand-in for the Unity engine (UnityEngine.SceneManagement): switching scenes. Scenes are not written
// here: a switch destroys every object that DontDestroyOnLoad did not keep, and the host builds the next.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static string _active = "";
        private static List<AsyncOperation> _loads = new List<AsyncOperation>();

        public static Scene GetActiveScene() => new Scene { name = _active };

        public static void LoadScene(string sceneName)
        {
            foreach (var found in GameObject.all.ToArray())
                if (!found.root.kept) found.Destroy();
            _loads.Clear();
            _active = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var loading = new AsyncOperation { scene = sceneName };
            _loads.Add(loading);
            return loading;
        }

        // Each frame a load goes on to 0.9, then switches once its activation is allowed.
        internal static void Advance()
        {
            foreach (var loading in _loads.ToArray())
            {
                if (loading.allowSceneActivation && loading.progress >= 0.9f)
                {
                    loading.progress = 1;
                    LoadScene(loading.scene);
                    return;
                }
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Only imported by the scripts; a namespace needs a type to be seen from another assembly.
    internal static class Imported
    {
    }
}
