/*
 * An asset download callback with a success flag and error text, plus string constants naming
 * asset types: immersive photo and video, icon, regular photo and audio.
 */
using UnityEngine;

public delegate void OnDownloadAssetFinished(bool success, string error);

public static class VeerAssetTypeConst
{
    public const string ImmersivePhoto = "immersive_photo";
    public const string ImmersiveVideo = "immersive_video";
    public const string Icon = "icon";
    public const string RegularPhoto = "regular_photo";
    public const string Audio = "audio";
}
