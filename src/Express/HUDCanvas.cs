using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VeerYeast;

/// <summary>
/// Head-up layer over the player: the loading image, the gaze reticle and an info text. Its
/// references are set in the scene.
/// </summary>
public class HUDCanvas : MonoSingleton<HUDCanvas>
{
    public GameObject loadingImage;
    public PlayerReticle reticle;
    public Text hudInfoText;

    private Coroutine _HideInfoCoroutine;

    /// <summary>
    /// Shows the text; with seconds above 0 it hides again after that time, otherwise it stays
    /// until HideHUDInfo.
    /// </summary>
    public void ShowHUDInfo(string text, float seconds = 0f)
    {
        StopHideInfoCoroutine();
        if (hudInfoText == null)
        {
            return;
        }
        hudInfoText.text = text;
        hudInfoText.gameObject.SetActive(true);
        if (seconds > 0f && isActiveAndEnabled)
        {
            _HideInfoCoroutine = StartCoroutine(CoroutineUtils.WaitForSecond(seconds, () =>
            {
                _HideInfoCoroutine = null;
                HideHUDInfo();
            }));
        }
    }

    public void HideHUDInfo()
    {
        StopHideInfoCoroutine();
        if (hudInfoText != null)
        {
            hudInfoText.gameObject.SetActive(false);
        }
    }

    public void SetReticleActive(bool active)
    {
        if (reticle != null)
        {
            reticle.gameObject.SetActive(active);
        }
    }

    private void StopHideInfoCoroutine()
    {
        if (_HideInfoCoroutine != null)
        {
            StopCoroutine(_HideInfoCoroutine);
            _HideInfoCoroutine = null;
        }
    }
}
