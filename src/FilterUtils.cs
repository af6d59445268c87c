/*
 * Masks the middle four digits of an 11-digit number starting 13 to 18 with asterisks, and returns
 * any other string unchanged.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class FilterUtils
{
    /// <summary>
    /// 替换手机号码中间的部分，改为*
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetFilterName(string name)
    {
        Regex regex = new Regex(@"^[1][3-8]\d{9}$");
        if (regex.IsMatch(name))
        {
            // For example, 13812345678 becomes 138****5678.
            return name.Substring(0, 3) + "****" + name.Substring(7, 4);
        }
        else
        {
            return name;
        }
    }
}
