/*
 * Closes the shared prompt box and returns the screen to scanning. It shrinks the box to zero
 * scale, restores the common controls, shows the scan circle, hides the info box and restarts the
 * tracker that OpenPromptBox stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using EasyAR;

public class ButtonOnclick : MonoBehaviour
{
    private GameObject PromptBox;
    private ImageTrackerBehaviour tracker;
    private InitCircle InitCircle;
    private InitInfoBox InitInfoBox;

    // Use this for initialization
    void Start()
    {
        // All references are cached once in Start, so ClosePromptBox must not run before this
        // object has started.
        GameObject scriptManager = GameObject.Find("ScriptManager");
        InitCircle = scriptManager.GetComponent<InitCircle>();
        InitInfoBox = scriptManager.GetComponent<InitInfoBox>();

        //获取挂在SriptManager上的公共脚本
        PublicObject pu = scriptManager.GetComponent<PublicObject>();
        PromptBox = pu.PromptBox;
        //获取 跟踪器
        tracker = FindObjectOfType(typeof(ImageTrackerBehaviour)) as ImageTrackerBehaviour;
    }

    /// <summary>
    /// 关闭弹窗.调用scanner脚本开始识别 
    /// </summary>
    public void ClosePromptBox()
    {
        //缩小弹窗
        iTween.ScaleTo(PromptBox, new Vector3(0f, 0f, 0f), 1f);
        //显示公共控件
        InterfaceCommon.GetInstance().ShowController();
        //返回原始界面
        InterfaceCommon.GetInstance().ShowCloseButton();

        InitCircle.Show();
        InitInfoBox.Hide();

        //开启ar识别    
        tracker.StartTrack();
    }
}
