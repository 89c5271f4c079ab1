// Stand-in for the Unity engine's UnityEngine.SceneManagement (scenes are builders the host registers).
namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        internal string sceneName;

        public string name => sceneName ?? "";
        public bool isLoaded => true;
        public bool IsValid() => true;
    }

    public static partial class SceneManager
    {
        // The load happens at the end of the current frame, like Unity's.
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        public static Scene GetActiveScene() => new Scene { sceneName = Engine.activeSceneName };
    }
}
