/// <summary>
/// A photo file on the device, as the native host describes it. Public field names are the JSON
/// keys.
/// </summary>
public class LocalImageInfo
{
    /// <summary>
    /// The host's id of the file; the FOV/stereo settings are saved under it.
    /// </summary>
    public string uid;

    public string url;

    public string stereo_type;

    public int horizontal_degree;

    public int vertical_degree;

    /// <summary>
    /// Initial view orientation as "x,y,z,order" (radians), or empty.
    /// </summary>
    public string orientation;
}
