using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recommended videos shown as pages of tiles. The tiles are clones of itemPrefab under
/// itemRoot; ScenePageButton children become the page buttons. Picking a tile plays its video.
/// </summary>
public class SceneVideoList : MonoBehaviour, IDataList<VideoInfo>
{
    public SceneVideoItemBase itemPrefab;

    /// <summary>
    /// Parent of the tiles; the list itself when unset.
    /// </summary>
    public Transform itemRoot;

    /// <summary>
    /// Tiles per page; 0 puts every video on one page.
    /// </summary>
    public int itemsPerPage = 0;

    private List<VideoInfo> _VideoList = new List<VideoInfo>();
    private List<SceneVideoItemBase> _Items = new List<SceneVideoItemBase>();
    private int _CurrentPage = 0;

    /// <summary>
    /// Number of pages, at least 1.
    /// </summary>
    public int PageCount
    {
        get
        {
            if (itemsPerPage <= 0 || _VideoList.Count == 0)
            {
                return 1;
            }
            return (_VideoList.Count + itemsPerPage - 1) / itemsPerPage;
        }
    }

    public void Open(string api)
    {

    }

    /// <summary>
    /// Replaces the videos with a copy of datalist (null counts as empty) and shows page 1.
    /// </summary>
    public void Open(List<VideoInfo> datalist)
    {
        _VideoList.Clear();
        if (datalist != null)
        {
            _VideoList.AddRange(datalist);
        }

        InitPageButtons();
        GoToPage(1);
    }

    /// <summary>
    /// Shows page number page (1-based, as on the page buttons); out-of-range numbers are
    /// clamped.
    /// </summary>
    public void GoToPage(int page)
    {
        _CurrentPage = Mathf.Clamp(page, 1, PageCount);

        int pageSize = itemsPerPage > 0 ? itemsPerPage : _VideoList.Count;
        int first = (_CurrentPage - 1) * pageSize;

        while (_Items.Count < pageSize && itemPrefab != null)
        {
            Transform parent = itemRoot != null ? itemRoot : transform;
            SceneVideoItemBase item = Instantiate(itemPrefab, parent);
            _Items.Add(item);
        }

        for (int i = 0; i < _Items.Count; i++)
        {
            _Items[i].Hide(null);
            if (i < pageSize && first + i < _VideoList.Count)
            {
                _Items[i].Init(_VideoList[first + i], this);
                _Items[i].Show(null);
            }
        }
    }

    public void PlayVideoFromItem(SceneVideoItemBase item)
    {
        if (item == null)
        {
            return;
        }

        VideoInfo info = item.GetVideoInfo();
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
        return _VideoList.IndexOf(info);
    }

    public void CleanTexture()
    {
        for (int i = 0; i < _Items.Count; i++)
        {
            _Items[i].Hide(null);
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The first PageCount page buttons get page numbers 1, 2, ...; the rest are hidden. A single
    /// page shows no buttons.
    /// </summary>
    private void InitPageButtons()
    {
        ScenePageButton[] buttons = GetComponentsInChildren<ScenePageButton>(true);
        int pageCount = PageCount;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (pageCount > 1 && i < pageCount)
            {
                buttons[i].Init(this, i + 1);
                buttons[i].gameObject.SetActive(true);
            }
            else
            {
                buttons[i].gameObject.SetActive(false);
            }
        }
    }
}
