/*
 * Tells InterfaceCommon the scene is ready on Start, and offers scene loads that run
 * asynchronously or block.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InterfaceAr : MonoBehaviour {
  void Start() {
    InterfaceCommon.GetInstance().SceneInited();
  }

  public void JumpScene(string SceneName) {
    SceneManager.LoadSceneAsync(SceneName);
  }

  public void JumpToInitScene() {
    SceneManager.LoadScene("Init");
  }
}
