using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using AOT;
using FFmpeg.AutoGen;
using System;


unsafe public partial class FFMPEGMediaPlayerCtrl : MediaPlayerCtrlBase
{
    private GameObject[] m_TargetMaterial = null;

    public Texture2D defaultTexture = null;
    private Texture2D m_VideoTexture = null;
    private Texture2D m_VideoTexture1 = null;
    private Texture2D m_VideoTexture2 = null;


    private MediaPlayerState m_CurrentState = MediaPlayerState.NotReady;
    private int m_iCurrentSeekPosition = 0;

    private int m_iWidth = 0;
    private int m_iHeight = 0;

    public bool m_bFullScreen = false;
    private bool m_bIsFirstFrameReady = false;
    private bool m_bFirst = false;
    public MEDIA_SCALE m_ScaleValue = MEDIA_SCALE.SCALE_X_TO_Y;

    public GameObject[] m_objResize;

    private bool m_bStop = false;
    public bool m_bInit = false;
    private bool m_bCheckFBO = false;

    private bool m_bPause = false;
    private bool m_bAppPaused = false;

    private AVPixelFormat m_iPixelFormat = AVPixelFormat.AV_PIX_FMT_NONE;

    [System.Runtime.InteropServices.DllImport("veerjni")]
    private static extern void* GetJavaVM();

    public bool m_bSupportRockchip = true;

    private string YTexName = "_Y";
    private string UVTexName = "_U";
    private string VTexName = "_V";

    public float m_fVolume = 1.0f;

    public float volume
    {
        get { return m_fVolume; }
    }

    public static int ERROR_UNKNOWN = 10000;
    public static int ERROR_CANNOT_OPEN_FILE = 10001;
    public static int ERROR_CANNOT_FIND_STREAM_INFO = 10003;
    public static int ERROR_CANNOT_INIT_CONVERSION = 10004;
    public static int ERROR_UNSUPPORTED_AUDIO_CODEC = 10010;
    public static int ERROR_UNSUPPORTED_VIDEO_CODEC = 10011;
    public static int ERROR_CANNOT_OPEN_VIDEO_CODEC = 10012;
    public static int ERROR_CANNOT_OPEN_AUDIO_CODEC = 10013;
    public static int ERROR_NO_VIDEO_STREAM = 10020;
    public static int ERROR_NO_AUDIO_STREAM = 10021;
    public static int ERROR_DECODING_FRAME = 10030;
    public static int ERROR_CANNOT_READ_FRAME = 10031;

    public AudioProcessorBase[] audioProcessors;
    private AudioProcessorBase activeAudioProcessor;

    private AVFrame* pConvertedFrame = null;
    private sbyte* pConvertedFrameBuffer = null;

    private SwsContext* pConvertContext = null;

    private AVCodecContext* pCodecContext;
    private AVCodecContext* pAudioCodecContext;

    private AVFrame* pDecodedFrame = null;
    private AVFrame* pDecodedAudioFrame = null;

    private AVFormatContext* pFormatContext = null;

    private AVPacket* pPacket = null;

    private AVStream* pStream = null;

    private AVStream* pStreamAudio = null;

    private int iStreamAudioIndex;

    private int iStreamIndex;

    private AudioClip audioClip = null;
    private AudioSource audioSource = null;
    private int iSoundCount = 0;
    private int iInitCount = 0;

    double pts = 0.0d;

    bool bVideoFirstFrameReady = false;

    private int m_iID = 0;
    private int errorCode = 0;
    private string errorExtra = string.Empty;
    private int frame_padding = 0;

    private float fLastFrameTime = 0.0f;
    private float fCurrentSeekTime = 0.0f;
    private float fLastAudioFrameTime = 0.0f;

    private float fSyncTime = 0.0f;

    private float[] fAudioData = null;
    private bool bEnd = false;

    private bool buffering = false;
    private bool last_buffering = true;

    private int buffer_length;
    private int audioClipLength = 30;

    private Thread threadVideo = null;
    private Thread threadPacket = null;
    private Thread threadLoader = null;

    private List<System.Action> unityMainThreadActionList = new List<System.Action>();
    private object thisLock = new object();
    private AndroidJavaObject java_surfaceTextureObj;
    private AndroidJavaObject java_surfaceTextureListenerObj;
    private AVMediaCodecContext mediaCodecContext;

    public void SetTargetMaterial(GameObject[] targetMaterial)
    {
        m_TargetMaterial = targetMaterial;
    }
    
    void Awake()
    {
        
    }


    void Start()
    {
        Call_SetUnityActivity();

        m_bInit = true;
    }

    void OnApplicationQuit()
    {

    }

    void OnDisable()
    {
        if (GetCurrentState() == MediaPlayerState.Playing)
            Pause();
    }

    void OnEnable()
    {
        if (GetCurrentState() == MediaPlayerState.Paused)
            Play();
    }

