// Stand-in for the Unity engine's UnityEngine.SceneManagement (scenes are builders the host registers).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the current frame, like Unity's.
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
