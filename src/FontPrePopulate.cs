using UnityEngine;

using System.Collections;
using VeerRegister;
using VeerYeast;

/// <summary>
/// Singleton that starts a coroutine to pre-cache font glyphs.
/// </summary>
public class FontPrePopulate : MonoSingleton<FontPrePopulate>
{
    /// <summary>
    /// Printable ASCII characters requested for each text style.
    /// </summary>
    const string _PRECACHE_FONT_GLYPHS_STRING = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()-_+=~`[]{}|\\:;\"'<>,.?/ ";
    void Start()
    {
        StartCoroutine(Prepopulate());
    }


    public IEnumerator Prepopulate()
    {
        // Ends the coroutine at once, so the loop below never runs.
        yield break;
        foreach (TextStyleInfo info in TextStyleRegister.GeDic().Values)
        {
            Font f = FontRegister.GetInfo(info.FontId).Font;
            // Rasterises the characters at the style's size in the normal style so later text needs no
            // glyph upload.
            f.RequestCharactersInTexture(_PRECACHE_FONT_GLYPHS_STRING, info.FontSize, FontStyle.Normal);
        }
    }
}
