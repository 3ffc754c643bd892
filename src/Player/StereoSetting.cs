/// <summary>
/// Stereo layout of a local video in the older player UI; the newer code uses EStereoType.
/// </summary>
public enum StereoSetting
{
    none,
    top_bottom,
    left_right,
}
