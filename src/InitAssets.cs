/*
 * Syncs asset files from the server into AppSettings.AssetsPath before the AR scene opens. Start
 * first syncs the clock through TimeSync, and only its callback requests the asset list, so a
 * failed sync means the list is never fetched. Each listed asset gets its own coroutine. Every
 * asset that finishes, whether skipped, deleted or downloaded, calls AddOneCompleted, which
 * updates the percentage text. Once all assets are counted with no error, it notifies the host and
 * may load ARScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InitAssets : MonoBehaviour
{

    public Text text;

    private int assetsCount;

    private int downloadedCount;

    private bool downloadedError;

    private long time;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(TimeSync.InitTime(new InitTimeDoneImpl(this)));
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void InitList()
    {
        StartCoroutine(GetAssetsList());
    }

    /// <summary>
    /// Links the TimeSync callback to this component; Done stores the server time in milliseconds,
    /// which the expiry checks use.
    /// </summary>
    internal class InitTimeDoneImpl : TimeSync.InitTimeDone
    {
        private InitAssets initAssets;

        public InitTimeDoneImpl(InitAssets initAssets)
        {
            this.initAssets = initAssets;
        }

        public void Done(long t)
        {
            initAssets.time = t;
            initAssets.InitList();
        }
    }

    private IEnumerator GetAssetsList()
    {
        WWW www = WWWHelper.Get(ServerUrls.FILE_LIST);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            print(www.text);

            JsonData json = JsonMapper.ToObject(www.text);
            print(json);
            List<Asset> assetList = JsonMapper.ToObject<List<Asset>>(www.text);
            assetsCount = assetList.Count;
            downloadedCount = 0;
            // An empty list has nothing to download, so it is counted as done at once.
            if (assetsCount == 0)
            {
                AddOneCompleted();
            }
            foreach (Asset asset in assetList)
            {
                StartCoroutine(DonwloadAsset(asset));
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Error : " + www.error);
            }
        }
    }

    private IEnumerator DonwloadAsset(Asset asset)
    {
        // The file type is the lowercased extension of the URL's last segment. For example,
        // ".../Tree.PNG" gives "png" and a local name of the identifier plus ".png", and
        // PlayerPrefs keeps "sha256#png" under the identifier.
        string fileName = asset.url.Substring(asset.url.LastIndexOf("/") + 1);
        string fileType = fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower();
        string localFileName = asset.identifier + "." + fileType;
        string onlineSha256WithFileType = asset.sha256 + "#" + fileType;
        string localSha256WithFileType = PlayerPrefs.GetString(asset.identifier);
        var file = new FileInfo(AppSettings.AssetsPath + "/" + localFileName);

        // An identifier that resolves outside the assets folder is counted as finished without any
        // file being touched, so progress can still reach 100%.
        if (!IsInsideAssetsPath(file.FullName))
        {
            Debug.LogError("Error : Invalid asset file name " + localFileName);
            AddOneCompleted();
            yield break;
        }

        // An etime of zero never expires; otherwise an asset at or past the server time is deleted
        // locally and counted.
        if (asset.etime != 0 && asset.etime <= time)
        {
            if (file.Exists)
            {
                file.Delete();
            }
            AddOneCompleted();
        }
        else if (!string.IsNullOrEmpty(localSha256WithFileType) && localSha256WithFileType.Equals(onlineSha256WithFileType) && file.Exists)
        {
            // The stored hash and type match the listed ones and the file still exists, so the
            // download is skipped.
            AddOneCompleted();
        }
        else
        {
            if (file.Exists)
            {
                file.Delete();
            }
            WWW www = WWWHelper.Get(asset.url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                FileUtils.CreateFile(AppSettings.AssetsPath, localFileName, www.bytes);
                PlayerPrefs.SetString(asset.identifier, onlineSha256WithFileType);
                FileHelper.SetFileWH(asset.identifier, asset.width, asset.height);
                AddOneCompleted();
            }
            else
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    // A failed download is not counted and sets the error flag, so completion
                    // never fires in this run.
                    downloadedError = true;
                    Debug.LogError("Error : Download " + asset.url + " " + www.error);
                }
            }
        }
    }

    private static bool IsInsideAssetsPath(string fullPath)
    {
        // Trailing separators are trimmed and one is added back, so "/x/Assets" and "/x/Assets/"
        // both become "/x/Assets/", and a sibling path such as "/x/AssetsOld/f" does not match.
        string basePath = Path.GetFullPath(AppSettings.AssetsPath)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    private string GetLocalFileName(string identifier, string fileName)
    {
        return identifier + fileName.Substring(fileName.LastIndexOf("."));
    }

    private void AddOneCompleted()
    {
        downloadedCount++;
        // The percentage uses integer division: 1 of 3 gives 100/3 = 33, shown as "33%". Max
        // avoids dividing by zero, and an empty list shows "100%".
        text.text = Mathf.Round(downloadedCount * 100 / Math.Max(assetsCount, 1)) + "%";
        if (!downloadedError && downloadedCount >= assetsCount)
        {
            InterfaceCommon.GetInstance().InitDone();
            if (AppSettings.IsUnity == true)
            {
                SceneManager.LoadSceneAsync("ARScene");
            }

        }
    }

    [Serializable]
    public class Asset
    {
        public string identifier;
        public string sha256;
        public string url;
        public long etime;
        public int width;
        public int height;
    }
}
