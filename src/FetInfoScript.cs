/*
 * Shows one entry's name, address and thumbnail from the server. While enabled, it listens to
 * LBSInit.FetEvent; a message split on '#' whose first field is "6" supplies FetMid in its second
 * field. A coroutine then posts FetMid to the Fet_Info URL and copies msg.name, msg.address and
 * msg.thumb from the JSON reply into the child Text and Image components.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
public class FetInfoScript : MonoBehaviour
{
    private Transform FetIcon;
    private Transform FetName;
    private Transform Fetaddr;
	private string FetMid = string.Empty;
    private AsyncImageDownload _imageInstance;

	void Awake () {
		FetIcon = transform.FindChild ("FetIcon");
		FetName = transform.FindChild("FetName");
		Fetaddr = transform.FindChild("FetAddr");
		_imageInstance = AsyncImageDownload.GetInstance ();
		// The icon shows the Fet_null resource from the start, so there is a picture before any
		// reply arrives.
		_imageInstance.LoadResourceImage ("Fet_null", FetIcon.GetComponent<Image> ());
	}
	// Use this for initialization
	void Start () {
	}
	
    void OnEnable()
    {
        // The handler is subscribed only while the object is enabled, so a hidden panel ignores
        // events and the static event drops its reference once the object is disabled.
        LBSInit.FetEvent += FetInfo;
    }
    void OnDisable()
    {
        LBSInit.FetEvent -= FetInfo;
    }

    void FetInfo(string mid)
    {
        string[] tempArrayInfo = mid.Split('#');
        if (tempArrayInfo[0] == "6")
        {
            FetMid = tempArrayInfo[1]; 
            Debug.Log("FetMid: " + FetMid);
            StartCoroutine(GetFetInfo());
        }
        
    }

	void Update () {
	
	}

	IEnumerator GetFetInfo()
	{
        string url = ServerUrls.Fet_Info.ToUrl() + FetMid;
		WWW info = WWWHelper.Post (url);
		// Waits until the post completes; the reply text is then parsed as JSON.
		yield return info;
        
        string Jsonstring = info.text.ToString();
        JsonData json = JsonMapper.ToObject(Jsonstring);

		string addr = json ["msg"] ["address"].ToString();
		string name = json ["msg"] ["name"].ToString ();
		string thumb = json ["msg"] ["thumb"].ToString ();
        // A Transform converts to false when FindChild found no such child, so a missing child is
        // skipped.
        if (FetName) {
            FetName.GetComponent<Text>().text = name;
		}
        if (Fetaddr) {
            Fetaddr.GetComponent<Text>().text = addr;
		}
        if(FetIcon){
            // Fet_null is passed as the default image for the thumb download.
            _imageInstance.SetAsyncImageWithDef (thumb,FetIcon.GetComponent<Image>(),"Fet_null");

		}
		
	}
}