    void Update()
    {
        if (string.IsNullOrEmpty(m_strFileName))
            return;

        if (checkNewActions)
        {
            checkNewActions = false;
            CheckThreading();
            return;
        }

        // first time
        if (m_bFirst != true)
        {
            string strFileName = m_strFileName.Trim();
            Call_Load(strFileName, 0);
            Call_SetLooping(m_bLoop);
            m_bFirst = true;
        }

        // Texture Handle
        if (m_CurrentState == MediaPlayerState.Playing || m_CurrentState == MediaPlayerState.Paused)
        {
            if (m_bCheckFBO == false)
            {
                if (Call_GetVideoWidth() <= 0 || Call_GetVideoHeight() <= 0)
                    return;

                if (m_iPixelFormat == AVPixelFormat.AV_PIX_FMT_NONE)
                    return;

                m_VideoTexture = new Texture2D(Call_GetVideoWidth(), Call_GetVideoHeight(), TextureFormat.Alpha8, false);
                m_VideoTexture.filterMode = FilterMode.Bilinear;
                m_VideoTexture.wrapMode = TextureWrapMode.Clamp;


                m_VideoTexture1 = new Texture2D(Call_GetVideoWidth() / 2, Call_GetVideoHeight() / 2, TextureFormat.Alpha8, false);
                m_VideoTexture1.filterMode = FilterMode.Bilinear;
                m_VideoTexture1.wrapMode = TextureWrapMode.Clamp;

                m_VideoTexture2 = new Texture2D(Call_GetVideoWidth() / 2, Call_GetVideoHeight() / 2, TextureFormat.Alpha8, false);
                m_VideoTexture2.filterMode = FilterMode.Bilinear;
                m_VideoTexture2.wrapMode = TextureWrapMode.Clamp;

                Call_SetWindowSize();
                m_bCheckFBO = true;
                if (OnResize != null)
                {
                    OnResize();
                }
            }

            Call_UpdateVideoTexture();
            m_iCurrentSeekPosition = Call_GetSeekPosition();
        }

        if (m_CurrentState != Call_GetStatus())
        {
            m_CurrentState = Call_GetStatus();

            if (m_CurrentState == MediaPlayerState.Ready)
            {
                BelnoRex.Log(" Update To Ready Set Volume : " + m_fVolume);

                Call_SetVolume(m_fVolume);
                if (OnReady != null)
                    OnReady();

                // play when ready!
                if (m_bAutoPlay)
                {
                    m_bStop = false;
                    Call_Play(0);
                }
            }
            else if (m_CurrentState == MediaPlayerState.End)
            {
                if (OnEnd != null)
                    OnEnd();

                if (m_bLoop == true)
                {
                    Call_Play(0);
                }
            }
            else if (m_CurrentState == MediaPlayerState.Error)
            {
                OnError(Call_GetError(), Call_GetErrorExtra());
            }
        }

        if (m_CurrentState == MediaPlayerState.Paused && errorCode == ERROR_CANNOT_READ_FRAME)
        {
            m_CurrentState = MediaPlayerState.Playing;
            Call_SetSeekPosition(Call_GetSeekPosition());
            errorCode = 0;
            errorExtra = string.Empty;
        }

        GL.InvalidateState();
    }

