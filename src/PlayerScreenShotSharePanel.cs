using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Picker;
using BelnoRexNameSpace;
using VeerYeast;
using DG.Tweening;

/// <summary>
/// Screenshot panel: captures a frame, applies the selected watermark template via the platform
/// SDK, then shares or saves the watermarked result. The saving and saving360 flags tell
/// ShareResultCallback which action finished.
/// </summary>
public class PlayerScreenShotSharePanel : MonoBehaviour
{
	#region public members

    public RawImage bg;              // 背景图
    public RawImage screenShot;      // 缩略图
    public CanvasGroup sharePanel;   // 宽度平移动画
    public ButtonToggleGroup group;  // 水印文件组件

    public ButtonToggle[] toggles;   // 水印按钮

    public ShareChannelButton[] channels;

    public Image saveButton;         // 保存按钮
    public Text saveText;            // 保存文字
    public Sprite saveSuccessSprite; // 保存成功后按钮的图片
    public Sprite saveSprite;        // 保存按钮的图片
    public Image saveLoading;        // Loading 图片
    public PickerScrollRect shareScrollRect;
    public PickerPageDots scrollRectDots;

    public GameObject normalShotPanel;
    public GameObject panoShotPanel;

    public MoveSelectTabControl tabControl;
    public Button save360Button;

    public Texture2D defaultTabIcon;

    /// <summary>
    /// 显示分享结果的ToastPanel
    /// </summary>
    public ShareResultToast resultToast;
	#endregion

	#region private members

    private CanvasGroup canvasGroup;
    private UIRootPanel ui;

    private Color bgcolor = new Color(0.3f, 0.3f, 0.3f, 1.0f);
    private string screenshotPath = string.Empty;    // 截图源文件位置（JPG）
    private string resultScreenshotPath = string.Empty;    // 截图最终结果文件位置（JPG）
    /// <summary>
    /// -1 means no watermark chosen yet. It becomes 0 on the first open and otherwise stays at the
    /// last index picked.
    /// </summary>
    private int selectedWatermark = -1;              // 当前选中的水印索引

    /// <summary>
    /// Guards the one-time reordering of channels, so reopening the panel does not rotate the array
    /// again.
    /// </summary>
    private bool shareChannelChecked;

    private ScreenshotWatermarkInfo watermarks = null; // 水印信息

    /// <summary>
    /// Template index shown by each toggle, filled by RefreshWatermarkInfo.
    /// </summary>
    private int[] toggleTemplates;

    private VideoInfo vi;

    private bool saving;
    private bool saving360;
	#endregion

    public bool bIsOpen
    {
        get;
        private set;
    }

    void Start()
    {
        // ui is only set here, so the watermark listener is added once.
        if (ui == null)
        {
            group.onSelectedChanged.AddListener(OnWatermarkSelected);
            ui = GetComponentInParent<UIRootPanel>();
        }
        if (tabControl != null)
        {
            tabControl.onTabSelected.AddListener(OnTabSelected);
        }
    }

    public void ScreenshotShare()
    {
        // Reentry guard. A second call while open would start duplicate coroutines and take
        // another capture.
        if (bIsOpen)
        {
            return;
        }
        bIsOpen = true;

        gameObject.SetActive(true);

        normalShotPanel.SetActive(true);

        if (OnBoardingManager.Instance.bEffective)
        {
            OnBoardingManager.Instance.ProcessEvent("screenshotfinish");
        }

        // Oversea only, and only once: the last two channels move to the front, keeping their
        // order. With five channels A B C D E the result is D E A B C. Fewer than two entries
        // would throw.
        if(!shareChannelChecked)
        {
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

            shareChannelChecked = true;
        }

        vi = PlayerManager.Instance.VideoCtrl.GetCurrentVideoInfo();

        if (vi != null)
        {
            Spy.MixpanelEvent("截图_点击_截图", "video_id", vi.uid, "video_name", vi.title);
        }

        // Hidden until DoScreenshot has a watermarked image; it then fades in, or stays hidden on
        // failure.
        sharePanel.gameObject.SetActive(false);
        sharePanel.blocksRaycasts = true;
        screenShot.gameObject.SetActive(true);

        saveButton.sprite = saveSprite;
        saveText.text = LocalizationModule.GetLocalizedString("lt_save_local");
        saveButton.raycastTarget = true;
        save360Button.interactable = true;
        saving = false;
        saving360 = false;

        bg.color = Color.white;

        PlayerManager.Instance.VideoCtrl.Pause();

        screenShot.color = ColorUtils.WhiteTransparent;

        // init watermark
        if (selectedWatermark == -1)
        {
            selectedWatermark = 0;
        }

        // Clears every toggle. RefreshWatermarkInfo then turns on exactly one.
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = false;
        }

