using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using FFmpeg.AutoGen;


/// <summary>
/// Decoding half of the FFmpeg player: the packet and video threads, the decoder set-up, seeking,
/// unloading and the per-frame texture update on the main thread.
/// </summary>
unsafe public partial class FFMPEGMediaPlayerCtrl
{
    /// <summary>
    /// Guards the format context between the packet thread (reading) and the main thread
    /// (seeking).
    /// </summary>
    private object demuxLock = new object();

    /// <summary>
    /// Set once the video codec is open; the video thread decodes nothing before that.
    /// </summary>
    private volatile bool videoDecoderReady = false;

    /// <summary>
    /// Hardware decoding (MediaCodec, reached through the Java VM handed to FFmpeg at start) is
    /// used on Android with an OpenGL ES device; everywhere else the software decoder is used.
    /// </summary>
    private bool HardwareDecoder()
    {
        usingHardwareDecoder = false;
#if UNITY_ANDROID
        if (m_GraphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2 || m_GraphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3)
            usingHardwareDecoder = true;
#endif
        return usingHardwareDecoder;
    }

    /// <summary>
    /// Runs on the main thread: opens the video codec of the selected stream. A failure leaves
    /// errorCode set, which OpenVideoStream reports.
    /// </summary>
    private void InitSoftwareDecoder()
    {
        if (pCodecContext == null)
            return;

        AVCodec* pCodec = ffmpeg.avcodec_find_decoder(pCodecContext->codec_id);
        if (pCodec == null)
        {
            errorCode = ERROR_UNSUPPORTED_VIDEO_CODEC;
            return;
        }

        AVDictionary* opts = null;
        ffmpeg.av_dict_set(&opts, "refcounted_frames", "1", 0);

        if (ffmpeg.avcodec_open2(pCodecContext, pCodec, &opts) < 0)
        {
            errorCode = ERROR_CANNOT_OPEN_VIDEO_CODEC;
            return;
        }

        videoDecoderReady = true;
    }

    /// <summary>
    /// Runs on the main thread once the loader has found the streams: reports a load error, or
    /// positions the stream at its start and makes the player Ready (auto play starts it).
    /// </summary>
    private void OpenVideoStream()
    {
        if (errorCode != 0)
        {
            m_CurrentState = MediaPlayerState.Error;
            OnError(errorCode, Call_GetErrorExtra());
            ErrorCleanUp();
            return;
        }

        m_CurrentState = MediaPlayerState.Ready;
        Call_SetSeekPosition(0);

        Call_SetVolume(m_fVolume);
        if (OnReady != null)
            OnReady();

        if (m_bAutoPlay)
        {
            m_bStop = false;
            Call_Play(0);
        }
    }

    /// <summary>
    /// Runs on the main thread for a stream without an audio processor: plays the audio through
    /// an AudioSource on this object, whose clip is a ring buffer of audioClipLength seconds.
    /// </summary>
    private void NormalSourceSetup()
    {
        if (pAudioCodecContext == null)
            return;

        int sampleRate = pAudioCodecContext->sample_rate;
        int channels = pAudioCodecContext->channels;

        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
                audioSource = gameObject.AddComponent<AudioSource>();
        }

        audioClip = AudioClip.Create("FFMPEGAudio", sampleRate * audioClipLength, channels, sampleRate, false);

