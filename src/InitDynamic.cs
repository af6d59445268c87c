/*
 * On start, fetches dynamic UI settings from the server and applies entries from the "04" group of
 * msg. An entry with code 04-01 sets OperationButton's image from its icon URL. An entry with code
 * 04-02 stores its text in ButtonOperation.TextContext, which is used for one kind of prize
 * message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyAR;
using UnityEngine.UI;
using LitJson;

public class InitDynamic : MonoBehaviour
{
    private GameObject OperationButton;
    private GameObject PromptBox;
    // Use this for initialization
    void Start()
    {

        PublicObject pu = GameObject.Find("ScriptManager").GetComponent<PublicObject>();

        OperationButton = pu.OperationButton;
        PromptBox = pu.PromptBox;
        StartCoroutine(GetDynamicUI());
    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator GetDynamicUI()
    {
        Debug.Log("------>" + ServerUrls.LBS_DYNSMIC_UI.ToUrl());
        WWW www = WWWHelper.Post(ServerUrls.LBS_DYNSMIC_UI);
        yield return www;
        // A failed request or a reply without success leaves the button image and TextContext
        // unchanged.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string Jsonstring = www.text;
            Debug.Log("--------------:" + Jsonstring);
            JsonData js = JsonMapper.ToObject(Jsonstring);
            if ((bool)js["success"])
            {
                JsonData jsondata = js["msg"]["04"];

                AsyncImageDownload img = AsyncImageDownload.GetInstance();
                for (int i = 0; i < jsondata.Count; i++)
                {
                    Debug.Log("xiaoming:" + jsondata[i]["code"]);
                    // An empty icon or text value is skipped, so the existing image or text is
                    // kept.
                    if (jsondata[i]["code"].Equals("04-01") && jsondata[i]["icon"].ToString() != null && !jsondata[i]["icon"].ToString().Equals(string.Empty))
                    {
                        img.SetAsyncImage(jsondata[i]["icon"].ToString(), OperationButton.GetComponent<Image>());
                    }

                    if (jsondata[i]["code"].Equals("04-02") && jsondata[i]["text"].ToString() != null && !jsondata[i]["text"].ToString().Equals(string.Empty))
                    {
                        ButtonOperation.SetTextContext(jsondata[i]["text"].ToString());
                    }
                }
            }
        }
    }
}
