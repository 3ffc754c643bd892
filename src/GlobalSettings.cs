/*
 * Declares only interfaces, with no implementations: a manager init hook, a module contract with
 * load and unload plus optional per-frame, late and fixed-step update hooks, and action contracts
 * that each pair an execute, a direct execute and an unexecute. Others cover abort, playback pause
 * and volume, gaze enter, exit and trigger, a data list opened either from a string or from a
 * ready list, and reading, setting and saving field-of-view and stereo settings. Because nothing
 * here is implemented, any required call order comes from the implementing classes.
 */
using System.Collections.Generic;

/// <summary>
/// 设备层级集合。
/// </summary>
public interface IManager
{
    /// <summary>
    /// 初始化设备。
    /// </summary>
    void InitManager ();
}

/// <summary>
/// 应用模块，可初始化。
/// </summary>
public interface IModule
{
    /// <summary>
    /// 装载模块。
    /// </summary>
    void LoadModule ();

    /// <summary>
    /// 卸载模块。
    /// </summary>
    void UnloadModule ();
}

/// <summary>
/// 模块Update相关。
/// </summary>
public interface IModuleUpdate
{
    /// <summary>
    /// 模块更新函数。
    /// </summary>
    void UpdateModule ();
}

/// <summary>
/// 模块LateUpdate相关。
/// </summary>
public interface IModuleLateUpdate
{
    /// <summary>
    /// 模块延迟帧函数。
    /// </summary>
    void LateUpdateModule ();
}

public interface IModuleFixedUpdate
{
    /// <summary>
    /// 物理模块定时更新函数。
    /// </summary>
    void FixedUpdateModule ();
}

public interface IAbortable
{
    void Abort ();
}

public interface IAddAddonAction
{
    void AddAddonExecute ();
    void AddAddonExecuteDirectly ();
    void AddAddonUnexecute ();
}

public interface IDataList<T>
{
    void Open (string api);
    void Open (List<T> list);
    void CleanTexture ();
}

public interface IDeleteAddonAction
{
    void DeleteAddonExecute ();
    void DeleteAddonExecuteDirectly ();
    void DeleteAddonUnexecute ();
}

public interface IDisplayAction
{
    void DisplayExecute ();
    void DisplayExecuteDirectly ();
    void DisplayUnexecute ();
}

public interface IExperiencePausable
{
    void OnExperiencePlay ();
    void OnExperiencePause ();
}

public interface IExperienceVolume
{
    void SetVolume (float volume);
}

public interface IExpressViewUpdate
{
    void ViewUpdate ();
}

public interface IGvrGazeResponder
{
    void OnGazeEnter ();
    void OnGazeExit ();
    void OnGazeTrigger ();
}

public interface ILocalContentSetting
{
    VideoFOVSetting GetCurrentFOVSetting ();
    EStereoType GetCurrentStereoSetting ();
    void SetFOVSetting (VideoFOVSetting fov);
    void SetStereoSetting (EStereoType stereo_setting);
    void SaveFOVStereoSettings ();
}
