/*
 * Tracks the offset between the server and device clocks in milliseconds. InitTime fetches the
 * server time, stores the offset that GetTime adds, and reports the server time to an optional
 * callback. If the request fails or success is false, the offset stays as before and no callback
 * runs.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class TimeSync
{
    private TimeSync()
    {

    }

    private static long difference = 0;

    public static IEnumerator InitTime()
    {
        return InitTime(null);
    }

    public static IEnumerator InitTime(InitTimeDone done)
    {
        WWW www = WWWHelper.Get(ServerUrls.SERVER_TIME);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            JsonData json = JsonMapper.ToObject(www.text);
            if (json["success"].ValueAsBoolean())
            {
                // msg is in seconds; appending "000" turns 1700, for example, into 1700000
                // milliseconds.
                long serverNow = long.Parse(json["msg"].ValueAsInt() + "000");
                long localNow = ConvertDataTimeLong(DateTime.Now);
                difference = serverNow - localNow;
                if (done != null)
                {
                    done.Done(serverNow);
                }
            }
        }
    }

    public static long GetTime()
    {
        return ConvertDataTimeLong(DateTime.Now) + difference;
    }
    public static long ConvertDataTimeLong(DateTime dt)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        TimeSpan toNow = dt.Subtract(dtStart);
        long timeStamp = toNow.Ticks;
        // Dropping the last four digits divides the ticks (100 ns each) by 10,000, so 123,456,789
        // ticks becomes 12,345 ms.
        timeStamp = long.Parse(timeStamp.ToString().Substring(0, timeStamp.ToString().Length - 4));
        return timeStamp;
    }

    public static DateTime ConvertLongDateTime(long d)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Reverses the conversion above: appending four zeros turns milliseconds back into ticks.
        long lTime = long.Parse(d + "0000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime dtResult = dtStart.Add(toNow);
        return dtResult;
    }

    public static string GetDateString(long d)
    {
        return ConvertLongDateTime(d).ToString("yyyy-MM-dd");
    }

    public interface InitTimeDone
    {
        void Done(long time);
    }
}