    public override void Resize()
    {
        if (m_CurrentState != MediaPlayerState.Playing)
            return;

        if (Call_GetVideoWidth() <= 0 || Call_GetVideoHeight() <= 0)
            return;

        if (m_objResize != null)
        {
            int screenWidth = Screen.width;
            int screenHeight = Screen.height;

            float screen_scale = (float)screenHeight / screenWidth;

            int video_width = Call_GetVideoWidth();
            int video_height = Call_GetVideoHeight();

            float video_scale = (float)video_height / video_width;

            float correction = screen_scale / video_scale;

            for (int i = 0; i < m_objResize.Length; i++)
            {
                if (m_objResize[i] == null)

                    continue;

                if (m_bFullScreen)
                {
                    m_objResize[i].transform.localScale = new Vector3(20 / screen_scale, 20 / screen_scale, 1.0f);

                    if (video_scale < 1)
                    {
                        if (screen_scale < 1 && video_scale > screen_scale)
                            m_objResize[i].transform.localScale = m_objResize[i].transform.localScale * correction;

                        m_ScaleValue = FFMPEGMediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;
                    }
                    else
                    {
                        if (screen_scale > 1 && video_scale >= screen_scale)
                            m_objResize[i].transform.localScale = m_objResize[i].transform.localScale * correction;

                        m_ScaleValue = FFMPEGMediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;
                    }
                }

                if (m_ScaleValue == MEDIA_SCALE.SCALE_X_TO_Y)
                {
                    m_objResize[i].transform.localScale = new Vector3(m_objResize[i].transform.localScale.x
                    , m_objResize[i].transform.localScale.x * video_scale
                    , m_objResize[i].transform.localScale.z);
                }
                else if (m_ScaleValue == MEDIA_SCALE.SCALE_X_TO_Y_2)
                {
                    m_objResize[i].transform.localScale = new Vector3(m_objResize[i].transform.localScale.x, m_objResize[i].transform.localScale.x * video_scale / 2, m_objResize[i].transform.localScale.z);
                }
                else if (m_ScaleValue == MEDIA_SCALE.SCALE_X_TO_Z)
                {
                    m_objResize[i].transform.localScale = new Vector3(m_objResize[i].transform.localScale.x
                    , m_objResize[i].transform.localScale.y
                    , m_objResize[i].transform.localScale.x * video_scale);
                }
                else if (m_ScaleValue == MEDIA_SCALE.SCALE_Y_TO_X)
                {
                    m_objResize[i].transform.localScale = new Vector3(m_objResize[i].transform.localScale.y / video_scale
                    , m_objResize[i].transform.localScale.y
                    , m_objResize[i].transform.localScale.z);
                }
                else if (m_ScaleValue == MEDIA_SCALE.SCALE_Y_TO_Z)
                {
                    m_objResize[i].transform.localScale = new Vector3(m_objResize[i].transform.localScale.x
                    , m_objResize[i].transform.localScale.y
                    , m_objResize[i].transform.localScale.y / video_scale);
                }
                else if (m_ScaleValue == MEDIA_SCALE.SCALE_Z_TO_X)
                {
                    m_objResize[i].transform.localScale =
                    new Vector3(m_objResize[i].transform.localScale.z * video_scale
                    , m_objResize[i].transform.localScale.y
                    , m_objResize[i].transform.localScale.z);
                }
                else if (m_ScaleValue == MEDIA_SCALE.SCALE_Z_TO_Y)
                {
                    m_objResize[i].transform.localScale = new Vector3(m_objResize[i].transform.localScale.x, m_objResize[i].transform.localScale.z * video_scale, m_objResize[i].transform.localScale.z);
                }
                else
                {
                    m_objResize[i].transform.localScale = new Vector3(m_objResize[i].transform.localScale.x, m_objResize[i].transform.localScale.y, m_objResize[i].transform.localScale.z);
                }
            }
        }
    }

    private void OnError(int iCode, int iCodeExtra)
    {
        if (OnVideoError != null) OnVideoError(iCode, iCodeExtra);
    }

    private void OnDestroy()
    {
        Call_UnLoad();
        Call_Destroy();
    }

    void OnApplicationPause(bool bPause)
    {
        m_bAppPaused = bPause;

        if (bPause)
        {
            if (m_CurrentState != MediaPlayerState.End && m_CurrentState != MediaPlayerState.Error)
            {
                if (m_CurrentState == MediaPlayerState.Paused) m_bPause = true;
                if (m_CurrentState == MediaPlayerState.Playing) Call_Pause();
            }
        }
        else
        {
            if (m_CurrentState == MediaPlayerState.Paused)
            {
                StartCoroutine(DoApplicationPause());
            }
        }
    }

    IEnumerator DoApplicationPause()
    {
        yield return new WaitForSeconds(0.2f);

        if (m_bAppPaused == false)
        {
            if (m_bPause == false)
                Call_RePlay();
            else if (m_bPause == true)
                m_bPause = false;
        }
    }

    public override MediaPlayerState GetCurrentState()
    {
        return m_CurrentState;
    }

    public override void Play()
    {
        if (m_bStop == true)
        {
            SeekTo(0);
            Call_Play(0);
            m_bStop = false;
        }

        if (m_CurrentState == MediaPlayerState.Paused)
        {
            Call_RePlay();
        }
        else if (m_CurrentState == MediaPlayerState.Ready ||
                 m_CurrentState == MediaPlayerState.Stopped ||
                 m_CurrentState == MediaPlayerState.End)
        {
            Call_Play(0);
        }
    }

    public override void Stop()
    {
        if (m_CurrentState == MediaPlayerState.Playing)
            Call_Pause();

        m_bStop = true;
        m_CurrentState = MediaPlayerState.Stopped;
        m_iCurrentSeekPosition = 0;
    }

    public override void Pause()
    {
        if (m_CurrentState == MediaPlayerState.Playing)
            Call_Pause();

        m_bStop = false;
        m_CurrentState = MediaPlayerState.Paused;
    }

    public override void Load(string strFileName, bool changingResolution = false)
    {
        if (GetCurrentState() != MediaPlayerState.NotReady)
            UnLoad();

        m_bIsFirstFrameReady = false;
        m_bFirst = false;
        m_bCheckFBO = false;

        m_strFileName = strFileName;
        if (!m_bInit)
            return;

        m_CurrentState = MediaPlayerState.NotReady;

        if (!changingResolution)
            original_tex_scale = Vector2.zero;
    }

