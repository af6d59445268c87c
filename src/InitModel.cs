/*
 * Fetches a list of AR plans from the server, fills a grid with one clickable item per plan, and
 * on a click swaps the 2D interface for a 3D view that shows the plan's model loaded from a local
 * asset bundle. Start registers the back handlers and starts the download coroutine, which parses
 * the reply and hands the list to ShowMachineData. Each item carries its plan id and play mark in
 * its GameObject name, and a click passes that name on to load, place, animate and describe the
 * model. The back buttons reverse the switch and destroy whatever sits under ModelLocation, so one
 * model is shown at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class InitModel : MonoBehaviour {

    public GameObject gridlayoutgroup;

    public GameObject GridLayoutMask;

    public GameObject Title;

    //新增返回视图
    public GameObject background;

    /// <summary>
    /// Spawn point and parent for the shown model; all of its children are destroyed when the 3D
    /// view is left.
    /// </summary>
    public GameObject ModelLocation;

    /// <summary>
    /// These four are toggled together by Activation3dModel: the 2D pair is on while the 3D pair is
    /// off, and the reverse.
    /// </summary>
    public GameObject Canvas3D;
    public GameObject Camera3D;
    public GameObject MainCamera2D;
    public GameObject Canvas2D;

    //设置为UI上的操作
    public Camera ModelCamera3D;

    public GameObject Loading;

    /// <summary>
    /// 显示框
    /// </summary>
    InitModelShowInfoBox initmodelshowinfobox;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject modelshowback;

    /// <summary>
    /// AR平面返回按钮
    /// </summary>
    public GameObject Plan;

    /// <summary>
    /// Id of the model on show.
    /// </summary>
    private string modelId = string.Empty;

	// Use this for initialization
	void Start () {

        //获取脚本
        // Requires an active "ScriptManage" object carrying InitModelShowInfoBox.
        initmodelshowinfobox = GameObject.Find("ScriptManage").GetComponent<InitModelShowInfoBox>();

        //注册返回按钮
        EventTriggerListener.Get(modelshowback).onClick = BackOnclick;
        // Both back controls share one handler, which also hides whichever of them was clicked.
        EventTriggerListener.Get(Plan).onClick = BackOnclick;

        StartCoroutine(ObtainMachineData());
	}
	
	// Update is called once per frame
	void Update () {

        // Polled every frame because it reacts to a held button rather than to a click event.
        Raycasts();
	}

    /// <summary>
    /// 服务器取机床数据
    /// </summary>
    IEnumerator ObtainMachineData()
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        if (AppSettings.IsUnity)
        {
            // In the editor the city is fixed to "1"; on a device the user's city from AppSettings is sent.
            headers.Add("cid", "1");
        }
        else
        {
            headers.Add("cid", AppSettings.CityId);
        }

        // The body is an empty JSON object in UTF-8; giving WWW body bytes makes it send a POST
        // carrying the cid header.
        JsonData jd = new JsonData();
        byte[] bs = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson(jd));
        WWW www = new WWW(ServerUrls.AR_PLAN_LIST.ToUrl(), bs, headers);
        // On a network error nothing is parsed and the grid stays empty.
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string jsondata = www.text;
            Debug.Log("---:" + jsondata + string.Empty);

            //解析JSON数据
            JsonData alldata = JsonMapper.ToObject(jsondata);
            List<RalleDor.ArPlan> arplans = new List<RalleDor.ArPlan>();
            // Only when the reply's success flag is true is the msg array read; otherwise no items
            // are built.
            if ((bool)alldata["success"])
            {
                //获取数据内容 
                JsonData data = alldata["msg"];
                for (int i = 0; i < data.Count; i++)
                {
                    JsonData ardata = data[i];
                    RalleDor.ArPlan arplan = new RalleDor.ArPlan();
                    // A null field is replaced by a placeholder text such as "id is null", so the
                    // entry is still added to the list.
                    if (ardata["id"] != null)
                    {
                        arplan.id = ardata["id"].ValueAsString();
                    }
                    else
                    {
                        arplan.id = "id is null";
                    }

                    if (ardata["mid"] != null)
                    {
                        arplan.mid = ardata["mid"].ValueAsString();
                    }
                    else
                    {
                        arplan.mid = "mid is null";
                    }

                    if (ardata["name"] != null)
                    {
                        arplan.name = ardata["name"].ValueAsString();
                    }
                    else
                    {
                        arplan.name = "name is null";
                    }

                    if (ardata["pic"] != null)
                    {
                        arplan.pic = ardata["pic"].ValueAsString();
                    }
                    else
                    {
                        arplan.pic = "pic is null";
                    }

                    //播放标记
                    if (ardata["identi"] != null)
                    {
                        arplan.identi = ardata["identi"].ValueAsString();
                    }
                    else
                    {
                        arplan.identi = "identi is null";
                    }

                    //入list
                    arplans.Add(arplan);
                } 

                //展示数据
                ShowMachineData(arplans);
            }
        }
    }


    /// <summary>
    /// 根据list展现数据
    /// </summary>
    /// <param name="arplans"></param>
    public void ShowMachineData(List<RalleDor.ArPlan> arplans)
    {
        GameObject obj = Resources.Load("MachineItem") as GameObject;
        Vector3 oriVec = new Vector3(1, 1, 1);
        for (int i = 0; i < arplans.Count; i++)
        {
            GameObject prefabsInstantiate = Instantiate(obj);
            // Parenting to the grid lets its layout place the item. The name set next encodes id
            // and identi: id 7 with identi lathe gives "7#lathe_3d", which ShowModelandInfo later
            // splits.
            prefabsInstantiate.transform.parent = gridlayoutgroup.transform;
            
            //因为是异步校验，可能database名部相呼应
            //所以逐条存放在name中。
            prefabsInstantiate.name = arplans[i].id + "#" + arplans[i].identi + "_3d"; 

            // The MachineItem prefab must have children named machinname with a Text and
            // machinImage with an Image; the picture is read from a file under
            // AppSettings.AssetsPath named from the plan's pic value.
            prefabsInstantiate.transform.FindChild("machinname").GetComponent<Text>().text = arplans[i].name;

            //这张图片应该是后台给的,
            //下幅地址
            prefabsInstantiate.transform.FindChild("machinImage").GetComponent<Image>().sprite = FileUtils.LoadByIOImage(AppSettings.AssetsPath + "/" + FileHelper.GetFileNameByID(arplans[i].pic));
            //规范化rect放大后导致item 样式混乱
            prefabsInstantiate.GetComponent<RectTransform>().localScale = oriVec;
            //监听按键
            EventTriggerListener.Get(prefabsInstantiate).onClick = ChildOnclick;
        }
    }

    /// <summary>
    /// 根据点击的item，获取不同的模型
    /// </summary>
    /// <param name="go"></param>
    private void ChildOnclick(GameObject go)
    {
        Activation3dModel(true);
        ShowModelandInfo(go.name);
    }

    /// <summary>
    /// 监听返回按钮
    /// </summary>
    /// <param name="go"></param>
    private void BackOnclick(GameObject go)
    {
        Activation3dModel(false);
        go.SetActive(false);
    }

    /// <summary>
    /// 激活立体模型管理后续消耗
    /// </summary>
    public void Activation3dModel(bool b)
    {
        // Besides the cameras and canvases, the close button and controller from InterfaceCommon
        // are hidden while 3D is active and restored afterwards.
        if (b)
        {
            MainCamera2D.SetActive(false);
            Canvas2D.SetActive(false);
            Canvas3D.SetActive(true);
            Camera3D.SetActive(true);

            //隐藏其他按钮
            InterfaceCommon.GetInstance().HideCloseButton();
            InterfaceCommon.GetInstance().HideController();

        }
        else
        {
            MainCamera2D.SetActive(true);
            Canvas2D.SetActive(true);
            Canvas3D.SetActive(false);
            Camera3D.SetActive(false);

            //显示其他按钮
            InterfaceCommon.GetInstance().ShowCloseButton();
            InterfaceCommon.GetInstance().ShowController();

            // Destroy takes effect at the end of the frame, so the children stay in place while
            // this loop walks them.
            foreach (Transform tran in ModelLocation.transform)
            {
                //删除上一个模型
                GameObject.Destroy(tran.gameObject);
            }

        }
    }

    /// <summary>
    /// 展示模型，和文本
    /// </summary>
    /// <param name="name"></param>
    public void ShowModelandInfo(string name)
    {
        
        //储存模型大小
        Vector3 modelSize = new Vector3(15, 15, 15);
        Vector3 machineSize = new Vector3(5, 5, 5);
        // For "7#lathe_3d", name_id[0] is "7" and name_id[1] is "lathe_3d", so the asset looked up
        // keeps the "_3d" suffix; an id containing '#' would shift these parts.
        string[] name_id = name.Split('#');
        
        //用于按键判断
        modelId = name_id[0];

        //模型
        GameObject currentCADModel = GetMode(name_id[1]);
        //设置模型名称
        currentCADModel.name = name_id[0];
        //物体出生的地方
        currentCADModel.transform.position = new Vector3(ModelLocation.transform.position.x, ModelLocation.transform.position.y, ModelLocation.transform.position.z);
        
        //添加到指定的目录下面
        currentCADModel.transform.parent = ModelLocation.transform;
        //3d模型
        currentCADModel.AddComponent<Touch3DMode>();
        //右上角的显示框
        initmodelshowinfobox.MoveIn(currentCADModel);
        //动画播放
        AnimatorControl(currentCADModel, true);
        //背景显示
        modelshowback.SetActive(true);
    }

    /// <summary>
    /// 取模型
    /// </summary>
    /// <returns></returns>
    GameObject GetMode(string name)
    {
        Debug.Log("C://" + name); 
        // The bundle file name is derived from the asset name by FileHelper.GetFileNameByID, and
        // the asset inside must carry that same name.
        AssetBundle ab = AssetBundle.LoadFromFile(AppSettings.AssetsPath + "/" + FileHelper.GetFileNameByID(name));
        var prefab = ab.LoadAsset(name);
        GameObject modelObj = Instantiate(prefab) as GameObject;
        // Unload(false) frees the bundle but keeps the loaded prefab and its clone, so the same
        // bundle file can be loaded again on the next click.
        ab.Unload(false); //释放包

        return modelObj;
    }

    /// <summary>
    /// 射线检测，点击空白地方消失文字框
    /// </summary>
    void Raycasts()
    {
        
        // GetMouseButton is true on every frame the button or a touch is held, so the check
        // repeats throughout a press.
        if (Input.GetMouseButton(0))
        {
            Ray ray = ModelCamera3D.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                GameObject objectHit = hit.collider.gameObject;
                // Only a hit on an object named exactly "Plane" closes the box, and only while the
                // box reports it is shown; hits on the model are ignored.
                if("Plane".Equals(objectHit.name))
                {
                    if (initmodelshowinfobox.isShow)
                    {
                        initmodelshowinfobox.MoveOut();
                    }
                }
            }
            Debug.DrawLine(ray.origin, hit.point);
        }
    }

    /// <summary>
    /// 动画状态控制
    /// gamobject 物体对象，可以手动查找gameobject.find,也可以直接从断言中查找
    /// isshow true表示播放，false表示停止
    /// </summary>
    void AnimatorControl(GameObject obj, bool isShow)
    {
        GameObject secondObj = null;
        Animator inAn = null;
        // The root and an optional child named Reel may each have an Animator; on play the Reel is
        // played only when the root also has one, while on stop each gets "Back" independently.
        Animator reelAn = obj.GetComponent<Animator>();

        if (obj.transform.FindChild("Reel") != null)
        {
            secondObj = obj.transform.FindChild("Reel").gameObject;
        }
        if (secondObj != null)
        {
            inAn = secondObj.GetComponent<Animator>();
        }

        if (isShow)
        {
            if (reelAn != null)
            {
                reelAn.Play("Play");
                if (obj.transform.FindChild("Reel") != null && secondObj != null
                    && inAn != null)
                {
                    inAn.Play("Play");
                }
            }
        }
        else
        {
            if (reelAn != null)
            {
                Debug.Log("播放关闭动画");
                reelAn.Play("Back");
            }
            if (inAn != null)
            {
                inAn.Play("Back");
            }
        }
    }

    /// <summary>
    /// 是否包含动画
    /// </summary>
    /// <param name="obj"></param>
    public bool isAnimator(GameObject obj)
    {
        //获取皮带轮动画
        Animator belt = obj.GetComponent<Animator>();

        // Checks only the root object's Animator; a Reel child's Animator is not considered.
        if (belt != null)
        {
            return true;
        }

        return false;
    }
}
