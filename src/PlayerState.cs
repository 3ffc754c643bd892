using UnityEngine;

/// <summary>
/// Explicit values keep each state's number fixed even if members are reordered.
/// </summary>
public enum MediaPlayerState
{
    NotReady = 0,
    Ready = 1,
    End = 2,
    Playing = 3,
    Paused = 4,
    Stopped = 5,
    Error = 6,
    Unknow = 7,
}

/// <summary>
/// No explicit values, so inserting a member renumbers every member after it.
/// </summary>
public enum PhotoPlayerState
{
    Idle, //未初始化
    Initializing,//初始化中
    Playing, //播放中
    Paused, //暂停
    Ended, //播放完成
    Error, //出错
}