    public override void SetVolume(float fVolume)
    {
        if ((fVolume >= 0.0f) && (fVolume <= 1.0f))
        {
            m_fVolume = fVolume;
        }

        if (m_CurrentState == MediaPlayerState.Playing ||
            m_CurrentState == MediaPlayerState.Paused ||
            m_CurrentState == MediaPlayerState.End ||
            m_CurrentState == MediaPlayerState.Ready ||
            m_CurrentState == MediaPlayerState.Stopped)
        {
            Call_SetVolume(fVolume);
        }
    }

    public override float GetVolume()
    {
        return m_fVolume;
    }

    public override int GetSeekPosition()
    {
        if (m_CurrentState == MediaPlayerState.Playing ||
            m_CurrentState == MediaPlayerState.Paused ||
            m_CurrentState == MediaPlayerState.End)
        {
            return m_iCurrentSeekPosition;
        }
        else
        {
            return 0;
        }
    }

    public override void SeekTo(int iSeek)
    {
        if (m_CurrentState == MediaPlayerState.Playing ||
            m_CurrentState == MediaPlayerState.Ready ||
            m_CurrentState == MediaPlayerState.Paused ||
            m_CurrentState == MediaPlayerState.End ||
            m_CurrentState == MediaPlayerState.Stopped)
        {
            if (iSeek >= 0 && iSeek <= GetDuration())
                Call_SetSeekPosition(iSeek);
        }
    }

    public override int GetDuration()
    {
        if (m_CurrentState == MediaPlayerState.Playing ||
            m_CurrentState == MediaPlayerState.Paused ||
            m_CurrentState == MediaPlayerState.End ||
            m_CurrentState == MediaPlayerState.Ready ||
            m_CurrentState == MediaPlayerState.Stopped)
        {
            return Call_GetDuration();
        }
        else
        {
            return 0;
        }
    }

    public override float GetSeekBarValue()
    {
        if (m_CurrentState == MediaPlayerState.Playing ||
            m_CurrentState == MediaPlayerState.Paused ||
            m_CurrentState == MediaPlayerState.End ||
            m_CurrentState == MediaPlayerState.Ready ||
            m_CurrentState == MediaPlayerState.Stopped)
        {
            if (GetDuration() == 0) return 0.0f;
            return (float)GetSeekPosition() / GetDuration();

        }
        else
            return 0.0f;
    }

    public override void SetSeekBarValue(float fValue)
    {
        if (m_CurrentState == MediaPlayerState.Playing ||
            m_CurrentState == MediaPlayerState.Paused ||
            m_CurrentState == MediaPlayerState.End ||
            m_CurrentState == MediaPlayerState.Ready ||
            m_CurrentState == MediaPlayerState.Stopped)
        {
            if (GetDuration() == 0) return;
            int iSeekMs = (int)(GetDuration() * fValue);
            SeekTo(iSeekMs);
        }
        else
            return;
    }

    public override int GetCurrentSeekPercent()
    {
        if (m_CurrentState == MediaPlayerState.Playing ||
            m_CurrentState == MediaPlayerState.Paused ||
            m_CurrentState == MediaPlayerState.End ||
            m_CurrentState == MediaPlayerState.Ready)
        {
            return Call_GetCurrentSeekPercent();
        }
        else
        {
            return 0;
        }
    }

    public override int GetVideoWidth()
    {
        return Call_GetVideoWidth();
    }

    public override int GetVideoHeight()
    {
        return Call_GetVideoHeight();
    }

    public override void UnLoad()
    {
        m_bCheckFBO = false;

        Call_UnLoad();

        m_CurrentState = MediaPlayerState.NotReady;
    }

    public override void Close()
    {
        if (m_TargetMaterial != null)
        {
            for (int i = 0; i < m_TargetMaterial.Length; i++)
            {
                if (m_TargetMaterial[i] == null)
                    continue;

                MeshRenderer meshRenderer = m_TargetMaterial[i].GetComponent<MeshRenderer>();

                if (meshRenderer != null)
                {
                    meshRenderer.sharedMaterial.mainTexture = defaultTexture;
                    meshRenderer.sharedMaterial.SetTexture(YTexName, null);
                    meshRenderer.sharedMaterial.SetTexture(UVTexName, null);
                    meshRenderer.sharedMaterial.SetTexture(VTexName, null);
                } else
                {
                    RawImage image = m_TargetMaterial[i].GetComponent<RawImage>();

                    if(image != null)
                    {
                        image.texture = defaultTexture;
                    }
                }
            }
        }

        
        if (m_VideoTexture != null)
        {
            DestroyImmediate(m_VideoTexture, true);
            DestroyImmediate(m_VideoTexture1, true);
            DestroyImmediate(m_VideoTexture2, true);

            m_VideoTexture = null;
            m_VideoTexture1 = null;
            m_VideoTexture2 = null;
        }
    }