        audioSource.playOnAwake = false;
        audioSource.loop = true;
        audioSource.clip = audioClip;
        audioSource.volume = m_fVolume;
    }

    /// <summary>
    /// Runs on the loader thread last: starts the packet thread and the video thread.
    /// </summary>
    private void threadAction()
    {
        // The hardware path opened its codec on the loader thread already.
        if (usingHardwareDecoder)
            videoDecoderReady = true;

        threadPacket = new Thread(ThreadPacketUpdate);
        threadPacket.IsBackground = true;
        threadPacket.Start();

        threadVideo = new Thread(ThreadUpdate);
        threadVideo.IsBackground = true;
        threadVideo.Start();
    }

    /// <summary>
    /// Packet thread: reads the next packet into the packet queue. The end of the input sets
    /// bEnd; a read failure sets ERROR_CANNOT_READ_FRAME, which the main thread answers with a
    /// reseek.
    /// </summary>
    private void UpdatePacket()
    {
        if (pFormatContext == null)
            return;

        AVPacket* packet = (AVPacket*)ffmpeg.av_malloc((ulong)sizeof(AVPacket));

        int result;
        lock (demuxLock)
        {
            result = ffmpeg.av_read_frame(pFormatContext, packet);
        }

        if (result < 0)
        {
            ffmpeg.av_free(packet);

            if (result == ffmpeg.AVERROR_EOF)
            {
                bEnd = true;
            }
            else
            {
                errorCode = ERROR_CANNOT_READ_FRAME;
                Thread.Sleep(5);
            }
            return;
        }

        lock (listPacket)
        {
            listPacket.Enqueue((nint)packet);
        }
        videoPktCount++;
    }

    /// <summary>
    /// Video thread: sends the oldest queued packet to the video decoder and queues every frame
    /// it gives back. Too many refused packets in a row set ERROR_DECODING_FRAME.
    /// </summary>
    private void UpdateVideo()
    {
        if (!videoDecoderReady)
        {
            Thread.Sleep(5);
            return;
        }

        nint packetPtr;
        lock (listPacket)
        {
            if (listPacket.Count == 0)
                return;
            packetPtr = listPacket.Dequeue();
        }

        AVPacket* packet = (AVPacket*)packetPtr;
        int sendResult = ffmpeg.avcodec_send_packet(pCodecContext, packet);
        ffmpeg.av_packet_unref(packet);
        ffmpeg.av_free(packet);

        if (sendResult < 0 && sendResult != ffmpeg.AVERROR_EOF)
        {
            decodeErrorCount++;
            if (decodeErrorCount > min_packet_buffer_length)
                errorCode = ERROR_DECODING_FRAME;
            return;
        }
        decodeErrorCount = 0;

        while (true)
        {
            AVFrame* frame = ffmpeg.av_frame_alloc();
            if (ffmpeg.avcodec_receive_frame(pCodecContext, frame) < 0)
            {
                ffmpeg.av_frame_free(&frame);
                break;
            }

            lock (listVideo)
            {
                listVideo.Add((nint)frame);
            }
        }
    }

    /// <summary>
    /// Main thread, every frame while Playing or Paused: reports decoder errors and buffering
    /// changes, advances the play clock, shows the next decoded frame and detects the end.
    /// </summary>
    private void Call_UpdateVideoTexture()
    {
        if (errorCode == ERROR_DECODING_FRAME)
        {
            m_CurrentState = MediaPlayerState.Error;
            OnError(errorCode, Call_GetErrorExtra());
            ErrorCleanUp();
            return;
        }

        // Update resumes and reseeks at the current position on the next frame.
        if (errorCode == ERROR_CANNOT_READ_FRAME && m_CurrentState == MediaPlayerState.Playing)
        {
            Call_Pause();
            return;
        }

        if (buffering != last_buffering)
        {
            last_buffering = buffering;
            OnBufferingChanged(buffering);
        }

        if (m_CurrentState != MediaPlayerState.Playing || buffering)
            return;

        fCurrentSeekTime += Time.deltaTime;
        int duration = Call_GetDuration();
        if (duration > 0 && fCurrentSeekTime * 1000 > duration)
            fCurrentSeekTime = duration / 1000.0f;

        if (!m_bPauseUpdateTexture)
        {
            nint framePtr = 0;
            lock (listVideo)
            {
                if (listVideo.Count > 0)
                {
                    framePtr = listVideo[0];
                    listVideo.RemoveAt(0);
                }
            }

            if (framePtr != 0)
            {
                // The decoded planes belong to the Y, U and V textures bound to the targets.
                AVFrame* frame = (AVFrame*)framePtr;
                ffmpeg.av_frame_free(&frame);

                if (!m_bIsFirstFrameReady)
                {
                    m_bIsFirstFrameReady = true;
                    BindVideoTextures();
                    if (OnVideoFirstFrameReady != null)
                        OnVideoFirstFrameReady();
                }
            }
        }

        if (bEnd && listPacket.Count == 0 && listVideo.Count == 0)
        {
            if (activeAudioProcessor != null)
                activeAudioProcessor.Stop();
            if (audioSource != null)
                audioSource.Stop();

            m_CurrentState = MediaPlayerState.End;
            if (OnEnd != null)
                OnEnd();

            if (m_bLoop == true)
                Call_Play(0);
        }
    }

    /// <summary>
    /// Moves playback to iSeek (ms): drops every queued packet, frame and audio block and seeks
    /// the input. bSeekTo stays set until the packet thread has refilled its buffers.
    /// </summary>
    private void Call_SetSeekPosition(int iSeek)
    {
        bSeekTo = true;
        bEnd = false;

        fCurrentSeekTime = iSeek / 1000.0f;
        m_iCurrentSeekPosition = iSeek;

        ClearQueues();

        if (pFormatContext != null)
        {
            lock (demuxLock)
            {
                // Stream index -1: the timestamp is in AV_TIME_BASE units (microseconds).
                if (ffmpeg.av_seek_frame(pFormatContext, -1, (long)iSeek * 1000, ffmpeg.AVSEEK_FLAG_BACKWARD) < 0)
                    Debug.Log("FFMPEG seek to " + iSeek + " failed");
            }
        }

        if (activeAudioProcessor != null)
            activeAudioProcessor.SetTime(fCurrentSeekTime);
        else if (audioSource != null)
            audioSource.time = 0.0f;
    }

    /// <summary>
    /// Stops the threads and audio, and frees everything the last load opened.
    /// </summary>
    private void Call_UnLoad()
    {
        threadVideoAbort = true;
        loadCancel = true;

        JoinThread(threadLoader);
        threadLoader = null;
        JoinThread(threadPacket);
        threadPacket = null;
        JoinThread(threadVideo);
        threadVideo = null;

        if (activeAudioProcessor != null)
            activeAudioProcessor.Stop();

        if (audioSource != null)
        {
            audioSource.Stop();
            audioSource.clip = null;
        }

        if (audioClip != null)
        {
            Destroy(audioClip);
            audioClip = null;
        }

        ClearQueues();

        if (pDecodedFrame != null)
        {
            AVFrame* frame = pDecodedFrame;
            ffmpeg.av_frame_free(&frame);
            pDecodedFrame = null;
        }

        if (pDecodedAudioFrame != null)
        {
            AVFrame* frame = pDecodedAudioFrame;
            ffmpeg.av_frame_free(&frame);
            pDecodedAudioFrame = null;
        }

        if (pPacket != null)
        {
            ffmpeg.av_free(pPacket);
            pPacket = null;
        }

        if (pFormatContext != null)
        {
            AVFormatContext* context = pFormatContext;
            ffmpeg.avformat_close_input(&context);
            pFormatContext = null;
        }

        pStream = null;
        pStreamAudio = null;
        pCodecContext = null;
        pAudioCodecContext = null;

        videoDecoderReady = false;
        bEnd = false;
        buffering = false;
        m_bIsFirstFrameReady = false;
        m_iWidth = 0;
        m_iHeight = 0;
    }

    private void JoinThread(Thread thread)
    {
        if (thread != null && thread.IsAlive && thread != Thread.CurrentThread)
            thread.Join();
    }

    private void ClearQueues()
    {
        lock (listPacket)
        {
            while (listPacket.Count > 0)
            {
                AVPacket* packet = (AVPacket*)listPacket.Dequeue();
                ffmpeg.av_packet_unref(packet);
                ffmpeg.av_free(packet);
            }
        }

        lock (listVideo)
        {
            for (int i = 0; i < listVideo.Count; i++)
            {
                AVFrame* frame = (AVFrame*)listVideo[i];
                ffmpeg.av_frame_free(&frame);
            }
            listVideo.Clear();
            listVideoPts.Clear();
        }

        lock (listAudio)
        {
            listAudio.Clear();
            listAudioPts.Clear();
            listAudioPtsTime.Clear();
            iSoundBufferCount = 0;
        }
    }

    /// <summary>
    /// Raises the buffering delegates; when buffering ends during playback the audio starts, as
    /// Call_Play leaves it off while buffering.
    /// </summary>
    private void OnBufferingChanged(bool isBuffering)
    {
        if (OnVideoBuffering != null)
            OnVideoBuffering(isBuffering);

        if (isBuffering)
        {
            if (OnVideoBufferStart != null)
                OnVideoBufferStart();
            return;
        }

        if (OnVideoBufferEnd != null)
            OnVideoBufferEnd();

        if (m_CurrentState == MediaPlayerState.Playing)
            Call_RePlay();
    }

    /// <summary>
    /// Puts the Y, U and V textures on every target.
    /// </summary>
    private void BindVideoTextures()
    {
        if (m_TargetMaterial == null)
            return;

        for (int i = 0; i < m_TargetMaterial.Length; i++)
        {
            if (m_TargetMaterial[i] == null)
                continue;

            MeshRenderer meshRenderer = m_TargetMaterial[i].GetComponent<MeshRenderer>();

            if (meshRenderer != null)
            {
                meshRenderer.sharedMaterial.SetTexture(YTexName, m_VideoTexture);
                meshRenderer.sharedMaterial.SetTexture(UVTexName, m_VideoTexture1);
                meshRenderer.sharedMaterial.SetTexture(VTexName, m_VideoTexture2);
            }
            else
            {
                RawImage image = m_TargetMaterial[i].GetComponent<RawImage>();

                if (image != null)
                    image.texture = m_VideoTexture;
            }
        }
    }
}
