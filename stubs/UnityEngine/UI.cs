// Stand-in for the Unity engine: the UI components that the scripts colour and write to.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public Color color = Color.white;
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loading a scene only makes its name the active scene's.</summary>
    public static class SceneManager
    {
        internal static string activeScene = "";

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        public static void LoadScene(string sceneName) { activeScene = sceneName; }
    }
}
