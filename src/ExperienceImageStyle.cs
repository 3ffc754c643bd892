/// <summary>
/// Image style def
/// </summary>
public class ExperienceImageStyle
{
    public float[] transform;
    public float width = 1f;
    public float height = 1f;
}
