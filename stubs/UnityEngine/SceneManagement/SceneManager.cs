// Stand-in for the Unity engine's SceneManager: loading a scene only records its index in Application.loadedLevel; no objects change.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Application.loadedLevel = sceneBuildIndex;
        }
    }
}
