/// <summary>
/// A video file on the device, as the native host describes it. Public field names are the JSON
/// keys.
/// </summary>
public class LocalVideoInfo
{
    /// <summary>
    /// The host's id of the file; the FOV/stereo settings are saved under it.
    /// </summary>
    public string uid;

    public string url;

    /// <summary>
    /// "none", "left_right", "top_bottom" or empty.
    /// </summary>
    public string stereo_type;

    public int horizontal_degree;

    public int vertical_degree;
}