        for (int i = 0; i < channels.Length; i++)
        {
            if (channels[i] == null)
            {
                continue;
            }
            channels[i].gameObject.SetActive(App.PlatformServiceSDK.NativeShareCheck(channels[i].channelId, 0));
        }

        // Visible channels fill pages of five per grid in order. Seven visible channels use grid 0
        // for five and grid 1 for two. Too few grids for the visible count would index out of
        // range.
        var channelGrids = shareScrollRect.GetComponentsInChildren<GridLayoutGroup>(true);
        ShareChannelButton[] childs = null;
        int page = 0;
        int count = 0;
        for (int i = 0; i < channels.Length; i++)
        {
            // The page only advances once a visible channel has pushed count to 5. Hidden channels
            // do not use a slot.
            if (count >= 5)
            {
                count = 0;
                page++;
            }
            // Empty slots are skipped, as in the loop above.
            if (channels[i] != null && channels[i].gameObject.activeSelf)
            {
                channels[i].transform.SetParent(channelGrids[page].transform);
                channels[i].transform.SetAsLastSibling();
                channels[i].transform.localScale = Vector3.one;
                count++;
            }
        }

        // A grid page with no active channel has its parent hidden, so the dots only count pages
        // that are used.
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

        scrollRectDots.Init();
        RefreshWatermarkInfo();
        // DoScreenshot waits 0.4 s before reading screenshotPath. The synchronous capture below
        // has finished well before that.
        StartCoroutine(DoScreenshot());
        StartCoroutine(DoScreenshotClick());
        // The capture runs in this same frame, after the background was reset to white. Its result
        // file feeds every later RefreshScreenshot.
        screenshotPath = ScreenshotUtils.ExecuteScreenshotSave();
    }

    /// <summary>
    /// Shows the panorama tab only when the video allows screenshots. The tab index is reset one
    /// frame later, after the tab control is active and laid out.
    /// </summary>
    private IEnumerator DoScreenshotClick()
    {
        var vi = PlayerManager.Instance.VideoCtrl.GetCurrentVideoInfo();
        if (vi != null)
        {
            tabControl.gameObject.SetActive(vi.allow_screenshot);
        }
        else
        {
            tabControl.gameObject.SetActive(false);
        }

        yield return new WaitForEndOfFrame();

        tabControl.SelectIndex(0);
    }

    private void OnTabSelected()
    {
        if (tabControl.selectedIndex == 0)
        {
            normalShotPanel.SetActive(true);
            panoShotPanel.SetActive(false);
        }
        else if (tabControl.selectedIndex == 1)
        {
            normalShotPanel.SetActive(false);
            panoShotPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Frees the preview texture and drops the toggle icon references. It runs the GC by hand
    /// because each open loads new textures.
    /// </summary>
    public void Close()
    {
        if (!bIsOpen)
        {
            return;
        }

        bIsOpen = false;

        if (screenShot.texture != null)
        {
            Destroy(screenShot.texture);
            screenShot.texture = null;
        }

        for (int i = 0; i < toggles.Length; i++)
        {
            // Icon textures are only unreferenced here, not destroyed. RefreshWatermarkInfo
            // destroys old ones on the next open.
            var rawimg = toggles[i].GetComponent<RawImage>();
            if (rawimg != null)
            {
                rawimg.texture = null;
            }
        }

        System.GC.Collect();

        gameObject.SetActive(false);
    }

    private IEnumerator DoCloseSuccess()
    {
        yield return canvasGroup.DOFade(0.0f, 0.4f).SetDelay(1.0f).SetAutoKill().WaitForCompletion();
        gameObject.SetActive(false);
    }

    public void ShareChannelClick(ShareChannelButton channel)
    {
        if (channel == null)
        {
            return;
        }

        // Nothing to share until RefreshScreenshot has produced a watermarked file.
        if (string.IsNullOrEmpty(resultScreenshotPath))
        {
            return;
        }

        int vId = -1;
        if (vi != null)
        {
            vId = vi.uid;
        }
        if (vId == -1)
        {
            return;
        }

        int templateId = 0;
        if (watermarks != null)
        {
            // Assumes selectedWatermark is within watermarks.watermarks. Every index chosen from a
            // toggle must map to an entry.
            templateId = watermarks.watermarks[selectedWatermark].uid;
        }
        if (vi != null)
        {
            Spy.MixpanelEvent("截图_点击_分享", "video_id", vi.uid, "video_name", vi.title, "template_id", templateId, "share_channel", channel.channelId);
        }

        MonoSingleton<ShareManager>.Instance.ShareScreenshot(resultScreenshotPath, channel.channelId, vId, ShareResultCallback);

        // Input on the panel is blocked for 0.5 s after a share, so taps during the hand-off are
        // ignored.
        sharePanel.blocksRaycasts = false;
        StartCoroutine(DoAfterShare());
    }

    private IEnumerator DoAfterShare()
    {
        yield return new WaitForSeconds(0.5f);
        sharePanel.blocksRaycasts = true;
    }

    /// <summary>
    /// The button stays hidden until ShareResultCallback restores it, which prevents double saves.
    /// </summary>
    public void SaveScreenshotClick()
    {
        sharePanel.blocksRaycasts = false;
        saving = true;
        saving360 = false;
        saveButton.gameObject.SetActive(false);
        saveText.text = LocalizationModule.GetLocalizedString("lt_saving");
        int templateId = 0;
        if (watermarks != null)
        {
            templateId = watermarks.watermarks[selectedWatermark].uid;
        }
        if (vi != null)
        {
            Spy.MixpanelEvent("截图_点击_分享", "video_id", vi.uid, "video_name", vi.title, "template_id", templateId, "share_channel", "local");
        }
        MonoSingleton<ShareManager>.Instance.SaveScreenshot(resultScreenshotPath, ShareResultCallback);
    }

    void ShareResultCallback(bool success, string error)
    {
        // If the panel was deactivated while waiting for the result, it only cleans up.
        if (!gameObject.activeInHierarchy)
        {
            Close();
            return;
        }

        if (success)
        {
            // saving360 is only set together with saving, in DoAfterSave360Screenshot. Test it
            // first, because plain saving is also true then.
            if (saving && saving360)
            {
                // 保存全景截图成功


                save360Button.gameObject.SetActive(true);

                string message = LocalizationModule.GetLocalizedString("lt_saved");
                resultToast.ShowResult(success, message);

                Close();
            }
            else if (saving)
            {
                // 保存截图成功

                saveButton.gameObject.SetActive(true);
                saveButton.sprite = saveSuccessSprite;
                saveText.text = LocalizationModule.GetLocalizedString("lt_saved");
                saveButton.raycastTarget = false;
            }
            else
            {
                // 分享成功

                screenShot.gameObject.SetActive(false);
                sharePanel.gameObject.SetActive(false);

                saveText.text = LocalizationModule.GetLocalizedString("lt_save_local");
                string message;
                // success is always true on this branch, so the failure text is never chosen here.
                if (success)
                {
                    message = LocalizationModule.GetLocalizedString("lt_share_success");
                }
                else
                {
                    message = LocalizationModule.GetLocalizedString("lt_share_failed");
                }
                resultToast.ShowResult(success, message);
                Close();
            }
        }
        else
        {
            // A failed save is reported as a missing photo permission, not with the error string.
            if (saving)
            {
                MonoSingleton<PopupDialogManager>.Instance.ShowInfoDialog(
                    LocalizationModule.GetLocalizedString("lt_common_information"),
                    LocalizationModule.GetLocalizedString("lt_share_error") + "\n" + LocalizationModule.GetLocalizedString("lt_picture_permission"),
                    LocalizationModule.GetLocalizedString("lt_common_ok_2"), null
                );

                saveButton.gameObject.SetActive(true);
            }
            else
            {
                // 分享失败
                MonoSingleton<PopupDialogManager>.Instance.ShowInfoDialog(
                    LocalizationModule.GetLocalizedString("lt_common_information"),
                    LocalizationModule.GetLocalizedString("lt_share_error") + "\n" + error,
                    LocalizationModule.GetLocalizedString("lt_common_ok_2"), null
                );
            }
        }
        // Resets state for every result path, including after Close().
        sharePanel.blocksRaycasts = true;
        saving = false;
        saving360 = false;
    }

    /// <summary>
    /// Dims the background. After 0.4 s, half the fade, the watermarked preview is generated and
    /// faded in.
    /// </summary>
    private IEnumerator DoScreenshot()
    {
        bg.DOColor(bgcolor, 0.8f).SetAutoKill();
        yield return new WaitForSeconds(0.4f);
        bool result = RefreshScreenshot();
        if (!result)
        {
            sharePanel.gameObject.SetActive(false);
            screenShot.gameObject.SetActive(false);
            MonoSingleton<PopupDialogManager>.Instance.ShowInfoDialog(
                LocalizationModule.GetLocalizedString("lt_common_information"),
                LocalizationModule.GetLocalizedString("lt_share_error"),
                LocalizationModule.GetLocalizedString("lt_common_retry"), (int index) =>
                {
                    Close();
                }
            );
        }
        else
        {
            sharePanel.alpha = 0.0f;
            sharePanel.gameObject.SetActive(true);
            sharePanel.blocksRaycasts = true;
            sharePanel.DOFade(1.0f, 0.4f).SetAutoKill();
            screenShot.DOFade(1.0f, 0.4f).SetAutoKill();
        }
    }

    /// <summary>
    /// 刷新水印信息
    /// </summary>
    private void RefreshWatermarkInfo()
    {
        string json = App.PlatformServiceSDK.NativeGetWatermarkList();
        try
        {
            watermarks = FastJson.Deserialize<ScreenshotWatermarkInfo>(json);
        }
        catch (System.Exception)
        {
            watermarks = null;
        }
        if (watermarks != null && watermarks.watermarks.Length == 0)
        {
            watermarks = null;
        }

        // Starts at 1, so toggle 0 keeps its texture, which may be defaultTabIcon. The shared
        // default asset is never destroyed.
        for (int i = 1; i < toggles.Length; i++)
        {
            var rawimg = toggles[i].GetComponent<RawImage>();
            if (rawimg.texture != null && rawimg.texture != defaultTabIcon)
            {
                Destroy(rawimg.texture);
            }
            toggles[i].isOn = false;

            toggles[i].gameObject.SetActive(false);
        }

        if (watermarks != null)
        {
            // selected_id
            selectedWatermark = 0;
            for (int i = 0; i < watermarks.watermarks.Length; i++)
            {
                if (watermarks.watermarks[i].uid == watermarks.selected_id)
                {
                    // A selected_id template with no local icon falls back to index 0.
                    if (!string.IsNullOrEmpty(watermarks.watermarks[i].icon_local))
                    {
                        selectedWatermark = i;
                    }
                    else
                    {
                        selectedWatermark = 0;
                    }
                    break;
                }
            }

            toggles[0].GetComponent<RawImage>().texture = defaultTabIcon;

            toggleTemplates = new int[toggles.Length];
            int tabIndex = 0;
            for (int i = 0; i < toggles.Length; i++)
            {
                if (tabIndex >= toggles.Length)
                {
                    break;
                }
                if (i >= watermarks.watermarks.Length)
                {
                    break;
                }
                if (string.IsNullOrEmpty(watermarks.watermarks[i].icon_local))
                {
                    continue;
                }
                if (System.IO.File.Exists(watermarks.watermarks[i].icon_local))
                {
                    toggleTemplates[tabIndex] = i;
                    RawImage rimg = toggles[tabIndex].GetComponent<RawImage>();
                    toggles[tabIndex].gameObject.SetActive(true);
                    rimg.texture = ReadTextureFile(watermarks.watermarks[i].icon_local, rimg.rectTransform.rect.width, rimg.rectTransform.rect.height);
                    if (tabIndex == 0)
                    {
                        // LoadImage leaves an 8x8 placeholder when decoding fails. In the first
                        // slot this is swapped for the default icon.
                        if (rimg.texture.width == 8 && rimg.texture.height == 8)
                        {
                            rimg.texture = defaultTabIcon;
                        }
                    }
                    tabIndex++;
                }
                else
                {
                    // File Not Found
                }
            }

            // The first toggle's template is used when the chosen template's icon file is missing.
            // This assumes at least one template exists.
            if (!System.IO.File.Exists(watermarks.watermarks[selectedWatermark].icon_local))
            {
                selectedWatermark = toggleTemplates[0];
                toggles[0].isOn = true;
            }
            else
            {
                int selectedToggle = System.Array.IndexOf(toggleTemplates, selectedWatermark, 0, tabIndex);
                if (selectedToggle >= 0)
                {
                    toggles[selectedToggle].isOn = true;
                }
            }
        }
        else
        {
            // Without template data, only the default toggle shows and templateId stays 0.
            selectedWatermark = 0;

            toggles[0].gameObject.SetActive(true);

            toggles[0].GetComponent<RawImage>().texture = defaultTabIcon;
            toggles[0].isOn = true;

            for (int i = 1; i < toggles.Length; i++)
            {
                toggles[i].gameObject.SetActive(false);
            }
            Debug.LogWarning("watermarksInfo is null");
        }
    }

    /// <summary>
    /// The SDK overlays the watermark on the capture and returns JSON with success and the result
    /// path. The preview is only replaced once the result file exists. On false, the previous
    /// preview and resultScreenshotPath are kept, except when success is false, where the preview
    /// is cleared.
    /// </summary>
    private bool RefreshScreenshot()
    {
        if (selectedWatermark == -1)
        {
            return false;
        }

        string path = string.Empty;
        if (watermarks != null)
        {
            path = App.PlatformServiceSDK.NativeRefreshScreenshot(screenshotPath, watermarks.watermarks[selectedWatermark].uid);
        }
        else
        {
            path = App.PlatformServiceSDK.NativeRefreshScreenshot(screenshotPath, 0);
        }

        ScreenshotRefreshInfo refreshInfo = null;
        if (!string.IsNullOrEmpty(path))
        {
            try
            {
                refreshInfo = FastJson.Deserialize<ScreenshotRefreshInfo>(path);
            }
            catch (System.Exception)
            {
                refreshInfo = null;
            }
        }
        if (refreshInfo == null)
        {
            Debug.LogWarning("RefreshScreenshot: JSON Error");
            return false;
        }
        path = refreshInfo.path;

        if (!refreshInfo.success)
        {
            if (screenShot.texture != null)
            {
                Destroy(screenShot.texture);
            }
            screenShot.texture = null;
            return false;
        }
        // 检查水印图是否存在
        if (!System.IO.File.Exists(path))
        {
            Debug.LogWarning("RefreshScreenshot: File Not Found: " + path);
            return false;
        }

        // 读取文件
        var tex = new Texture2D(560, 420, TextureFormat.ARGB32, false);
        byte[] buf = System.IO.File.ReadAllBytes(path);
        tex.LoadImage(buf);

        if (screenShot.texture != null)
        {
            Destroy(screenShot.texture);
            screenShot.texture = null;
        }
        screenShot.texture = tex;

        resultScreenshotPath = refreshInfo.path;

        return true;
    }

    /// <summary>
    /// 水印选择事件
    /// </summary>
    void OnWatermarkSelected()
    {
        if (group.selected != null)
        {
            // GetToggleIndex returns a toggle index, which toggleTemplates maps to a template index.
            selectedWatermark = GetToggleIndex(group.selected);
            if (watermarks != null && toggleTemplates != null && selectedWatermark >= 0)
            {
                selectedWatermark = toggleTemplates[selectedWatermark];
            }
        }
        if (selectedWatermark == -1)
        {
            selectedWatermark = 0;
        }

        int templateId = 0;
        if (watermarks != null)
        {
            templateId = watermarks.watermarks[selectedWatermark].uid;
        }
        if (vi != null)
        {
            Spy.MixpanelEvent("截图_点击_选择模板", "video_id", vi.uid, "video_name", vi.title, "template_id", templateId);
        }

        bool result = RefreshScreenshot();
        if (!result)
        {
            // 刷新截图水印失败 弹框提示
            MonoSingleton<PopupDialogManager>.Instance.ShowInfoDialog(
                LocalizationModule.GetLocalizedString("lt_common_information"),
                LocalizationModule.GetLocalizedString("lt_share_error", "咦? 哪里出错了..."),
                LocalizationModule.GetLocalizedString("lt_common_retry", "再试一次"),
                null
            );
        }
    }

    /// <summary>
    /// 根据水印按钮获得索引
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    int GetToggleIndex(ButtonToggle t)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i] == t)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns null when the file is missing. The width and height are replaced by the image's own
    /// size on a successful load.
    /// </summary>
    private Texture2D ReadTextureFile(string filePath, float width, float height)
    {
        if (System.IO.File.Exists(filePath))
        {
            byte[] bytes = System.IO.File.ReadAllBytes(filePath);
            Texture2D tex = new Texture2D(Mathf.FloorToInt(width), Mathf.FloorToInt(height), TextureFormat.RGBA32, false);
            tex.LoadImage(bytes);
            return tex;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Only works for video playback. It writes the full current frame as a JPG quality 80 to a
    /// fixed file, overwriting the last one. The SDK gets the stereo type so it can treat the
    /// panorama as such.
    /// </summary>
    public void Save360Screenshot()
    {
        var ctrl = PlayerManager.Instance.CurrentCtrl;
        if (ctrl != null && ctrl is PlayerControllerVideo)
        {
            var vi = PlayerManager.Instance.VideoCtrl.GetCurrentVideoInfo();
            Texture2D t2d = (ctrl as PlayerControllerVideo).MediaPlayerCtrl.GetCurrentFrame();
            if (t2d != null && vi != null)
            {
                byte[] bytes = t2d.EncodeToJPG(80);
                string path = App.PlatformServiceSDK.NativeGetDataPath() + "/360screenshot.jpg";
                System.IO.File.WriteAllBytes(path, bytes);

                Destroy(t2d);

                save360Button.interactable = false;

                StartCoroutine(DoAfterSave360Screenshot(path, vi));

                Debug.Log(vi.stereo_type);
            }
        }
    }

    private IEnumerator DoAfterSave360Screenshot(string path, VideoInfo vinfo)
    {
        // Delays the SDK call by 0.1 s after the file write and button disable.
        yield return new WaitForSeconds(0.1f);
        saving = true;
        saving360 = true;

        MonoSingleton<ShareManager>.Instance.Save360Screenshot(vinfo.uid, path, vinfo.stereo_type, ShareResultCallback);
    }

    /// <summary>
    /// Pauses playback on resume, because the panel keeps the video paused while it is shown.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if(!paused)
        {
            PlayerManager.Instance.VideoCtrl.MediaPlayerCtrl.Pause();
        }
    }
}
