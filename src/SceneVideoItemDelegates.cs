/// <summary>
/// Callbacks for a scene video item being hidden, shown, or initialized with a VideoInfo.
/// </summary>
public delegate void SceneVideoItemHideDelegate(SceneVideoItemBase item);

public delegate void SceneVideoItemOnInitDelegate(VideoInfo info);

public delegate void SceneVideoItemShowDelegate(SceneVideoItemBase item);