    public override void ResetTexture()
    {
        for (int i = 0; i < m_TargetMaterial.Length; i++)
        {
            if (m_TargetMaterial[i] == null)
                continue;

            MeshRenderer meshRenderer = m_TargetMaterial[i].GetComponent<MeshRenderer>();

            if (meshRenderer != null)
            {
                meshRenderer.sharedMaterial.mainTexture = defaultTexture;
                meshRenderer.sharedMaterial.SetTexture(YTexName, null);
                meshRenderer.sharedMaterial.SetTexture(UVTexName, null);
                meshRenderer.sharedMaterial.SetTexture(VTexName, null);
            }
            else
            {
                RawImage image = m_TargetMaterial[i].GetComponent<RawImage>();

                if(image != null)
                {
                    image.texture = defaultTexture;
                }
            }
        }
    }

    public override Texture2D GetCurrentFrame()
    {
        if (m_VideoTexture != null && m_VideoTexture1 != null && m_VideoTexture2 != null)
        {
            RenderTexture rt = new RenderTexture(m_VideoTexture.width, m_VideoTexture.height, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);    // Render To Texture
            MeshRenderer renderer = m_TargetMaterial[0].GetComponent<MeshRenderer>();
            Graphics.Blit(m_VideoTexture, rt, renderer.sharedMaterial);

            Texture2D destTex = new Texture2D(m_VideoTexture.width, m_VideoTexture.height, TextureFormat.ARGB32, false);

            RenderTexture.active = rt;
            destTex.ReadPixels(new Rect(0, 0, m_VideoTexture.width, m_VideoTexture.height), 0, 0, false);
            destTex.Apply();
            RenderTexture.active = null;
            Destroy(rt);

            return destTex;
        }

        return null;
    }

    public override void SetShaderTexture(string[] names)
    {
        if (names == null)
            return;

        if (names.Length < 2)
        {
            Debug.Log("SetShaderTexture names length error, should be 2");
            return;
        }

        YTexName = names[0];
        UVTexName = names[1];
        if (names.Length > 2)
            VTexName = names[2];
    }

    public override int GetError()
    {
        return errorCode;
    }

    public override string GetErrorExtra()
    {
        return errorExtra;
    }

    private void ErrorCleanUp()
    {
        Debug.Log("Error: " + errorCode + ", Extra: " + errorExtra);
        Call_UnLoad();
    }

    private void SelectAudioProcessor(int sampleRate, int channels, object data)
    {
        for (int i = 0; i < audioProcessors.Length; i++)
        {
            if (audioProcessors[i].ShouldActive(sampleRate, channels, data))
            {
                activeAudioProcessor = audioProcessors[i];
                return;
            }
        }

        activeAudioProcessor = null;
    }

    private void Call_Destroy()
    {
        threadVideoAbort = true;

        loadCancel = true;

        if (threadLoader != null)
        {
            if(threadLoader.IsAlive)
                threadLoader.Abort();

            threadLoader = null;
        }

        if (threadPacket != null) {
            if(threadPacket.IsAlive)
               threadPacket.Abort();

            threadPacket = null;
        }

        if (threadVideo != null) {
            if(threadVideo.IsAlive)
                threadVideo.Abort();

            threadVideo = null;
        }

        loadCancel = true;

        ffmpeg.avformat_network_deinit();
    }

