/*
 * Tracks the play state of a shown photo as a singleton, with progress supplied by an assigned
 * function. Play starts polling and raises OnPhotoPlay. Update then checks progress every frame,
 * and once it reaches 1 marks the state Ended, raises OnEnd and stops polling. Reset returns to
 * Idle.
 */
using System;
using UnityEngine;
using VeerYeast;

public class PhotoPlayerCtrl : MonoSingleton<PhotoPlayerCtrl>
{
    public delegate void PhotoEnd();
    
    public delegate void PhotoPlay();
        
    private bool _IsPlaying;

    private PhotoPlayerState m_CurrentState;
    
    public PhotoEnd OnEnd;
    
    public PhotoPlay OnPhotoPlay;
    
    public Func<float> GetProgressFunc;

    public float GetProgress()
    {
        if (GetProgressFunc != null)
        {
            return GetProgressFunc();
        }
        // With no function assigned this yields NaN, and NaN >= 1 is false, so Update never ends
        // playback.
        return float.NaN;
    }

    public void OnPlay()
    {
        _IsPlaying = true;
    }
    
    private void Update()
    {
        if (_IsPlaying)
        {
            if (GetProgress() >= 1)
            {
                m_CurrentState = PhotoPlayerState.Ended;
                if (OnEnd != null)
                {
                    OnEnd();
                }
                // Cleared after OnEnd so the end fires once per Play.
                _IsPlaying = false;
            }
        }
    }

    public PhotoPlayerState GetCurrentState()
    {
        return m_CurrentState;
    }

    public void Pause()
    {
        m_CurrentState = PhotoPlayerState.Paused;
    }

    public void Play()
    {
        // Calls made while already Playing are ignored, so OnPhotoPlay is not raised twice.
        if (m_CurrentState == PhotoPlayerState.Paused || m_CurrentState == PhotoPlayerState.Ended || m_CurrentState == PhotoPlayerState.Idle)
        {
            OnPlay();
            m_CurrentState = PhotoPlayerState.Playing;
            if (OnPhotoPlay != null) OnPhotoPlay();
        }
    }

    public void Reset()
    {
        _IsPlaying = false;
        m_CurrentState = PhotoPlayerState.Idle;
    }
}
