/*
 * Reads and writes per-asset metadata in PlayerPrefs. Under the asset id, the stored value ends
 * with "#" and the file type; under the id plus "#wh", it holds the size as "width#height".
 */
using UnityEngine;

public class FileHelper  {
    public static  string GetFileTypeByID(string id)
    {
        string stored = PlayerPrefs.GetString(id);
        if (string.IsNullOrEmpty(stored))
        {
            return string.Empty;
        }
        // Takes the text after the last '#', so "abc#png" gives "png"; a value with no '#' comes
        // back whole.
        return stored.Substring(stored.LastIndexOf("#") + 1);
    }

    public static string GetFileNameByID(string id)
    {
        string type = GetFileTypeByID(id);
        if (string.IsNullOrEmpty(type))
        {
            return string.Empty;
        }
        return id + "." + type;
    }

    public static void SetFileWH(string id, int width, int height)
    {
        // When either side is zero, any size stored earlier stays as it was.
        if(width == 0 || height == 0)
        {
            return;
        }
        PlayerPrefs.SetString(id+"#wh", width+"#"+height);
    }
    public static string GetNameWithOutType(string fileName)
    {
        if(string.IsNullOrEmpty(fileName))
        {
            return string.Empty;
        }
        // A name with no dot gives Substring a length of -1, and it throws.
        return fileName.Substring(0, fileName.LastIndexOf("."));
    }

    public static Dimensions GetFileWH(string id)
    {
        string wH = PlayerPrefs.GetString(id+"#wh");
        if (string.IsNullOrEmpty(wH))
        {
            return new Dimensions();
        }
        string[] wHs = wH.Split('#');
        Debug.Log(wHs[0]+","+wHs[1]);
        return new Dimensions(int.Parse(wHs[0]), int.Parse(wHs[1]));
    }

}
