/*
 * Runs the prize-draw flow in the AR scene. On Start it copies shared scene objects from the
 * ScriptManager's PublicObject, sizes the dialog from the canvas width and wires the prompt-box
 * and operation buttons. Pressing the operation button posts a JSON request with user, device,
 * article and location data. The reply opens a win dialog (possibly with a model loaded from an
 * asset bundle), a no-prize dialog, or a prompt box showing the server message. Closing a dialog
 * or the prompt box goes through ResetObjects, which restores the tracked object in
 * PublicData.current and restarts tracking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using EasyAR;

public class InitPrizeDialog : MonoBehaviour {
  /// <summary>
  /// Size the prize dialog tweens up to: canvas width over 1125, so a 562.5-wide canvas gives 0.5.
  /// </summary>
  private float PrizeDialogScale;


  public Camera Camera;
  /// <summary>
  /// Image, Name and Hint are the parts of the prize dialog that ShowYesDialog and ShowNoDialog
  /// fill in.
  /// </summary>
  public GameObject Canvas, Plane, PrizeDialog, Image, Name, Hint, Button;

  private ImageTrackerBehaviour tracker;
  private InitCircle InitCircle;
  private InitInfoBox InitInfoBox;

  /// <summary>
  /// Copied from PublicObject in InitObjects; mould holds the model shown by ShowMould until a
  /// click destroys it.
  /// </summary>
  private GameObject
  RenderCamera,
  CenterPointer,
  PromptBox,
  PromptBoxButton,
  OperationButton,
  Reset,
  particle_1,
    particle_2,
    mould;


  private float AnimDuration = 0.5f;
  public static string TextContext = string.Empty;




  /// <summary>
  /// InitObjects must run first, because InitListener attaches to PromptBoxButton and
  /// OperationButton, which it looks up.
  /// </summary>
  void Start() {
    InitObjects();
    InitSize();
    InitListener();
  }

  void Update() {
    RayDetection();
  }

  void InitSize() {
    RectTransform canvas, prizeDialog;
    // 获取设备区域
    canvas = Canvas.GetComponent<RectTransform>();
    prizeDialog = PrizeDialog.GetComponent<RectTransform>();
    PrizeDialogScale = canvas.rect.width / 1125;
  }

  void InitObjects() {
    GameObject ScriptManager = GameObject.Find("ScriptManager");
    InitCircle = ScriptManager.GetComponent<InitCircle>();
    InitInfoBox = ScriptManager.GetComponent<InitInfoBox>();
    tracker = FindObjectOfType<ImageTrackerBehaviour>();

    PublicObject publicObject = ScriptManager.GetComponent<PublicObject>();
    RenderCamera = publicObject.RenderCamera;
    CenterPointer = publicObject.CenterPoint;
    Reset = publicObject.Reset;
    OperationButton = publicObject.OperationButton;
    PromptBox = publicObject.PromptBox;
    // The button is found by its path under PromptBox, so renaming PromptBox_bg or Button_bg makes
    // FindChild return null and the .gameObject access throws.
    PromptBoxButton = PromptBox.transform.FindChild("PromptBox_bg").FindChild("Button_bg").gameObject;
    particle_1 = publicObject.ParticleEffectOne;
    particle_2 = publicObject.ParticleEffectTwo;
  }

  void InitListener() {
    PromptBoxButton.GetComponent<Button>().onClick.AddListener(() => {
      HideBox();

    });

    OperationButton.GetComponent<Button>().onClick.AddListener(() => {
      GetQuna();
    });
  }

  /// <summary>
  /// Hides the operation and reset buttons so the request cannot be started again while it runs; a
  /// failed request shows them again.
  /// </summary>
  public void GetQuna() {
    // StartCoroutine runs GetQunaById up to its first yield, so the request is already built and
    // sent before these buttons are hidden.
    StartCoroutine(GetQunaById());
    OperationButton.SetActive(false);
    Reset.SetActive(false);
  }

  IEnumerator GetQunaById() {
    string userId = InterfaceCommon.GetInstance().GetUserId();
    // The article id is the name of the current tracked object, so this throws if
    // PublicData.current is null.
    string articleId = PublicData.current.name;

    // 行浏览次数13603
    InterfaceCommon.GetInstance().Record("13603", "", articleId, "", "");


    JsonData userInfo = new JsonData ();
    userInfo["userId"] = userId;
    userInfo["deviceId"] = AppSettings.DeviceId;
    userInfo["articleId"] = articleId;
    userInfo["gid"] = "1";

    Location loc = InterfaceCommon.GetInstance().GetLocation();
    JsonData location = new JsonData ();
    location["longitude"] = loc.longitude;
    location["latitude"] = loc.latitude;
    userInfo["location"] = location;
    userInfo["liteTy"] = "1";
    Debug.Log(userInfo.ToJson());
    // The third argument joins the user id, device id and article id in that order.
    WWW www = WWWHelper.JSONSecureRefresh(ServerUrls.APPLY_LITE, userInfo, userId + AppSettings.DeviceId + articleId);
    yield return www;

    // On a reply, the tracked object, info box, particles, reset button and close button are all
    // hidden before the result is read.
    if (www.isDone && string.IsNullOrEmpty(www.error)) {
      Debug.Log(www.text);

      JsonData jd = JsonMapper.ToObject(www.text);

      if (PublicData.current != null) {
        PublicData.current.SetActive(false);
      }
      InitInfoBox.Hide();
      CloseParticle(false);
      Reset.SetActive(false);
      InterfaceCommon.GetInstance().HideCloseButton();

      // Types "1" to "5" show the win dialog and "0" the no-prize one; any other type shows
      // nothing, and the hidden buttons stay hidden.
      if (jd["success"].ValueAsBoolean()) {
        // type: 0未中奖
        string type = jd["type"].ValueAsString();

        switch (type) {
        case "0"://未中奖
          ShowNoDialog();
          break;

        case "1"://1.阅
        case "2"://2.赞
        case "3"://3.转发
        case "4"://4.领取
        case "5"://5直取：直接领取
          {
            ShowYesDialog(jd["thumb"].ValueAsString(), jd["name"].ValueAsString());
            // The model is optional: a missing or empty mould only shows the win dialog.
            if (jd["mould"] != null) {
              string mould = jd["mould"].ValueAsString();
              if (!string.IsNullOrEmpty(mould)) {
                ShowMould(mould);
              }
            }
            break;
          }
        }
      } else {
        // A failed reply that still carries type "0" is treated as a plain loss; other failures
        // show the server's msg in the prompt box.
        if (jd["type"] != null && jd["type"].ValueAsString() == "0") {
          //未中奖
          ShowNoDialog();
        } else {
          OpenPromptBox("哎 呀 呀", jd["msg"].ValueAsString(), "知道了");
        }
      }

    } else if (www.error != null) {
      Debug.Log("error : " + www.error);
      OperationButton.SetActive(true);
      Reset.SetActive(true);
    }

  }

  /// <summary>
  /// Title, body and button text are found by fixed paths under PromptBox. Tracking stops until
  /// HideBox runs ResetObjects, which restarts it.
  /// </summary>
  public void OpenPromptBox(string title, string content, string btn) {
    Transform Title = PromptBox.transform.Find("PromptBox_bg/Text");
    Transform Content = PromptBox.transform.Find("PromptBox_bg/Text Context");
    Transform Btn = PromptBox.transform.Find("PromptBox_bg/Button_bg/Button_Text");
    Title.GetComponent<Text>().text = title;
    Content.GetComponent<Text>().text = content;
    Btn.GetComponent<Text>().text = btn;
    PromptBox.transform.DOScale(new Vector3(1f, 1f, 1f), AnimDuration);

    tracker.StopTrack();
  }

  public void CloseParticle(bool active) {
    particle_1.SetActive(active);
    particle_2.SetActive(active);
  }

  /// <summary>
  /// Loses the prize image and shows fixed texts on the PrizeNo background.
  /// </summary>
  public void ShowNoDialog() {
    Image image = PrizeDialog.GetComponent<Image>();
    image.sprite = Resources.Load("Textures/PrizeNo", typeof(Sprite)) as Sprite;
    Image.SetActive(false);
    Name.GetComponent<Text>().text = "什么都木有哦";
    Hint.GetComponent<Text>().text = "哎呀好可惜，换个姿势再来一次~";
    PrizeDialog.transform.DOScale(new Vector3(PrizeDialogScale, PrizeDialogScale, PrizeDialogScale), AnimDuration);
  }

  public void ShowYesDialog(string ImageStr, string NameStr) {
    Image image = PrizeDialog.GetComponent<Image>();
    image.sprite = Resources.Load("Textures/PrizeYes", typeof(Sprite)) as Sprite;

    Image.SetActive(true);

    // The prize thumbnail is loaded asynchronously into the dialog's Image, so it may appear after
    // the dialog has scaled in.
    AsyncImageDownload.GetInstance().SetAsyncImage(ImageStr, Image.GetComponent<Image>());
    Name.GetComponent<Text>().text = NameStr;
    Hint.GetComponent<Text>().text = "在“我的奖品”里可以查看奖品信息";
    PrizeDialog.transform.DOScale(new Vector3(PrizeDialogScale, PrizeDialogScale, PrizeDialogScale), AnimDuration);
  }

  /// <summary>
  /// HideBox and HideDialog shrink their panel to zero and then return the scene to scanning
  /// through ResetObjects.
  /// </summary>
  public void HideBox() {
    PromptBox.transform.DOScale(new Vector3(0f, 0f, 0f), AnimDuration);
    ResetObjects();
  }

  public void HideDialog() {
    PrizeDialog.transform.DOScale(new Vector3(0f, 0f, 0f), AnimDuration);
    ResetObjects();
  }



  /// <summary>
  /// Puts child 0 of the current object back to its saved local position, rotation and scale, and
  /// rewinds its video if it has one. It then deactivates the object and clears PublicData.current,
  /// so a second call skips that block. After that it shows the guide circle, controller and close
  /// button, restarts tracking, and hides the reset and operation buttons.
  /// </summary>
  private void ResetObjects() {
    if (PublicData.current != null) {
      Transform tran = PublicData.current.transform.GetChild(0);

      tran.localPosition = PublicData.OriginalPosition;
      tran.localEulerAngles = PublicData.OriginalEulerAngles;
      tran.localScale = PublicData.OriginalScale;

      VideoPlayerBaseBehaviour video;

      // Assigns and tests in one step: the Unity object counts as false when the child has no
      // video player.
      if (video = tran.GetComponent<VideoPlayerBaseBehaviour>()) {
        video.Seek(0);
      }

      PublicData.current.SetActive(false);
      PublicData.current = null;
    }

    CloseParticle(false);
    //重新开启引导圈
    InitCircle.Show();
    InitInfoBox.Hide();
    InterfaceCommon.GetInstance().ShowController();
    InterfaceCommon.GetInstance().ShowCloseButton();
    tracker.StartTrack();
    Reset.SetActive(false);
    OperationButton.SetActive(false);
  }



  private void ShowMould(string name) {
    Plane.SetActive(true);
    mould = GetMould(name);
    mould.transform.name = "mould";
    mould.transform.position = CenterPointer.transform.position;
    mould.transform.localScale = new Vector3(mould.transform.localScale.x, mould.transform.localScale.y, mould.transform.localScale.z);
    mould.transform.LookAt(RenderCamera.transform);
    mould.transform.rotation = RenderCamera.transform.rotation;

    Animator anim = mould.GetComponent<Animator>();
    if (anim != null) {
      anim.Play("Play");
    }
    // A child named Reel gets its own "Play" animation, separate from the root's.
    if (mould.transform.FindChild("Reel") != null) {
      GameObject obj = mould.transform.FindChild("Reel").gameObject;
      if (obj != null) {
        Animator anime = obj.GetComponent<Animator>();
        if (anime != null) {
          anime.Play("Play");
        }
      }
    }
  }

  /// <summary>
  /// While a model is shown, any click removes it and Plane without raycasting. Otherwise a click
  /// that hits an object named "Button" closes the prize dialog.
  /// </summary>
  private void RayDetection() {
    if (Input.GetMouseButtonDown(0)) {
      if (mould != null) {
        Plane.SetActive(false);
        DestroyObject(mould);
        mould = null;
      } else {
        Ray ray = Camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)) {
          Debug.Log(hit.transform.name);
          if (hit.transform.name == "Button") {
            HideDialog();
          }
        }
      }

    }
  }

  private GameObject GetMould(string name) {

    // The bundle file name comes from FileHelper.GetFileNameByID, and the asset inside is loaded
    // by the same name.
    AssetBundle ab = AssetBundle.LoadFromFile(AppSettings.AssetsPath + "/" + FileHelper.GetFileNameByID(name));
    GameObject obj = Instantiate(ab.LoadAsset(name)) as GameObject;
    // Unload(false) frees the bundle but leaves the instantiated model alive.
    ab.Unload(false);
    return obj;
  }
}
