/*
 * Extension methods that read a LitJson scalar as a string, long, int, double or bool. Each method
 * first turns the value into text through ValueAsString and then parses that text, so the number
 * 12 and the string "12" give the same result.
 */
using System.Globalization;
using LitJson;

/// <summary>
/// 读取JSON标量值，不论其JSON类型：数字可读作文本，"12"可读作12，true或"true"可读作布尔。
/// A JSON null gives null, 0 or false.
/// </summary>
public static class JsonDataExtensions
{
    public static string ValueAsString(this JsonData data)
    {
        if (data == null)
        {
            return null;
        }
        if (data.IsString)
        {
            return (string)data;
        }
        if (data.IsBoolean)
        {
            return (bool)data ? "true" : "false";
        }
        if (data.IsDouble)
        {
            // The invariant culture keeps a dot as the decimal separator, so ValueAsDouble parses
            // the text back the same way on any device locale.
            return ((double)data).ToString(CultureInfo.InvariantCulture);
        }
        return data.ToString();
    }

    public static int ValueAsInt(this JsonData data)
    {
        // The cast keeps only the low 32 bits, so a value outside the int range wraps around
        // instead of failing.
        return (int)ValueAsLong(data);
    }

    public static long ValueAsLong(this JsonData data)
    {
        // Whole numbers are read exactly; anything else goes through ValueAsDouble.
        long l;
        if (long.TryParse(ValueAsString(data), NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
        {
            return l;
        }
        // For "12.7" the long parse fails, ValueAsDouble gives 12.7, and the cast truncates it to
        // 12. Text that is not a number gives 0.
        return (long)ValueAsDouble(data);
    }

    public static double ValueAsDouble(this JsonData data)
    {
        double d;
        double.TryParse(ValueAsString(data), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        return d;
    }

    public static bool ValueAsBoolean(this JsonData data)
    {
        string s = ValueAsString(data);
        // "TRUE" or " true " read as true, and so does any nonzero number such as "2" or 0.5.
        // "false", "abc" and 0 give false.
        return s != null && ("true".Equals(s.Trim().ToLower()) || ValueAsDouble(data) != 0);
    }
}
