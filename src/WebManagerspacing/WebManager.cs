/*
 * Web request helper. The last WebManager to run Awake becomes the static _instance. WebGetData
 * and webPostData clear _webRequestFinish and start a WWW coroutine that stores the response text
 * in m_info and then sets the flag, so callers poll the flag and read m_info. Requests share both
 * fields, so overlapping requests overwrite each other's result. getJsonToList turns a JSON string
 * into FetSku items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;

namespace WebManagerspacing
{
 public class WebManager : MonoBehaviour
    {



        public static WebManager _instance;
        public string m_info;

        public bool _webRequestFinish;


        private List<FetSku> FetSkuArray;

        private void Awake()
        {

            _instance = this;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }




        public void WebGetData(string url) {
            Debug.Log("WebGetData     "+url);
            this._webRequestFinish = false;
            StartCoroutine(IGetData(url));
        }

        public List<FetSku> getJsonToList(string json) {
           

          return GetFetSku(json);
        
        
        
        }


        public void webPostData(string url, string data)
        {
            this._webRequestFinish = false;
            StartCoroutine(IPostData(url, data));
        }



        private IEnumerator IGetData(string url)
        {

            WWW www = new WWW(url);
            yield return www;
            // On error, m_info holds the error text and the flag stays false, so a caller waiting
            // for true keeps waiting.
            if (www.error != null)
            {
                Debug.Log("获取服务器的错误信息");
                m_info= www.error;
                yield return null;
                yield break;
            }
            m_info = www.text;
            Debug.Log("获取服务器的响应文本");
            this._webRequestFinish = true;
        
            yield return m_info;
        
        }

        private IEnumerator IPostData(string url, string data)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The body is the UTF-8 bytes of data as given; no form encoding of keys or values
            // happens here.
            headers["Content-Type"] = "application/x-www-form-urlencoded";
            byte[] bs = System.Text.Encoding.UTF8.GetBytes(data);
            WWW www = new WWW(url, bs, headers);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("获取服务器的错误信息");
                m_info= www.error;
                yield return null;
                yield break;
            }
            m_info=www.text;
            this._webRequestFinish = true;
           
            yield return m_info;
           
        }


        private List<FetSku> GetFetSku(string json)
        {
            // The first character is dropped before parsing, and the rest is indexed as a JSON
            // array of objects; an empty string makes Substring throw.
            string jsonH = json.ToString().Substring(1);
            //解析Json数据
            JsonData fetskss = JsonMapper.ToObject(jsonH);
           List<FetSku> listskus = new List<FetSku>(); //新的列表
            //为了循环依次 取出json数据中   skuIcon skuCount  添加到fetskus 中
            for (int i = 0; i < fetskss.Count; i++)
            {
                // Each element's skuIcon and skuCount go to FetSku as JsonData, and FetSku decides
                // what to keep.
                listskus.Add
                     (
                     new FetSku(fetskss[i]["skuIcon"], fetskss[i]["skuCount"])

                     );

            }

            return listskus;
        }




    }




    //用来接收解析的类
    [Serializable]
    public class FetSku
    {
        [SerializeField]
        public string skuIcon; //展示位的mark
        [SerializeField]
        public string skuCount; //展示位的存量

        //实例化对象
        public FetSku(JsonData skuIcon, JsonData skuCount)
        {
            // Only JSON string values are copied: "5" becomes "5", while a number 5 or a null
            // leaves the field null.
            if (skuIcon != null && skuIcon.IsString)
            {
                this.skuIcon = skuIcon.ToString();
            }
            if (skuCount != null && skuCount.IsString)
            {
                this.skuCount = skuCount.ToString();
            }

        }
    }



}
