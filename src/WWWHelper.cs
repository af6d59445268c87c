/*
 * Builds Unity WWW requests: plain GETs, and JSON POSTs that all pass through Send, which sets the
 * JSON content type and encodes the body as UTF-8. The signed variant adds time and sign headers,
 * made from the synced clock and a key supplied by the caller.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// 网络请求：GET、POST（空JSON体）、JSON，以及需要授权认证的JSON请求。
/// </summary>
public class WWWHelper
{
    public static WWW Get(ServerUrls.Inner url)
    {
        return Get(url.ToUrl());
    }

    public static WWW Get(string url)
    {
        return new WWW(url);
    }

    public static WWW Post(ServerUrls.Inner url)
    {
        return Post(url.ToUrl());
    }

    public static WWW Post(string url)
    {
        // The body is an empty JSON object because a WWW with a body sends a POST, while a WWW
        // made from the URL alone sends a GET.
        return Send(url, "{}", new Dictionary<string, string>());
    }

    public static WWW JSON(ServerUrls.Inner url, JsonData data)
    {
        return Send(url.ToUrl(), data.ToJson(), new Dictionary<string, string>());
    }

    /// <summary>
    /// 这个接口需要授权认证: time is the synced server time, sign the lower-case hex MD5 of key + time.
    /// </summary>
    public static WWW JSONSecureRefresh(ServerUrls.Inner url, JsonData data, string key)
    {
        string time = TimeSync.GetTime().ToString();
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("time", time);
        headers.Add("sign", MD5Hex(key + time));
        return Send(url.ToUrl(), data.ToJson(), headers);
    }

    private static WWW Send(string url, string json, Dictionary<string, string> headers)
    {
        // The content type is set on the dictionary the caller passes, so every request, signed or
        // not, carries it.
        headers["Content-Type"] = "application/json";
        return new WWW(url, Encoding.UTF8.GetBytes(json), headers);
    }

    private static string MD5Hex(string s)
    {
        StringBuilder sb = new StringBuilder();
        foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(s)))
        {
            // Each byte becomes two lower-case hex digits, giving a 32-character string.
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
