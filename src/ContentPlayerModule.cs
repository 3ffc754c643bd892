/*
 * Player module that sets up the player singletons in a fixed order. LoadModule initialises
 * PlayerManager and then PlayerListManager. UpdateModule then forwards each tick to PlayerManager,
 * so it relies on LoadModule having run first.
 */
using System.Net.NetworkInformation;
using UnityEngine.SocialPlatforms;

/// <summary>
/// 播放器模块
/// </summary>
public class ContentPlayerModule : VeerYeast.Singleton<ContentPlayerModule>
    , IModule, IModuleUpdate
{
    #region Ctor

    public ContentPlayerModule()
    {

    }
    #endregion

    #region Module Interface
    public void LoadModule()
    {
        InitPlayerManager();
        InitPlayerListManager();
    }

    public void UnloadModule()
    {

    }
    #endregion

    #region Method Private

    private void InitPlayerManager()
    {
        // The property caches the singleton instance, and UpdateModule reads it every tick.
        PlayerManager = VeerYeast.Singleton<PlayerManager>.Instance;
        PlayerManager.Init();
    }

    private void InitPlayerListManager()
    {
        PlayerListManager = VeerYeast.MonoSingleton<PlayerListManager>.Instance;
        PlayerListManager.Init();
    }
    #endregion

    #region Module Update

    public void UpdateModule()
    {
        // PlayerManager is only assigned in LoadModule, so calling this before loading throws a
        // NullReferenceException.
        PlayerManager.PlayerManagerUpdate();
    }

    #endregion



    #region  Property

    public PlayerManager PlayerManager
    {
        get;
        private set;
    }

    public PlayerListManager PlayerListManager
    {
        get;
        private set;
    }
    #endregion
}