    private bool Call_Load(string strFileName, int iSeek)
    {
        m_GraphicsDeviceType = SystemInfo.graphicsDeviceType;

        fCurrentSeekTime = 0.0f;
        fLastFrameTime = 0.0f;

        iSoundCount = 0;
        iInitCount = 0;

        bSeekTo = false;

        errorCode = 0;
        errorExtra = string.Empty;

        decodeErrorCount = 0;

        last_buffering = true;

        loadCancel = false;

        threadVideoAbort = false;

        frame_padding = 0;
        m_iWidth = 0;
        m_iHeight = 0;

        if (activeAudioProcessor != null)
        {
            activeAudioProcessor.Stop();
            activeAudioProcessor.SetTime(0.0f);
        }

        if (audioSource != null)
        {
            audioSource.Stop();
            audioSource.time = 0.0f;
        }

        if (audioClip != null)
        {
            Destroy(audioClip);
            audioClip = null;
        }


        pFormatContext = ffmpeg.avformat_alloc_context();

        if (!strFileName.Contains("://"))
        {
            strFileName = Application.streamingAssetsPath + "/" + strFileName;
            Debug.Log(strFileName);
        }
        else if (strFileName.Contains("file://"))
        {
            strFileName = strFileName.Replace("file://", string.Empty);
        }

        if (OnVideoBuffering != null)
            OnVideoBuffering(true);

        interruptCallback = LoaderThreadInterruptCallback;

        threadLoader = new Thread(() => {
            string streamingAssetfileName = strFileName;

        AVDictionary *ioOpts = null;

        AVFormatContext* pOpenContext = pFormatContext;
        int openResult = ffmpeg.avformat_open_input(&pOpenContext, streamingAssetfileName, null, &ioOpts);
        pFormatContext = pOpenContext;

        if (openResult != 0)
        {
            errorCode = ERROR_CANNOT_OPEN_FILE;
            return;
        }

        if (loadCancel)
            return;

        pFormatContext->interrupt_callback.callback = Marshal.GetFunctionPointerForDelegate(interruptCallback);
        pFormatContext->interrupt_callback.opaque = pFormatContext;


            if (ffmpeg.avformat_find_stream_info(pFormatContext, null) < 0)
            {
                errorCode = ERROR_CANNOT_FIND_STREAM_INFO;
                return;
            }

            if (loadCancel)
                return;

            iStreamAudioIndex = -1;
            iStreamIndex = -1;

            for (int i = 0; i < pFormatContext->nb_streams; i++)
            {
                if (pFormatContext->streams[i]->codec->codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO)
                    iStreamIndex = i;

                if (pFormatContext->streams[i]->codec->codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO)
                    iStreamAudioIndex = i;
            }

            // find audio stream
            if (iStreamAudioIndex != -1)
            {
                pStreamAudio = pFormatContext->streams[iStreamAudioIndex];
                pAudioCodecContext = pStreamAudio->codec;

                AVCodec* pAudioCodec = ffmpeg.avcodec_find_decoder(pAudioCodecContext->codec_id);
                if (pAudioCodec == null)
                {
                    Debug.LogError("pAudioCodec Find Error.");
                    errorCode = ERROR_UNSUPPORTED_AUDIO_CODEC;
                    return;
                }


                if (ffmpeg.avcodec_open2(pAudioCodecContext, pAudioCodec, null) != 0)
                {
                    Debug.LogError("Could not Open Audio Codec1.");
                    errorCode = ERROR_CANNOT_OPEN_AUDIO_CODEC;
                    return;
                }
                else
                {
                    Debug.Log("Success Audio Open");
                }

                SelectAudioProcessor(pAudioCodecContext->sample_rate, pAudioCodecContext->channels, null);


                AddActionForUnityMainThread(() => {
                    AudioProcessorBase processor = activeAudioProcessor;

                    if (processor != null)
                        processor.Init(pAudioCodecContext->sample_rate, pAudioCodecContext->channels);

                    m_fVolume = 1.0f;

                    if (processor == null)
                    {
                    // normal source
                    UnityEngine.Debug.Log("normalSourceSetup");
                        NormalSourceSetup();
                    }
                });

            }

            if (loadCancel)
                return;

            if (iStreamIndex == -1)
            {
                errorCode = ERROR_NO_VIDEO_STREAM;
                return;
            }

            System.GC.Collect();

            if (loadCancel)
                return;

            pStream = pFormatContext->streams[iStreamIndex];
            pCodecContext = pStream->codec;

            int width = pCodecContext->width;

            int height = pCodecContext->height;

            if (m_ScaleValue == MEDIA_SCALE.SCALE_X_TO_Y)
            {
                
                AddActionForUnityMainThread(() => {
                    if (original_tex_scale == Vector2.zero)
                        original_tex_scale = new Vector2(m_objResize[0].transform.localScale.x, m_objResize[0].transform.localScale.x * (float)height / width);
                    m_objResize[0].transform.localScale = new Vector3(original_tex_scale.x, original_tex_scale.y, m_objResize[0].transform.localScale.z);
                });
            }

            AVPixelFormat pixel_format = AVPixelFormat.AV_PIX_FMT_NONE;
            AVPixelFormat to_format = AVPixelFormat.AV_PIX_FMT_BGRA;

            bool bSupportRockchip = false;
            m_bSupportRockchip = false;

    #if UNITY_ANDROID
            if (m_bSupportRockchip)
            {
                if (m_GraphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2 || m_GraphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3)
                {
                    bSupportRockchip = true;

                    pixel_format = AVPixelFormat.AV_PIX_FMT_RGBA;
                    to_format = AVPixelFormat.AV_PIX_FMT_RGBA;
                }
            }
    #endif
            m_iPixelFormat = to_format;

            if (HardwareDecoder())
            {
                AVCodec* pCodec = ffmpeg.avcodec_find_decoder(pCodecContext->codec_id);

                if (pCodec == null)
                    pCodec = ffmpeg.avcodec_find_decoder(pCodecContext->codec_id);

                // Find the decoder for the video stream

                if (pCodec == null)
                {
                    errorCode = ERROR_UNSUPPORTED_VIDEO_CODEC;
                    return;
                }

                AVDictionary* opts = null;

                ffmpeg.av_dict_set(&opts, "refcounted_frames", "1", 0);
                ffmpeg.av_dict_set(&opts, "strict", "experimental", 0);

                if (ffmpeg.avcodec_open2(pCodecContext, pCodec, &opts) < 0)
                {
                    errorCode = ERROR_CANNOT_OPEN_VIDEO_CODEC;
                    return;
                }

                pixel_format = AVPixelFormat.AV_PIX_FMT_YUV420P;

                m_iPixelFormat = pixel_format; // Force format to YUV420P

            }
            else
            {
                AddActionForUnityMainThread(InitSoftwareDecoder);
            }

            if (loadCancel)
                return;

            pts = -0.01d;

            AddActionForUnityMainThread(() => {
                m_bIsFirstFrameReady = false;

                m_iWidth = width;
                m_iHeight = height;

                OpenVideoStream();

                if (bSeekTo == false)
                {
                    m_bFirst = false;
                }
            });

            pDecodedFrame = ffmpeg.av_frame_alloc();

            pPacket = (AVPacket*)ffmpeg.av_malloc((ulong)sizeof(AVPacket));

            threadAction();

            if (loadCancel)
                return;
        });

        #if UNITY_ANDROID
        threadLoader.Priority = System.Threading.ThreadPriority.AboveNormal;
        #endif

        threadLoader.Start();

        return true;
    }

