using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

/// <summary>
/// Recommended videos in an EnhancedScroller, one SceneVideoItem2DEnhanced cell per video.
/// Picking a cell plays its video.
/// </summary>
[RequireComponent(typeof(EnhancedScroller))]
public class SceneVideoListEnhanced : MonoBehaviour, IEnhancedScrollerDelegate, IDataList<VideoInfo>
{
    public SceneVideoItem2DEnhanced itemPrefab;

    public float itemHeight = 230f;

    public GameObject loadingIcon;

    public GameObject emptyObject;

    public GameObject errorObject;

    private EnhancedScroller scroller;

    private List<VideoInfo> list = new List<VideoInfo>();

    /// <summary>
    /// Clears the scroller and shows the loading icon until Open brings data.
    /// </summary>
    public void Init()
    {
        scroller = GetComponent<EnhancedScroller>();
        scroller.Delegate = this;

        list.Clear();
        scroller.ClearAll();

        if (errorObject)
        {
            errorObject.SetActive(false);
        }

        if (emptyObject)
        {
            emptyObject.SetActive(false);
        }

        if (loadingIcon)
        {
            loadingIcon.SetActive(true);
        }
    }

    public void Open(string api)
    {

    }

    /// <summary>
    /// Null data shows the error object, an empty list the empty object.
    /// </summary>
    public void Open(List<VideoInfo> datalist)
    {
        if (scroller == null)
        {
            Init();
        }

        if (loadingIcon)
        {
            loadingIcon.SetActive(false);
        }

        if (errorObject)
        {
            errorObject.SetActive(datalist == null);
        }

        if (emptyObject)
        {
            emptyObject.SetActive(datalist != null && datalist.Count == 0);
        }

        list.Clear();
        if (datalist != null)
        {
            list.AddRange(datalist);
        }

        if (gameObject.activeInHierarchy)
        {
            scroller.ReloadData(0);
        }
    }

    void OnEnable()
    {
        if (scroller == null)
        {
            Init();
        }

        // Data set while inactive could not be loaded into cells then.
        if (list.Count > 0 && scroller.NumberOfCells == 0)
        {
            scroller.ReloadData(0);
        }
    }

    public void PlayVideoFromInfo(VideoInfo info)
    {
        if (info == null)
        {
            return;
        }

        App.PlatformServiceSDK.NativeOnPlayRecommend(info.uid);
        PlayerManager.Instance.PlayContent(DummyContentConvertor.DummyConvertToContentInfo(info, true));
    }

    /// <summary>
    /// Zero-based position of info in the list, -1 when absent.
    /// </summary>
    public int GetVideoInfoIndex(VideoInfo info)
    {
        return list.IndexOf(info);
    }

    public void CleanTexture()
    {
        if (scroller != null)
        {
            scroller.ClearAll();
        }
        // Unloaded after the cells are gone, so their thumbnails are no longer referenced.
        Resources.UnloadUnusedAssets();
    }

    #region EnhancedScroller Event Delegate

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return list.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return itemHeight;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        SceneVideoItem2DEnhanced cellView = scroller.GetCellView(itemPrefab) as SceneVideoItem2DEnhanced;
        cellView.Init(list[dataIndex]);
        return cellView;
    }

    #endregion
}
