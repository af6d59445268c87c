/*
 * Writes bytes into a folder and reads text or images back. Images are decoded into a Texture2D,
 * or into a sprite that covers the whole texture and has a centred pivot.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 本地文件读写：下载的资源保存在AssetsPath下。
/// </summary>
public class FileUtils
{
    public static void CreateFile(string path, string name, byte[] info)
    {
        // CreateDirectory does nothing when the folder already exists. WriteAllBytes then replaces
        // any file with the same name.
        Directory.CreateDirectory(path);
        File.WriteAllBytes(path + "/" + name, info);
    }

    public static string ReadLocalText(string path, string name)
    {
        return File.ReadAllText(path + "/" + name);
    }

    /// <summary>
    /// Takes one full file path, unlike the folder-plus-name pairs the other methods take.
    /// </summary>
    public static Sprite LoadByIOImage(string path)
    {
        Texture2D texture = LoadTexture(path, 2, 2);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public static Texture2D LoadImageFromFile(string path, string name, int width, int height)
    {
        return LoadTexture(path + "/" + name, width, height);
    }

    private static Texture2D LoadTexture(string file, int width, int height)
    {
        // The width and height are only a starting size, because LoadImage resizes the texture to
        // the decoded image.
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(File.ReadAllBytes(file));
        return texture;
    }
}
