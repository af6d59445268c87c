// Stand-in of Unity's SceneManager (UnityEngine.SceneManagement): a load is carried out by Player at the next frame, for running the scripts outside Unity.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone => Player.pendingScene == null;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
    }
}
