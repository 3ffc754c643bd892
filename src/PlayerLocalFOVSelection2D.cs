/*
 * Runs the FOV dropdown. Init fills a fixed pool of child entries with two presets, then either
 * history entries or the current setting, then a trailing custom entry, and highlights the entry
 * equal to the current FOV. Entries call OnFOVSelected, which either applies a FOV and updates the
 * header or opens the custom-FOV panel, and then closes the list. Open and Close toggle the list
 * with a 0.2-second CanvasGroup fade and track bIsOpened; opening also closes the stereo list, so
 * only one dropdown shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerLocalFOVSelection2D : MonoBehaviour
{
    public GameObject splitterItem;
    public Text currentFov;
    public Image selectButton;

    public RectTransform panel;

    public Color selectionTextColor;

    /// <summary>
    /// Entry pool gathered once from children, inactive ones included; Init reuses it.
    /// </summary>
    private PlayerLocalFOVSelectItem[] items;

    private Vector2 tempVector;

    private VideoFOVSetting default360;
    private VideoFOVSetting default180;

    private PlayerLocalVRMediaSetting setting;

    /// <summary>
    /// Root UI panel used after opening the custom panel.
    /// </summary>
    private UIRootPanel ui;

    public bool bIsOpened { get; private set; }

    void Start()
    {
        if (setting == null)
        {
            setting = GetComponentInParent<PlayerLocalVRMediaSetting>();
        }

        if (ui == null)
        {
            ui = GetComponentInParent<UIRootPanel>();
        }
    }

    void OnEnable()
    {
        // Each enable or disable marks the list closed, so only Open sets it open.
        bIsOpened = false;
    }

    void OnDisable()
    {
        bIsOpened = false;
    }

    public void Init(List<VideoFOVSetting> historyList, VideoFOVSetting currentSetting)
    {
        if (items == null || items.Length == 0)
        {
            items = GetComponentsInChildren<PlayerLocalFOVSelectItem>(true);
        }

        // Fewer than six entries cannot hold the presets, the extra rows and the custom entry, so
        // Init does nothing.
        if (items.Length < 6)
        {
            Debug.Log("FOV Setting Items is not Enough");
            return;
        }

        // Every entry starts hidden and unhighlighted; only entries passed to Init are shown
        // again.
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(false);
            items[i].Deselect();
        }

        if (default360 == null)
        {
            default360 = new VideoFOVSetting();
        }
        // The preset values are reassigned on every call.
        default360.Horizontal = 360;
        default360.Vertical = 180;

        if (default180 == null)
        {
            default180 = new VideoFOVSetting();
        }
        default180.Horizontal = 180;
        default180.Vertical = 180;

        int num = 0;
        items[num].Init(LocalizationModule.GetLocalizedString("lt_setting_full_360", "UNKNOW"), default360);
        num++;
        items[num].Init("180 x 180", default180);
        num++;

        if (historyList != null && historyList.Count > 0)
        {
            splitterItem.SetActive(true);
            // The bound keeps the last slot free for the custom entry: with 6 entries and num 2,
            // at most min(3, count) history rows fit. A null history item is skipped without using
            // a slot, but it still counts toward the bound.
            for (int i = 0; i < Mathf.Min(items.Length - 1 - num, historyList.Count); i++)
            {
                items[num].gameObject.SetActive(false);
                if (historyList[i] != null)
                {
                    items[num].Init(historyList[i].Horizontal.ToString() + " x " + historyList[i].Vertical.ToString(), historyList[i]);
                    num++;
                }
            }            
        }
        else
        {
            if (currentSetting != null)
            {
                // The current FOV gets its own row only when it matches neither preset, because
                // presets are already listed.
                if (!FOVSettingEqual(currentSetting, default360) && !FOVSettingEqual(currentSetting, default180))
                {
                    // Clamps the caller's object in place to 1..360 by 1..180, e.g. 0 x 90 becomes
                    // 1 x 90, before it is shown and stored.
                    CheckFOVSetting(currentSetting);
                    items[num].Init(FovSettingToString(currentSetting), currentSetting);
                    num++;
                }

                splitterItem.SetActive(true);
            }
            else
            {
                splitterItem.SetActive(false);
            }
        }

        // The custom entry sits at index num, after the last filled row, and carries no FOV.
        items[num].Init(LocalizationModule.GetLocalizedString("lt_setting_custom_fov", "UNKNOW"), null);

        if (currentSetting != null)
        {
            // Only indices below num are checked, so the custom entry is never highlighted; if
            // several rows match, all are highlighted and the header takes the last one's text.
            for (int i = 0; i < num; i++)
            {
                if (FOVSettingEqual(items[i].FOVSetting, currentSetting))
                {
                    items[i].Select();
                    currentFov.text = items[i].text.text;
                }
            }
        }
    }

    public void OnFOVSelected(VideoFOVSetting fov, string displayText)
    {
        // A null FOV comes from the custom entry.
        if (fov != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].Deselect();
                if (FOVSettingEqual(items[i].FOVSetting, fov))
                {
                    items[i].Select();
                }
            }

            // The chosen FOV is also set here, on top of what the entry already applied.
            PlayerManager.Instance.GetCurrentLocalContentSettingController().SetFOVSetting(fov);

            currentFov.text = displayText; 
        }
        else
        {
            ILocalContentSetting contentSetting = PlayerManager.Instance.GetCurrentLocalContentSettingController();
            if (contentSetting != null)
            {
                // Opens the custom panel with the controller's current FOV and passes true to the
                // root UI's CheckCloseMainUI.
                setting.customFOVPanel.Open(contentSetting.GetCurrentFOVSetting());
                ui.CheckCloseMainUI(true);
            }
        }

        Close();
    }

    public void Open()
    {
        // Open toggles: calling it while the list is open starts the close fade instead.
        if (gameObject.activeInHierarchy && bIsOpened)
        {
            Close();
        }
        else
        {
            gameObject.SetActive(true);

            // Start may not have run yet on an inactive object, so it is called to fetch the
            // parent references.
            if (setting == null)
            {
                Start();
            }

            if (setting != null)
            {
                setting.stereoSelection.Close();
            }

            panel.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f);
            bIsOpened = true;
        } 
    }

    public void Close()
    {
        if (bIsOpened)
        {
            // The object is deactivated only when the fade ends; calling Close while closed does
            // nothing.
            panel.GetComponent<CanvasGroup>().DOFade(0.0f, 0.2f).OnComplete(OnPanelClosed);
        }
    }

    void OnPanelClosed()
    {
        bIsOpened = false;
        gameObject.SetActive(false);
    }

    private string FovSettingToString(VideoFOVSetting st)
    {
        if (st != null)
        {
            return st.Horizontal.ToString() + " x " + st.Vertical.ToString();
        }
        return string.Empty;
    }

    private void CheckFOVSetting(VideoFOVSetting st)
    {
        if (st == null)
        {
            return;
        }
        st.Horizontal = Mathf.Clamp(st.Horizontal, 1, 360);
        st.Vertical = Mathf.Clamp(st.Vertical, 1, 180);
    }

    private bool FOVSettingEqual(VideoFOVSetting a, VideoFOVSetting b)
    {
        // A null on either side counts as unequal, so null FOVs never match.
        if (a == null || b == null)
        {
            return false;
        }

        return (a.Horizontal == b.Horizontal && a.Vertical == b.Vertical);
    }
}
