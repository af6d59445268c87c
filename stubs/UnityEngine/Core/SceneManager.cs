// Stand-in of Unity's SceneManager (UnityEngine.SceneManagement): a load is carried out by Player at the next frame, for running the scripts outside Unity.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(sceneName);
    }
}
