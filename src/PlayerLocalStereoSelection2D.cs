/*
 * Runs the stereo dropdown. Init highlights the child entry whose stereo type matches the current
 * one and copies its localized name and icon into the header. Entries call
 * OnStereoSettingSelected, which moves the highlight, updates the header and closes the list. Open
 * and Close toggle the list with a 0.2-second CanvasGroup fade and track bIsOpened. Opening closes
 * the FOV list first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerLocalStereoSelection2D : MonoBehaviour
{
    public Text currentStereoSetting;
    public Image selectButton;
    public Image selectButtonIcon;

    public RectTransform panel;

    public Color selectionTextColor;

    private PlayerLocalStereoSelectItem[] _Items;

    private PlayerLocalVRMediaSetting _LocalContentSetting;

    public bool bIsOpened { get; private set; }

    void OnEnable()
    {
        // Enabling marks the list open, unlike the FOV list, which resets to closed.
        bIsOpened = true;
    }

    void OnDisable()
    {
        bIsOpened = false;
    }

    public void Init(EStereoType currentSetting)
    {
        if (_Items == null || _Items.Length == 0)
        {
            _Items = GetComponentsInChildren<PlayerLocalStereoSelectItem>(true);
        }
        // Fewer than three entries leaves the header and highlights unchanged.
        if (_Items.Length < 3)
        {
            Debug.Log("Stereo Setting Items is not Enough");
            return;
        }
        for (int i = 0; i < _Items.Length; i++)
        {
            _Items[i].Deselect();
            if (_Items[i].stereoSetting == currentSetting)
            {
                _Items[i].Select();
                // The localization key is the name of the entry's Text GameObject, so renaming
                // that object changes the header wording.
                var localizationKey = _Items[i].text.gameObject.name;
                currentStereoSetting.text = LocalizationModule.GetLocalizedString(localizationKey,"UNKNOW");
                selectButtonIcon.sprite = _Items[i].icon.sprite;
            }
        }
    }

    public void OnStereoSettingSelected(PlayerLocalStereoSelectItem item)
    {
        for (int i = 0; i < _Items.Length; i++)
        {
            _Items[i].Deselect();
            if (_Items[i].stereoSetting == item.stereoSetting)
            {
                _Items[i].Select();
            }
        }
        // Here the header copies the entry's displayed text directly instead of looking it up
        // again.
        currentStereoSetting.text = item.text.text;
        selectButtonIcon.sprite = item.icon.sprite;
        Close();
    }

    public void Open()
    {
        // Open toggles: calling it while the list is open starts the close fade.
        if (gameObject.activeInHierarchy && bIsOpened)
        {
            Close();
        }
        else
        {
            if (_LocalContentSetting == null)
            {
                _LocalContentSetting = GetComponentInParent<PlayerLocalVRMediaSetting>();
            }

            if (_LocalContentSetting != null)
            {
                _LocalContentSetting.fovSelection.Close();
            }

            gameObject.SetActive(true);
            // The fade and the open flag are run through CoroutineUtils.WaitForFrameOnFrameEnd
            // with 0, after the object has been activated.
            StartCoroutine(CoroutineUtils.WaitForFrameOnFrameEnd(0, () => {
                panel.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f);
                bIsOpened = true;
            }));              
        }

    }

    public void Close()
    {
        // The object is deactivated only when the fade ends; calling Close while closed does
        // nothing.
        if (bIsOpened)
        {
            panel.GetComponent<CanvasGroup>().DOFade(0.0f, 0.2f).OnComplete(OnPanelClosed);
        }
    }

    void OnPanelClosed()
    {
        bIsOpened = false;
        gameObject.SetActive(false);
    }

}
