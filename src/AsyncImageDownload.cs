using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 异步下载图片并设置到Image上。The one live instance sits on an object of its own, and is made
/// again when a scene change destroyed it.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload instance;

    public static AsyncImageDownload GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("AsyncImageDownload").AddComponent<AsyncImageDownload>();
        }
        return instance;
    }

    public void SetAsyncImage(string url, Image image)
    {
        SetAsyncImage(url, image, null);
    }

    /// <summary>
    /// The callback runs once the picture is set.
    /// </summary>
    public void SetAsyncImage(string url, Image image, Action callback)
    {
        StartCoroutine(DownloadImage(url, image, null, callback));
    }

    /// <summary>
    /// Keeps the Resources sprite defName when the download fails.
    /// </summary>
    public void SetAsyncImageWithDef(string url, Image image, string defName)
    {
        StartCoroutine(DownloadImage(url, image, defName, null));
    }

    public void LoadResourceImage(string name, Image image)
    {
        image.sprite = Resources.Load("Textures/" + name, typeof(Sprite)) as Sprite;
    }

    private IEnumerator DownloadImage(string url, Image image, string defName, Action callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(www.bytes);
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            if (callback != null)
            {
                callback();
            }
        }
        else if (defName != null)
        {
            LoadResourceImage(defName, image);
        }
    }
}
