using UnityEngine;

/// <summary>
/// One video tile of a SceneVideoList. Init binds the video and the owning list; Show and Hide
/// return how long their transition takes, in seconds.
/// </summary>
public abstract class SceneVideoItemBase : MonoBehaviour
{
    /// <summary>
    /// Called by Init with the bound video.
    /// </summary>
    protected SceneVideoItemOnInitDelegate onInit;

    public abstract void Init(VideoInfo videoInfo, SceneVideoList list);

    public abstract VideoInfo GetVideoInfo();

    public abstract float Show(SceneVideoItemShowDelegate showDelegate);

    public abstract float Hide(SceneVideoItemHideDelegate hideDelegate);
}
