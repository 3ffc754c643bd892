/// <summary>
/// Reply of GET_GEOLOCATION: the country the server places the device in.
/// </summary>
public class ApiDataGeolocation
{
    /// <summary>
    /// Country name, e.g. "China".
    /// </summary>
    public string name;
}
