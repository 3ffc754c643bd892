using UnityEngine;
using VeerYeast;

/// <summary>
/// Screen overlay shown only in VR view mode; it follows the view mode changes that
/// AppExpressModule posts.
/// </summary>
public class VRMode2DPanel : MonoBehaviour
{
    public void Init()
    {
        MessageHubModule.Register(this, AppExpressModuleMessage.OnViewModeChange, ExpressAsViewMode);
        ExpressAsViewMode();
    }

    private void ExpressAsViewMode()
    {
        gameObject.SetActive(MonoSingleton<AppExpressModule>.Instance.CurrentPlayerViewMode == EViewMode.VR);
    }
}
