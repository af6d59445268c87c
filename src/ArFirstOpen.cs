/*
 * Shows the first prompt when the scene starts. It finds the shared prompt box and the image
 * tracker, fills the prompt with the scan instructions and scales it up. Opening the prompt also
 * stops tracking until the prompt is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyAR;

public class ArFirstOpen : MonoBehaviour
{
    private GameObject PromptBox;
    private ImageTrackerBehaviour tracker;
    // Use this for initialization
    void Start()
    {
        //初始化界面
        InitView();
        //弹窗 文字描述
        OpenPromptBox("扫一扫攻略", "把摄像头对准星拾Logo，试试看有什么惊喜", "立即试");
    }
    // Update is called once per frame
    void Update()
    {
    }

    //初始化界面
    void InitView()
    {
        //获取挂在SriptManager上的公共脚本
        PublicObject pu = GameObject.Find("ScriptManager").GetComponent<PublicObject>();
        PromptBox = pu.PromptBox;
        //获取 跟踪器
        tracker = FindObjectOfType(typeof(ImageTrackerBehaviour)) as ImageTrackerBehaviour;
    }

    ///<summary>
    /// 拓展弹窗的文字.按钮
    ///</summary>
    public void OpenPromptBox(string title, string content, string btn)
    {
        // The three Text components are found by fixed child paths under the prompt box, so
        // renaming those children in the scene breaks this lookup.
        Transform tex = PromptBox.transform.Find("PromptBox_bg/Text");
        Transform content1 = PromptBox.transform.Find("PromptBox_bg/Text Context");
        Transform btn1 = PromptBox.transform.Find("PromptBox_bg/Button_bg/Button_Text");

        tex.GetComponent<Text>().text = title;
        content1.GetComponent<Text>().text = content;
        btn1.GetComponent<Text>().text = btn;

        iTween.ScaleTo(PromptBox, new Vector3(1f, 1f, 1f), 1f);
        tracker.StopTrack();
    }
}
