/*
 * Holds server endpoints as Inner path objects that join the shared static base URL when ToUrl is
 * called, so paths made at load time follow later base changes. UpdateBaseUrl picks the base from
 * AppSettings.IsTest, lets a setting replace it, then builds FILE_LIST from AppSettings; FILE_LIST
 * stays null until that call.
 */
using UnityEngine;

public class ServerUrls
{
    public ServerUrls()
    {
    }

    /// <summary>
    /// This is empty until UpdateBaseUrl runs, so a ToUrl call before then returns only the path.
    /// </summary>
    protected static string BASE_URL = "";

    protected static string BASE_TEST_URL = "https://test.appserver.example";

    protected static string BASE_BRAND_URL = "https://brand.appserver.example";

 
    public static ServerUrls.Inner FILE_LIST;
    public static ServerUrls.Inner SERVER_TIME = new Inner("/lua/system");
    public static ServerUrls.Inner TARGET_LIST = new Inner("/core/ar/img/list");
    // 跟随扫描
    public static ServerUrls.Inner TARGET_INFO = new Inner("/core/ar/img/detail");
    //展示位评论列表
    public static ServerUrls.Inner SPU_COMMENT_LIST = new Inner("/assist/comment/spu/brief/list");
    //退出申请简版接口3.3.3.2
    public static ServerUrls.Inner APPLY_LITE = new Inner("/fet/barcode/apply/lite");
    // Fet机器基础信息
    public static ServerUrls.Inner Fet_Info = new Inner("/fet/machine/info/");
    // Fet机器sku批次
    public static ServerUrls.Inner Fet_Sku_List = new Inner("/fet/machine/sku/list/");
    //lbs基础
    public static ServerUrls.Inner LBS_DYNSMIC_UI = new ServerUrls.Inner("/sys/config/ui/2");
    public static Inner AR_PLAN_LIST = new Inner("/core/ar/schedule/list");
    // 活动具体信息
    public static Inner AR_PLAN_DETAILS = new Inner("/core/ar/schedule/detail");
    // lbs列表
    public static Inner LBS_LIST = new Inner("/core/ar/map/list");
    // 活动具体信息
    public static Inner LBS_INFO = new Inner("/core/ar/schedule/detail");
    //活动剩余数量 
    public static Inner LBS_ELEMENT_COUNT = new Inner("/core/ar/map/surplus");
    //fet sku列表 
    public static Inner FET_SKU_LIST = new Inner("/fet/machine/sku/list");
    //fet评价列表
    public static Inner FET_COMMENT_LIST = new Inner("/assist/comment/machine/brief/list");
    

  
    

   public static void UpdateBaseUrl()
    {
        
        if (AppSettings.IsTest == true)
        {
          
            BASE_URL = BASE_TEST_URL;
        }
        else
        {
            BASE_URL = BASE_BRAND_URL;
        }
        // The setting APP_SERVER_URL, when given, points the app at that server.
        string setting = System.Environment.GetEnvironmentVariable("APP_SERVER_URL");
        if (!string.IsNullOrEmpty(setting))
        {
            // Trailing slashes are trimmed because every path starts with '/'; a setting ending in
            // "/" would otherwise give "//" before the path.
            BASE_URL = setting.TrimEnd('/');
        }

        

        // With the Android values in AppSettings, OS "android" and code 1, this gives
        // "/manager/ar/static/android_1.txt".
        FILE_LIST = new Inner("/manager/ar/static/" + AppSettings.OS + "_" + AppSettings.UnityVersionCode + ".txt");
       
    }


    public class Inner
    {
        private string url;

        public Inner(string url)
        {
            this.url = url;
        }

        public string ToUrl()
        {
            return BASE_URL + url;
        }

        /// <summary>
        /// Returns a new Inner and leaves this one unchanged; for example, Fet_Info.Append("7")
        /// gives "/fet/machine/info/7".
        /// </summary>
        public ServerUrls.Inner Append(string s)
        {
            return new ServerUrls.Inner(this.url + s);
        }
    }
}
