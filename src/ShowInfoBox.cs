using UnityEngine;

public class ShowInfoBox : MonoBehaviour {

    /// <summary>
    /// 要显示的cube
    /// </summary>
    GameObject g;

    /// <summary>
    /// 显示CAD界面的GameObject
    /// </summary>
    public GameObject Box3D;

    /// <summary>
    /// Box3DCam
    /// </summary>
    public GameObject Box3DCam;
	// Use this for initialization
	void Start () {
        // GameObject.Find only returns active objects, so "Box" must be active when this starts or
        // ShowInfo and Close have nothing to act on.
        g = GameObject.Find("Box");

	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// 用于显示信息框
    /// </summary>
    public void ShowInfo()
    {
        g.SetActive(true);
        Animator anim = g.GetComponent<Animator>();
        anim.SetBool("isPlay",true);
    }

    /// <summary>
    /// 关闭显示框
    /// </summary>
    public void Close()
    {
        g.SetActive(false);
    }


    /// <summary>
    /// 关闭显示框
    /// </summary>
    public void Close3dBox()
    {
        // Both fields must be assigned in the Inspector; the view and its camera are hidden
        // together.
        Box3D.SetActive(false);
        Box3DCam.SetActive(false);
    }
}
