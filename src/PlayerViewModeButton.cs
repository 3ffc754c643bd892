/*
 * Toggles view mode on whichever player UI controller exists and is enabled; a static flag stays
 * raised from pointer down until click, so PlayerUIVR skips showing its controls.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class PlayerViewModeButton : MonoBehaviour
{
    public static bool viewButtonDown = false;
    public void OnPointerDown()
    {
        viewButtonDown = true;
    }

    public void OnClick()
    {
        if(PlayerUIController.instance != null && PlayerUIController.instance.enabled == true)
        {
            PlayerUIController.instance.ToggleViewMode();
        }
        else if(PlayerLocalUIController.instance != null && PlayerLocalUIController.instance.enabled == true)
        {
            PlayerLocalUIController.instance.ToggleViewMode();
        }

        viewButtonDown = false;
    }
}
