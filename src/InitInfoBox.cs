/*
 * Drives a product info panel that slides over the scene, and fills its four tabs from server
 * replies. DOTween moves the panel between a shown position, a mostly hidden one and a fully
 * off-screen one, and moves the selected object between two scene anchor points. MoveIn with an
 * object resets the views and the paging data, waits for the slide to finish, then runs
 * GetTargetInfo. GetTargetInfo fills tabs 1 to 3 and starts the first GetComments page, and later
 * pages load when the comment list is dragged to its end. Now, the paging fields and the items
 * list are shared by these paths, and Start must run before any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using UnityEngine.EventSystems;

public class InitInfoBox : MonoBehaviour
{
	public Camera RenderCamera;
	public GameObject TopPoint, CenterPoint, Canvas, InfoBox, Left, Right;
    // View1——设计参数、View2——产品亮点
	public GameObject Text1, Text2, Text3, Text4, View1, View2, View3, View4;
	public Scrollbar Scrollbar;
    public RenderHeads.Media.AVProVideo.MediaPlayer MediaPlayer;
	public GameObject VideoPlay;

	/// <summary>
	/// Seconds used by every panel slide and object move.
	/// </summary>
	private float AnimDuration = 0.5f;
	private Image InfoBoxBg;
	private Color SelectColor;
	/// <summary>
	/// Object whose info is shown. Only MoveIn with a non-null argument sets it.
	/// </summary>
	private GameObject Now;
    /// <summary>
    /// MoveOut records the scale and rotation of Now's child 0 before touch is enabled, and MoveIn
    /// without an argument puts them back.
    /// </summary>
    private Vector3 BeforeScale;
    private Quaternion BeforeRotation;
 
    /// <summary>
    /// Rows made by AddInfoItem and AddCommentItem. ResetViewAndData destroys them when another
    /// object is selected.
    /// </summary>
    private List<GameObject> items = new List<GameObject>();
   
	private Text surplus;

	/// <summary>
	/// Set once in InitSize from the panel's starting local position.
	/// </summary>
	private Vector3 InPosition, OutPosition, OutterPosition;
	private bool canLoadComment = true;
	/// <summary>
	/// start is the offset of the next comment page and limit is the page size.
	/// </summary>
	private int start = 0, limit = 5;
	string spuid;


	/// <summary>
	/// InitSize has to read InPosition before anything moves the panel. InitObjects has to resolve
	/// InfoBoxBg and surplus before a button or a MoveIn call uses them.
	/// </summary>
	void Start ()
	{
		InitSize ();
		InitObjects ();
		InitBtns ();
		InitListener ();
	}

	void Update()
	{
		// Left becomes active only when the slide-in tween completes. A click then collapses the
		// panel if the ray hits a 3D collider tagged model, video or image.
		if(Left.activeSelf)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = RenderCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit)) {
					if (hit.transform.gameObject.tag == "model" || hit.transform.gameObject.tag == "video" || hit.transform.gameObject.tag == "image") {
						MoveOut ();
					}
				} 
			}
		}
	}

	void InitListener()
	{
		EventTriggerUtils.AddListener (InfoBox, EventTriggerType.Drag, OnDrag);
		EventTriggerUtils.AddListener (View4, EventTriggerType.EndDrag, OnEndDrag);
	}

	void OnDrag (BaseEventData eventData)
	{
		// Only pointer events carry a delta, and a move must exceed 10 units in one event.
		// Example: a delta of 12 expands a collapsed panel, -4 does nothing, and -15 collapses an
		// open one.
		if (eventData.GetType () == typeof(PointerEventData)) {
			float deltaX = ((PointerEventData)eventData).delta.x;
			if (deltaX > 10) {
				if(Right.activeSelf) {
					MoveIn ();
				}
			} else if (deltaX < -10) {
				if(Left.activeSelf) {
					MoveOut ();
				}
			}
		}
	}

	void OnEndDrag (BaseEventData eventData)
	{
		// Loads the next page when the scrollbar sits at or below its minimum value. The null
		// argument makes GetComments reuse the current spuid.
		if (Scrollbar.value <= 0) {
			StartCoroutine (GetComments ());
		}
	}

	void InitSize ()
	{
		float scale = 1;
		RectTransform rtCanvas = Canvas.GetComponent<RectTransform> ();
		// Scale is relative to a 1125-unit-wide canvas. Example: a canvas width of 750 gives a
		// scale of about 0.667.
		scale = rtCanvas.rect.width / 1125f;
		InfoBox.transform.localScale = new Vector3 (scale, scale, scale);
		float width = rtCanvas.rect.width;
		InPosition = InfoBox.transform.localPosition;
		OutPosition = InfoBox.transform.localPosition;
		// OutPosition shifts the panel left by 94% of the canvas width, so a strip about 6% wide
		// stays visible. Example: width 1125 gives x minus 1057.5, while OutterPosition below
		// gives x minus 1125.
		OutPosition.x -= width * 0.94f;
		OutterPosition = InfoBox.transform.localPosition;
		OutterPosition.x -= width;
	}

	void InitObjects()
	{
		InfoBoxBg = InfoBox.GetComponent <Image> ();
		// Needs an object named ScriptManager with a PublicObject component; if it is missing, the
		// chained GetComponent call throws.
		surplus = GameObject.Find("ScriptManager").GetComponent<PublicObject>().OperationButton.transform.FindChild("Text").GetComponent <Text> ();
	}

	/// <summary>
	/// 滑进
	/// </summary>
	public void MoveIn()
	{
		// A null argument means re-expanding for the object already in Now.
		MoveIn (null);
	}
    /// <summary>
    /// 信息栏信息重置
    /// 扫描标志信息显示
    /// 平台右侧栏收起
    /// </summary>
    /// <param name="g"></param>
	public void MoveIn(GameObject g)
	{
		// Runs before Now changes, so selecting a new object turns off touch on the previous
		// object.
		SetGameObjectTouchEnable(false);
        // An active panel is sitting collapsed, so it snaps to OutPosition before the tween. An
        // inactive one, as after Hide, starts fully off-screen.
        if (InfoBox.activeSelf)
        {
            InfoBox.transform.localPosition = OutPosition;
        }
        else
        {
            InfoBox.transform.localPosition = OutterPosition;
            Left.SetActive(false);
            InfoBox.gameObject.SetActive(true);
        }
        Right.SetActive(false);
        if (g == null)
        {//直接滑入
            g = Now;
            if (g != null)
            {
                // Puts back the pose of child 0 saved by MoveOut, undoing any touch rotation or
                // scaling.
                Transform trans = g.transform.GetChild(0);
                trans.localScale = BeforeScale;
                trans.rotation = BeforeRotation;
            }
            InfoBox.transform.DOLocalMove(InPosition, AnimDuration).
                OnComplete(() =>
                {
                    Left.SetActive(true);
                });
        }
        else
        {//滑入状态下滑出前清空上次查看数据数据
            // Now is set before the tween starts. If a second selection happens during the slide,
            // the first reply fails GetTargetInfo's Now.name check and is dropped.
            Now = g;
            SelectTab(1);
            ResetViewAndData();
            InfoBox.transform.DOLocalMove(InPosition, AnimDuration).
                    OnComplete(() =>
                    {
                        Left.SetActive(true);
                        // The object's name is the id sent to the server, and the request waits
                        // until the slide completes.
                        StartCoroutine(GetTargetInfo(g.name));
                    });
        }
		if (g != null) {
			// The object travels to TopPoint in the same time the panel takes.
			g.transform.DOMove (new Vector3 (TopPoint.transform.position.x, TopPoint.transform.position.y, TopPoint.transform.position.z), AnimDuration);
	    }
    }

	void ResetViewAndData()
	{
		surplus.text = string.Empty;
		Text3.GetComponent<Button> ().interactable = false;
		Text4.GetComponent<Button> ().interactable = false;
		// Moves the scroll content of views 1, 2 and 4 back to the local origin.
		View1.transform.FindChild ("Viewport").FindChild ("Content").localPosition = new Vector3 ();
		View2.transform.FindChild ("Viewport").FindChild ("Content").localPosition = new Vector3 ();
		View4.transform.FindChild ("Viewport").FindChild ("Content").localPosition = new Vector3 ();
		// Comment paging restarts from the first page for the new item, and a reply still pending for
		// the previous item is dropped.
		start = 0;
		spuid = null;

		foreach (GameObject item in items) {
			Destroy (item);
		}
	}

	IEnumerator GetTargetInfo(string id)
	{
		// The URL is TARGET_INFO followed by /id/userId.
		WWW www = WWWHelper.Post (ServerUrls.TARGET_INFO.Append ("/" + id + "/" + InterfaceCommon.GetInstance ().GetUserId ()));
		yield return www;
		// Drops the reply if the selection changed while it was pending. Without an error, a stale
		// reply is ignored silently.
		if (www.isDone && string.IsNullOrEmpty (www.error) && Now.name == id) {
			JsonData result = JsonMapper.ToObject (www.text);
			Debug.Log(www.text);
			// The reply is read as success, plus msg holding param, spu.remarks, spu.videos,
			// spu.id and surplus.
			if (result ["success"].ValueAsBoolean ()) {
				JsonData data = result ["msg"];
                //View1
				InitView1InfoItems (data ["param"]);
                //View2
				InitView2InfoItems(data["spu"]["remarks"]);
                //View3
				if (data ["spu"] ["videos"] == null || data ["spu"] ["videos"].Count == 0 || data ["spu"] ["videos"] [0] ["vUrl"] == null) {
					Text3.GetComponent <Button> ().interactable = false;
				} else {
					Text3.GetComponent <Button> ().interactable = true;
					InitView3Video (data ["spu"] ["videos"] [0] ["vUrl"].ValueAsString ());
				}
                //View4
				surplus.text = "当前剩余可参与<color=#FF0063>" + data["surplus"].ValueAsInt()  + "</color>次";
				// Re-arms paging so the first page for this spu loads even if paging for an
				// earlier item had already stopped.
				canLoadComment = true;
				// Passing the spu id here is what sets spuid for later end-drag pages.
				StartCoroutine (GetComments (data["spu"]["id"].ValueAsString()));
			}
		} else if (www.error != null) {
			Debug.Log ("error : " + www.error);
		}
	}

	IEnumerator GetComments()
	{
		return GetComments (null);
	}

	/// <summary>
	/// Pages through comments. canLoadComment is cleared before the request, so repeated end-drags
	/// start no second request while one is pending; a failed request sets it again. A null or empty
	/// s reuses the last spuid, which only GetTargetInfo sets and ResetViewAndData clears. A reply for
	/// another spuid than the current one is dropped.
	/// </summary>
	IEnumerator GetComments(string s)
	{
		if (canLoadComment) {
			canLoadComment = false;
			if (string.IsNullOrEmpty (s)) {
				s = spuid;
			} else {
				spuid = s;
			}
			// Example: spuid 42 with start 0 requests /42/0/5, and the next page requests /42/5/5.
			WWW www = WWWHelper.Post (ServerUrls.SPU_COMMENT_LIST.Append ("/" + spuid + "/" + start + "/" + limit));
			yield return www;
			if (www.isDone && string.IsNullOrEmpty (www.error) && s == spuid) {
				Debug.Log ("GetComments " + www.text);
				JsonData result = JsonMapper.ToObject (www.text);
				if (result ["success"].ValueAsBoolean ()) {
					JsonData data = result ["msg"];
					int count = data.Count;
					for (int i = 0; i < count; i++) {
						AddCommentItem (data [i]);
					}
					// Only the first page decides whether the comments tab is clickable; an empty
					// first page disables it.
					if (start == 0) {
						if (count == 0) {
							Text4.GetComponent <Button> ().interactable = false;
						} else {
							Text4.GetComponent <Button> ().interactable = true;
						}
					}
					// A short page marks the end, and end-drags do nothing until GetTargetInfo
					// re-arms paging. Example: with 12 comments, pages at 0 and 5 return 5 each,
					// then page 10 returns 2 and stops.
					if (count < limit) {
						canLoadComment = false;
					} else {
						start += limit;
						canLoadComment = true;
					}
				} else {
					canLoadComment = true;
				}
			} else if (www.error != null && s == spuid) {
				Debug.Log ("error : " + www.error);
				canLoadComment = true;
			}
		}
	}
    /// <summary>
    /// 绑定的3D模型点击旋转点击动作监听事件
    /// </summary>
    /// <param name="b"></param>
    public void SetGameObjectTouchEnable(bool b)
    {
        // Only child 0 of Now is checked. Either touch mode is switched if present, and the 3D
        // mode refreshes its axis first.
        if (Now != null)
        {
            Transform child = Now.transform.GetChild(0);
            if (child != null)
            {
                var touch3D = child.GetComponent<Touch3DMode>();
                if (touch3D != null)
                {
                    touch3D.UpdateAxis();
                    touch3D.SetTouchEnable(b);
                }
                var touch2D = child.GetComponent<Touch2DMode>();
                if (touch2D != null)
                {
                    touch2D.SetTouchEnable(b);
                }
            }
        }
    }
    /// <summary>
    /// 信息栏滑出
    /// 平台右侧栏显示
    /// 视频栏滑入
    /// </summary>
    public void MoveOut()
	{
		// Snaps to the shown position first, so the tween always starts from there whatever the
		// panel's state was.
		InfoBox.transform.localPosition = InPosition;
		InfoBox.SetActive(true);
		Left.SetActive(false);
		
		InfoBox.transform.DOLocalMove(OutPosition, AnimDuration).
		OnComplete(()=> {
			// Right and touch are turned on only after the slide finishes, so the object can't be
			// handled while the panel moves.
			Right.SetActive(true);
            SetGameObjectTouchEnable(true);
        });
        // Pauses any playing video and shows the play overlay.
        SetVideoView(true);
        if (Now != null)
        {
            // Saves the pose before touch is enabled, for MoveIn to restore.
            Transform child = Now.transform.GetChild(0);
            BeforeScale = child.localScale;
            BeforeRotation = child.rotation;
            Now.transform.DOMove(new Vector3(CenterPoint.transform.position.x, CenterPoint.transform.position.y, CenterPoint.transform.position.z), AnimDuration);
        }
    }

	public void Hide()
	{
		// The panel becomes inactive, so the next MoveIn starts it from OutterPosition.
		InfoBox.SetActive (false);
        MediaPlayer.Stop();
	}

	public void InitBtns()
	{
		Left.GetComponent <Button>().onClick.AddListener(()=> {
			MoveOut();
		});
		
		Right.GetComponent <Button>().onClick.AddListener(()=> {
			MoveIn();
		});
		
		SelectColor = new Color32 (0x01, 0xC7, 0xFF, 0xFF);

		// Tab 1 only switches the view. Tabs 2 to 4 also record an event with Now's name when an
		// object is selected.
		Text1.GetComponent<Button> ().onClick.AddListener (() => {
			SelectTab(1);
		});
		Text2.GetComponent <Button> ().onClick.AddListener(()=>{
            if (Now != null)
            {
                InterfaceCommon.GetInstance().Record("13813", string.Empty, Now.name, string.Empty, string.Empty);
            }
            SelectTab (2);
		});
		Text3.GetComponent <Button> ().onClick.AddListener(()=>{
            if (Now != null)
            {
                InterfaceCommon.GetInstance().Record("13812", string.Empty, Now.name, string.Empty, string.Empty);
            }
            SelectTab (3);
		});
		Text4.GetComponent <Button> ().onClick.AddListener(()=>{
            if (Now != null)
            {
                InterfaceCommon.GetInstance().Record("13814", string.Empty, Now.name, string.Empty, string.Empty);
            }
            SelectTab (4);
		});
		// Tapping the video pauses it and shows the overlay if it is playing; otherwise it plays
		// and hides the overlay.
		View3.transform.FindChild("AVProVideo").GetComponent<Button>().onClick.AddListener(()=>{
			if(MediaPlayer.Control.IsPlaying())
			{
				SetVideoView(true);
			}
			else
			{
				SetVideoView(false);
			}
		});
	}

	void SetVideoView(bool ShowVideoPlay)
	{
		// True means paused with the play overlay visible.
		if(ShowVideoPlay)
		{
			MediaPlayer.Pause();
			VideoPlay.SetActive(true);
		}
		else
		{
			MediaPlayer.Play();
			VideoPlay.SetActive(false);
		}
	}
	
	void ResetTabsAndViews()
	{
		SetVideoView(true);
		Text1.GetComponent<Text> ().color = Color.white;
		Text2.GetComponent<Text> ().color = Color.white;
		Text3.GetComponent<Text> ().color = Color.white;
		Text4.GetComponent<Text> ().color = Color.white;
		View1.SetActive (false);
		View2.SetActive (false);
		// View3 stays active and is shrunk to near zero instead of being deactivated; tab 3 sets
		// its scale back to 1.
		View3.transform.localScale = new Vector3 (0.001f, 0.001f, 1f);
		View4.SetActive (false);
	}

	/// <summary>
	/// Clears every tab first. An index outside 1 to 4 leaves all tabs unselected and the
	/// background unchanged.
	/// </summary>
	void SelectTab(int index)
	{
		ResetTabsAndViews ();
		switch (index) {
		case 1:
			// Tabs 1 and 2 use the InfoBoxA background, tabs 3 and 4 use InfoBoxB.
			InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxA",typeof(Sprite)) as Sprite;
			Text1.GetComponent<Text> ().color = SelectColor;
			View1.SetActive (true);
			break;
		case 2:
            InfoBoxBg.sprite = Resources.Load("Textures/InfoBoxA", typeof(Sprite)) as Sprite;
            Text2.GetComponent<Text>().color = SelectColor;
            View2.SetActive(true);
			break;
		case 3:
			InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxB",typeof(Sprite)) as Sprite;
			Text3.GetComponent<Text> ().color = SelectColor;
            View3.transform.localScale = new Vector3(1f, 1f, 1f);
			break;
		case 4:
			InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxB",typeof(Sprite)) as Sprite;
			Text4.GetComponent<Text> ().color = SelectColor;
			View4.SetActive (true);
			break;
		}
	}
	
    /// <summary>
    /// 产品参数等
    /// </summary>
    /// <param name="str"></param>
    /// <param name="parent"></param>
	void AddInfoItem(string str, GameObject parent)
	{
		GameObject item = Instantiate (Resources.Load ("Prefabs/InfoItem")) as GameObject;
		// Setting parent keeps the world scale, so localScale is reset to 1 right after.
		item.transform.parent = parent.transform;
		item.transform.localScale = new Vector3 (1, 1, 1);
		item.GetComponent<Text> ().text = str;
        items.Add(item);
	}

	void InitView1InfoItems(JsonData param)
	{
		GameObject parent = View1.transform.FindChild ("Viewport").FindChild ("Content").gameObject;
		for (int i = 0; i < param.Count; i++) {
			// Each row reads label, then a full-width colon, then text. JsonData values are joined
			// through their string form.
			AddInfoItem ( param[i]["label"] + "：" + param[i]["text"] , parent);
		}
	}

	void InitView2InfoItems(JsonData remarks)
	{
		GameObject parent = View2.transform.FindChild ("Viewport").FindChild ("Content").gameObject;
		for (int i = 0; i < remarks.Count; i++) {
			AddInfoItem ( remarks[i]["label"] + "：" + remarks[i]["text"] , parent);
		}
	}

	void InitView3Video(string url)
	{
		// Opens the URL as an absolute path or URL without starting playback.
		MediaPlayer.OpenVideoFromFile (RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL , url, false);
	}

    /// <summary>
    /// 产品评论
    /// </summary>
    /// <param name="data"></param>
	void AddCommentItem(JsonData data)
	{
		GameObject parent = View4.transform.FindChild ("Viewport").FindChild ("Content").gameObject;

		GameObject comentItem = Instantiate (Resources.Load ("Prefabs/CommentItem")) as GameObject;
		comentItem.transform.parent = parent.transform;
		comentItem.transform.localScale = new Vector3 (1, 1, 1);
        items.Add(comentItem);

		// v1 is the header row with avatar, name, time and stars.
		Transform v1 = comentItem.transform.FindChild ("v1");
		// Without a nick the name falls back to the mobile field. Both pass through
		// FilterUtils.GetFilterName.
		if (data ["user"] ["icon"] != null) {
			AsyncImageDownload.GetInstance ().SetAsyncImage(data ["user"] ["icon"].ValueAsString(), v1.FindChild ("Head").gameObject.GetComponent<Image> ());
		}
		if (data ["user"] ["nick"] == null) {
			v1.FindChild ("Name").gameObject.GetComponent<Text> ().text = FilterUtils.GetFilterName (data["user"]["mobile"].ValueAsString ());
		} else {
			v1.FindChild ("Name").gameObject.GetComponent<Text> ().text = FilterUtils.GetFilterName (data ["user"] ["nick"].ValueAsString ());
		}
		v1.FindChild ("Time").gameObject.GetComponent<Text> ().text = TimeSync.GetDateString (data ["time"].ValueAsLong ());

		// The rating is truncated, so 3.7 lights three stars. Values outside 0 to 5 match no case
		// and leave the prefab's star sprites.
		int total = (int)data ["total"].ValueAsDouble ();
		GameObject Star1 = v1.FindChild ("Star1").gameObject;
		GameObject Star2 = v1.FindChild ("Star2").gameObject;
		GameObject Star3 = v1.FindChild ("Star3").gameObject;
		GameObject Star4 = v1.FindChild ("Star4").gameObject;
		GameObject Star5 = v1.FindChild ("Star5").gameObject;
		Image img1 = Star1.GetComponent<Image> ();
		Image img2 = Star2.GetComponent<Image> ();
		Image img3 = Star3.GetComponent<Image> ();
		Image img4 = Star4.GetComponent<Image> ();
		Image img5 = Star5.GetComponent<Image> ();
		Sprite spriteLight = Resources.Load ("Textures/star_light",typeof(Sprite)) as Sprite;
		Sprite spriteGrey = Resources.Load ("Textures/star_grey",typeof(Sprite)) as Sprite;
		switch (total) {
		case 0:
			img1.sprite = spriteGrey;
			img2.sprite = spriteGrey;
			img3.sprite = spriteGrey;
			img4.sprite = spriteGrey;
			img5.sprite = spriteGrey;
			break;
		case 1:
			img1.sprite = spriteLight;
			img2.sprite = spriteGrey;
			img3.sprite = spriteGrey;
			img4.sprite = spriteGrey;
			img5.sprite = spriteGrey;
			break;
		case 2:
			img1.sprite = spriteLight;
			img2.sprite = spriteLight;
			img3.sprite = spriteGrey;
			img4.sprite = spriteGrey;
			img5.sprite = spriteGrey;
			break;
		case 3:
			img1.sprite = spriteLight;
			img2.sprite = spriteLight;
			img3.sprite = spriteLight;
			img4.sprite = spriteGrey;
			img5.sprite = spriteGrey;
			break;
		case 4:
			img1.sprite = spriteLight;
			img2.sprite = spriteLight;
			img3.sprite = spriteLight;
			img4.sprite = spriteLight;
			img5.sprite = spriteGrey;
			break;
		case 5:
			img1.sprite = spriteLight;
			img2.sprite = spriteLight;
			img3.sprite = spriteLight;
			img4.sprite = spriteLight;
			img5.sprite = spriteLight;
			break;
		}
		Transform v2 = comentItem.transform.FindChild ("v2");
		if (data ["con"] == null) {
			// An empty comment gets a 40-unit row. Text adds its preferred height, so 60 gives
			// 100.
			v2.GetComponent<LayoutElement> ().preferredHeight = 40;
		} else {
			Text Content = v2.FindChild ("Content").gameObject.GetComponent<Text> ();
			Content.text = data ["con"].ValueAsString ();
			v2.GetComponent<LayoutElement> ().preferredHeight = Content.preferredHeight + 40;
		}

		// Image counts from 1 to 3 are handled. Larger counts show v3 with the prefab's default
		// image states and load no thumbnails.
		if (data ["img"] != null && data ["img"].Count > 0) {
			Transform v3 = comentItem.transform.FindChild ("v3");
			v3.gameObject.SetActive (true);
			switch (data ["img"].Count) {
			case 1:
				v3.FindChild ("Image1").gameObject.SetActive (true);
				v3.FindChild ("Image2").gameObject.SetActive (false);
				v3.FindChild ("Image3").gameObject.SetActive (false);
				AsyncImageDownload.GetInstance().SetAsyncImage(data ["img"] [0] ["thumb"].ValueAsString(), v3.FindChild ("Image1").GetComponent<Image> ());
				break;
			case 2:
				v3.FindChild ("Image1").gameObject.SetActive (true);
				v3.FindChild ("Image2").gameObject.SetActive (true);
				v3.FindChild ("Image3").gameObject.SetActive (false);
				AsyncImageDownload.GetInstance().SetAsyncImage(data ["img"] [0] ["thumb"].ValueAsString(), v3.FindChild ("Image1").GetComponent<Image> ());
				AsyncImageDownload.GetInstance().SetAsyncImage(data ["img"] [1] ["thumb"].ValueAsString(), v3.FindChild ("Image2").GetComponent<Image> ());
				break;
			case 3:
				v3.FindChild ("Image1").gameObject.SetActive (true);
				v3.FindChild ("Image2").gameObject.SetActive (true);
				v3.FindChild ("Image3").gameObject.SetActive (true);
				AsyncImageDownload.GetInstance().SetAsyncImage(data ["img"] [0] ["thumb"].ValueAsString(), v3.FindChild ("Image1").GetComponent<Image> ());
				AsyncImageDownload.GetInstance().SetAsyncImage(data ["img"] [1] ["thumb"].ValueAsString(), v3.FindChild ("Image2").GetComponent<Image> ());
				AsyncImageDownload.GetInstance().SetAsyncImage(data ["img"] [2] ["thumb"].ValueAsString(), v3.FindChild ("Image3").GetComponent<Image> ());
				break;
			}
		} else {
			comentItem.transform.FindChild ("v3").gameObject.SetActive (false);
		}

	}

	
	void OnDestroy()
	{
		// Only empties the list; the rows are not destroyed here.
		items.Clear ();	
	}

}
