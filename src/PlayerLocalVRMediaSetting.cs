/*
 * Connects the FOV list, the stereo list and the custom-FOV panel to the current content-setting
 * controller from PlayerManager. Init reads the controller's current FOV and stereo type into both
 * lists. The other methods report or close open panels. They also pass FOV and stereo changes and
 * saves to the controller. When no controller exists, Init, the update methods and the save do
 * nothing.
 */
using UnityEngine;

public class PlayerLocalVRMediaSetting : MonoBehaviour
{
    public PlayerLocalFOVSelection2D fovSelection;
    public PlayerLocalStereoSelection2D stereoSelection;
    public PlayerLocalCustomFOV customFOVPanel;

    public void Init()
    {
        ILocalContentSetting content = PlayerManager.Instance.GetCurrentLocalContentSettingController();

        if (content != null)
        {
            // Fov Selection
            if (fovSelection != null)
            {
                // History is passed as null, so the FOV list shows the current FOV as its extra
                // row, if it is not a preset.
                fovSelection.Init(null, content.GetCurrentFOVSetting());
            }

            // Stereo Selection
            if (stereoSelection != null)
            {
                stereoSelection.Init(content.GetCurrentStereoSetting());
            }
        }
    }

    public bool IsSettingPanelOpened()
    {
        // True when either dropdown's bIsOpened flag is set; the custom panel is checked
        // separately.
        if (fovSelection != null && fovSelection.bIsOpened)
        {
            return true;
        }

        if (stereoSelection != null && stereoSelection.bIsOpened)
        {
            return true;
        }

        return false;
    }

    public bool IsCustomPanelOpened()
    {
        // The custom panel counts as open when its own GameObject is active.
        if (customFOVPanel != null && customFOVPanel.gameObject.activeSelf)
        {
            return true;
        }

        return false;
    }

    public void CloseSettingPanel()
    {
        if (fovSelection != null && fovSelection.bIsOpened)
        {
            fovSelection.Close();
        }

        if (stereoSelection != null && stereoSelection.bIsOpened)
        {
            stereoSelection.Close();
        }
    }

    public void CloseCustomSettings()
    {
        if (customFOVPanel != null && customFOVPanel.gameObject.activeSelf)
        {
            // Goes through the panel's Close, which restores the FOV it was opened with.
            customFOVPanel.Close();
        }
    }

    public void UpdateFOVSetting(VideoFOVSetting fov)
    {
        ILocalContentSetting content = PlayerManager.Instance.GetCurrentLocalContentSettingController();

        if (content != null)
        {
            content.SetFOVSetting(fov);
        }
    }

    public void UpdateStereoSetting(EStereoType stereo)
    {
        ILocalContentSetting content = PlayerManager.Instance.GetCurrentLocalContentSettingController();

        if (content != null)
        {
            content.SetStereoSetting(stereo);
        }
    }

    public void SaveMediaSetting()
    {
        ILocalContentSetting content = PlayerManager.Instance.GetCurrentLocalContentSettingController();

        if (content != null)
        {
            // Saves FOV and stereo together, whichever one changed.
            content.SaveFOVStereoSettings();
        }
    }
}
