// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): not Unity's code.
// A load happens at the start of the next frame, from the build list in Host.Scenes.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Host.Scenes.FindIndex(scene => scene.Name == sceneName));
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Host.activeScene, name = Host.activeScene < 0 ? "" : Host.Scenes[Host.activeScene].Name };
        }
    }
}