    [MonoPInvokeCallback(typeof(LoadInterruptCallback))]
    unsafe private static int LoaderThreadInterruptCallback(void * ctx)
    {
        if(loadCancel)
            return 1;

        return 0;
    }

    private static double av_q2d(AVRational a)
    {
        return a.num / (double)a.den;
    }

    private void ThreadPacketUpdate()
    {
        while (true)
        {

            if (threadVideoAbort)
                break;

            if (listPacket != null)
            {
                if (bEnd == true)
                {
                    buffering = false;
                }
                else if (listPacket.Count <= min_packet_buffer_length)
                {
                    buffering = true;

                }
                else if ((!bEnd) && listPacket.Count >= max_packet_buffer_length
                    && listVideo.Count >= max_frame_buffer_length)
                {
                    buffering = false;

                    if (bSeekTo == true)
                    {
                        bSeekTo = false;
                    }
                }

                // playing
                if (bEnd == false && listPacket.Count < max_packet_buffer_length)
                {
                    UpdatePacket();
                }
                else
                {
                    System.Threading.Thread.Sleep(5);
                }
            }
        }
    }

    private void ThreadUpdate()
    {
        while (true)
        {
            if (threadVideoAbort) break;

            if (listVideo != null && listVideo.Count < max_frame_buffer_length && listPacket.Count > 0)
            {
                UpdateVideo();
            }

            if (listVideo.Count >= max_frame_buffer_length)
            {
                System.Threading.Thread.Sleep(5);
            }
        }
    }

    void OnAudioRead(float[] data)
    {
        if (buffering == true)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = 0.0f;
            }

