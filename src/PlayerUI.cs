using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class provides a skeleton for implementing your own MediaPlayerCtrl UI.
/// </summary>
public abstract class PlayerUI : MonoBehaviour
{
    public bool active = true;

    /// <summary>
    /// Each flag names one display mode or screen orientation. This class reads none of them
    /// itself.
    /// </summary>
    public bool ActiveIn2DMode;
    public bool ActiveInVRMode;

    public bool ActiveInPortrait;
    public bool ActiveInPortraitUpsideDown;

    public bool ActiveInLandscapeLeft;
    public bool ActiveInLandscapeRight;

    /// <summary>
    /// This is called every frame by the player to update the UI.
    /// </summary>
    public abstract void OnUpdate(
        float seekBarPos,
        MediaPlayerCtrl.MEDIAPLAYER_STATE state,
        bool VRModeEnabled,
        bool isBuffering);

    /// <summary>
    /// This is called when a video finishes playing.
    /// </summary>
    /// <param name="nextVideoInfo">is an opaque object containing a description of the
    /// next video to play</param>
    public abstract void OnPlayingEnd(object nextVideoInfo);

    /// <summary>
    /// This is called when a video begins playing.
    /// </summary>
    /// <param name="currentVideoInfo">a description of the video that has started playing</param>
    public abstract void OnPlayingBegin(object currentVideoInfo);

    /// <summary>
    /// Like OnPlayingBegin this is called when a video begins to play.
    /// </summary>
    public abstract void OnPlayingBeforeBegin(object currentVideoInfo);

    /// <summary>
    /// This is called whenever an error occurs during playback.
    /// </summary>
    /// <param name="errorCode">the error code</param>
    public abstract void OnError(int errorCode);

    /// <summary>
    ///  This is called when the resolution changes.
    /// </summary>
    /// <param name="resolution">the new resolution</param>
    public abstract void OnResolutionChanged(int resolution);

    /// <summary>
    /// This is called if the user cancels the autoplay countdown timer.
    /// </summary>
    public abstract void OnNextCanceled();

    /// <summary>
    /// This is called when the next video thumbnail has been loaded.
    /// </summary>
    /// <param name="tex">the texture pulled from the next video thumbnail URL</param>
    public abstract void OnNextThumbnailLoaded(Texture2D tex);

    /// <summary>
    /// This is called when the user clicks the UI button that should display the Native
    /// window for watching videos in 2D.
    /// </summary>
    public abstract void OnShowNativeWindow();

    /// <summary>
    /// This is called when the player wants to restore the UI elements.
    /// </summary>
    public abstract void ShowUI();

    /// <summary>
    /// This is called when the player wants to hide the UI elements.
    /// </summary>
    public abstract void HideUI();

    /// <summary>
    /// The autoplay countdown that runs before the next video. OnNextCanceled reports when the user
    /// stops it.
    /// </summary>
    public abstract float GetAutoPlayTime();
    public abstract void SetAutoPlayTime(float time);
}
