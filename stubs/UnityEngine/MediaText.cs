// Stand-in for Unity's text assets and font types: Font, FontStyle, TextAnchor, TextAsset (the engine is not rebuilt).
using System.Text;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    // A font is only a name here; nothing is drawn.
    public class Font : Object
    {
        // No glyph atlas exists; nothing to prepare.
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public class TextAsset : Object
    {
        private readonly string _Text;

        public TextAsset(byte[] bytes)
        {
            _Text = Encoding.UTF8.GetString(bytes ?? new byte[0]);
        }

        public string text { get { return _Text; } }
    }
}
