using System.Collections.Generic;

/// <summary>
/// The onboarding items registered under one event id; they show and close together.
/// </summary>
public class OnboardingEvent
{
    private readonly List<OnboardingItemBase> _Items = new List<OnboardingItemBase>();

    public void Init(string onboardingEventId)
    {
    }

    /// <summary>
    /// Adds the item (once) and puts it in its hidden state.
    /// </summary>
    public void RegisterOnboarding(OnboardingItemBase item)
    {
        if (item == null || _Items.Contains(item))
        {
            return;
        }
        _Items.Add(item);
        item.Init();
    }

    /// <summary>
    /// Shows every item; false when there is none to show.
    /// </summary>
    public bool Show()
    {
        bool bShown = false;
        foreach (OnboardingItemBase item in _Items)
        {
            if (item != null)
            {
                item.Show();
                bShown = true;
            }
        }
        return bShown;
    }

    public void Close()
    {
        foreach (OnboardingItemBase item in _Items)
        {
            if (item != null && item.bIsShowing)
            {
                item.Close();
            }
        }
    }
}
