/*
 * Relative resource paths, slash-separated and without file extensions, for the default sphere
 * texture, the click and hover sounds, and two development placeholder images.
 */
using UnityEngine;

public static class StaticResourceConst
{
    public const string DefaultSphereTexturePath = "DevTexture/DefaultBg";
    public const string ButtonClickAudio1Path = "Audio/aud_click_1";
    public const string ButtonHoverAudio1Path = "Audio/aud_hover_1";

    public const string DevPlaceHolder1Path = "UI/DevPlaceholder/img_placeholder_1";
    public const string DevPlaceHolder2Path = "UI/DevPlaceholder/img_placeholder_2";

}
