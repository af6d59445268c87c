/// <summary>
/// A geographic point with longitude and latitude; the two-argument constructor takes longitude
/// first.
/// </summary>
public class Location
{
    public double longitude;
    public double latitude;

    public Location()
    {

    }

    public Location(double longitude, double latitude)
    {
        this.longitude = longitude;
        this.latitude = latitude;
    }
}
