// Stand-in for Unity's UI and scene management: just the members that the golf scripts call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // As in Unity, the player loads the scene after the frame.
    public static class SceneManager
    {
        public static Scene activeScene;
        public static int? sceneToLoad;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// Accepts any index; Unity rejects scenes not in the build.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => sceneToLoad = sceneBuildIndex;
    }
}
