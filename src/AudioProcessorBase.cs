/*
 * Defines the contract for a Unity component that plays decoded audio. It covers setup and
 * teardown, play, pause and stop, playback time and volume, a test for whether it suits a stream,
 * and per-update delivery of sample blocks.
 */
using System.Collections.Generic;
using UnityEngine;


public abstract class AudioProcessorBase : MonoBehaviour {
    public abstract void OnAudioUpdate(int sampleRate, int channels, List<float[]> listAudio, List<double> listAudioPts);
    public abstract void Play();
    public abstract void Pause();
    public abstract void Stop();
    public abstract void Init(int sampleRate, int channels);
    public abstract void End();
    public abstract bool ShouldActive(int sampleRate, int channels, object data);
    public abstract bool IsPlaying();
    public abstract void SetTime(float time);
    public abstract float GetTime();
    public abstract void SetVolume(float volume);
    public abstract float GetVolume();
}
