/*
 * Handles the buttons shown while a found target is on display. HideObject puts the target back in
 * its saved pose, hides it and returns to scanning. GetFenviza sends one claim request for the
 * displayed target and reports the server's answer in the prompt box. The displayed object is
 * shared through PublicData.current, and the isBoxOpen flag stops a second request from starting
 * while one is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using EasyAR;

public class ButtonOperation : MonoBehaviour
{
    private InitCircle InitCircle;
    private InitInfoBox InitInfoBox;
    //弹出框的父对象 
    private GameObject PromptBox;
    //挂载参与按钮
    private GameObject OperationButton;
    //返回AR按钮
    private GameObject Reset;
    private GameObject particle_1;
    private GameObject particle_2;
    private ImageTrackerBehaviour tracker;
    /// <summary>
    /// True when no claim request is in flight; GetFenviza sets it to false, and the coroutine sets
    /// it back once a reply or an error arrives.
    /// </summary>
    public bool isBoxOpen = true;
    // Use this for initialization
    private void Start()
    {
        GameObject scriptManager = GameObject.Find("ScriptManager");

        InitCircle = scriptManager.GetComponent<InitCircle>();
        InitInfoBox = scriptManager.GetComponent<InitInfoBox>();

        PublicObject pu = scriptManager.GetComponent<PublicObject>();
        Reset = pu.Reset;
        OperationButton = pu.OperationButton;
        PromptBox = pu.PromptBox;
        tracker = FindObjectOfType(typeof(ImageTrackerBehaviour)) as ImageTrackerBehaviour;
        particle_1 = pu.ParticleEffectOne;
        particle_2 = pu.ParticleEffectTwo;
    }

    public void HideObject()
    {
        if (PublicData.current != null)
        {
            // Restores the first child's local pose from the values saved when the target was
            // shown, because the display step rotates that child and the next showing must start
            // from the original pose.
            Transform content = PublicData.current.transform.GetChild(0);
            content.localPosition = PublicData.OriginalPosition;
            content.localEulerAngles = PublicData.OriginalEulerAngles;
            content.localScale = PublicData.OriginalScale;
            //当货品是视频时
            VideoPlayerBaseBehaviour video_player = content.GetComponent<VideoPlayerBaseBehaviour>();
            if (video_player)
            {
                // A video target is rewound to the start so it plays from the beginning the next
                // time it is shown.
                video_player.Seek(0);
            }

            PublicData.current.SetActive(false);
            PublicData.current = null;
        }

        //关闭星星
        CloseParticle(false);
        InitCircle.Show();
        InitInfoBox.Hide();

        InterfaceCommon.GetInstance().ShowController();
        InterfaceCommon.GetInstance().ShowCloseButton();
        tracker.StartTrack();

        //在视频出现后 关闭返回按钮
        Reset.SetActive(false);
        //关闭参与按钮
        OperationButton.SetActive(false);
    }

    /// <summary>
    /// 获取奖金资格
    /// </summary>
    public void GetFenviza()
    {
        if (isBoxOpen)
        {
            isBoxOpen = false;
            StartCoroutine(GetFenvizaById());
        }
    }

    private IEnumerator GetFenvizaById()
    {
        string userId = InterfaceCommon.GetInstance().GetUserId();
        // The displayed object's name serves as the article id, so this expects PublicData.current
        // to be set when the request starts.
        string articleId = PublicData.current.name;

        InterfaceCommon.GetInstance().Record("13603", "", articleId, "", "");

        JsonData userInfo = new JsonData();
        userInfo["userId"] = userId;
        userInfo["deviceId"] = AppSettings.DeviceId;
        userInfo["articleId"] = articleId;
        userInfo["gid"] = "1";
        Location loc = InterfaceCommon.GetInstance().GetLocation();
        JsonData location = new JsonData();
        location["longitude"] = loc.longitude;
        location["latitude"] = loc.latitude;
        userInfo["location"] = location;
        userInfo["liteTy"] = "1";

        Debug.Log(userInfo.ToJson());

        // The third argument is the user id, device id and article id joined in that order.
        WWW www = WWWHelper.JSONSecureRefresh(ServerUrls.APPLY_LITE, userInfo, userId + AppSettings.DeviceId + articleId);

        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            JsonData jd = JsonMapper.ToObject(www.text);

            if (PublicData.current != null)
            {
                PublicData.current.SetActive(false);
            }

            CloseParticle(false);
            OperationButton.SetActive(false);
            Reset.SetActive(false);
            InterfaceCommon.GetInstance().HideCloseButton();

            Debug.Log(www.text + " 111");
            if (jd["success"].ValueAsBoolean() == true)
            {
                string type = jd["type"].ValueAsString();
                // Types 1, 2, 3 and 5 show the returned message as a highlighted prize, type 4
                // puts TextContext in front of it, and type 0 shows the miss message. Any other
                // type opens no prompt, although the object and buttons are already hidden.
                switch (type)
                {
                    case "0":
                        OpenPromptBox("哎 呀 呀", "好礼与你擦肩而过，换个姿势再来一次", "知道了");
                        break;
                    case "1":
                    case "2":
                    case "3":
                    case "5":
                        OpenPromptBox("恭 喜 你", "接住了从天而降的 <color=#FFCF3CFF>" + jd["msg"].ValueAsString() + "</color>", "知道了");
                        break;
                    case "4":
                        OpenPromptBox("恭 喜 你", TextContext + " <color=#FFCF3CFF>" + jd["msg"].ValueAsString() + "</color>", "知道了");
                        break;
                }
            }
            else
            {
                OpenPromptBox("哎 呀 呀", jd["msg"].ValueAsString(), "知道了");
            }
            isBoxOpen = true;
        }
        else if (www.error != null)
        {
            // isBoxOpen is reset on a request error too, so the button can be pressed again.
            Debug.Log("error : " + www.error);
            isBoxOpen = true;
        }
    }

    public void OpenPromptBox(string title, string content, string btn)
    {
        Transform tex = PromptBox.transform.Find("PromptBox_bg/Text");
        Transform content1 = PromptBox.transform.Find("PromptBox_bg/Text Context");
        Transform btn1 = PromptBox.transform.Find("PromptBox_bg/Button_bg/Button_Text");

        tex.GetComponent<Text>().text = title;
        content1.GetComponent<Text>().text = content;
        btn1.GetComponent<Text>().text = btn;

        iTween.ScaleTo(PromptBox, new Vector3(1f, 1f, 1f), 1f);
        tracker.StopTrack();
    }

    /// <summary>
    /// Sets both particle objects to the given state, so passing false hides them and true shows
    /// them.
    /// </summary>
    public void CloseParticle(bool active)
    {
        particle_1.SetActive(active);
        particle_2.SetActive(active);
    }

    /// <summary>
    /// Static and shared by every instance; it stays empty until the dynamic UI data supplies an
    /// entry with code 04-02.
    /// </summary>
    public static string TextContext = string.Empty;

    public static void SetTextContext(string textcontext)
    {
        TextContext = textcontext;
    }
}
