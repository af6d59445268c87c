/*
 * Scene hooks for the LBS template: on start it reports the scene as ready to InterfaceCommon, and
 * it switches scenes, asynchronously by name or directly to "Init".
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


/*
此接口专门用于LBS模版
*/
public class InterfaceLbs : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        InterfaceCommon.GetInstance().SceneInited();
    }

    /// <summary>
    /// 跳转Scene
    /// </summary>
    /// <param name="SceneName">Scene名称</param>
    public void JumpScene(string SceneName)
    {
        SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Single);
    }
 
    public void JumpToInitScene()
    {
        SceneManager.LoadScene("Init");
    }
}
