/*
 * Registers a font under an id with a Resources path; Font loads it on first access and caches it,
 * retrying while the load yields null.
 */
using VeerRegister;
using UnityEngine;

public class FontInfo : VeerRegisteredTypeBase
{
    public string FontPath;
    private Font _Font;
    public FontInfo(string registerId, string fontPath) : base(registerId)
    {
        FontPath = fontPath;
    }
    public Font Font
    {
        get
        {
            if(_Font == null)
            {
                _Font = Resources.Load<Font>(FontPath);
            }
            return _Font;
        }
    }

}
