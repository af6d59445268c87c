/// <summary>
/// Holds a string constant that names the AR first-open flag.
/// </summary>
public class ArFlags
{
    public const string FLAG_AR_FIRST_OPEN = "FLAG_AR_FIRST_OPEN";
}