            return;
        }

        if (listAudio == null || listAudio.Count == 0)
        {
            return;
        }

        for (int i = 0; i < data.Length; i++)
        {
            data[i] = listAudio[0][iSoundBufferCount];

            if (iSoundBufferCount >= listAudio[0].Length - 1)
            {
                iSoundBufferCount = 0;

                listAudio.RemoveAt(0);
                listAudioPts.RemoveAt(0);
                listAudioPtsTime.RemoveAt(0);
            }
            else
            {
                iSoundBufferCount++;
            }

            if (listAudio.Count == 0)
                break;
        }
    }

    private void Call_SetVolume(float fVolume)
    {
        if (activeAudioProcessor != null)
        {
            if (activeAudioProcessor != null)
            {
                activeAudioProcessor.SetVolume(fVolume);
            }

            return;
        }
        
        if (audioSource != null)
        {
            audioSource.volume = fVolume;
        }

    }

    private int Call_GetSeekPosition()
    {
        return (int)(fCurrentSeekTime * 1000);
    }

    private void Call_Play(int iSeek)
    {
        if (m_CurrentState == MediaPlayerState.Ready || m_CurrentState == MediaPlayerState.Stopped || m_CurrentState == MediaPlayerState.End || m_CurrentState == MediaPlayerState.Paused)
        {
            SeekTo(iSeek);

            if (activeAudioProcessor != null && bSeekTo == false && buffering == false)
            {
                if (!activeAudioProcessor.IsPlaying())
                {
                    activeAudioProcessor.Play();
                    activeAudioProcessor.SetTime((float)iSeek / 1000);
                }
            }
            else
            {
                if (audioSource != null && bSeekTo == false && buffering == false)
                {
                    if (audioSource.isPlaying == false)
                        audioSource.Play();

                    audioSource.time = (float)iSeek / 1000;
                }
            }

            m_CurrentState = MediaPlayerState.Playing;
        }
    }

    private void Call_Reset()
    {

    }

    private void Call_Stop()
    {
        SeekTo(0);

        if (activeAudioProcessor != null)
        {
            activeAudioProcessor.Stop();
        }

        if (audioSource != null)
        {
            audioSource.Stop();
            audioSource.time = 0.0f;
        }

        m_CurrentState = MediaPlayerState.Stopped;
    }

    private void Call_RePlay()
    {
        if (bSeekTo == false && buffering == false)
        {
            if (activeAudioProcessor != null && !activeAudioProcessor.IsPlaying())
            {
                activeAudioProcessor.Play();
            }
            else
            {
                if (audioSource != null)
                {
                    if (audioSource.isPlaying == false)
                        audioSource.Play();
                }
            }
        }

        m_CurrentState = MediaPlayerState.Playing;
    }

    private void Call_Pause()
    {
        if (activeAudioProcessor != null)
        {
            activeAudioProcessor.Pause();
        }

        if (audioSource != null)
        {
            audioSource.Pause();
        }

        m_CurrentState = MediaPlayerState.Paused;
    }

    private int Call_GetVideoWidth()
    {
        return m_iWidth;
    }

    private int Call_GetVideoHeight()
    {
        return m_iHeight;
    }

    private void Call_SetUnityTexture(int iTextureID)
    {
        
    }

    private void Call_SetWindowSize()
    {
        
    }

    private void Call_SetLooping(bool bLoop)
    {
        
    }

    private void Call_SetRockchip(bool bValue)
    {
        
    }

    public void Call_SetUnityActivity()
    {
        void * vm = null;
        #if UNITY_ANDROID
        vm = GetJavaVM();
        #endif

        if (vm != null)
        {
            ffmpeg.av_jni_set_java_vm(vm, null);
        }
        else
        {
            Debug.LogError("Java VM is NULL");
        }

        ffmpeg.av_register_all();
        ffmpeg.avcodec_register_all();
        ffmpeg.avformat_network_init();
    }

    private int Call_GetError()
    {
        return errorCode;
    }

    private int Call_GetErrorExtra()
    {
        return 0;
    }

    private int Call_GetDuration()
    {
        if (pFormatContext != null)
        {
            return (int)(pFormatContext->duration / 1000);
        }
        else
        {
            return 0;
        }
    }

    private int Call_GetCurrentSeekPercent()
    {
        if (buffering)
            return 0;

        return 100;
    }

    private void Call_SetSplitOBB(bool bValue, string strOBBName)
    {
        
    }

    private MediaPlayerState Call_GetStatus()
    {
        return m_CurrentState;
    }


    private void CheckThreading()
    {
        lock (thisLock)
        {
            int iCount = unityMainThreadActionList.Count;

            if (iCount > 0)
            {
                for (int i = 0; i < iCount; i++)
                {
                    unityMainThreadActionList[i]();
                }

                unityMainThreadActionList.Clear();
            }
        }
    }

    private void AddActionForUnityMainThread(System.Action a)
    {
        lock (thisLock)
        {
            unityMainThreadActionList.Add(a);
        }

        checkNewActions = true;
    }

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate int LoadInterruptCallback(void * ctx);

    List<float[]> listAudio = new List<float[]>();
    class AudioData {
        public float[] data;
        public int sampleCount;
        public double pts;
    }
    List<nint> listVideo = new List<nint>();

    List<double> listAudioPts = new List<double>();

    List<double> listAudioPtsTime = new List<double>();

    Queue<float> listVideoPts = new Queue<float>();

    Queue<nint> listPacket = new Queue<nint>();

    static bool loadCancel = false;
    private UnityEngine.Rendering.GraphicsDeviceType m_GraphicsDeviceType;
    private bool usingHardwareDecoder;

    private static LoadInterruptCallback interruptCallback = null;

    private VideoInterrupt action = null;
  
    private bool bInterrupt = false;
    private float fInterruptTime = 0.0f;

    public enum MEDIA_SCALE
    {
        SCALE_X_TO_Y,
        SCALE_X_TO_Z,
        SCALE_Y_TO_X,
        SCALE_Y_TO_Z,
        SCALE_Z_TO_X,
        SCALE_Z_TO_Y,
        SCALE_X_TO_Y_2
    };

    private bool threadVideoAbort = false;

    int videoPktCount = 0;
    int audioPktCount = 0;
    int decodeErrorCount = 0;
    int iSoundBufferCount = 0;

    Vector2 original_tex_scale = Vector2.zero;

    float[] tempAudio = null;

    bool bSeekTo = false;

    public delegate void VideoInterrupt();

    private int max_frame_buffer_length = 3;
    private int min_packet_buffer_length = 80;
    private int max_packet_buffer_length = 300;

    private bool checkNewActions = false;
}
