/*
 * Shows a collapsible vertical list of an experience's scenes and reports which scene the user
 * picks. Init hides the whole view when the info is null or flagged to hide. Otherwise it sets
 * this class as the EnhancedScroller's delegate and starts loading each scene thumbnail in the
 * background into a dictionary keyed by scene position. Cells start with a placeholder texture.
 * Each SceneSelectItem polls GetThumbnail every frame to swap in the real texture, and polls
 * IsSceneIndexSelected to tint itself. A click flows from the cell's button through
 * OnSceneSelection to ActionOnSelectScene.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class SceneSelectionScrollView : MonoBehaviour, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Backing field for _Scroller, which fills it on first use, so read the property instead.
    /// </summary>
    private EnhancedScroller m_Scroller;
    private ExperienceSimpleInfo _ExperienceSimpleInfo;
    /// <summary>
    /// A value of -1 means no scene is highlighted, because cell indices start at 0.
    /// </summary>
    private int _SelectedIndex = -1;

    public Button showScenes;
    public Button hideScenes;
    public SceneSelectItem itemPrefab;


    /// <summary>
    /// Maps a scene's position in SceneInternalInfoList to its downloaded thumbnail. Entries arrive
    /// asynchronously, so they may be missing while cells are already visible.
    /// </summary>
    private Dictionary<int, Texture2D> _ThumbnailDic = new Dictionary<int, Texture2D>();

    private EnhancedScroller _Scroller
    {
        get
        {
            if (m_Scroller == null)
            {
                //the default is not including inactive object, so I add true here for init logic
                m_Scroller = GetComponentInChildren<EnhancedScroller>(true);
            }
            return m_Scroller;
        }
    }

    public Action<string> ActionOnSelectScene { get; set; }

    /// <summary>
    /// The view starts expanded, with the hide button visible and the show button hidden.
    /// </summary>
    void Awake()
    {
        showScenes.onClick.AddListener(OnShowScenesClick);
        hideScenes.onClick.AddListener(OnHideScenesClick);

        showScenes.gameObject.SetActive(false);
        hideScenes.gameObject.SetActive(true);

    }

    public void OnShowScenesClick()
    {

        // Expanding is refused while ExpressButton reports that clicks are banned. Collapsing has
        // no such check.
        if (ExpressButton.IsBanningClick)
            return;

        _Scroller.gameObject.SetActive(true);
        showScenes.gameObject.SetActive(false);
        hideScenes.gameObject.SetActive(true);
    }

    public void OnHideScenesClick()
    {
        _Scroller.gameObject.SetActive(false);
        showScenes.gameObject.SetActive(true);
        hideScenes.gameObject.SetActive(false);
    }

    private void OnSceneSelection(string sceneUid)
    {
        if (ActionOnSelectScene != null)
        {
            ActionOnSelectScene(sceneUid);
        }
    }

    public void Init(ExperienceSimpleInfo sceneSimpleInfo)
    {
        if (sceneSimpleInfo == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        _ExperienceSimpleInfo = sceneSimpleInfo;

        if (sceneSimpleInfo.bHideSceneList)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);

        InitScroller();

        InitThumbnail();
    }

    private void InitScroller()
    {
        _Scroller.Init();

        _Scroller.Delegate = this;

        // Clears existing cells so that views from a previous experience are not shown before the
        // reload.
        _Scroller.ClearAll();

        VerticalLayoutGroup layout = _Scroller.GetComponentInChildren<VerticalLayoutGroup>();
        if (layout != null)
        {
            layout.childForceExpandHeight = false;
        }

        if (_ExperienceSimpleInfo == null)
        {
            return;
        }
        _Scroller.ReloadData();
    }

    private void InitThumbnail()
    {
        _ThumbnailDic.Clear();

        if (_ExperienceSimpleInfo == null)
        {
            return;
        }

        for (int i = 0; i < _ExperienceSimpleInfo.SceneInternalInfoList.Count; i++)
        {
            // A for loop's variable is shared by every closure, so each callback gets its own copy
            // of the scene position.
            int index = i;
            string url = _ExperienceSimpleInfo.SceneInternalInfoList[i].SceneThumbnailUrl;
            if (!string.IsNullOrEmpty(url))
            {
                DynamicResourceModule.LoadUrlResourceAsync<Texture2D>(
                    _ExperienceSimpleInfo.SceneInternalInfoList[i].SceneThumbnailUrl,
                    texture =>
                    {

                        // Null results are skipped. If an index already has a texture, a later one
                        // for it is ignored.
                        if (texture != null && !_ThumbnailDic.ContainsKey(index))
                        {
                            _ThumbnailDic.Add(index, texture);
                        }
                    }
               );
            }
        }
    }

    public void SetSelectedIndex(int index)
    {
        _SelectedIndex = index;
    }

    #region EnhancedScroller Event Delegate

    /// <summary>
    /// Gets the number of the cells the scroller will have
    /// </summary>
    /// <param name="scroller">The scroller requesting the data size</param>
    /// <returns>The number of cells</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        if (_ExperienceSimpleInfo == null)
        {
            return 0;
        }
        return _ExperienceSimpleInfo.SceneInternalInfoList.Count;
    }

    /// <summary>
    /// Gets the size the scroller cell
    /// </summary>
    /// <param name="scroller">The scroller that is requestion the size of the cell</param>
    /// <param name="dataIndex">The index into the collection of data that sits behind the scroller</param>
    /// <returns>The size of the scroller cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 150;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        SceneSelectItem cellView = scroller.GetCellView(itemPrefab) as SceneSelectItem;

        // dataIndex is the scene's position. It is also passed as the cell's index, which keys
        // both selection highlighting and the thumbnail lookup.
        ExperienceSceneInternalInfo info = _ExperienceSimpleInfo.SceneInternalInfoList[dataIndex];

        cellView.Init(info.SceneTitle, dataIndex, info.SceneUid, this, AppHierarchy.Instance.PlaceholderTexture);

        // Cells are recycled, so the handler is attached only when none is set. Otherwise a reused
        // cell would fire OnSceneSelection once per attachment on each click.
        if (cellView.OnSceneSelected == null)
        {
            cellView.OnSceneSelected += OnSceneSelection;
        }

        return cellView;
    }

    #endregion

    /// <summary>
    /// Returns the placeholder until the download lands. SceneSelectItem replaces only textures
    /// that are still the placeholder, so it keeps retrying each frame until the real one appears.
    /// </summary>
    public Texture2D GetThumbnail(int index)
    {
        Texture2D texture = null;
        _ThumbnailDic.TryGetValue(index, out texture);
        if (texture == null)
        {
            texture = AppHierarchy.Instance.PlaceholderTexture;
        }
        return texture;
    }


    /// <summary>
    /// For example, after SetSelectedIndex(2), only the cell for the third scene reports itself as
    /// selected.
    /// </summary>
    public bool IsSceneIndexSelected(int index)
    {
        return index == _SelectedIndex;
    }

}
