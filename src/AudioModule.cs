/*
 * Plays interface sounds in two ways. Named clips go to the native sound player with a ".wav"
 * suffix added. AudioClip assets play through one AudioSource on a holder object that LoadModule
 * creates.
 */
using DG.Tweening;
using UnityEngine;
using VeerYeast;
using UnityEngine.Events;

public class AudioModule : Singleton<AudioModule>, IModule
{
    #region Method Public

    /// <summary>
    /// A path of "Audio/aud_click_1" becomes "Audio/aud_click_1.wav" before it reaches the native
    /// player.
    /// </summary>
    public void PlaySound(string clipPath)
    {
        Singleton<AndroidNativeSound>.Instance.PlaySound(clipPath + ".wav");
    }

    /// <summary>
    /// All clips share one source, so each call replaces the clip of the previous call. LoadModule
    /// must have run first, or the holder is null.
    /// </summary>
    public void PlayAudioClip(AudioClip clip)
    {
        AudioSource source = _DefAudioSourceHolder.GetAddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
    }

    public void PlayOnHoverBeginSound()
    {
        PlaySound("Audio/aud_hover_1");
    }

    public void PlayOnClickSound()
    {
        PlaySound("Audio/aud_click_1");
    }
    #endregion

    #region Method Private

    private void GenerateDefAudioSourceHolder()
    {
        _DefAudioSourceHolder = new GameObject("_auto_def_audio_source_holder");
    }
    #endregion

    #region Method IModule

    public void LoadModule()
    {
        GenerateDefAudioSourceHolder();
    }

    public void UnloadModule()
    {

    }
    #endregion

    #region Definition

    private GameObject _DefAudioSourceHolder;
    #endregion
}
