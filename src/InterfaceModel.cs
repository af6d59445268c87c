/*
 * Signals InterfaceCommon once the scene starts and offers scene switching by name or back to
 * Init.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;


public class InterfaceModel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InterfaceCommon.GetInstance ().SceneInited ();
	}

	// 跳转场景
	public void JumpScene(string SceneName){
		//异步转跳
		SceneManager.LoadSceneAsync(SceneName,LoadSceneMode.Single);
	}

	//跳转到init
	public void JumpToInitScene(){
		SceneManager.LoadScene("Init");
	}
}
