/*
 * Runs a panel where the user sets a custom horizontal and vertical FOV with two sliders while
 * local video is paused. Open stores the incoming setting twice: once as the value to restore and
 * once as a working copy. Each slider change floors its value into the working copy, pushes it
 * live to the current content-setting controller and rewrites the apply label. Close pushes the
 * stored value back, and ApplyClose pushes the working copy and saves it. Both resume a
 * local-video controller and re-run the owning media-setting panel's Init so its lists show the
 * final FOV.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLocalCustomFOV : MonoBehaviour
{
    public Slider horizontalSlider;
    public Slider verticalSlider;

    public Text applyButtonText;
    /// <summary>
    /// Value restored by Close. Its fields are copied in, so later edits to current never reach the
    /// caller's object or this one.
    /// </summary>
    private VideoFOVSetting lastFOVSetting = new VideoFOVSetting();
    private VideoFOVSetting current = new VideoFOVSetting();

    public PlayerLocalVRMediaSetting setting;

    public void Open(VideoFOVSetting lastSetting)
    {
        gameObject.SetActive(true);

        lastFOVSetting.Horizontal = lastSetting.Horizontal;
        lastFOVSetting.Vertical = lastSetting.Vertical;

        current.Horizontal = lastSetting.Horizontal;
        current.Vertical = lastSetting.Vertical;
        horizontalSlider.value = lastSetting.Horizontal;
        verticalSlider.value = lastSetting.Vertical;

        // Label reads as the localized apply word plus the working FOV, e.g. "Apply 180 x 180";
        // the "UNKNOW" argument is passed as the lookup's second argument.
        applyButtonText.text = LocalizationModule.GetLocalizedString("lt_setting_apply", "UNKNOW") + " " + current.Horizontal.ToString() + " x " + current.Vertical.ToString();

        // Pauses only when the active controller is a local-video player; other controllers keep
        // playing while the sliders are open.
        PlayerControllerBase controller = PlayerManager.Instance.CurrentCtrl;
        if (controller != null)
        {
            if (controller is PlayerControllerLocalVideo)
            {
                (controller as PlayerControllerLocalVideo).Pause();
            }
        }
    }

    public void OnHorizontalValueChanged(float v)
    {
        // The argument v is ignored; the slider is read and floored, so 179.8 becomes 179.
        current.Horizontal = Mathf.FloorToInt(horizontalSlider.value);

        ILocalContentSetting contentSetting = PlayerManager.Instance.GetCurrentLocalContentSettingController();
        if (contentSetting != null)
        {
            // The working copy is applied live on every slider change, so the view updates before
            // the user confirms.
            contentSetting.SetFOVSetting(current);
        }

        applyButtonText.text = LocalizationModule.GetLocalizedString("lt_setting_apply", "UNKNOW") + " " + current.Horizontal.ToString() + " x " + current.Vertical.ToString();
    }

    public void OnVerticalValueChanged(float v)
    {
        current.Vertical = Mathf.FloorToInt(verticalSlider.value);

        ILocalContentSetting contentSetting = PlayerManager.Instance.GetCurrentLocalContentSettingController();
        if (contentSetting != null)
        {
            contentSetting.SetFOVSetting(current);
        }

        applyButtonText.text = LocalizationModule.GetLocalizedString("lt_setting_apply", "UNKNOW") + " " + current.Horizontal.ToString() + " x " + current.Vertical.ToString();
    }

    public void Close()
    {
        // With no current controller the panel stays open and nothing is restored.
        ILocalContentSetting contentSetting = PlayerManager.Instance.GetCurrentLocalContentSettingController();
        if (contentSetting != null)
        {
            contentSetting.SetFOVSetting(lastFOVSetting);

            // The panel is hidden after the restored value is applied and before playback resumes.
            gameObject.SetActive(false);

            if (contentSetting is PlayerControllerLocalVideo)
            {
                (contentSetting as PlayerControllerLocalVideo).Play();
            }

            if (setting != null)
            {
                setting.Init();
            }
        }
    }

    public void ApplyClose()
    {
        ILocalContentSetting contentSetting = PlayerManager.Instance.GetCurrentLocalContentSettingController();
        if (contentSetting != null)
        {
            gameObject.SetActive(false);

            // Unlike Close, the working copy is kept and then saved through the controller.
            contentSetting.SetFOVSetting(current);
            contentSetting.SaveFOVStereoSettings();
            if (contentSetting is PlayerControllerLocalVideo)
            {
                (contentSetting as PlayerControllerLocalVideo).Play();
            }
            if (setting != null)
            {
                setting.Init();
            }
        }
    }
}
