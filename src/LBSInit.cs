/*
 * Places location-based prize models around the user and runs the tap-to-claim flow. Start reads
 * distance and timing settings from a local dict file, fetches the nearby list, and builds one
 * tagged model and one radar dot per entry. Each model's name packs its data into '#'-separated
 * fields that later taps read back. While no model is selected, Update refreshes the list after a
 * move or on a timer and raycasts taps; selecting a model hides the others and shows the claim or
 * navigation button. Claiming posts to the server and shows a result dialog, and CloseModels
 * restores the scene.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class LBSInit : MonoBehaviour
{
    public static string GROUP_TYPE = "2";
    /// <summary>
    /// RADIUS_MAP / RADIUS_CAN_SEE_MAX, here 2, turns a scaled coordinate offset into world units
    /// in GetLbsList; RADIUS_CAN_SEE_MAX also sets the distance at which scaleBase reaches zero.
    /// </summary>
    public const float RADIUS_MAP = 2000;
    public const float RADIUS_CAN_SEE_MAX = 1000;
    public const float RADIUS_CAN_SEE_MIN = 50;
    /// <summary>
    /// Multiplies each 3D model's scale in GetLbsList; 2D quads use a factor of 5 instead.
    /// </summary>
    public const float RADIUS_IMAGE_RADAR = 90;
    public const float SCALE_MAX = 2.0f;
    /// <summary>
    /// SCALE_MIN is the constant term in the model scale formula in GetLbsList.
    /// </summary>
    public const float SCALE_MIN = 0.8f;
    public const float Y_MAX = 120;
    public const float Y_MIN = -60;

    /// <summary>
    /// 外部扫描函数
    /// </summary>
    public static event FetDelegate FetEvent;//声明一个匿名委托
    public delegate void FetDelegate(string mid);
    /// <summary>
    /// Raises the static FetEvent, so every handler subscribed from any instance receives the id
    /// passed in.
    /// </summary>
    public static void OnClickFetEvent(string mid)
    {
        FetEvent(mid);//这里用来供外部调用
    }

    public GameObject canvas;

    /// <summary>
    /// Position the current list was fetched for; checkTime compares new fixes against it, and
    /// GetLbsList measures model distances from it.
    /// </summary>
    private float longitude;
    private float latitude;
    /// <summary>
    /// Seconds since the last movement check and since the last list refresh; both advance only
    /// while Update runs checkTime.
    /// </summary>
    private float lastInterval;
    private float lastInterval2;
    private InitLbsInfoBox InitLbsInfoBox;
    public GameObject augmenter;
    public Camera camera;
    public GameObject plane;
    public GameObject point;
    public GameObject Radar;
    public GameObject CenterPiont;
    public GameObject NavigationLayout;
    //页面控件
    private GameObject[] allObjects = new GameObject[0];
    /// <summary>
    /// Active 'lbs'-tagged models that are hidden when one is selected and shown again by
    /// CloseModels.
    /// </summary>
    private GameObject[] otherObjects;

    private GameObject freetrial;//免费试用标签
    private GameObject PromptBox;//消费者提示协议框 
    private GameObject CloseButton;//关闭模型按钮
    private GameObject particle_1;
    private GameObject particle_2;
    private Boolean firsttime = true;//第一次点击模型，开始射线监听动作
    private Boolean firsttimerecord = true;//第一次点击模型，开始记录点击动作
    private float animDuration = 1f;//动画时间
    /// <summary>
    /// True while no model is selected: Update then refreshes and raycasts for models. False hands
    /// taps to RayPhysics once canCheckButton is set.
    /// </summary>
    private Boolean isboolRey = true;
    /// <summary>
    /// Blocks a second claim request until the first one replies or fails.
    /// </summary>
    private Boolean isBoxOpen = true;

    [Serializable]
    public class Opdist
    {
        public string opDist;
        public string visualDist;
    }
    public GameObject Plane;
    public GameObject PrizeDialog;
    public GameObject Image;
    public GameObject Name;
    public GameObject Hint;
    public GameObject Button;

    private float AnimDuration = 0.5f;

    private float PrizeDialogScale;

    private GameObject mould;


    /// <summary>
    /// Fields 2, 5 and 7 of the selected model's name: its id, its schedule id and its 'x,y'
    /// location for navigation.
    /// </summary>
    private string selectModelId;
    private string selectModelScheduleId;
    private string selectModeLoc;

    private Animator aim;
    private Animator reelAim;

    private IphoneGyro ig;

    /// <summary>
    /// True while CloseModels tweens the model back; RayDetection ignores taps until the scale
    /// tween completes.
    /// </summary>
    private bool isMoving = false;
    /// <summary>
    /// Set after a claim reply; it lets Update route taps to RayPhysics so the prize mould or
    /// dialog can be dismissed.
    /// </summary>
    private bool canCheckButton = false;

    /// <summary>
    /// A tapped model at or within this distance shows the trial button; beyond it, the navigation
    /// layout shows.
    /// </summary>
    private float opDist;//显示试用标签区间
    private float visualDist;//显示模型区间

    /// <summary>
    /// Seconds between movement checks and the distance that counts as a move, from the dict file's
    /// moveRef and moveLimit.
    /// </summary>
    private float moveInterval;//MOVE_REF
    private float moveDist;//MOVE_LIMIT
    /// <summary>
    /// Seconds between unconditional list refreshes, from the dict file's ref entry.
    /// </summary>
    private float updateInterval;//UPDATE_REMOTE (s)

    private string dynamic_ui_text = string.Empty; //动态UI 


    // Use this for initialization
    void Start()
    {
        // The order matters. Settings and drawer objects must exist before the timers and dynamic
        // UI use them. UpdateLocation must run before GetLbsList, because the coroutine builds its
        // request from latitude and longitude before its first yield.
        InterfaceCommon.GetInstance().Record("13604", string.Empty, string.Empty, string.Empty, string.Empty); //统计

        InitGyro(); //初始化陀螺仪
        InitSetting(); //设置初始化
        InitLbsPublicObj();//抽屉的组件Find优化
        StartCoroutine(GetDynamicUI());//动态UI
        UpdateLocation(); //初始化位置
        StartCoroutine(GetLbsList()); //加载数据
        InitPrizeDialogSize();

    }

    /// <summary>
    /// 初始化陀螺仪
    /// </summary>
    void InitGyro()
    {
        // Later calls toggle this component's isOpen, so the camera must carry an IphoneGyro.
        this.ig = camera.GetComponent<IphoneGyro>();
    }

    /// <summary>
    /// 关闭陀螺仪
    /// </summary>
    void CloseGyro()
    {
        Debug.Log("关闭-------");
        this.ig.isOpen = false;
    }

    /// <summary>
    /// 打开陀螺仪
    /// </summary>
    void OpenGyro()
    {
        Debug.Log("打开+++++++");
        this.ig.isOpen = true;
    }

    //设置初始化
    private void InitSetting()
    {
        // Reads the local dict JSON; each setting is read as an int and stored as a float.
        string strSchedTmpl = FileUtils.ReadLocalText(AppSettings.AssetsPath, FileHelper.GetFileNameByID("dict"));
        JsonData schedTmplJsonData = JsonMapper.ToObject(strSchedTmpl);
        this.opDist = schedTmplJsonData["opDist"].ValueAsInt();
        this.visualDist = schedTmplJsonData["visualDist"].ValueAsInt();
        this.moveInterval = schedTmplJsonData["moveRef"].ValueAsInt();
        this.moveDist = schedTmplJsonData["moveLimit"].ValueAsInt();
        this.updateInterval = schedTmplJsonData["ref"].ValueAsInt();

    }

    //抽屉的功能组件
    void InitLbsPublicObj()
    {
        // Needs a ScriptManager object carrying InitLbsInfoBox and LbsPublicObject; the claim
        // flow's buttons and particles come from LbsPublicObject.
        GameObject ScriptManager = GameObject.Find("ScriptManager");
        this.InitLbsInfoBox = ScriptManager.GetComponent<InitLbsInfoBox>();
        LbsPublicObject LbsPublicObject = ScriptManager.GetComponent<LbsPublicObject>();
        freetrial = LbsPublicObject.OperationButton;
        PromptBox = LbsPublicObject.PromptBox;
        CloseButton = LbsPublicObject.CloseButton;
        particle_1 = LbsPublicObject.particle_1;
        particle_2 = LbsPublicObject.particle_2;
    }

    void Update()
    {
        // Selecting a model stops the refresh timers and model raycasts; after a claim reply, taps
        // go to RayPhysics instead.
        if (isboolRey == true)
        {
            checkTime();
            RayDetection();
        }
        else if (canCheckButton) {
            RayPhysics();
        }
    }

    /// <summary>
    /// 跟踪更新当前位置
    /// </summary>
    void UpdateLocation()
    {
        // Stores the fix as float, the precision that GetLbsList and checkTime work with.
        Location location = InterfaceCommon.GetInstance().GetLocation();
        this.latitude = (float)location.latitude;
        this.longitude = (float)location.longitude;
    }

    /// <summary>
    /// 跟踪时间，满足条件运行
    /// </summary>
    void checkTime()
    {
        this.lastInterval += Time.deltaTime;
        this.lastInterval2 += Time.deltaTime;
        // Example: with moveRef 5 and moveLimit 20, every 5 seconds a fresh fix 20 or more away
        // from the stored one replaces it, refetches the list and restarts the periodic refresh
        // timer; a smaller move only restarts the check timer.
        if (this.lastInterval >= this.moveInterval)
        {
            Location location = InterfaceCommon.GetInstance().GetLocation();
            float new_la = (float)location.latitude;
            float new_lo = (float)location.longitude;
            //判断距离
            if (MapUtils.GetDistance(new_la, new_lo, this.latitude, this.longitude) >= this.moveDist)
            {
                //中心点小圆点位置是实时刷新
                this.DestoryAllObjects();
                this.longitude = new_lo;
                this.latitude = new_la;
                StartCoroutine(GetLbsList());
                this.lastInterval2 = 0;
            }
            this.lastInterval = 0;
        }
        // Independent of movement, the whole list is rebuilt from a fresh fix every updateInterval
        // seconds.
        if (this.lastInterval2 >= this.updateInterval)
        {
            this.DestoryAllObjects();
            this.UpdateLocation();
            StartCoroutine(GetLbsList());
            this.lastInterval2 = 0;
        }
    }
    //销毁所有模型
    void DestoryAllObjects()
    {
        // allObjects starts empty, so a refresh due before any list reply destroys nothing and
        // still refetches. The radar dots under plane go too; GetLbsList makes them again.
        for (int i = 0; i < allObjects.Length; i++)
        {
            Destroy(allObjects[i]);
        }
        foreach (Transform dot in plane.transform)
        {
            Destroy(dot.gameObject);
        }
    }

    /******射线打击部分******/
    void RayDetection()
    {
        // isMoving blocks new selections while a closed model is still scaling back.
        if (isMoving == false && Input.GetMouseButtonDown(0))
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                //隐藏外部关闭按钮
                InterfaceCommon.GetInstance().HideCloseButton();
                InterfaceCommon.GetInstance().HideController();
                // Model names follow the layout built in GetLbsList: 0 type, 1 asset id, 2 model
                // id, 3 distance, 4 '2d' or '3d', 5 schedule id, 6 scale, 7 'x,y'.
                string[] msg = hit.transform.name.Split('#');
                float distance = float.Parse(msg[3]);
                // From here the model counts as selected: refresh timers and further model
                // raycasts stop until CloseModels.
                isboolRey = false;
                CloseButton.SetActive(true);
                //选中状态隐藏Radar
                Radar.SetActive(false);
                CloseGyro();
                this.selectModelId = msg[2];
                this.selectModelScheduleId = msg[5];
                //这里传入当前的选中LBS模型的定位信息
                this.selectModeLoc = msg[7];
                //统计
                InterfaceCommon.GetInstance().Record("13605", string.Empty, this.selectModelId, string.Empty, string.Empty);

                // Plays the 'Play' state on the model and on an animated child named Reel, if
                // present; CloseModel plays 'Back' on the same two.
                this.aim = hit.transform.gameObject.GetComponent<Animator>();
                if (this.aim != null)
                {
                    this.aim.Play("Play");
                    if (hit.transform.FindChild("Reel") != null)
                    {
                        GameObject tmp = hit.transform.FindChild("Reel").gameObject;
                        if (tmp != null)
                        {
                            reelAim = tmp.GetComponent<Animator>();
                            if (reelAim != null)
                            {
                                reelAim.Play("Play");
                            }
                        }
                    }

                }


                // Adds a touch handler matching the model kind; CloseModels removes whichever one
                // is present.
                if (msg[4] == "3d")
                {
                    hit.transform.gameObject.AddComponent<Touch3DMode>();
                }
                else if (msg[4] == "2d")
                {

                    hit.transform.gameObject.AddComponent<Touch2DMode>();
                }



                // Scale, position and rotation are saved before anything changes, so CloseModels
                // can tween back to them.
                PublicData.LBSamplification = hit.transform.gameObject;//需要放大的物体
                //存放原大小
                PublicData.LBSamplificationScale = new Vector3(hit.transform.gameObject.transform.localScale.x,
                                                                hit.transform.gameObject.transform.localScale.y,
                                                                hit.transform.gameObject.transform.localScale.z);
                //存放原位置
                PublicData.LBSamplificationpostion = new Vector3(hit.transform.gameObject.transform.position.x,
                                                                hit.transform.gameObject.transform.position.y,
                                                                hit.transform.gameObject.transform.position.z);
                //存放原角度
                PublicData.LBSamplificationRotation = new Vector3(hit.transform.localEulerAngles.x,
                                                                  hit.transform.localEulerAngles.y,
                                                                  hit.transform.localEulerAngles.z);
                // Retagging keeps the selected model out of the 'lbs' search below, so only the
                // others are hidden.
                hit.transform.gameObject.tag = "LockObject";
                otherObjects = GameObject.FindGameObjectsWithTag("lbs");
                HideObjects(otherObjects);//隐藏其他的模型

                // Undoes the distance factor from GetLbsList. A model placed with scale 4 is
                // divided by 4, leaving only its base factor of 90 for 3D or 5 for 2D, so near and
                // far models open at the same size.
                float scaleFactor = float.Parse(msg[6]);
                hit.transform.localScale = hit.transform.localScale / scaleFactor;
                InitLbsInfoBox.MoveIn(hit.transform.gameObject);

                // Field 3 is the distance measured when the list was built, not at tap time.
                // Within opDist the trial button shows unless the type is '2'; farther away the
                // navigation layout shows instead.
                if (distance <= opDist)
                {
                    if (msg[0] != "2")
                    {
                        freetrial.SetActive(true);
                    }
                }
                else
                {
                    NavigationLayout.SetActive(true);
                }


            }
        }
    }




    //动画执行结束
    void AnimationEnd()
    {
        // Turns the beam effects back on and attaches a touch handler to the enlarged model.
        Debug.Log("移动完毕");

        ColseParticle(true);

        AddTouchMode();
    }

    void AddTouchMode()
    {
        // Reads field 4 of the stored model's name. Any value other than '2d' gets the 3D handler,
        // whose axis is updated right after it is added. Does nothing if no model was ever
        // selected.
        GameObject PublicModel = PublicData.LBSamplification;
        if (PublicModel != null)
        {
            string[] msg = PublicModel.transform.name.Split('#');
            if (msg[4] == "2d")
            {
                PublicModel.AddComponent<Touch2DMode>();
            }
            else
            {
                Touch3DMode LbsPublic3DMode = PublicModel.AddComponent<Touch3DMode>();
                LbsPublic3DMode.UpdateAxis();
            }
        }
    }

    /// <summary>
    /// 隐藏物体
    /// </summary>
    /// <param name="objects"></param>
    void HideObjects(GameObject[] objects)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(false);
        }
    }
    /// <summary>
    /// 显示物体
    /// </summary>
    /// <param name="objects"></param>
    void ShowObjects(GameObject[] objects)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(true);
        }
    }



    /// <summary>
    /// 关闭模型
    /// </summary>
    public void CloseModel()
    {

        // Plays the reverse state on the model and its Reel child before restoring them.
        if (this.aim != null)
        {
            Debug.Log("播放关闭动画");
            this.aim.Play("Back");
        }
        if (this.reelAim != null)
        {
            this.reelAim.Play("Back");
        }
        CloseModels();
    }

    //关闭动作
    public void CloseModels() {
        // Resets the selection state so Update resumes refreshes and model taps; isMoving stays
        // true until the scale tween finishes. Needs a prior selection, because it reads
        // PublicData.LBSamplification and otherObjects, which RayDetection sets.
        canCheckButton = false;
        isboolRey = true;
        firsttime = true;
        firsttimerecord = true;
        isMoving = true;
        ColseParticle(false);
        Radar.SetActive(true);
        if (CloseButton.activeSelf == true)
        {
            CloseButton.SetActive(false);
        }
        if (freetrial.activeSelf == true)
        {
            freetrial.SetActive(false);
        }
        if (NavigationLayout.activeSelf == true)
        {
            NavigationLayout.SetActive(false);
        }
        this.InitLbsInfoBox.Hide();
        // Re-enabled because a claim hides every entry of allObjects, including the selected
        // model.
        PublicData.LBSamplification.SetActive(true);
        PublicData.LBSamplification
             .transform
             .DOScale(PublicData.LBSamplificationScale, animDuration).OnComplete(() =>
             {
                 isMoving = false;
             });
        // Position tweens back over the same second as scale, while rotation is set at once.
        PublicData.LBSamplification.transform.DOMove(PublicData.LBSamplificationpostion, animDuration);
        PublicData.LBSamplification.transform.localEulerAngles = PublicData.LBSamplificationRotation;
        // Restoring the tag lets the next selection find this model among the others again.
        PublicData.LBSamplification.tag = "lbs";

        Touch3DMode LbsPublic3DMode = PublicData.LBSamplification.GetComponent<Touch3DMode>();
        if (LbsPublic3DMode != null)
        {
            Destroy(LbsPublic3DMode);
        }
        Touch2DMode LbsPublic2DMode = PublicData.LBSamplification.GetComponent<Touch2DMode>();
        if (LbsPublic2DMode != null)
        {
            Destroy(LbsPublic2DMode);
        }

        ShowObjects(otherObjects);

        OpenGyro();
        InterfaceCommon.GetInstance().ShowController();
        InterfaceCommon.GetInstance().ShowCloseButton();

      
    }

    /// <summary>
    /// 加载LBS列表
    /// </summary>
    IEnumerator GetLbsList()
    {
        // The request is built synchronously when the coroutine starts, so it uses whatever
        // latitude and longitude are stored at that moment.
        var param = new JsonData();
        param["longitude"] = (double)this.longitude;
        param["latitude"] = (double)this.latitude;
        var json = new JsonData();
        json["loc"] = param;
        json["uid"] = InterfaceCommon.GetInstance().GetUserId();
        json["cid"] = InterfaceCommon.GetInstance().GetCityId();
        WWW www = WWWHelper.JSON(ServerUrls.LBS_LIST, json);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            String Jsonstring = www.text;
            Debug.Log("LbsList ---------- "+ Jsonstring);
            JsonData js = JsonMapper.ToObject(Jsonstring);
            // Replaces the array with one slot per entry; callers clear the old models first,
            // because after this the previous array is no longer referenced.
            this.allObjects = new GameObject[js["msg"].Count];
            for (int i = 0; i < js["msg"].Count; i++)
            {
                string type = js["msg"][i]["schedule"]["type"].ValueAsString();
                JsonData coordinates = js["msg"][i]["gps"]["coordinates"];
                // coordinates holds longitude first, then latitude, which is why x pairs with
                // longitude and y with latitude.
                float x = float.Parse(coordinates[0].ToString());
                float y = float.Parse(coordinates[1].ToString());
                // Example: an entry 0.001 degrees east and 0.0005 north gives x_ 100 and y_ 50.
                // That becomes world position (200, 0, 100) after the factor 2000/1000, and a
                // radar dot at about (-9, 4.5, 0).
                float x_ = (x - longitude) * 100000;
                float y_ = (y - latitude) * 100000;
                float L = MapUtils.GetDistance(y, x, latitude, longitude);
                // Scale shrinks with distance: L 0 gives (1.2 + 0.8)^2 = 4, L 500 gives 1.96 and L
                // 1000 gives 0.64. Past 1000, scaleBase turns negative, and the squared value
                // falls toward 0 near L 1667, then grows again (0.16 at L 2000).
                float scaleBase = (RADIUS_CAN_SEE_MAX - L) / RADIUS_CAN_SEE_MAX;
                float scale = Mathf.Pow(1.2f * scaleBase + SCALE_MIN, 2);
                JsonData threeD = js["msg"][i]["schedule"]["mould"]["threeD"];
                GameObject obj;
                // An entry without a threeD asset becomes a textured quad with a collider so
                // raycasts can hit it; an entry with an asset is loaded from its bundle.
                if (threeD == null || (string.IsNullOrEmpty(threeD.ValueAsString())))
                {
                    GameObject plane2d = GameObject.CreatePrimitive(PrimitiveType.Quad);
                    if (plane2d.GetComponent<BoxCollider>() == null)
                    {
                        plane2d.AddComponent<BoxCollider>();
                    }
                    plane2d.tag = "lbs";
                    plane2d.transform.parent = this.canvas.transform; //放置在画布下
                    plane2d.transform.position = new Vector3(x_ * RADIUS_MAP / RADIUS_CAN_SEE_MAX, 0, y_ * RADIUS_MAP / RADIUS_CAN_SEE_MAX); //设置位置
                    plane2d.transform.LookAt(camera.transform); //朝向
                    plane2d.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    plane2d.transform.localScale = new Vector3(plane2d.transform.localScale.x * scale * 5, plane2d.transform.localScale.y * scale * 5, plane2d.transform.localScale.z * scale * 5);
                    plane2d.GetComponent<Renderer>().material.mainTexture = FileUtils.LoadImageFromFile(AppSettings.AssetsPath, FileHelper.GetFileNameByID(js["msg"][i]["schedule"]["mould"]["pic"].ToString()), 20, 20);
                    plane2d.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
                    // This '#'-joined name is the only record of the entry's data that
                    // RayDetection and AddTouchMode read back.
                    plane2d.name = type + "#" + js["msg"][i]["schedule"]["mould"]["pic"].ToString() + "#" + js["msg"][i]["id"].ToString() + "#" + L + "#2d#" + js["msg"][i]["schedule"]["id"] + "#" + scale + "#" + x + "," + y; //设定物体名称
                    allObjects[i] = plane2d;
                }
                else
                {
                    obj = GetMode(threeD.ValueAsString());

                    if (obj.GetComponent<BoxCollider>() == null)
                    {
                        obj.AddComponent<BoxCollider>();
                    }
                    obj.tag = "lbs";
                    obj.transform.parent = this.canvas.transform; //放置在画布下
                    obj.transform.position = new Vector3(x_ * RADIUS_MAP / RADIUS_CAN_SEE_MAX, 0, y_ * RADIUS_MAP / RADIUS_CAN_SEE_MAX); //设置位置
                    obj.transform.LookAt(camera.transform); //朝向
                    // After facing the camera, only the yaw is kept, turned by 180 degrees, with
                    // pitch and roll set to zero.
                    obj.transform.localEulerAngles = new Vector3(0, obj.transform.localEulerAngles.y + 180, 0);
                    obj.transform.localScale = new Vector3(obj.transform.localScale.x * scale * RADIUS_IMAGE_RADAR,
                        obj.transform.localScale.y * scale * RADIUS_IMAGE_RADAR,
                        obj.transform.localScale.z * scale * RADIUS_IMAGE_RADAR);
                    obj.name = type + "#" + js["msg"][i]["schedule"]["mould"]["threeD"].ToString() + "#" + js["msg"][i]["id"].ToString() + "#" + L + "#3d#" + js["msg"][i]["schedule"]["id"] + "#" + scale + "#" + x + "," + y; //设定物体名称
                    allObjects[i] = obj;
                }

                // Each entry gets a radar dot under plane, mirrored on x; DestoryAllObjects clears
                // these together with the models.
                GameObject p = Instantiate(point);
                p.transform.parent = plane.transform; //放置在画布下
                p.transform.localPosition = new Vector3(-x_, y_, 0) / 11.111111f;

            }
        }
        else
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Error : GetLbsList " + www.error);
            }
        }
    }
    /// <summary>
    /// 动态UI
    /// </summary>
    /// <returns></returns>
    IEnumerator GetDynamicUI()
    {
        WWW www = WWWHelper.Post(ServerUrls.LBS_DYNSMIC_UI);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            String Jsonstring = www.text;
            Debug.Log("--------------:" + Jsonstring);
            JsonData js = JsonMapper.ToObject(Jsonstring);
            if ((bool)js["success"])
            {
                // Only entries under the '04' group are read: code '04-01' supplies the trial
                // button's icon, and '04-02' supplies a text kept in dynamic_ui_text.
                JsonData jsondata = js["msg"]["04"];
                AsyncImageDownload instance = AsyncImageDownload.GetInstance();
                for (int i = 0; i < jsondata.Count; i++)
                {
                    Debug.Log("devuser:" + jsondata[i]["code"]);
                    if (jsondata[i]["code"].Equals("04-01"))
                    {
                        if ((jsondata[i]["icon"].ToString() != null) && (!jsondata[i]["icon"].ToString().Equals(string.Empty)))
                        {
                            instance.SetAsyncImage(jsondata[i]["icon"].ToString(), freetrial.GetComponent<Image>());
                        }
                    }
                    if (jsondata[i]["code"].Equals("04-02"))
                    {
                        if ((jsondata[i]["text"].ToString() != null) && (!jsondata[i]["text"].ToString().Equals(string.Empty)))
                        {
                            dynamic_ui_text = jsondata[i]["text"].ToString();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 获取模型
    /// </summary>
    /// <returns></returns>
    private GameObject GetMode(string name)
    {
        Debug.Log(name);
        // The bundle file name comes from FileHelper for the id, and the asset inside is named by
        // the id itself. Unload(false) frees the bundle but keeps the instance's loaded assets.
        AssetBundle ab = AssetBundle.LoadFromFile(AppSettings.AssetsPath + "/" + FileHelper.GetFileNameByID(name));
        GameObject obj = AssetBundle.Instantiate(ab.LoadAsset(name)) as GameObject;
        ab.Unload(false);
        return obj;
    }

    #region 新版获取奖品逻辑修改于16/1/15

    /// <summary>
    /// 试用按钮的响应事件
    /// </summary>
    public void GetQunaTest() {
        // isBoxOpen stops repeated taps from sending several claim requests; it is set again after
        // the reply or on error.
        if (isBoxOpen == true)
        {
            isBoxOpen = false;
            freetrial.SetActive(false);
            CloseButton.SetActive(false);
            GetQuna(this.selectModelId);
            
        }
        
    }

    /// <summary>
    /// 得到qunabt
    /// </summary>
    /// <param name="id"></param>
    public void GetQuna(string id)
    {
        StartCoroutine(GetQunaById(id));
    }


    IEnumerator GetQunaById(string id) {
        //统计
        InterfaceCommon.GetInstance().Record ("13606", string.Empty, id, string.Empty, string.Empty);
        string uid = InterfaceCommon.GetInstance().GetUserId();
        JsonData json = new JsonData();
        json["userId"] = uid;
        json["deviceId"] = AppSettings.DeviceId;
        json["articleId"] = id;
        json["gid"] = "1";
        JsonData data = new JsonData();
        data["longitude"] = (double)this.longitude;
        data["latitude"] = (double)this.latitude;
        json["location"] = data;
        json["liteTy"] = "2";

        //这个接口需要授权认证
        WWW www = WWWHelper.JSONSecureRefresh(ServerUrls.APPLY_LITE, json, uid + AppSettings.DeviceId + id);

        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Debug.Log("GetQunaById ----------- " + www.text);
            JsonData jd = JsonMapper.ToObject(www.text);

            // Whatever the result, every model, the radar and the external buttons stay hidden
            // while the result is shown.
            isboolRey = false;
            this.freetrial.SetActive(false);
            this.CloseButton.SetActive(false);
            HideObjects(this.allObjects);
            Radar.SetActive(false);


            InterfaceCommon.GetInstance().HideCloseButton();
            InterfaceCommon.GetInstance().HideController();

            //关闭光束
            ColseParticle(false);
            if (jd["success"].ValueAsBoolean())
            {               
                string type = jd["type"].ValueAsString();
                // Type '0' means no prize and '1' through '5' are prize kinds; any other value
                // shows nothing, though canCheckButton is still set below.
                switch (type)
                {
                    case "0":
                        //未中奖
                        ShowNoDialog();
                        break;
                    case "1": //优惠
                    case "2": //发行
                    case "3": //红包
                    case "4": //实物
                    case "5":
                        // Waits one frame before the prize dialog opens.
                        yield return null;
                        //中奖
                        ShowYesDialog(jd["thumb"].ValueAsString(), jd["name"].ValueAsString());
                        // If the reply names a mould asset, it is also shown in front of the
                        // camera.
                        if (jd["mould"] != null) 
                        {
                            string mould = jd["mould"].ValueAsString();                            
                            if (!string.IsNullOrEmpty(mould))
                            {
                                ShowMould(mould);
                            }
                        }                       
                        break;
                }
            }
            else
            {
                // A failed reply of type '0' still shows the no-prize dialog. Any other failure
                // shows the server's message in the prompt box, whose close path calls CloseModel.
                if (jd["type"] != null && jd["type"].ValueAsString() == "0"){
                    // 已经领奖
                    ShowNoDialog();
                }else{
                    OpenPromptBox("哎 呀 呀", jd["msg"].ValueAsString(),"知道了");
                }
            }
            // Hands later taps to RayPhysics and allows another claim.
            canCheckButton = true;
            isBoxOpen = true;
        }else{
            // A failed request gives the claim and close buttons back, so the user can try again.
            if (!string.IsNullOrEmpty(www.error)){
                Debug.Log("error : GetQuna "+ www.error);
                isBoxOpen = true;
                freetrial.SetActive(true);
                CloseButton.SetActive(true);
            }
        }
    }


    /// <summary>
    /// 是否存在动画组件
    /// </summary>
    /// <param name="obj">物体</param>
    /// <returns>物体是否存在动画组件</returns>
    public bool isAnimator(GameObject obj)
    {
        if (obj.GetComponent<Animator>()!=null)
        {
            return true;
        }else{
            return false;
        }
    }



    /// <summary>
    /// 弹出自定制窗口
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="btn">按钮</param>
    public void OpenPromptBox(string title, string content,string btn) {

        this.InitLbsInfoBox.Hide();

        // The prompt box must have these child paths, each with a Text component.
        Transform Title = PromptBox.transform.Find("PromptBox_bg/Text");
        Transform Content = PromptBox.transform.Find("PromptBox_bg/Text Context");
        Transform Btn = PromptBox.transform.Find("PromptBox_bg/Button_bg/Button_Text");

        Title.GetComponent<Text>().text = title;
        Content.GetComponent<Text>().text = content;
        Btn.GetComponent<Text>().text = btn;

        // Grows from its current scale to full size over one second; ClosePromptBox shrinks it to
        // zero.
        iTween.ScaleTo(PromptBox, new Vector3(1f, 1f, 1f), 1f);
    }


    /// <summary>
    /// 收起消费者提示协议
    /// </summary>
    public void ClosePromptBox() {
        // Also restores the radar and the selected model through CloseModel, so it must only
        // follow a selection.
        iTween.ScaleTo(PromptBox, new Vector3(0f, 0f, 0f), 1f);

        Radar.SetActive(true);
        CloseModel();

        InterfaceCommon.GetInstance().ShowCloseButton();
        InterfaceCommon.GetInstance().ShowController();
    }

    /// <summary>
    /// 是否可以关闭粒子效果
    /// </summary>
    /// <param name="offno">opoff or opon</param>
    private void ColseParticle(bool offno) {
        // true shows both beam effects; false hides them.
        this.particle_1.SetActive(offno);
        this.particle_2.SetActive(offno);
    }

    /// <summary>
    /// 初始化中奖图
    /// </summary>
    void InitPrizeDialogSize() {
        RectTransform cavsousRT = canvas.GetComponent<RectTransform>();
        // Example: a 750-wide canvas gives 750 / 1125 ≈ 0.667, the scale both prize dialogs grow
        // to.
        PrizeDialogScale = cavsousRT.rect.width / 1125f;
    }

    public void ShowNoDialog(){
        this.InitLbsInfoBox.Hide();

        Image spr = PrizeDialog.GetComponent<Image>();
        // Loads the no-prize background from Resources and hides the prize image before scaling
        // the dialog in over 0.5 seconds.
        spr.sprite = Resources.Load("Textures/PrizeNo", typeof(Sprite)) as Sprite;

        Image.SetActive(false);
        Name.GetComponent<Text>().text = "什么都木有哦";
        Hint.GetComponent<Text>().text = "哎呀好可惜，换个姿势再来一次~";

        PrizeDialog.transform
            .DOScale(new Vector3(PrizeDialogScale, PrizeDialogScale, PrizeDialogScale), AnimDuration);
    }
  
    public void ShowYesDialog(string ImageStr, string NameStr)
    {
        this.InitLbsInfoBox.Hide();
        Image spr =PrizeDialog.GetComponent<Image>();
        spr.sprite = Resources.Load("Textures/PrizeYes", typeof(Sprite)) as Sprite;

        Image.SetActive(true);
        Name.GetComponent<Text>().text = NameStr;

        Hint.GetComponent<Text>().text = "在“我的奖品”里可以查看奖品信息";
        // The dialog scales in, over one second, only once the prize image has downloaded and
        // DoDialogAnim is called back.
        AsyncImageDownload.GetInstance().SetAsyncImage(ImageStr, Image.GetComponent<Image>(),DoDialogAnim);
       
    }

    private void DoDialogAnim()
    {
         PrizeDialog.transform
            .DOScale(new Vector3(PrizeDialogScale, PrizeDialogScale, PrizeDialogScale), animDuration);
    }
    

    /// <summary>
    /// 通过中奖图打开模板
    /// </summary>
    /// <param name="name">中奖图url</param>
    private void ShowMould(string name) {
        this.Plane.SetActive(true);
        this.mould = GetMould(name);
        this.mould.transform.name = "mould";
        // Placed at CenterPiont. The final rotation is copied from the camera, so the mould faces
        // the same way the camera does.
        this.mould.transform.position = this.CenterPiont.transform.position;
        this.mould.transform.localScale = new Vector3(this.mould.transform.localScale.x * 1f, this.mould.transform.localScale.y * 1f, mould.transform.localScale.z * 1f);
        this.mould.transform.LookAt(camera.transform);
        this.mould.transform.rotation = camera.transform.rotation;


        Animator aniMould = mould.GetComponent<Animator>();
        if (aniMould != null)
        {
            aniMould.Play("Play");
        }

        if (mould.transform.FindChild("Reel") != null)
        {
            GameObject mouldReel = mould.transform.FindChild("Reel").gameObject;
            if (mouldReel != null)
            {
                Animator aniMouldReel = mouldReel.GetComponent<Animator>();
                if (aniMouldReel != null)
                {
                    aniMouldReel.Play("Play");
                }
            }
        }
       
    }

    /// <summary>
    /// 点击模板，模板消失
    /// </summary>
    void RayPhysics() {
        // While a mould is shown, the first tap only removes it and its Plane. A later tap closes
        // the dialog if the ray hits an object named 'Button'.
        if (Input.GetMouseButtonDown(0))
        {
            if (this.mould != null)
            {
                Plane.SetActive(false);
                Destroy(mould);
                mould = null;
                return;
            }

            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Debug.Log(hit.transform.name);
                if (hit.transform.name == "Button")
                {
                    //放大页关闭方法           
                    HideDialog();

                }
            }
        }

    }

    /// <summary>
    /// 关闭模板区
    /// </summary>
    public void HideDialog(){

        // Shrinks the prize dialog over 0.5 seconds and restores the scene through CloseModel.
        PrizeDialog.transform
           .DOScale(new Vector3(0f, 0f, 0f), AnimDuration);

        CloseModel();
    }

    /// <summary>
    /// 获取模板
    /// </summary>
    /// <param name="name">模板url</param>
    /// <returns>模板</returns>
    private GameObject GetMould(string name)
    {
        
        // Same loading as GetMode, used for the prize mould named in the claim reply.
        AssetBundle ab = AssetBundle.LoadFromFile(AppSettings.AssetsPath + "/" + FileHelper.GetFileNameByID(name));
        GameObject obj = AssetBundle.Instantiate(ab.LoadAsset(name)) as GameObject;
        ab.Unload(false);
        return obj;
    }


    /// <summary>
    /// 开始导航
    /// </summary>
    public void Navigation()
    {
        // Passes field 7 of the selected model's name, the 'x,y' pair from the list, to the native
        // navigation call.
        InterfaceCommon.GetInstance().Record("13818", string.Empty, this.selectModelScheduleId, string.Empty, string.Empty);
        InterfaceCommon.GetInstance().Navigation(this.selectModeLoc);
    }


    #endregion
}
