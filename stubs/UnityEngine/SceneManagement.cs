// Stand-in for the Unity engine's SceneManager. host/ registers each scene as code that builds its
// objects; a load swaps every object of the current scene at the end of the frame.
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
        public static List<GameObject> sceneObjects = new List<GameObject>();
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string activeScene;
        private static string nextScene;

        internal static bool loading
        {
            get { return nextScene != null; }
        }

        public static void LoadScene(string name)
        {
            nextScene = name;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        internal static void EndOfFrame()
        {
            if (nextScene == null)
            {
                return;
            }
            foreach (GameObject obj in sceneObjects.ToArray())
            {
                Object.Destroy(obj);
            }
            activeScene = nextScene;
            nextScene = null;
            scenes[activeScene]();
        }
    }
}
