/// <summary>
/// Converts stereo layout names to EStereoType and back. Only the four exact lowercase names are
/// recognised; any other string, including null, becomes STEREO_TYPE_NOT_3D. The reverse direction
/// gives an empty string for NOT_3D or any unlisted value. As a result the four names round-trip
/// unchanged, while an unrecognised name comes back as an empty string.
/// </summary>
public static class StereoTypeUtils
{
    public static EStereoType StringToStereoType(string str)
    {
        switch (str)
        {
            case "left_right":
                return EStereoType.STEREO_TYPE_LEFT_RIGHT;
            case "right_left":
                return EStereoType.STEREO_TYPE_RIGHT_LEFT;
            case "top_bottom":
                return EStereoType.STEREO_TYPE_TOP_BOTTOM;
            case "bottom_top":
                return EStereoType.STEREO_TYPE_BOTTOM_TOP;
            default:
                return EStereoType.STEREO_TYPE_NOT_3D;
        }
    }


    public static string StereoTypeToString(EStereoType stereoType)
    {
        switch (stereoType)
        {
            case EStereoType.STEREO_TYPE_LEFT_RIGHT:
                return "left_right";
            case EStereoType.STEREO_TYPE_RIGHT_LEFT:
                return "right_left";
            case EStereoType.STEREO_TYPE_TOP_BOTTOM:
                return "top_bottom";
            case EStereoType.STEREO_TYPE_BOTTOM_TOP:
                return "bottom_top";
            default:
                return string.Empty;
        }
    }
}
