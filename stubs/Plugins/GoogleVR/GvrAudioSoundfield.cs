// Stand-in for the Google VR SDK's GvrAudioSoundfield (ambisonic player): keeps play state and time, renders no sound.
using UnityEngine;

public class GvrAudioSoundfield : MonoBehaviour
{
    public AudioClip clip0102;
    public AudioClip clip0304;
    public float volume = 1.0f;

    /// <summary>Playback position in seconds; advances with Time.deltaTime while playing.</summary>
    public float time { get; set; }

    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
    }

    public void Pause()
    {
        isPlaying = false;
    }

    public void Stop()
    {
        isPlaying = false;
        time = 0f;
    }

    void Update()
    {
        if (isPlaying)
        {
            time += Time.deltaTime;
        }
    }
}
