// A stand-in for Unity's UnityEngine.SceneManagement: scenes are built in code by the start that registers them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // for the host: each scene's name and what builds it
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene;
        static string pending;

        // the load happens at the end of the frame
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            foreach (var obj in GameObject.live.Where(obj => obj.transform.parent == null && !obj.kept).ToList())
            {
                obj.Leave();
            }
            activeScene = pending;
            pending = null;
            scenes[activeScene]();
        }
    }
}
