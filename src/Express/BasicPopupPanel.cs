using UnityEngine;

/// <summary>
/// A popup made in the scene (a login prompt, for instance), shown by Open and hidden by
/// deactivating it. With a CanvasGroup it fades in and takes input once shown.
/// </summary>
public class BasicPopupPanel : MonoBehaviour
{
    public const float FADE_IN_DURATION = 0.2f;

    public void Open()
    {
        gameObject.SetActive(true);
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = 0f;
            group.blocksRaycasts = false;
            TweenCGAlpha.Tween(gameObject, FADE_IN_DURATION, 1f, () => { group.blocksRaycasts = true; });
        }
    }
}
