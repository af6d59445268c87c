using DG.Tweening;
using UnityEngine;


/// <summary>
/// 控制LBS的按钮响应事件
/// </summary>
public class LbsButtonOnclick : MonoBehaviour
{
    private LBSInit LbsInit;

    private GameObject PromptBox;
    private GameObject Scan;
    private GameObject RadarImage;

    // Use this for initialization
    void Start()
    {
        GameObject ScriptManager = GameObject.Find("ScriptManager");
        LbsInit = ScriptManager.GetComponent<LBSInit>();
        LbsPublicObject LbsPublicObject = ScriptManager.GetComponent<LbsPublicObject>();
        this.PromptBox = LbsPublicObject.PromptBox;
        this.RadarImage = LbsPublicObject.RadarImage;
    }

    /// <summary>
    /// 收起消费者提示协议
    /// </summary>
    public void ClosePromptBox()
    {
        iTween.ScaleTo(this.PromptBox, new Vector3(0f, 0f, 0f), 1f);
        this.RadarImage.SetActive(true);
        // The native close and controller buttons are only shown again when AppSettings.IsUnity is false.
        if (!AppSettings.IsUnity)
        {
            InterfaceCommon.GetInstance().ShowCloseButton();
            InterfaceCommon.GetInstance().ShowController();
        }

    }
}
