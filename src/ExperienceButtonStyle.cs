/// <summary>
/// Button style def
/// </summary>
public class ExperienceButtonStyle
{
    public string backgroundColor;
    public string color;
    public string fontWeight;
}
