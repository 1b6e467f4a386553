// Stand-in for the Unity engine's SceneManager: a scene load is logged and recorded (the scenes
// themselves are built by the host).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes loaded, in order (host-only record).</summary>
        public static readonly List<string> Loaded = new List<string>();

        public static void LoadScene(string sceneName)
        {
            Loaded.Add(sceneName);
            Debug.Log("Load scene " + sceneName);
        }
    }
}
