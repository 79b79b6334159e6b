// A plain stand-in for the Unity engine (not Unity's code): scene loading.
using System;

namespace UnityEngine.SceneManagement {

    public static class SceneManager {
        // Ends every object but those kept by DontDestroyOnLoad and starts the named scene empty: no scene files exist.
        public static void LoadScene(string sceneName){
            GameObject.Scene.RemoveAll(obj => !obj.Kept);
            Console.WriteLine("Scene: " + sceneName);
        }
    }
}
