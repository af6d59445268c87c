/*
 * Drives a slide-in information panel for a selected scene object, and fills it with details, a
 * video, paged comments or stock items fetched from the server. MoveIn(g) takes the object, splits
 * its name on '#' into infos, resets the panel and tabs, and slides the panel in. When the slide
 * ends it starts the info and count requests, whose JSON replies are turned into prefab rows under
 * the scroll views. MoveOut slides the panel almost off screen and hands the object back to touch
 * control. Clicks, horizontal drags and the Left and Right buttons switch between the two states,
 * and an end of drag at the scroll bottom loads the next comment page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using RenderHeads.Media.AVProVideo;

public class InitLbsInfoBox : MonoBehaviour
{
	public Camera RenderCamera;
	public GameObject TopPoint;
	public GameObject CenterPoint;
	public GameObject Canvas;
	private GameObject particle_1;
	private GameObject particle_2;
	private GameObject InfoBox;
	private GameObject Left;
	private GameObject Right;
	private GameObject TabA;
	private GameObject TabB;
	private GameObject TabC;
	private GameObject TextA1;
	private GameObject TextA2;
	private GameObject TextA3;
	private GameObject TextA4;
	private GameObject TextB1;
	private GameObject TextB2;
	private GameObject TextB3;
	private GameObject TextC1;
	private GameObject View1;
	private GameObject View2;
	private GameObject View3;
	private GameObject View4;
	private GameObject View5;
	private Text surplus;
	private Scrollbar Scrollbar;
	private MediaPlayer MediaPlayer;
	private GameObject VideoPlay;
	private Image InfoBoxBg;
	private Color SelectColor;
	private GameObject Now;
	private Vector3 BeforeScale;
	private Quaternion BeforeRotation;
	private Vector3 InPosition;
	private Vector3 OutPosition;
	private Vector3 OutterPosition;
	private float AnimDuration = 0.5f;
	/// <summary>
	/// Every row created for the panel (info, comment and stock rows); ResetViewAndData destroys
	/// them all before a new object is shown.
	/// </summary>
	private List<GameObject> items  = new List<GameObject>();
	/// <summary>
	/// Comment paging: start is the offset of the next page and limit its size, so pages are
	/// requested at 0, 5, 10 and so on.
	/// </summary>
	private int start = 0;
	private int limit = 5;
	/// <summary>
	/// Gate for comment requests: closed while a page is in flight and after a short last page,
	/// opened again by a full page, a failed page or new object data.
	/// </summary>
	private bool canLoadComment = true;
	/// <summary>
	/// Id whose comments are being paged; compared after each reply so replies for an earlier id
	/// are ignored.
	/// </summary>
	private String spuid;
	private String fetid;
	/// <summary>
	/// Fields of the selected object's name split on '#': [0] picks the layout ("1", "2" or "3"),
	/// [2] and [5] go into request URLs, and [4] equal to "3d" turns the particles on.
	/// </summary>
	private String[] infos;

	void Start() {
		// InitObjects has to run first, because the other three steps use the objects it finds.
		InitObjects ();
		InitSize ();
		InitBtns ();
		InitListener ();
	}

	void Update () {
		RayDetection ();
	}

	void RayDetection(){
		// Acts only while Left is shown, that is after the panel has finished sliding in; a click
		// that hits a collider not named "Button" slides the panel out, and a click that hits
		// nothing does nothing.
		if (Left.activeSelf && Input.GetMouseButtonDown (0)) {
			Ray ray = RenderCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				if (hit.transform.gameObject.name != "Button") {
					MoveOut ();
				}
			}
		}
	}

	void InitListener(){
		EventTriggerUtils.AddListener (InfoBox, UnityEngine.EventSystems.EventTriggerType.Drag, OnDrag);
		EventTriggerUtils.AddListener (View4, UnityEngine.EventSystems.EventTriggerType.EndDrag, OnEndDrag);
	}

	/// <summary>
	/// A horizontal drag faster than 10 pixels per event to the right brings the panel in, and one
	/// faster than 10 to the left sends it out; slower drags do nothing. Left or Right is hidden as
	/// soon as a move starts, so the rest of the same drag cannot start it again.
	/// </summary>
	private void OnDrag(UnityEngine.EventSystems.BaseEventData eventData) {
		if (eventData.GetType() == typeof(UnityEngine.EventSystems.PointerEventData)) {
			float detaX = ((UnityEngine.EventSystems.PointerEventData)eventData).delta.x;
			if (detaX > 10) {
				if (Right.activeSelf) {
					MoveIn ();
				}
			} else if (detaX < -10) {
				if (Left.activeSelf) {
					MoveOut ();
				}
			}
		}
	}

	private void OnEndDrag(UnityEngine.EventSystems.BaseEventData eventData) {
		// A scrollbar value of 0 or below is taken as the end of the comment list, so the next
		// page is asked for with the id stored by the first request; the gate inside each
		// coroutine drops the call when paging is closed.
		if (Scrollbar.value <= 0) {
			switch (infos [0]) {
			case "1":
				StartCoroutine (GetComments ());
				break;
			case "2":
				StartCoroutine (GetFetComments ());
				break;
			}			
		}		
	}

	void InitSize(){
		float zoomRate = 1;
		RectTransform canvas = Canvas.GetComponent<RectTransform> ();
		RectTransform infobox = InfoBox.GetComponent<RectTransform> ();			
		// Scales the panel against a 1125-unit-wide design: a canvas 750 wide gives a zoom of 750
		// / 1125 ≈ 0.667.
		zoomRate = canvas.rect.width / 1125;
		InfoBox.transform.localScale = new Vector3 (zoomRate,zoomRate,zoomRate);
		float infoBoxWidth = canvas.rect.width;
		InPosition = InfoBox.transform.localPosition;
		OutPosition = InfoBox.transform.localPosition;
		// OutPosition moves the panel left by 94% of the canvas width (705 units for a width of
		// 750), and OutterPosition by the full width; MoveOut uses the first, and MoveIn uses the
		// second when the panel was hidden.
		OutPosition.x -= infoBoxWidth * 0.94f;
		OutterPosition = InfoBox.transform.localPosition;
		OutterPosition.x -=  infoBoxWidth;
	}

	void InitObjects(){
		InfoBox = Canvas.transform.FindChild ("InfoBox").gameObject;
		Left = InfoBox.transform.FindChild ("Left").gameObject;
		Right = InfoBox.transform.FindChild ("Right").gameObject;
		TabA = InfoBox.transform.FindChild ("TabA").gameObject;
		TabB = InfoBox.transform.FindChild ("TabB").gameObject;
		TabC = InfoBox.transform.FindChild ("TabC").gameObject;			
		TextA1 = TabA.transform.FindChild ("TextA1").gameObject;
		TextA2 = TabA.transform.FindChild ("TextA2").gameObject;
		TextA3 = TabA.transform.FindChild ("TextA3").gameObject;
		TextA4 = TabA.transform.FindChild ("TextA4").gameObject;
		TextB1 = TabB.transform.FindChild ("TextB1").gameObject;
		TextB2 = TabB.transform.FindChild ("TextB2").gameObject;
		TextB3 = TabB.transform.FindChild ("TextB3").gameObject;
		TextC1 = TabC.transform.FindChild ("TextC1").gameObject;			
		View1 = InfoBox.transform.FindChild ("View1").gameObject;
		View2 = InfoBox.transform.FindChild ("View2").gameObject;
		View3 = InfoBox.transform.FindChild ("View3").gameObject;
		View4 = InfoBox.transform.FindChild ("View4").gameObject;
		View5 = InfoBox.transform.FindChild ("View5").gameObject;
		Scrollbar = View4.transform.FindChild ("Scrollbar").gameObject.GetComponent<Scrollbar>();
		MediaPlayer = View3.transform.FindChild ("MediaPlayer").GetComponent<MediaPlayer> ();
		VideoPlay = View3.transform.FindChild ("AVProVideo").FindChild ("VideoPlay").gameObject;
		InfoBoxBg = InfoBox.GetComponent<Image> ();
		// The particles and the count text are taken from the LbsPublicObject component on the
		// object named "ScriptManager", so that object has to exist when Start runs.
		GameObject ScriptManager = GameObject.Find ("ScriptManager");
		LbsPublicObject lbs = ScriptManager.GetComponent<LbsPublicObject> ();
		particle_1 = lbs.particle_1;
		particle_2 = lbs.particle_2;
		surplus = lbs.OperationButton.transform.FindChild ("Text").GetComponent<Text> ();
	}

	public void MoveIn(){
		// Reopens the current object; Now must already be set, as it is read without a null check
		// in MoveIn(GameObject).
		MoveIn (null);
	}

	/// <summary>
	/// With null, shows Now again with the scale and rotation MoveOut saved, without reloading
	/// data. With an object, makes it Now, rebuilds the panel and, once the slide ends, requests
	/// its info and, for types "1" and "3", its remaining count. In both cases the object then
	/// moves to TopPoint. Touch on the object is turned off first and turned back on only when
	/// MoveOut completes.
	/// </summary>
	public void MoveIn(GameObject g){
		SetGameObjectTouchEnable (false);
		// When the panel is still active it is resting at OutPosition and slides from there; after
		// Hide it starts fully off screen at OutterPosition with Left hidden.
		if (InfoBox.activeSelf) {
			InfoBox.transform.localPosition = OutPosition;
		} else {
			InfoBox.transform.localPosition = OutterPosition;
			Left.SetActive (false);
			InfoBox.gameObject.SetActive (true);
		}
		Right.SetActive (false);
		if (g == null) {
			g = Now;
			Transform gTransform = g.transform;
			gTransform.localScale = BeforeScale;
			gTransform.rotation = BeforeRotation;		 
			InfoBox.transform.DOLocalMove (InPosition, AnimDuration).OnComplete (delegate() {
				Left.SetActive (true);
			});
		} else {
			Now = g;			
			// ResetViewAndData splits the new name into infos, and SelectTab reads infos, so this
			// order matters.
			ResetViewAndData ();
			SelectTab (1);
			InfoBox.transform.DOLocalMove (InPosition, AnimDuration).OnComplete (delegate() {
				Left.SetActive (true);
				StartCoroutine (GetTargetInfo ());
				if (infos [0] == "1" || infos [0] == "3") {
					StartCoroutine (GetTargetCount ());
				}
			});
		}
		// At this point g is never null, since the null case replaced it with Now, so the object
		// always moves to TopPoint.
		if (g != null) {
			g.transform.DOMove (new Vector3 (TopPoint.transform.position.x, TopPoint.transform.position.y, TopPoint.transform.position.z), AnimDuration);
		}
	}

	private void ResetViewAndData(){
		// Clears the count text, disables the video and comment tab buttons until the replies
		// enable them, and scrolls every list back to the top.
		surplus.text = string.Empty;
		TextA3.GetComponent<Button>().interactable = false;
		TextA4.GetComponent<Button>().interactable = false;
		TextB3.GetComponent<Button>().interactable = false;
		View1.transform.FindChild ("Viewport").FindChild ("Content").localPosition = new Vector3 ();
		View2.transform.FindChild ("Viewport").FindChild ("Content").localPosition = new Vector3 ();
		View4.transform.FindChild ("Viewport").FindChild ("Content").localPosition = new Vector3 ();
		View5.transform.FindChild ("Viewport").FindChild ("Content").localPosition = new Vector3 ();
		// A reply still pending for the previous object is dropped when it arrives.
		start = 0;
		spuid = null;
		fetid = null;
		// Destroys the rows of the previous object; items then starts empty for the new one.
		foreach (GameObject g in items) {
			Destroy(g);
		}
		items.Clear ();
		// Needs at least six '#'-separated fields, since indices up to 5 are read later; a type
		// other than "1", "2" or "3" leaves all three tab bars unchanged.
		infos = Now.name.Split('#');
		SetGameObjectTransform ();
		switch (infos [0]) {
		case "1":
			TabB.SetActive (false);
			TabC.SetActive (false);
			TabA.SetActive (true);
			break;
		case "2":			
			TabA.SetActive (false);
			TabC.SetActive (false);
			TabB.SetActive (true);
			break;
		case "3":
			TabA.SetActive (false);
			TabB.SetActive (false);
			TabC.SetActive (true);
			break;
		}		
	}

	private void SetGameObjectTransform(){
		// Puts the object at CenterPoint facing the same way as the camera. MoveIn(g) then moves
		// it from here to TopPoint.
		Now.transform.position = new Vector3 (CenterPoint.transform.position.x, CenterPoint.transform.position.y, CenterPoint.transform.position.z);
		Now.transform.rotation = RenderCamera.transform.rotation;
		// Objects marked "3d" turn both particles on; any other object gets an extra 90° turn
		// about its x axis.
		if ("3d".Equals (infos [4])) {
			particle_1.SetActive (true);
			particle_2.SetActive (true);
		} else {
			Now.transform.Rotate (90, 0, 0);
		}
	}

	/// <summary>
	/// Asks for the object's details by infos[5] and the user id, and hands "msg" to
	/// InitInfoBoxData only when "success" is true. A null request object ends the coroutine
	/// without doing anything.
	/// </summary>
	IEnumerator GetTargetInfo(){
		WWW www = WWWHelper.Post (ServerUrls.LBS_INFO.Append("/"+infos[5]+"/"+InterfaceCommon.GetInstance().GetUserId()));
		if (www != null) {
			yield return www;
			// isDone is true after the yield even when the request failed, so the error decides.
			if (www.isDone && string.IsNullOrEmpty (www.error)) {
				Debug.Log ("GetTargetInfo ----- " + www.text);
				JsonData rootData = JsonMapper.ToObject (www.text);
				if (rootData ["success"].ValueAsBoolean ()) {
					JsonData msg = rootData ["msg"];					
					InitInfoBoxData (msg);
				}
			} else if (www.error != null) {
				Debug.Log ("error : " + www.error);
			}
		}
	}

	IEnumerator GetTargetCount(){
		// Asks for the remaining count by infos[2] and the user id, and writes it into the count
		// text with a rich-text colour tag around the number.
		WWW www = WWWHelper.Post (ServerUrls.LBS_ELEMENT_COUNT.Append("/"+infos[2]+"/"+InterfaceCommon.GetInstance().GetUserId()));
		if (www != null) {
			yield return www;
			if (www.isDone && string.IsNullOrEmpty (www.error)) {
				Debug.Log ("GetTargetCount ----- " + www.text);
				JsonData rootData = JsonMapper.ToObject (www.text);
				if (rootData ["success"].ValueAsBoolean ()) {		
					surplus.text = "当前剩余可参与<color=#FF0063>" + rootData ["msg"].ValueAsInt () + "</color>次";				
				}
			} else if (www.error != null) {
				Debug.Log ("error : " + www.error);
			}
		}
	}

	/// <summary>
	/// Fills the panel for the type in infos[0]. Type "1" fills the parameter and remark lists, the
	/// video and the comments. Type "2" fills the machine fields, the stock list and the comments.
	/// Type "3" fills only the parameter list.
	/// </summary>
	private void InitInfoBoxData(JsonData msg){
		switch (infos [0]) {
		case "1":				
			InitView1InfoItems (msg ["param"]);
			InitView2InfoItems (msg ["spu"] ["remarks"]);			
			// The checks go from the outside in, so an empty or missing video array never gets
			// indexed.
			if (msg ["spu"] ["videos"] == null || msg ["spu"] ["videos"].Count == 0 || msg ["spu"] ["videos"] [0] ["vUrl"] == null) {
				TextA3.GetComponent<Button>().interactable = false;
			} else {
				TextA3.GetComponent<Button>().interactable = true;
				InitView3Video (msg ["spu"] ["videos"] [0] ["vUrl"].ValueAsString ());
			}
			canLoadComment = true;
			StartCoroutine (GetComments (msg ["spu"] ["id"].ValueAsString ()));
			break;
		case "2":
			InitFetInfoItems (msg ["fet"]);
			StartCoroutine (GetFetSKUs (msg ["fet"] ["id"].ValueAsString ()));
			// Re-arms paging for a newly shown machine too, as for a product above.
			canLoadComment = true;
			StartCoroutine (GetFetComments (msg ["fet"] ["id"].ValueAsString ()));
			break;
		case "3":
			InitView1InfoItems (msg ["param"]);			
			break;
		}
	}

	IEnumerator GetComments(){
		return GetComments(null);
	}
	/// <summary>
	/// Loads one page of product comments. A non-empty s starts paging for that id; an empty s
	/// continues with the stored spuid. The gate is closed before the request, so a second end of
	/// drag during the wait adds nothing. A full page of 5 moves start to 5 and opens the gate. A
	/// page of 3 leaves the gate closed, so no more pages are requested.
	/// </summary>
	IEnumerator GetComments(String s){
		if (canLoadComment) {
			canLoadComment = false;
			if (string.IsNullOrEmpty (s)) {
				s = spuid;
			} else {
				spuid = s;
			}
			WWW www = WWWHelper.Post (ServerUrls.SPU_COMMENT_LIST.Append ("/" + spuid + "/" + start + "/" + limit));
			yield return www;
			// s == spuid drops a reply once ResetViewAndData or a newer request has changed the
			// stored id; the gate then stays closed until InitInfoBoxData opens it for the new
			// object.
			if (www.isDone && string.IsNullOrEmpty (www.error) && s == spuid) {
				Debug.Log ("GetComments " + www.text);
				JsonData rootData = JsonMapper.ToObject (www.text);
				if (rootData ["success"].ValueAsBoolean ()) {
					JsonData msg = rootData ["msg"];
					int count = msg.Count;
					GameObject Content = View4.transform.FindChild ("Viewport").FindChild ("Content").gameObject;
					for (int i = 0; i < count; i++) {
						AddCommentItem (msg [i], Content);
					}
					// The comment tab button is enabled only when the first page has at least one
					// comment; later pages do not change it.
					if (start == 0) {
						if (count == 0) {
							TextA4.GetComponent<Button>().interactable = false;
						} else {
							TextA4.GetComponent<Button>().interactable = true;
						}
					}
					if (count < limit) {
						canLoadComment = false;
					} else {
						start += limit;
						canLoadComment = true;
					}
				}
			} else if (www.error != null && s == spuid) {
				Debug.Log ("error : " + www.error);
				// A failed page re-arms the gate, so the next end of drag asks again.
				canLoadComment = true;
			}
		}
	}

	/// <summary>
	/// Fills the stock list with one row per entry in "msg". It has no paging and no stale check,
	/// so it runs once for each shown machine.
	/// </summary>
	IEnumerator GetFetSKUs(String fetId){
		WWW www = WWWHelper.Post (ServerUrls.FET_SKU_LIST.Append("/"+fetId));
		yield return www;
		if (www.isDone && string.IsNullOrEmpty (www.error)) {
			Debug.Log ("GetFetSKUs " + www.text);
			JsonData rootData = JsonMapper.ToObject (www.text);
			if (rootData ["success"].ValueAsBoolean ()) {
				JsonData msg = rootData ["msg"];
				GameObject Content = View5.transform.FindChild ("Viewport").FindChild ("Content").gameObject;
				for (int i = 0; i < msg.Count; i++) {
					AddFetSKUItem (msg [i], Content);
				}
			}
		} else if (www.error != null) {
			Debug.Log ("error : " + www.error);
		}
	}

	IEnumerator GetFetComments(){
		return GetFetComments(null);
	}
	/// <summary>
	/// The same paging as GetComments, but for machine comments under fetid; the first page sets
	/// the machine's comment tab button (TextB3) instead of TextA4.
	/// </summary>
	IEnumerator GetFetComments(String s){
		if (canLoadComment) {
			canLoadComment = false;
			if (string.IsNullOrEmpty (s)) {
				s = fetid;
			} else {
				fetid = s;
			}
			WWW www = WWWHelper.Post (ServerUrls.FET_COMMENT_LIST.Append ("/" + fetid + "/" + start + "/" + limit));
			yield return www;
			if (www.isDone && string.IsNullOrEmpty (www.error) && s == fetid) {
				Debug.Log ("GetFetComments " + www.text);
				JsonData rootData = JsonMapper.ToObject (www.text);
				if (rootData ["success"].ValueAsBoolean ()) {
					JsonData msg = rootData ["msg"];
					int count = msg.Count;
					GameObject Content = View4.transform.FindChild ("Viewport").FindChild ("Content").gameObject;
					for (int i = 0; i < count; i++) {
						AddCommentItem (msg [i], Content);
					}
					if (start == 0) {
						if (count == 0) {
							TextB3.GetComponent<Button>().interactable = false;
						} else {
							TextB3.GetComponent<Button>().interactable = true;
						}
					}
					if (count < limit) {
						canLoadComment = false;
					} else {
						start += limit;
						canLoadComment = true;
					}
				}
			} else if (www.error != null && s == fetid) {
				Debug.Log ("error : " + www.error);
				// A failed page re-arms the gate, so the next end of drag asks again.
				canLoadComment = true;
			}
		}
	}

	/// <summary>
	/// Turns touch handling on the current object on or off through whichever of Touch3DMode and
	/// Touch2DMode it has. The 3D handler refreshes its axis before the change, and with Now null
	/// nothing happens.
	/// </summary>
	public void SetGameObjectTouchEnable(bool b){
		if(Now != null){
			Touch3DMode touch3d = Now.GetComponent<Touch3DMode> ();
			if (touch3d != null) {
				touch3d.UpdateAxis ();
				touch3d.SetTouchEnable (b);
			}
			Touch2DMode touch2d = Now.GetComponent<Touch2DMode> ();
			if (touch2d != null) {				
				touch2d.SetTouchEnable (b);
			}
		}
	}

	public void MoveOut(){
		// Always starts from InPosition with the panel active, so the slide out looks the same
		// from any prior state.
		InfoBox.transform.localPosition = InPosition;
		InfoBox.SetActive (true);
		Left.SetActive (false);		
		InfoBox.transform.DOLocalMove (OutPosition, AnimDuration).OnComplete (delegate() {
			Right.SetActive (true);	
			SetGameObjectTouchEnable (true);
		});
		// Pauses the video and shows its play overlay so nothing keeps playing behind the hidden
		// panel.
		SetVideoView (true);
		if (Now != null) {
			Transform gTransform = Now.transform;
			// Saves the object's scale and rotation before touch is turned back on, so MoveIn()
			// can undo whatever the user does with it while the panel is out.
			BeforeScale = gTransform.localScale;
			BeforeRotation = gTransform.rotation;	
			Now.transform.DOMove (new Vector3(CenterPoint.transform.position.x,CenterPoint.transform.position.y,CenterPoint.transform.position.z), AnimDuration);
		}
	}

	public void Hide(){
		InfoBox.SetActive (false);
		// Deactivating the panel leaves the next MoveIn(g) to place it at OutterPosition.
		MediaPlayer.Stop ();
	}

	/// <summary>
	/// Wires the slide buttons, the tab buttons of all three layouts and the video toggle. The
	/// A-tab buttons for remarks, video and comments also call Record with infos[5], and only when
	/// an object is selected.
	/// </summary>
	public void InitBtns(){		
		Left.GetComponent<Button>().onClick.AddListener(delegate () { MoveOut(); });
		Right.GetComponent<Button>().onClick.AddListener(delegate () { MoveIn(); });
		SelectColor = new Color (1f/255,199f/255,1f);
		TextA1.GetComponent<Button> ().onClick.AddListener (delegate () {			
			SelectTab (1);
		});
		TextA2.GetComponent<Button> ().onClick.AddListener (delegate () {
			if(Now!=null){
				InterfaceCommon.GetInstance().Record("13816",string.Empty,infos[5],string.Empty,string.Empty);
			}
			SelectTab (2);
		});
		TextA3.GetComponent<Button> ().onClick.AddListener (delegate () {	
			if(Now!=null){
				InterfaceCommon.GetInstance().Record("13815",string.Empty,infos[5],string.Empty,string.Empty);
			}
			SelectTab (3);
		});
		TextA4.GetComponent<Button> ().onClick.AddListener (delegate () {	
			if(Now!=null){
				InterfaceCommon.GetInstance().Record("13817",string.Empty,infos[5],string.Empty,string.Empty);
			}
			SelectTab(4);
		});
		TextB1.GetComponent<Button> ().onClick.AddListener (delegate () {			
			SelectTab (1);
		});
		TextB2.GetComponent<Button> ().onClick.AddListener (delegate () {			
			SelectTab (2);
		});
		TextB3.GetComponent<Button> ().onClick.AddListener (delegate () {			
			SelectTab (3);
		});
		TextC1.GetComponent<Button> ().onClick.AddListener (delegate () {			
			SelectTab (1);
		});
		View3.transform.FindChild ("AVProVideo").GetComponent<Button> ().onClick.AddListener (delegate () {	
			// Clicking the video area pauses a playing video and shows the overlay, and otherwise
			// plays it and hides the overlay.
			if (MediaPlayer.Control.IsPlaying ()) {
				SetVideoView (true);
			} else {
				SetVideoView (false);
			}
		});
	}

	/// <summary>
	/// true pauses the player and shows the play overlay; false plays and hides it.
	/// </summary>
	private void SetVideoView(bool ShowVideoPlay){
		if (ShowVideoPlay) {
			MediaPlayer.Pause ();
			VideoPlay.SetActive (true);
		} else {
			MediaPlayer.Play ();
			VideoPlay.SetActive (false);
		}
	}

	/// <summary>
	/// Leaves no tab highlighted and no view visible; SelectTab then turns on one. View3 is shrunk
	/// to a scale of 0.001 instead of being deactivated, so its player object stays active.
	/// </summary>
	private void ResetTabsAndViews(){
		SetVideoView (true);
		TextA1.GetComponent<Text> ().color = Color.white;
		TextA2.GetComponent<Text> ().color = Color.white;
		TextA3.GetComponent<Text> ().color = Color.white;
		TextA4.GetComponent<Text> ().color = Color.white;
		TextB1.GetComponent<Text> ().color = Color.white;
		TextB2.GetComponent<Text> ().color = Color.white;
		TextB3.GetComponent<Text> ().color = Color.white;
		TextC1.GetComponent<Text> ().color = Color.white;
		View1.SetActive (false);
		View2.SetActive (false);
		View3.transform.localScale = new Vector3 (0.001f, 0.001f,1);
		View4.SetActive (false);
		View5.SetActive (false);
	}

	/// <summary>
	/// The tab index means something different for each type in infos[0]. For "1", 1 to 4 are
	/// parameters, remarks, video and comments. For "2", 1 to 3 are details, stock and comments.
	/// For "3", only 1 exists. Any other index leaves all views hidden. The first two "1" tabs and
	/// the first tab of each other type use the InfoBoxA background, and the rest use InfoBoxB.
	/// </summary>
	private void SelectTab(int index){
		ResetTabsAndViews ();
		switch (infos [0]) {
		case "1":
			switch (index) {
			case 1:
				InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxA", typeof(Sprite)) as Sprite;
				TextA1.GetComponent<Text> ().color = SelectColor;
				View1.SetActive (true);
				break;
			case 2:	
				InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxA", typeof(Sprite)) as Sprite;
				TextA2.GetComponent<Text> ().color = SelectColor;
				View2.SetActive (true);
				break;
			case 3:	
				InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxB", typeof(Sprite)) as Sprite;
				TextA3.GetComponent<Text> ().color = SelectColor;
				View3.transform.localScale = new Vector3 (1,1,1);
				break;
			case 4:	
				InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxB", typeof(Sprite)) as Sprite;
				TextA4.GetComponent<Text> ().color = SelectColor;
				View4.SetActive (true);
				break;
			}			
			break;
		case "2":
			switch (index) {
			case 1:	
				InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxA", typeof(Sprite)) as Sprite;
				TextB1.GetComponent<Text> ().color = SelectColor;
				View1.SetActive (true);
				break;
			case 2:	
				InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxB", typeof(Sprite)) as Sprite;
				TextB2.GetComponent<Text> ().color = SelectColor;
				View5.SetActive (true);
				break;
			case 3:	
				InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxB", typeof(Sprite)) as Sprite;
				TextB3.GetComponent<Text> ().color = SelectColor;
				View4.SetActive (true);
				break;
			}			
			break;
		case "3":
			switch (index) {
			case 1:	
				InfoBoxBg.sprite = Resources.Load ("Textures/InfoBoxA", typeof(Sprite)) as Sprite;
				TextC1.GetComponent<Text> ().color = SelectColor;
				View1.SetActive (true);
				break;
			}			
			break;
		}	
	}

	private void AddInfoItem(String str,GameObject parent){
		// Setting transform.parent keeps the world scale, so the local scale is set back to 1 to
		// make the row follow the panel's zoom; the row is kept in items so it can be destroyed on
		// reset.
		GameObject InfoItem = Instantiate (Resources.Load ("Prefabs/InfoItem")) as GameObject;
		InfoItem.transform.parent = parent.transform;
		InfoItem.transform.localScale = new Vector3 (1,1,1);
		InfoItem.GetComponent<Text> ().text = str;
		items.Add (InfoItem);
	}

	private void InitView1InfoItems(JsonData param){
		GameObject Content = View1.transform.FindChild ("Viewport").FindChild ("Content").gameObject;
		for (int i = 0; i < param.Count; i++) {
			// Each entry becomes one row, its "label" and "text" joined with a full-width colon.
			AddInfoItem (param [i] ["label"] + "：" + param [i] ["text"], Content);		
		}
	}

	private void InitView2InfoItems(JsonData remarks){
		GameObject Content = View2.transform.FindChild ("Viewport").FindChild ("Content").gameObject;
		for (int i = 0; i < remarks.Count; i++) {
			AddInfoItem (remarks [i] ["label"] + "：" + remarks [i] ["text"], Content);		
		}
	}

	private void InitFetInfoItems(JsonData fet){
		// Machine details go into the same View1 list that products use, as four rows with fixed
		// prefixes in front of the name, desc, no and addr fields.
		GameObject Content = View1.transform.FindChild ("Viewport").FindChild ("Content").gameObject;
		AddInfoItem ("名称：" + fet ["name"], Content);
		AddInfoItem ("营业时间：" + fet ["desc"], Content);
		AddInfoItem ("机器编号：" + fet ["no"], Content);
		AddInfoItem ("地址：" + fet ["addr"], Content);
	}

	private void InitView3Video(String url){
		MediaPlayer.OpenVideoFromFile (MediaPlayer.FileLocation.AbsolutePathOrURL, url, false);
	}

	/// <summary>
	/// Builds one comment row in the given list. The row shows the user's icon, a filtered nickname
	/// (or mobile number if there is no nickname), the formatted time, a star rating, the text and
	/// up to three thumbnails.
	/// </summary>
	private void AddCommentItem(JsonData data,GameObject Content){
		GameObject Comment = Instantiate (Resources.Load ("Prefabs/CommentItem")) as GameObject;
		Comment.transform.parent = Content.transform;
		Comment.transform.localScale = new Vector3 (1, 1, 1);
		items.Add (Comment);
		Transform v1 = Comment.transform.FindChild ("v1");
		if (data ["user"] ["icon"] != null) {
			AsyncImageDownload.GetInstance().SetAsyncImage (data ["user"] ["icon"].ValueAsString(), v1.FindChild ("Head").gameObject.GetComponent<Image> ());
		}
		if (data ["user"] ["nick"] != null) {
			v1.FindChild ("Name").gameObject.GetComponent<Text> ().text = FilterUtils.GetFilterName(data ["user"] ["nick"].ValueAsString ());
		} else {
			v1.FindChild ("Name").gameObject.GetComponent<Text> ().text = FilterUtils.GetFilterName(data ["user"] ["mobile"].ValueAsString ());
		}
		v1.FindChild ("Time").gameObject.GetComponent<Text> ().text = TimeSync.GetDateString (data ["time"].ValueAsLong ());
		// The rating is cut down to a whole number, so 3.7 lights three stars; values outside 0 to
		// 5 match no case and leave the prefab's star sprites as they are.
		int star = (int)data ["total"].ValueAsDouble ();
		Image Star1 = v1.FindChild ("Star1").gameObject.GetComponent<Image> ();
		Image Star2 = v1.FindChild ("Star2").gameObject.GetComponent<Image> ();
		Image Star3 = v1.FindChild ("Star3").gameObject.GetComponent<Image> ();
		Image Star4 = v1.FindChild ("Star4").gameObject.GetComponent<Image> ();
		Image Star5 = v1.FindChild ("Star5").gameObject.GetComponent<Image> ();
		Sprite light = Resources.Load ("Textures/star_light", typeof(Sprite)) as Sprite;
		Sprite grey = Resources.Load ("Textures/star_grey", typeof(Sprite)) as Sprite;
		switch (star) {
		case 0:
			Star1.sprite = grey;
			Star2.sprite = grey;
			Star3.sprite = grey;
			Star4.sprite = grey;
			Star5.sprite = grey;
			break;
		case 1:
			Star1.sprite = light;
			Star2.sprite = grey;
			Star3.sprite = grey;
			Star4.sprite = grey;
			Star5.sprite = grey;
			break;
		case 2:
			Star1.sprite = light;
			Star2.sprite = light;
			Star3.sprite = grey;
			Star4.sprite = grey;
			Star5.sprite = grey;
			break;
		case 3:
			Star1.sprite = light;
			Star2.sprite = light;
			Star3.sprite = light;
			Star4.sprite = grey;
			Star5.sprite = grey;
			break;
		case 4:
			Star1.sprite = light;
			Star2.sprite = light;
			Star3.sprite = light;
			Star4.sprite = light;
			Star5.sprite = grey;
			break;
		case 5:
			Star1.sprite = light;
			Star2.sprite = light;
			Star3.sprite = light;
			Star4.sprite = light;
			Star5.sprite = light;
			break;
		}
		Transform v2 = Comment.transform.FindChild ("v2");
		// The text block gets 40 units of height plus whatever the text needs, and only 40 when
		// there is no "con".
		if (data ["con"] == null) {
			v2.GetComponent<LayoutElement> ().preferredHeight = 40;
		} else {
			Text Content2 = v2.FindChild ("Content").gameObject.GetComponent<Text> ();
			Content2.text = data ["con"].ValueAsString();
			v2.GetComponent<LayoutElement> ().preferredHeight = Content2.preferredHeight + 40;
		}
		// One to three images show that many thumbnails. A count above three matches no case, so
		// v3 is shown with its image children left as in the prefab.
		if (data ["img"] != null && data ["img"].Count > 0) {
			Transform v3 = Comment.transform.FindChild ("v3");
			v3.gameObject.SetActive (true);
			switch (data ["img"].Count) {
			case 1:
				v3.FindChild ("Image1").gameObject.SetActive (true);
				v3.FindChild ("Image2").gameObject.SetActive (false);
				v3.FindChild ("Image3").gameObject.SetActive (false);
				AsyncImageDownload.GetInstance().SetAsyncImage (data ["img"] [0] ["thumb"].ValueAsString(), v3.FindChild ("Image1").GetComponent<Image> ());				
				break;
			case 2:
				v3.FindChild ("Image1").gameObject.SetActive (true);
				v3.FindChild ("Image2").gameObject.SetActive (true);
				v3.FindChild ("Image3").gameObject.SetActive (false);
				AsyncImageDownload.GetInstance().SetAsyncImage (data ["img"] [0] ["thumb"].ValueAsString(), v3.FindChild ("Image1").GetComponent<Image> ());
				AsyncImageDownload.GetInstance().SetAsyncImage (data ["img"] [1] ["thumb"].ValueAsString(), v3.FindChild ("Image2").GetComponent<Image> ());
				break;
			case 3:
				v3.FindChild ("Image1").gameObject.SetActive (true);
				v3.FindChild ("Image2").gameObject.SetActive (true);
				v3.FindChild ("Image3").gameObject.SetActive (true);
				AsyncImageDownload.GetInstance().SetAsyncImage (data ["img"] [0] ["thumb"].ValueAsString(), v3.FindChild ("Image1").GetComponent<Image> ());
				AsyncImageDownload.GetInstance().SetAsyncImage (data ["img"] [1] ["thumb"].ValueAsString(), v3.FindChild ("Image2").GetComponent<Image> ());
				AsyncImageDownload.GetInstance().SetAsyncImage (data ["img"] [2] ["thumb"].ValueAsString(), v3.FindChild ("Image3").GetComponent<Image> ());
				break;
			}
		} else {
			Comment.transform.FindChild ("v3").gameObject.SetActive (false);
		}
	}		

	/// <summary>
	/// Builds one stock row with its picture and name, and a level badge chosen from "count".
	/// </summary>
	private void AddFetSKUItem(JsonData data,GameObject Content){
		GameObject FetSKUItem = Instantiate (Resources.Load ("Prefabs/FetSKUItem")) as GameObject;		
		FetSKUItem.transform.parent = Content.transform;
		FetSKUItem.transform.localScale = new Vector3 (1,1,1);
		items.Add (FetSKUItem);		
		AsyncImageDownload.GetInstance().SetAsyncImage (data ["pic"].ValueAsString(), FetSKUItem.transform.FindChild ("Image").GetComponent<Image> ());
		FetSKUItem.transform.FindChild ("Name").GetComponent<Text> ().text = data ["name"].ValueAsString();		
		Transform countBg = FetSKUItem.transform.FindChild ("CountBg");
		Image CountImage = countBg.GetComponent<Image> ();
		Text SKUCount = countBg.FindChild ("Count").GetComponent<Text> ();
		int count = data ["count"].ValueAsInt ();
		Debug.Log ("count ----- " + count);
		// More than 10 uses the large badge, 6 to 10 the medium one, and 1 to 5 the small one with
		// the number itself, e.g. 3 gives "3件". Zero or less hides the badge and shows the "None"
		// child.
		if (count > 10) {
			CountImage.sprite = Resources.Load ("Textures/MachineL", typeof(Sprite)) as Sprite;
			SKUCount.text = "充足";
		} else if (count > 5) {
			CountImage.sprite = Resources.Load ("Textures/MachineM", typeof(Sprite)) as Sprite;
			SKUCount.text = "少量";
		} else if (count > 0) {
			CountImage.sprite = Resources.Load ("Textures/MachineS", typeof(Sprite)) as Sprite;
			SKUCount.text = count + "件";
		} else {
			countBg.gameObject.SetActive (false);
			FetSKUItem.transform.FindChild ("None").gameObject.SetActive (true);
		}
	}

	void OnDestroy(){
		// Only empties the list; the rows themselves are not destroyed here.
		items.Clear ();
	}

}
