// Stand-in for the Google VR SDK's GvrProfile (GvrViewer.Profile): the screen size set by SetScreenSize.
public class GvrProfile
{
    public struct ScreenSize
    {
        public float width;
        public float height;
    }

    public ScreenSize screen;
}
