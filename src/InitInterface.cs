using UnityEngine;
using UnityEngine.SceneManagement;

public class InitInterface : MonoBehaviour {
    // Use this for initialization
    void Start()
    {

    }

    //AR Unity 手动跳转unity场景
    public void JumpScene(string SceneName)
    {
        // Unity loads the scene by name, so it must be listed in the build settings.
        SceneManager.LoadSceneAsync(SceneName);
     
    }
    
}
