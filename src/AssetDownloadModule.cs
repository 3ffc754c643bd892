/*
 * Module with no load or unload work that hands out download ids: the first call returns
 * int.MinValue, the next int.MinValue + 1.
 */
using UnityEngine;
using VeerYeast;

public class AssetDownloadModule : MonoSingleton<AssetDownloadModule>, IModule
{
    static int _DownloadId = int.MinValue;
    public static int AutoGetDownloadId(){
        return _DownloadId ++;
    }

    public void LoadModule()
    {
    }

    public void UnloadModule()
    {
    }
}
