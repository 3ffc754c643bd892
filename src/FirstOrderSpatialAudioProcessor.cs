/*
 * Feeds interleaved four-channel sample blocks into two 30-second stereo clips that a
 * GvrAudioSoundfield plays. OnAudioUpdate creates the clips through Init when they are missing,
 * splits each block into two channel pairs, and writes each pair at a clip offset taken from the
 * block's timestamp. Stop destroys both clips, so the next update recreates them.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(GvrAudioSoundfield))]
public class FirstOrderSpatialAudioProcessor : AudioProcessorBase {

    private GvrAudioSoundfield gvrSoundfield;
    private AudioClip audioClip0102;
    private AudioClip audioClip0304;

    /// <summary>
    /// Scratch buffer reused between blocks; it holds one stereo pair of interleaved samples at a
    /// time.
    /// </summary>
    private float[] tempAudio;

    public override void OnAudioUpdate(int sampleRate, int channels,List<float[]> listAudio,List<double> listAudioPts) {
        if(audioClip0102 == null || audioClip0304 == null) {
            Init(sampleRate, channels);
        }

        for(int i= 0;i< listAudio.Count;++i) {
            // A block is skipped when it has no matching timestamp or its timestamp is negative.
            if(listAudioPts.Count > i && listAudioPts[i] >= 0) {
                // frame counts sample frames; the reads below step by 4 per frame, matching the
                // four channels ShouldActive requires.
                int frame = listAudio[i].Length / channels;
                // tempAudio is sized from the accepted block and resized whenever a block's
                // length differs.
                if(tempAudio == null || tempAudio.Length != frame * 2) {
                    tempAudio = new float[frame * 2];
                }

                int pointer = 0;
                for(int j = 0; j < frame;++j) {
                    // The first clip receives source channels 0 and 2 as its left and right.
                    tempAudio[pointer] = listAudio[i][j * 4];
                    tempAudio[pointer + 1] = listAudio[i][j * 4 + 2];
                    pointer += 2;
                }
                // The timestamp is used directly as a sample position and wrapped by the clip
                // length, so the clip works as a ring buffer: at 48000 Hz the clip holds 1,440,000
                // samples, and a timestamp of 1,500,000 writes at offset 60,000.
                audioClip0102.SetData(tempAudio, (int)(((long)listAudioPts[i]) % (sampleRate * 30)));

                pointer = 0;
                for(int j = 0; j < frame;++j) {
                    // The second clip receives source channels 3 and 1, in that order.
                    tempAudio[pointer] = listAudio[i][j * 4 + 3];
                    tempAudio[pointer + 1] = listAudio[i][j * 4 + 1];
                    pointer += 2;
                }
                audioClip0304.SetData(tempAudio, (int)(((long)listAudioPts[i]) % (sampleRate * 30)));
            }
        }
    }

    public override void Play() {
        if(gvrSoundfield != null) {
            gvrSoundfield.Play();
        }
    }

    public override void Pause() {
        if(gvrSoundfield != null) {
            gvrSoundfield.Pause();
        }
    }

    public override void Stop() {
        gvrSoundfield.Stop();
        Destroy(audioClip0102);
        audioClip0102 = null;
        Destroy(audioClip0304);
        audioClip0304 = null;
        tempAudio = null;
    }

    /// <summary>
    /// Each clip is created only when absent, so repeated calls keep the existing buffers; both
    /// clips are reassigned to the soundfield on every call.
    /// </summary>
    public override void Init(int sampleRate, int channels) {
        if(gvrSoundfield == null) {
            gvrSoundfield = GetComponent<GvrAudioSoundfield>();
        }

        if(audioClip0102 == null) {
            audioClip0102 = AudioClip.Create("soundfield0102", sampleRate * 30,2, sampleRate,false);
        }

        if(audioClip0304 == null) {
            audioClip0304 = AudioClip.Create("soundfield0304", sampleRate * 30, 2, sampleRate, false);
        }

        gvrSoundfield.clip0102 = audioClip0102;
        gvrSoundfield.clip0304 = audioClip0304;
    }

    public override void End() {
        gvrSoundfield.Stop();
    }

    /// <summary>
    /// Only a four-channel stream selects this processor; the sample rate and data are ignored.
    /// </summary>
    public override bool ShouldActive(int sampleRate, int channels, object data) {
        if(channels == 4) {
            return true;
        }
        return false;
    }

    public override bool IsPlaying() {
        return gvrSoundfield.isPlaying;
    }

    public override float GetTime() {
        if(gvrSoundfield != null) {
            return gvrSoundfield.time;
        }
        return 0;
    }

    public override void SetTime(float time) {
        if(gvrSoundfield != null) {
            gvrSoundfield.time = time;
        }
    }

    public override void SetVolume(float volume) {
        if(gvrSoundfield != null) {
            gvrSoundfield.volume = volume;
        }
    }

    public override float GetVolume() {
        if(gvrSoundfield != null) {
            return gvrSoundfield.volume;
        }

        return 0;
    }
}
