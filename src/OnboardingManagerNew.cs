/*
 * Groups onboarding components by event id, and shows, closes or marks them finished. Components
 * register through RegisterOnboarding or by scanning a hierarchy with
 * MonoBehaviourRegisterOnboarding. Each id gets one OnboardingEvent that collects every component
 * sharing it. Finished flags go through DataModule under the onboarding.json config, which
 * OnBoardingManagerInit loads.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using VeerYeast;

public class OnboardingManagerNew : Singleton<OnboardingManagerNew>
{
    public const string ONBOARDING_CONFIG = "config/onboarding.json";

    private Dictionary<string, OnboardingEvent> _OnboardingDic = new Dictionary<string, OnboardingEvent>();

    public OnboardingManagerNew()
    {
    }

    public static void MonoBehaviourRegisterOnboarding(MonoBehaviour sourceMonoBehaviour)
    {
        // The true argument includes inactive children, so hidden hint objects register too.
        var onboarding = sourceMonoBehaviour.GetComponentsInChildren<OnboardingItemBase>(true);
        int count = onboarding.Length;
        for (int i = 0; i < count; i++)
        {
            Singleton<OnboardingManagerNew>.Instance.RegisterOnboarding(onboarding[i]);
        }
    }

    #region Init
    
    public bool OnBoardingManagerInit()
    {
        DataModule.LoadPersistentData(OnboardingManagerNew.ONBOARDING_CONFIG);
        return true;
    }

    /// <summary>
    /// An empty id is rejected with false. A repeated id reuses the existing event, so one event
    /// can drive several components.
    /// </summary>
    public bool RegisterOnboarding(OnboardingItemBase onboarding)
    {
        string id = onboarding.OnboardingEventId;
        if (string.IsNullOrEmpty(id))
        {
            return false;
        }
        OnboardingEvent _event = null;
        if (_OnboardingDic.ContainsKey(id))
        {
            _event = _OnboardingDic[id];
        }
        else 
        {
            _event = new OnboardingEvent();
            _event.Init(id);
            _OnboardingDic.Add(id, _event);
        }
        _event.RegisterOnboarding(onboarding);
        return true;
    }
    
    #endregion


    #region Op

    public bool IsFinished(string onboardingEventId)
    {
        return DataModule.GetBool(ONBOARDING_CONFIG, onboardingEventId, false);
    }

    /// <summary>
    /// Returns false for finished ids, and otherwise returns whatever Show reports.
    /// </summary>
    public bool CheckShow(string onboardingEventId)
    {
        if (this.IsFinished(onboardingEventId))
        {
            return false;
        }
        else 
        {
            return this.Show(onboardingEventId);
        }
    }

    public bool Show(string onboardingEventId)
    {
        if (string.IsNullOrEmpty(onboardingEventId))
        {
            return false;
        }
        if (!_OnboardingDic.ContainsKey(onboardingEventId))
        {
            return false;
        }
        OnboardingEvent _event = _OnboardingDic[onboardingEventId];
        return _event.Show();
    }

    /// <summary>
    /// Saves the flag before closing, and returns true even when no component is registered under
    /// the id.
    /// </summary>
    public bool Finished(string onboardingEventId)
    {
        if (string.IsNullOrEmpty(onboardingEventId))
        {
            return false;
        }
        DataModule.SetBool(ONBOARDING_CONFIG, onboardingEventId, true, true);
        this.Close(onboardingEventId);
        return true;
    }

    public bool Close(string onboardingEventId)
    {
        if (string.IsNullOrEmpty(onboardingEventId))
        {
            return false;
        }
        if (!_OnboardingDic.ContainsKey(onboardingEventId))
        {
            return false;
        }
        OnboardingEvent _event = _OnboardingDic[onboardingEventId];
        _event.Close();
        return true;
    }

    /// <summary>
    /// Closes every registered event and leaves the finished flags unchanged.
    /// </summary>
    public bool CloseAll()
    {
        var iter = _OnboardingDic.GetEnumerator();
        while(iter.MoveNext())
        {
            Close(iter.Current.Key);
        }
        return true;
    }
    #endregion
}
