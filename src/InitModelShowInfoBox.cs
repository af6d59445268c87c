/*
 * Drives a sliding detail panel: a horizontal drag or the Left and Right buttons tween the panel
 * between an on-screen spot and a mostly off-screen one, while the selected 3D object is tweened
 * between two anchor points. MoveIn with an object resets tabs and lists, then after the slide
 * fetches that item's details over HTTP, which fill the remarks list, load an optional video and
 * start comment paging. Comments arrive in pages of limit rows, with start and canLoadComment
 * tracking progress, and dragging the comment list to its end asks for the next page. Every
 * spawned row is kept in items so the next selection can destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using System;
using RenderHeads.Media.AVProVideo;

public class InitModelShowInfoBox : MonoBehaviour {

	/// <summary>
	/// Its world position is used as the local move target for the selected object while the panel
	/// slides in.
	/// </summary>
	public GameObject TopPoint;
	/// <summary>
	/// Its world position is used as the local move target for the selected object while the panel
	/// slides out.
	/// </summary>
	public GameObject CenterPoint;
	public GameObject Canvas;
	public GameObject InfoBox;
	/// <summary>
	/// Left slides the panel out and Right slides it in; OnDrag checks which one is active before
	/// moving.
	/// </summary>
	public GameObject Left;
	public GameObject Right;
	public GameObject Text1;
	public GameObject Text2;
	public GameObject Text3;
	public GameObject Text4;
	public GameObject View1;
	public GameObject View2;
	public GameObject View3;
	public GameObject View4;
	/// <summary>
	/// Scrollbar of the comment list; a value of 0 or less when a drag ends triggers the next
	/// comment page.
	/// </summary>
	public Scrollbar Scrollbar;
	public MediaPlayer MediaPlayer;
	public GameObject VideoPlay;

	public GameObject outLocation;//吐模平台右半部分

	public bool isShow = false; //目标详情窗口是否在屏幕内可见
	private Image InfoBoxBg;

	private Color SelectColor;

	/// <summary>
	/// Object last passed to MoveIn; MoveIn(null), MoveOut and SetGameObjectTouchEnable all act on
	/// it.
	/// </summary>
	private GameObject Now;

	private float AnimDuration = 0.5f;//动画持续时间
	/// <summary>
	/// Scale and rotation of Now, saved by MoveOut and restored by MoveIn(null).
	/// </summary>
	Vector3 BeforeScale;
	Quaternion BeforeRotation;
	/// <summary>
	/// Set once by InitSize: InPosition is the panel's scene position, OutPosition is 0.94 canvas
	/// widths to its left so a strip stays visible, and OutterPosition is a full width to its left.
	/// </summary>
	Vector3 InPosition;
	Vector3 OutPosition;
	Vector3 OutterPosition;

	/// <summary>
	/// Every instantiated info and comment row, destroyed by ResetViewAndData when a new object is
	/// selected.
	/// </summary>
	List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// 刷新评论 参数
	/// </summary>
	int start;//开始位置
	int limit = 5;//每次请求评论的数量
	/// <summary>
	/// Item id from the last GetComments call that passed one, reused by the parameterless overload
	/// when paging.
	/// </summary>
	string spuid;
	bool canLoadComment = true;//标志位：是否可以继续请求评论数据 = 请求中 或者 数据已经加载完毕

	// Use this for initialization
	void Start () 
	{
		// InitSize must run before any slide because it captures the panel's current position as
		// InPosition, and InitObjects caches the background Image that SelectTab changes.
		InitSize();//调整页面大小、初始化位置
		InitObjects();//加载材质、颜色等
		InitBtns();//初始化按钮事件 左右按钮、Tab按钮

		// 添加 View4 评论区滑动刷新监听事件
		InitListener();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 添加View滑动监听事件
	/// </summary>
	void InitListener(){
		// 第一个窗口 向左右拖动 toggle 隐藏 显示
		EventTriggerUtils.AddListener(InfoBox, EventTriggerType.Drag, OnDrag);

		// 第四个窗口 垂直拉动 刷新获得更多评论
		EventTriggerUtils.AddListener(View4, EventTriggerType.EndDrag, OnEndDrag);
	}

	/// <summary>
	/// A rightward delta above 10 slides the panel in only while Right is shown, and a leftward
	/// delta below -10 slides it out only while Left is shown; for example delta.x 12 with Right
	/// active calls MoveIn() on the current Now, and smaller deltas or non-pointer events do
	/// nothing.
	/// </summary>
	void OnDrag(BaseEventData eventData){
		if(eventData.GetType() == typeof(PointerEventData)){
			float delta = (eventData as PointerEventData).delta.x;
			if(delta > 10f){
				if ( Right.activeSelf ){
					MoveIn();
				}
			}else if(delta < -10f){
				if ( Left.activeSelf ){
					MoveOut();
				}
			}
		}
	}

	/// <summary>
	/// GetComments itself refuses to start while a request is pending or paging has ended, so
	/// repeated drags cannot stack requests.
	/// </summary>
	void OnEndDrag(BaseEventData eventData){
		if(Scrollbar.value <= 0){

			StartCoroutine(GetComments());

		}
	}

	private void InitSize(){
		float scale = 1f;

		RectTransform canvasRectTransform = Canvas.GetComponent<RectTransform>();
		RectTransform infoBoxRectTransform = InfoBox.GetComponent<RectTransform>();
		// The panel scale is canvas width over 1125, so a 2250-wide canvas gives scale 2; the
		// slide offsets use the raw width, so with width 1000 and start x 0 OutPosition.x is -940
		// and OutterPosition.x is -1000.
		scale = canvasRectTransform.rect.width / 1125;
		InfoBox.transform.localScale = new Vector3(scale, scale, scale);
		float w = canvasRectTransform.rect.width;
		InPosition = InfoBox.transform.localPosition;
		OutPosition = InfoBox.transform.localPosition;
		OutPosition.x = OutPosition.x - w * 0.94f;
		OutterPosition = InfoBox.transform.localPosition;
		OutterPosition.x = OutterPosition.x - w;
	}

	private void InitObjects(){
		InfoBoxBg = InfoBox.GetComponent<Image>();
	}

	/// <summary>
	/// Slides back in around the current Now without reloading its data.
	/// </summary>
	public void MoveIn(){
		MoveIn (null);
	}

	//滑入
	public void MoveIn(GameObject g){
		isShow = true;//设置为可见
		SetGameObjectTouchEnable(false);

		// An active panel starts from the partly hidden OutPosition; an inactive one, for example
		// after Hide, starts fully off screen with Left hidden.
		if (InfoBox.activeSelf) {
			InfoBox.transform.localPosition = OutPosition;
		} else {
			InfoBox.transform.localPosition = OutterPosition;
			Left.SetActive (false);
			InfoBox.gameObject.SetActive(true);
		}

		Right.SetActive(false);
		if(g == null){
			g = Now;//要移动的的GameObject
			if(g != null){
				Transform trans = g.transform;
				trans.localScale = BeforeScale;//复原大小
				trans.rotation = BeforeRotation;//复原角度
			}
			InfoBox.transform.DOLocalMove(InPosition, AnimDuration).OnComplete(delegate() {
				// Left is shown again only once the slide has finished.
				Left.SetActive(true);
			}); //InfoBox滑入
		}else{
			Now = g;
			SelectTab(2);
			// ResetViewAndData stops all coroutines, so it has to run before the detail request is
			// started in the tween callback.
			ResetViewAndData();

			InfoBox.transform.DOLocalMove(InPosition, AnimDuration).OnComplete(delegate() {
				Left.SetActive(true);
				// The object's name serves as the item id in the detail request.
				StartCoroutine(GetTargetInfo(g.name));
			}); //InfoBox滑入
		}
		if(g != null){
			g.transform.DOLocalMove(new Vector3(TopPoint.transform.position.x, TopPoint.transform.position.y, TopPoint.transform.position.z), AnimDuration);
		}
	}

	/// <summary>
	/// 重置View视图及数据
	/// </summary>
	private void ResetViewAndData(){
		// 简介 视频
		Text3.GetComponent<Button>().interactable = false; // 默认关闭视频按钮的交互
		Text4.GetComponent<Button>().interactable = false; // 默认关闭评论按钮的交互

		// Contetn 位置归位
		View1.transform.FindChild("Viewport").FindChild("Content").localPosition = new Vector3(0f, 0f, 0f);
		View2.transform.FindChild("Viewport").FindChild("Content").localPosition = new Vector3(0f, 0f, 0f);
		View4.transform.FindChild("Viewport").FindChild("Content").localPosition = new Vector3(0f, 0f, 0f);

		// 停止上一个产品未完成的请求，其结果不再加入新列表
		StopAllCoroutines();

		// 评论重置 start 设值为 0
		start = 0;

		// 清除所有条目
		foreach (GameObject item in items) {
			Destroy(item);
		}

	}

	/// <summary>
	/// Posts for the item's details with the user id appended; for a successful reply whose
	/// msg.type is "1" it fills the remarks list, sets up the video tab and requests the first
	/// comment page for msg.spu.id. Any other type, an unsuccessful reply or a network error leaves
	/// the views empty.
	/// </summary>
	private IEnumerator GetTargetInfo(String id){

		// 请求 视图1 视图2 视图4
		WWW www = WWWHelper.Post(ServerUrls.AR_PLAN_DETAILS.Append("/" + id + "/" + InterfaceCommon.GetInstance().GetUserId()));
		Debug.Log(string.Empty + id);
		yield return www;

		if(www.isDone && string.IsNullOrEmpty(www.error)){
			Debug.Log(string.Empty + www.text);
			JsonData result = JsonMapper.ToObject(www.text);
			if(result["success"].ValueAsBoolean()){
				JsonData data = result["msg"];
				if("1".Equals(data["type"].ValueAsString())){
					InitView2InfoItems(data["spu"]["remarks"]);
					// The video tab is enabled only when a first video with a vUrl exists.
					if(data["spu"]["videos"] == null || data["spu"]["videos"].Count == 0 || data["spu"]["videos"][0]["vUrl"] == null){
						Text3.GetComponent<Button>().interactable = false;
					}else{
						Text3.GetComponent<Button>().interactable = true;
						InitView3Video(data["spu"]["videos"][0]["vUrl"].ValueAsString());
					}
					// Re-arms paging because a previous item's final short page leaves the flag
					// false; start was already reset to 0.
					canLoadComment = true;
					StartCoroutine(GetComments(data["spu"]["id"].ValueAsString()));
				}
			}
		}else if (www.error != null) {		
			Debug.Log("error : " + www.error);
		}
	}

	/// <summary>
	/// 刷新评论 重载
	/// </summary>
	private IEnumerator GetComments(){
		return GetComments(null);
	}

	/// <summary>
	/// 获取评论
	/// </summary>
	private IEnumerator GetComments(String s){
		// The flag is set true again after a full page or a failed request, so a short page ends
		// paging until GetTargetInfo re-arms it.
		if(canLoadComment){
			// Cleared before the request goes out so further drags cannot start an overlapping
			// request.
			canLoadComment = false;
			// A null or empty id means paging the remembered item; otherwise the given id becomes
			// the remembered one.
			if (string.IsNullOrEmpty(s)) {
				s = spuid;
			} else {
				spuid = s;
			}

			// Path is id, offset and page size; the third page of item abc requests /abc/10/5.
			WWW www = WWWHelper.Post(ServerUrls.SPU_COMMENT_LIST.Append("/" + spuid + "/" + start + "/" + limit));

			Debug.Log("spuid " + spuid);
			yield return www;
			if(www.isDone && string.IsNullOrEmpty(www.error)){
				Debug.Log("GetComments " + www.text);
				JsonData result = JsonMapper.ToObject(www.text);
				if(result["success"].ValueAsBoolean()){
					JsonData data = result["msg"];
					int size = data.Count;
					GameObject Content = View4.transform.FindChild("Viewport").FindChild("Content").gameObject;
					// Content is put at world origin while rows are added and reset to local
					// origin after, the same sequence InitView2InfoItems uses.
					Content.transform.position = new Vector3(0f, 0f, 0f);
					for(int i = 0; i < size; i++){
						AddCommentItem(data[i], Content);
					}

					/* 当加载更多评论时, 直接播放视频 bug num 0042483 */
					Content.transform.localPosition = new Vector3(0f, 0f, 0f);

					// 评论区有数据 打开评论按钮 否则 关闭按钮
					if(start == 0){
						// Only the first page decides the comment tab state, so a later empty page
						// never disables it.
						if(size == 0){
							Text4.GetComponent<Button>().interactable = false;
						}else{
							Text4.GetComponent<Button>().interactable = true;
						}
					}

					// A page shorter than limit is taken as the last: 3 of 5 rows keeps paging
					// off, while exactly 5 advances start by 5 and lets the next drag load more.
					if(size < limit){
						canLoadComment = false;
					}else{
						start += limit;
						canLoadComment = true;
					}
				}
			}else if (www.error != null) {		
				Debug.Log("error : " + www.error);
				canLoadComment = true; // 请求失败，下次拖到底部时重试
			}
		}
	}

	/// <summary>
	/// Passes the flag to whichever Touch3DMode and Touch2DMode components Now has, calling
	/// UpdateAxis on the 3D one first; does nothing when Now is null.
	/// </summary>
	public void SetGameObjectTouchEnable(bool b){
		if (Now != null) {
			Transform trans = Now.transform;
			if (trans != null) {
				Touch3DMode mode = trans.GetComponent<Touch3DMode>();
				if (mode != null) {
					mode.UpdateAxis ();
					mode.SetTouchEnable (b);
				}
				Touch2DMode mode2D = trans.GetComponent<Touch2DMode>();
				if (mode2D != null) {
					mode2D.SetTouchEnable (b);
				}
			}
		}
	}

	/// <summary>
	/// Slides the panel from InPosition to OutPosition, pauses the video, saves Now's scale and
	/// rotation for MoveIn(null) and tweens Now to CenterPoint; Right and touch on Now return only
	/// when the slide finishes.
	/// </summary>
	public void MoveOut(){
		isShow = false;//设置为不可见
		InfoBox.transform.localPosition = InPosition;
		InfoBox.SetActive (true);
		Left.SetActive (false);
		InfoBox.transform.DOLocalMove(OutPosition, AnimDuration).OnComplete(delegate() {
			Right.SetActive(true);
			SetGameObjectTouchEnable(true);
		});//InfoBox滑出

		SetVideoView(true);//暂停播放

		if( Now != null){
			Transform trans = Now.transform;
			BeforeScale = trans.localScale;//存储scale
			BeforeRotation = trans.rotation;//存储rotation
			Now.transform.DOLocalMove(new Vector3(CenterPoint.transform.position.x, CenterPoint.transform.position.y, CenterPoint.transform.position.z), AnimDuration);
		}
	}

	/// <summary>
	/// Because the panel becomes inactive, the next MoveIn starts it from OutterPosition.
	/// </summary>
	public void Hide(){
		InfoBox.SetActive(false);
		MediaPlayer.Stop();
	}

	/// <summary>
	/// Tapping the video surface toggles between playing and paused with the play overlay shown.
	/// </summary>
	public void InitBtns(){

		Left.GetComponent<Button>().onClick.AddListener(delegate(){
			MoveOut();
		});
		Right.GetComponent<Button>().onClick.AddListener(delegate(){
			MoveIn();
		});

		SelectColor = new Color(0x01 / 255f, 0xc7 / 255f, 0xff / 255f);

		Text1.GetComponent<Button>().onClick.AddListener(delegate(){
			SelectTab(1);
		});
		Text2.GetComponent<Button>().onClick.AddListener(delegate(){
			SelectTab(2);
		});
		Text3.GetComponent<Button>().onClick.AddListener(delegate(){
			SelectTab(3);
		});
		Text4.GetComponent<Button>().onClick.AddListener(delegate(){
			SelectTab(4);
		});
		View3.transform.FindChild("AVProVideo").GetComponent<Button>().onClick.AddListener(delegate(){
			if(MediaPlayer.Control.IsPlaying()){
				SetVideoView(true);
			}else{
				SetVideoView(false);
			}
		});
	}

	/// <summary>
	/// True pauses playback and shows the VideoPlay overlay; false plays and hides it.
	/// </summary>
	private void SetVideoView(bool ShowVideoPlay){
		if(ShowVideoPlay){
			MediaPlayer.Pause();
			VideoPlay.SetActive(true);
		}else{
			MediaPlayer.Play();
			VideoPlay.SetActive(false);
		}
	}

	//重置Tab及View状态
	private void ResetTabsAndViews(){
		SetVideoView(true);

		Text1.GetComponent<Text>().color = Color.white;
		Text2.GetComponent<Text>().color = Color.white;
		Text3.GetComponent<Text>().color = Color.white;
		Text4.GetComponent<Text>().color = Color.white;

		View1.SetActive(false);
		View2.SetActive(false);
		View3.SetActive(false);
		View4.SetActive(false);
	}

	//选择一个Tab标签
	private void SelectTab(int index){
		ResetTabsAndViews();//重置Tab及View状态
		switch(index){
		case 1:
			InfoBoxBg.sprite = Resources.Load("Textures/InfoBoxA", typeof(Sprite)) as Sprite;

			Text1.GetComponent<Text>().color = SelectColor;
			View1.SetActive(true);
			break;
		case 2:
			InfoBoxBg.sprite = Resources.Load("Textures/InfoBoxA", typeof(Sprite)) as Sprite;

			Text2.GetComponent<Text>().color = SelectColor;
			View2.SetActive(true);
			break;
		case 3:
			InfoBoxBg.sprite = Resources.Load("Textures/InfoBoxB", typeof(Sprite)) as Sprite;

			Text3.GetComponent<Text>().color = SelectColor;
			View3.SetActive(true);
			break;
		case 4:
			InfoBoxBg.sprite = Resources.Load("Textures/InfoBoxB", typeof(Sprite)) as Sprite;

			Text4.GetComponent<Text>().color = SelectColor;
			View4.SetActive(true);
			break;
		}
	}

	//添加一个InfoBox
	private void AddInfoItem(string str, GameObject parent){
		// Scale is reset to 1 after reparenting because assigning parent keeps the world scale;
		// each row goes into items so ResetViewAndData can destroy it.
		GameObject item = Instantiate(Resources.Load("Prefabs/InfoItem")) as GameObject;
		item.transform.parent = parent.transform;
		item.transform.localScale = new Vector3(1, 1, 1);
		item.GetComponent<Text>().text = str;
		items.Add (item);
	}

	/// <summary>
	/// One row per entry, written as label, full-width colon, text.
	/// </summary>
	private void InitView1InfoItems(JsonData param){

		GameObject parent = View1.transform.FindChild("Viewport").FindChild("Content").gameObject;

		for (int i = 0; i < param.Count; i++) {

			AddInfoItem(param[i]["label"] + "：" + param[i]["text"], parent);
		}
	}

	/// <summary>
	/// Same row format for the remarks list, with Content repositioned before and after the rows
	/// are added.
	/// </summary>
	private void InitView2InfoItems(JsonData remarks){

		GameObject parent = View2.transform.FindChild("Viewport").FindChild("Content").gameObject;

		//初始化 为了正常显示
		parent.transform.position = new Vector3(0f, 0f, 0f);

		for (int i = 0; i < remarks.Count; i++) {

			AddInfoItem(remarks[i]["label"] + "：" + remarks[i]["text"], parent);
		}

		//放置原位 为了不产生视觉上多滑动一点
		parent.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Opens the URL without auto-play; playback starts when the video surface is tapped.
	/// </summary>
	private void InitView3Video(string url){
		MediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL,url,false);
	}

	/// <summary>
	/// Builds one comment row: avatar if an icon is given, name from nick or else mobile through
	/// FilterUtils, the formatted time, star sprites, text with a fitted height, and up to three
	/// thumbnails.
	/// </summary>
	private void AddCommentItem(JsonData data, GameObject Content){
		GameObject item = Instantiate(Resources.Load("Prefabs/CommentItem")) as GameObject;

		item.transform.parent = Content.transform;
		item.transform.localScale = new Vector3(1, 1, 1);
		items.Add(item);

		// 评论区
		Transform v1 = item.transform.FindChild("v1");
		// 如果数据结构中返回值中没有 锁定设备进入不会返回用户头像信息
		if(data["user"]["icon"] == null){

		}else{
			AsyncImageDownload.GetInstance().SetAsyncImage(data["user"]["icon"].ValueAsString(), v1.FindChild("Head").gameObject.GetComponent<Image>());
		}

		if(data["user"]["nick"] == null){
			v1.FindChild("Name").gameObject.GetComponent<Text>().text = FilterUtils.GetFilterName(data["user"]["mobile"].ValueAsString());
		}else{
			v1.FindChild("Name").gameObject.GetComponent<Text>().text = FilterUtils.GetFilterName(data["user"]["nick"].ValueAsString());
		}
		v1.FindChild("Time").gameObject.GetComponent<Text>().text = TimeSync.GetDateString(data["time"].ValueAsLong());
		// Fractional ratings are truncated, so 4.7 lights four stars; values outside 0 to 5 leave
		// the prefab's star sprites as they are.
		int star = (int) data["total"].ValueAsDouble();

		Image StarImage1 = v1.FindChild("Star1").gameObject.GetComponent<Image>();
		Image StarImage2 = v1.FindChild("Star2").gameObject.GetComponent<Image>();
		Image StarImage3 = v1.FindChild("Star3").gameObject.GetComponent<Image>();
		Image StarImage4 = v1.FindChild("Star4").gameObject.GetComponent<Image>();
		Image StarImage5 = v1.FindChild("Star5").gameObject.GetComponent<Image>();

		Sprite Sprite_star_high = Resources.Load("Textures/star_light", typeof(Sprite)) as Sprite;
		Sprite Sprite_star_low = Resources.Load("Textures/star_grey", typeof(Sprite)) as Sprite;

		switch(star){
		case (0):
			StarImage1.sprite = Sprite_star_low;
			StarImage2.sprite = Sprite_star_low;
			StarImage3.sprite = Sprite_star_low;
			StarImage4.sprite = Sprite_star_low;
			StarImage5.sprite = Sprite_star_low;
			break;
		case (1):
			StarImage1.sprite = Sprite_star_high;
			StarImage2.sprite = Sprite_star_low;
			StarImage3.sprite = Sprite_star_low;
			StarImage4.sprite = Sprite_star_low;
			StarImage5.sprite = Sprite_star_low;
			break;
		case (2):
			StarImage1.sprite = Sprite_star_high;
			StarImage2.sprite = Sprite_star_high;
			StarImage3.sprite = Sprite_star_low;
			StarImage4.sprite = Sprite_star_low;
			StarImage5.sprite = Sprite_star_low;
			break;
		case (3):
			StarImage1.sprite = Sprite_star_high;
			StarImage2.sprite = Sprite_star_high;
			StarImage3.sprite = Sprite_star_high;
			StarImage4.sprite = Sprite_star_low;
			StarImage5.sprite = Sprite_star_low;
			break;
		case (4):
			StarImage1.sprite = Sprite_star_high;
			StarImage2.sprite = Sprite_star_high;
			StarImage3.sprite = Sprite_star_high;
			StarImage4.sprite = Sprite_star_high;
			StarImage5.sprite = Sprite_star_low;
			break;
		case (5):
			StarImage1.sprite = Sprite_star_high;
			StarImage2.sprite = Sprite_star_high;
			StarImage3.sprite = Sprite_star_high;
			StarImage4.sprite = Sprite_star_high;
			StarImage5.sprite = Sprite_star_high;
			break;
		}

		Transform v2 = item.transform.FindChild("v2");

		// Row height is the text's preferred height plus 40, or just 40 when there is no text.
		if(data["con"] == null){
			v2.GetComponent<LayoutElement>().preferredHeight = 40f;

		}else{
			Text v2text = v2.FindChild("Content").gameObject.GetComponent<Text>();
			v2text.text = data["con"].ValueAsString();
			v2.GetComponent<LayoutElement>().preferredHeight = v2text.preferredHeight + 40f;
		}

		// The image strip shows only when images exist; a count above 3 shows the strip but leaves
		// its three slots as in the prefab.
		if(data["img"] != null && data["img"].Count > 0){
			Transform v3 = item.transform.FindChild("v3");
			v3.gameObject.SetActive(true);
			switch(data["img"].Count){
			case(1):
				v3.FindChild("Image1").gameObject.SetActive(true);
				v3.FindChild("Image2").gameObject.SetActive(false);
				v3.FindChild("Image3").gameObject.SetActive(false);
				AsyncImageDownload.GetInstance().SetAsyncImage(data["img"][0]["thumb"].ValueAsString(), v3.FindChild("Image1").gameObject.GetComponent<Image>());
				break;
			case(2):
				v3.FindChild("Image1").gameObject.SetActive(true);
				v3.FindChild("Image2").gameObject.SetActive(true);
				v3.FindChild("Image3").gameObject.SetActive(false);
				AsyncImageDownload.GetInstance().SetAsyncImage(data["img"][0]["thumb"].ValueAsString(), v3.FindChild("Image1").gameObject.GetComponent<Image>());
				AsyncImageDownload.GetInstance().SetAsyncImage(data["img"][1]["thumb"].ValueAsString(), v3.FindChild("Image2").gameObject.GetComponent<Image>());
				break;
			case(3):
				v3.FindChild("Image1").gameObject.SetActive(true);
				v3.FindChild("Image2").gameObject.SetActive(true);
				v3.FindChild("Image3").gameObject.SetActive(true);
				AsyncImageDownload.GetInstance().SetAsyncImage(data["img"][0]["thumb"].ValueAsString(), v3.FindChild("Image1").gameObject.GetComponent<Image>());
				AsyncImageDownload.GetInstance().SetAsyncImage(data["img"][1]["thumb"].ValueAsString(), v3.FindChild("Image2").gameObject.GetComponent<Image>());
				AsyncImageDownload.GetInstance().SetAsyncImage(data["img"][2]["thumb"].ValueAsString(), v3.FindChild("Image3").gameObject.GetComponent<Image>());
				break;
			}
		}else{
			Transform v3 = item.transform.FindChild("v3");
			v3.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Drops the list's references to the spawned rows.
	/// </summary>
	void OnDestroy(){
		items.Clear();
	}
}
