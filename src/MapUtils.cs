/*
 * Gives the ground distance in metres between two points given in degrees, using the haversine
 * formula on a sphere of radius 6378137 m.
 */
using System;

/// <summary>
/// 地图计算：两点之间的地面距离（米）。
/// </summary>
public class MapUtils
{
    private const double EARTH_RADIUS = 6378137;

    public static float GetDistance(double lat1, double lng1, double lat2, double lng2)
    {
        double radLat1 = lat1 * Math.PI / 180;
        double radLat2 = lat2 * Math.PI / 180;
        double a = radLat1 - radLat2;
        double b = (lng1 - lng2) * Math.PI / 180;
        // Points one degree of latitude apart on the same meridian give s = π/180, about 111319 m.
        double s = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
        return (float)(s * EARTH_RADIUS);
    }
}
