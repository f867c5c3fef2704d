// Stand-in for UnityEngine.SceneManagement.SceneManager: LoadScene is carried out at the start of the next PlayerLoop frame.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static string _pendingScene;

        // Not Unity API: set by the host; builds the scene of that name (the scene files are not in the tree).
        public static Action<string> SceneLoader;

        // Next frame: every object except the DontDestroyOnLoad ones is destroyed, then SceneLoader(sceneName) runs.
        public static void LoadScene(string sceneName)
        {
            _pendingScene = sceneName;
        }

        internal static string TakePendingScene()
        {
            string scene = _pendingScene;
            _pendingScene = null;
            return scene;
        }
    }
}
