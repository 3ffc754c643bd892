namespace ZendeBex
{
    /// <summary>
    /// What kind of GameObject an experience object builds for its components. Any (0) means the
    /// component has no preference.
    /// </summary>
    public enum ExpressCompOwnerObjectType
    {
        Any,            //无要求
        GameObject,     //普通物体
        Canvas,         //Canvas
        WorldCanvas     //世界空间的Canvas
    }

    /// <summary>
    /// Play state of the experience timeline. Unknow (0) is the state before the first reset.
    /// </summary>
    public enum ExperienceTimelineState
    {
        Unknow,     //不明
        Playing,    //播放中
        Paused,     //暂停中
        End         //已结束
    }

    /// <summary>
    /// What drives the timeline. None (0) is the default: the clock runs but nothing else
    /// (towards-end or video end) is checked, and the progress bar is shown as disabled.
    /// </summary>
    public enum ExperienceTimeLineControlMode
    {
        None,               //无，时间轴只按帧时间走
        ExperienceAdmin,    //由体验管理器按帧时间驱动
        ExperienceVideo     //由全景视频的播放进度驱动
    }

    /// <summary>
    /// State of the experience scene manager. Unknow (0) is the state before any scene load, so
    /// event actions do not run until a scene has finished loading.
    /// </summary>
    public enum ExperienceSceneManagerState
    {
        Unknow,     //不明，还没有加载过场景
        Loading,    //场景加载中
        Running     //场景运行中
    }
}
