/*
 * Provides a clickable onboarding hint that shows and hides its GameObject, tracks its visibility
 * in bIsShowing, and reports its event id to OnboardingManagerNew when tapped. OnBoardingItem is a
 * serializable record pairing portrait and landscape objects with condition strings, event names
 * and Unity callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using VeerYeast;

public class OnboardingItemBase:MonoBehaviour, IPointerClickHandler
{
    public bool bIsShowing
    {
        get;
        protected set;
    }
    public string OnboardingEventId;

    public virtual void Init()
    {
        this.gameObject.SetActive(false);
        bIsShowing = false;
    }

    public virtual void Show()
    {
        this.gameObject.SetActive(true);
        bIsShowing = true;
    }

    public virtual void Close()
    {
        this.gameObject.SetActive(false);
        bIsShowing = false;
    }

    /// <summary>A tap on the hint finishes its event, so it is not shown again.</summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        Singleton<OnboardingManagerNew>.Instance.Finished(OnboardingEventId);
    }
}

[System.Serializable]
public class OnBoardingItem
{
    public string id;
    public string showCondition;
    public string finishCondition;


    public GameObject portraitItem;
    public GameObject landscapeItem;
    public string showEvent;
    public string hideEvent;
    public string finisheEvent;
    public UnityEvent onShowed;
    public UnityEvent onFinished;
    public UnityEvent onHided;

    /// <summary>
    /// Hidden from the Inspector, so it is not edited there.
    /// </summary>
    [HideInInspector]
    public bool active;
}
