using UnityEngine;
using UnityEngine.UI;
using Picker;
using VeerYeast;

/// <summary>
/// 分享面板
/// </summary>
public class PlayerSharePanel : MonoBehaviour
{
    #region public members
    public RawImage bg;

    public CanvasGroup sharePanel;

    public ShareChannelButton[] channels;

    public Image saveButton;  // 保存
    public Text saveText;        // 保存文字
    public Sprite saveSuccessSprite;   // 保存成功后按钮的图片
    public Sprite saveSprite; // 保存按钮的图片
    public PickerScrollRect shareScrollRect;
    public PickerPageDots scrollRectDots;

    public ShareResultToast resultToast;
    #endregion

    #region private members
    private TweenPos _TweenPos = null;
    /// <summary>
    /// Overwritten from TweenPos.from on every show, so its inspector value only applies to the
    /// very first open.
    /// </summary>
    public Vector2 InitPosition = new Vector2(500, 0);
    private bool _bSaving = false;
    private bool _bShareChannelChecked = false;

    private string _CurrentShareChannel = string.Empty;
    #endregion

    public bool bIsOpen
    {
        get;
        private set;
    }

    TweenPos TweenPos
    {
        get
        {
            if (_TweenPos == null)
            {
                _TweenPos = bg.GetComponent<TweenPos>();
            }
            return _TweenPos;
        }
    }

    /// <summary>
    /// 显示分享面板
    /// </summary>
    public void ShowSharePanel()
    {
        if (bIsOpen)
        {
            return;
        }

        bIsOpen = true;

        if(!_bShareChannelChecked)
        {
            // Same one-time reorder as the screenshot panel: the last two channels move to the
            // front.
            if(App.PlatformServiceSDK.NativeIsOversea())
            {
                var tmpList = new System.Collections.Generic.List<ShareChannelButton>();
                tmpList.AddRange(channels);
                tmpList.Insert(0, tmpList[tmpList.Count - 1]);
                tmpList.Insert(0, tmpList[tmpList.Count - 2]);
                tmpList.RemoveRange(tmpList.Count - 2, 2);
                channels = tmpList.ToArray();
                tmpList.Clear();
                tmpList = null;
            }

            _bShareChannelChecked = true;
        }

        bg.rectTransform.anchoredPosition = InitPosition;

        _CurrentShareChannel = string.Empty;

        saveText.text = LocalizationModule.GetLocalizedString("lt_copy_url");
        saveButton.raycastTarget = true;

        InitPosition.x = TweenPos.from.x;
        InitPosition.y = TweenPos.from.y;

        // Falls back to every child button when none are assigned. This runs after the reorder, so
        // the fallback list is not reordered.
        if (channels.Length == 0)
        {
            channels = GetComponentsInChildren<ShareChannelButton>(true);
        }

        for (int i = 0; i < channels.Length; i++)
        {
            if (channels[i] == null)
            {
                continue;
            }
            // Mode 1 checks whether the channel can share content, where the screenshot panel
            // passes 0.
            channels[i].gameObject.SetActive(App.PlatformServiceSDK.NativeShareCheck(channels[i].channelId, 1));
        }

        var channelGrids = shareScrollRect.GetComponentsInChildren<GridLayoutGroup>(true);
        ShareChannelButton[] childs = null;
        int page = 0;
        int count = 0;
        // Visible channels fill pages of five; empty slots are skipped as above.
        for (int i = 0; i < channels.Length; i++)
        {
            if (count >= 5)
            {
                count = 0;
                page++;
            }
            if (channels[i] != null && channels[i].gameObject.activeSelf)
            {
                channels[i].transform.SetParent(channelGrids[page].transform);
                channels[i].transform.SetAsLastSibling();
                channels[i].transform.localScale = Vector3.one;
                count++;
            }
        }

        for (int i = 0; i < channelGrids.Length; i++)
        {
            childs = System.Array.FindAll(channelGrids[i].GetComponentsInChildren<ShareChannelButton>(true), c => c.gameObject.activeSelf);
            if (childs != null && childs.Length > 0)
            {
                channelGrids[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                channelGrids[i].transform.parent.gameObject.SetActive(false);
            }
        }

        //Pagination.
        scrollRectDots.Init();

        gameObject.SetActive(true);
        TweenPos.PlayForward();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="immediate">是否立刻</param>
    public void Close(bool immediate = false)
    {
        if (!bIsOpen)
        {
            return;
        }

        bIsOpen = false;

        if (!immediate)
        {
            TweenPos.PlayReverse();
        }
        else
        {
            TweenPos.ResetToBeginning();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unity UI回调
    /// </summary>
    public void TweenFinished()
    {
        // The event fires for both directions. Only the reverse run back to the start (within 10
        // units) deactivates the panel.
        if (Mathf.Abs((bg.rectTransform.anchoredPosition - InitPosition).magnitude) < 10)
        {
            gameObject.SetActive(false);
        }
    }

    private void ShareVideoCallback(bool success, string error)
    {
        string message = string.Empty;
        // Copying the URL always reports as copied, whatever success says.
        if (_CurrentShareChannel == "url")
        {
            message = LocalizationModule.GetLocalizedString("lt_share_link_copied");
            resultToast.ShowResult(true, message);
        }
        else
        {
            if (success)
            {
                message = LocalizationModule.GetLocalizedString("lt_share_success");
            }
            else
            {
                message = LocalizationModule.GetLocalizedString("lt_share_failed");
            }
            resultToast.ShowResult(success, message);
        }
        _CurrentShareChannel = string.Empty;
    }

    /// <summary>
    /// 点击分享视频
    /// </summary>
    /// <param name="channel"></param>
    public void ShareClick(ShareChannelButton channel)
    {
        // The panel closes before the share starts. If the entity type matches none of the
        // branches, nothing is shared.
        Close(false);
        EEntityType entityType = PlayerManager.Instance.CurrentContentEntityType;
        if (entityType == EEntityType.Video)
        {
            var vinfo = ContentUtils.EntityAsVideoInfo(PlayerManager.Instance.CurrentContentInfo);
            if (vinfo != null)
            {
                _CurrentShareChannel = channel.channelId;
                MonoSingleton<ShareManager>.Instance.ShareVideo(vinfo.uid, channel.channelId, ShareVideoCallback);
            }
        }
        else if (entityType == EEntityType.Image)
        {
            var imgInfo = ContentUtils.EntityAsImageInfo(PlayerManager.Instance.CurrentContentInfo);
            if (imgInfo != null)
            {
                _CurrentShareChannel = channel.channelId;
                MonoSingleton<ShareManager>.Instance.ShareImage(imgInfo.uid, channel.channelId, ShareVideoCallback);
            }
        }
        else if (entityType == EEntityType.Experience)
        {
            var expInfo = PlayerManager.Instance.CurrentContentInfo;
            _CurrentShareChannel = channel.channelId;
            MonoSingleton<ShareManager>.Instance.ShareExperience(expInfo.SafeId, channel.channelId, ShareVideoCallback);
        }
    }
}
