/*
 * Lays out a GridLayoutGroup in three columns and fills it from a server list. Start derives
 * square cell sizes from the RectTransform width. When LBSInit.FetEvent delivers a type-6 message,
 * GetFetList posts FetMid and a user id to the Fet_Sku_List URL. SetItemNumber then reuses or
 * instantiates one child per entry of msg and fills in its name, picture and stock. SetGridHeight
 * finally stretches the height to fit the visible rows, relying on the cell size and recTranHeight
 * set in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System;
/// <summary>
/// 高度自适应，添加到对应的游戏对象上
/// </summary>
public class GridHeightAutoController :MonoBehaviour {
    public GameObject item;

    //列数
    private int lineNum = 3;
    //宽高比
    private float itemWidthToHeight=1;

    //宽度间距
    private int cellPaddingX=10;
    //高度间距
    private int cellPaddingY;

    //挂载的组件，Grid
    private GridLayoutGroup grid;
    /// <summary>
    /// Taken from this same object, so grid.transform and transform below are the same Transform.
    /// </summary>
    private RectTransform recTran;
    private float recTranWidth;
    private float recTranHeight;
    private float itemWidth;
    private float itemHeight;
	private string FetMid = string.Empty;
	private string jsonStr;
    private void Awake()
    {
        //获取组件
        grid = this.GetComponent<GridLayoutGroup>();
        //获得rect
        recTran = this.GetComponent<RectTransform>();
    }

    // Use this for initialization
    void Start () {
        //初始化，这里我只做了grid的宽高比和列数的变换

        //获取ScrollView的宽高
        recTranWidth = recTran.rect.width;
        Debug.Log(" width : " + recTran.rect.width);
        // Kept as the minimum height that SetGridHeight will set.
        recTranHeight = recTran.rect.height;
        //计算cell的宽度
        itemWidth = (recTranWidth - (lineNum - 1) * cellPaddingX) / lineNum;
        //计算cell的高度
        itemHeight = itemWidthToHeight * itemWidth;
        // Example: a width of 330 with 3 columns and padding 10 gives (330 - 2*10) / 3 ≈ 103.3,
        // and the 1:1 ratio makes the height equal.
        Debug.Log("cellWidth:" + itemWidth);

        //开始设置
        Vector2 itemSize = new Vector2(itemWidth, itemHeight);
        grid.cellSize = itemSize;
        
        // cellPaddingY is never assigned, so the vertical spacing stays at 0.
        Vector2 grideInterval = new Vector2(cellPaddingX, cellPaddingY);
        grid.spacing = grideInterval;
	}

    void OnEnable()
    {
        LBSInit.FetEvent += FetList;
    }
    void OnDisable()
    {
        LBSInit.FetEvent -= FetList;
    }

    void FetList(string mid)
    {
        string[] tempArrayInfo = mid.Split('#');
        if (tempArrayInfo[0] == "6")
        {
            FetMid = tempArrayInfo[1];
            StartCoroutine(GetFetList());
        }

    }
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator GetFetList()
	{
		string uid = "YOUR_USER_ID";
		string url = ServerUrls.Fet_Sku_List.ToUrl() + FetMid + "/" + uid;
		WWW info = WWWHelper.Post (url);
		yield return info;
		string jsonString = info.text.ToString();
		print (jsonString);
		JsonData json = JsonMapper.ToObject(jsonString);
		Debug.Log ("success:" + json ["success"]+ "  msg:"+ json ["msg"] );
		// Layout and height are updated only for a non-empty msg array; an empty reply leaves the
		// grid as it was.
		if (json ["msg"].Count > 0) {
			SetItemNumber (json);
			//设置适应高度
			SetGridHeight (lineNum);
		}
	}

    //设置Grid的高度
    private void SetGridHeight(int lineNum){
        //Grid中显示的子物体的个数（多出的已隐藏，不算）
        float itemNum = 0;
        foreach (Transform child in transform) {
            if (child.gameObject.activeSelf) itemNum++;
        }
        //所有cell的高度
        float height = 0;
        if (itemNum > 0)
        {
            // Rounds up to whole rows: 7 visible items in 3 columns give floor(9/3) = 3 rows, each
            // cell height plus cellPaddingY tall.
            height = (Mathf.Floor((itemNum + lineNum - 1) / lineNum)) * (grid.cellSize.y + cellPaddingY);
        }
        //设置高度
        grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height < recTranHeight ? recTranHeight : height);
    }
	
	//shezhixaing数量
	private void SetItemNumber(JsonData json){
		int itemJsonNum = json["msg"].Count;
		int itemGameNum = grid.transform.childCount;
		print(itemJsonNum+"_____+++++");
		if (itemGameNum >= 0) {
			//缓存子物体
			List<GameObject> itemList = new List<GameObject> ();
			for (int i = 0; i < itemGameNum; i++) {
				itemList.Add (grid.transform.GetChild (i).gameObject);
			}
			GameObject parentItem = item;

			// Every index of the list is filled: children that already exist are reused and
			// refilled, the rest are instantiated, and children past the list are hidden.
			if (itemJsonNum > 0) {
				//先显示，多出的隐藏
				foreach (var result in itemList) {
					// Children at an index at or beyond the entry count are hidden; the rest stay
					// shown.
					result.SetActive (itemList.IndexOf (result) < itemJsonNum);
				}
				//从0到目标数量
				for (int i = 0; i < itemJsonNum; i++) {
					// Existing children are reused by index, and only the entries beyond them get
					// a new copy of the item template.
					GameObject tempObj = i < itemGameNum ? itemList [i] : GameObject.Instantiate (parentItem);

					//设置父物体
					tempObj.transform.parent = grid.transform;
					tempObj.transform.localPosition = new Vector3 ();
					tempObj.transform.localScale = new Vector3 (1, 1, 1);

					int itemCount = 0;
					// If count does not parse, TryParse leaves itemCount at 0, so the entry is
					// shown as out of stock.
					int.TryParse(json ["msg"] [i] ["count"].ToString(), out itemCount);
					string picUrl = json ["msg"] [i] ["pic"].ToString();
					Debug.Log("picUrl:"+picUrl);

					// Naming the child after sid lets the Find paths below reach its parts; if two
					// entries share a sid, Find returns the first child with that name.
					tempObj.name = json ["msg"] [i] ["sid"].ToString ();

					Transform tempTransIcon = transform.Find (tempObj.name + "/SkuIcon");  
					Transform tempTransStore = transform.Find(tempObj.name + "/Count");
					Transform tempTransFew = transform.Find(tempObj.name + "/NotRes");
					Transform tempTransname = transform.Find(tempObj.name + "/ResName");
					print(tempObj.name + "/ResName");
					Transform tempTransReason = transform.Find(tempObj.name + "/ResNobTxt");
					Transform tempTransReasonore = transform.Find(tempObj.name + "/NobRes");
					tempTransname.GetComponent<Text>().text = json ["msg"] [i] ["name"].ToString();
					print( json ["msg"] [i] ["name"]);
					// Visibility is reset first, because a reused child may still hold the flags
					// from an earlier entry.
					tempTransStore.gameObject.SetActive (true);
					tempTransReason.gameObject.SetActive (true);
					tempTransReasonore.gameObject.SetActive (false);
					tempTransFew.gameObject.SetActive (false);
					if (tempTransStore) {
						string countStore = null;
						// Example: count 12 shows the first label, 7 the second label plus NobRes,
						// 3 the number itself, and 0 or below the last label with Count and
						// ResNobTxt hidden and NotRes shown.
						if (itemCount > 10) {
							countStore = "充足";
						} else if (itemCount > 5) {
							countStore = "紧张";
							tempTransReasonore.gameObject.SetActive(true);
						}else if (itemCount > 0) {
							countStore = itemCount.ToString();
						} else {
							countStore = "无货";
							tempTransReason.gameObject.SetActive(false);
							tempTransFew.gameObject.SetActive(true);
							tempTransStore.gameObject.SetActive(false);
						}
						tempTransStore.GetComponent<Text>().text = countStore;
					}
					if (tempTransIcon) {
						print("___找到了+++++");
						AsyncImageDownload.GetInstance ().SetAsyncImage (picUrl, tempTransIcon.GetComponent<Image> ());
					}
				}
			} else if (itemJsonNum < itemGameNum) {
				foreach (var result in itemList) {
					result.SetActive (true);
				}
				//从当前数量到目标数量
				for (int i = itemGameNum - 1; i >= itemJsonNum; i--) {
					GameObject child = itemList [i];
					child.SetActive (false);
				}


				if (itemJsonNum == 0) {
					parentItem.SetActive (false);
				}
			} else if (itemJsonNum == itemGameNum) {

				foreach (var result in itemList) {
					result.SetActive (true);
				}

			} else {

				foreach (var result in itemList) {
					result.SetActive (false);
				}


				parentItem.SetActive (false);
			}



		} 
	}
}
