/*
 * Plays one sound asset as an interactive scene object. Deserialization picks out the sound
 * component, an optional label text and four state icons. ExpressObject builds a hidden host
 * object with an AudioSource and clickable icon buttons, and the display and addon actions call
 * OnShow or OnHide to drive playback. Playback runs through a small state machine (Default,
 * Loading, Playing, Pause, plus Unknow after express or hide): each SetState method swaps the
 * visible icon and, except for Loading, stops, pauses or plays the AudioSource. The first play
 * streams the clip through a downloader and calls SetStatePlaying again once the clip arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VeerYeast;
using ZendeBex;

[JsonTarget(AUDIO_OBJECT_TYPE)]
public class AudioObject : ExperienceObject, IExperiencePausable, IExperienceVolume, IDisplayAction, IAddAddonAction, IDeleteAddonAction
{
    public const string AUDIO_OBJECT_TYPE = "Audio";

    [JsonTarget("title")]
    public string AudioTitle = null;

    /// <summary>
    /// Set by PlayAsBgm: it makes SelfControlVolume scale the shared volume down, and the source is
    /// forced to loop.
    /// </summary>
    public bool bAsBgm = false;
    /// <summary>
    /// Added by ExpressObject, either to the expressed object or to the shared container, and
    /// destroyed by UnexpressObject; every state method that plays, pauses or stops needs it set.
    /// </summary>
    public AudioSource AudioSource = null;
    /// <summary>
    /// False until the streamed clip is assigned to AudioSource; while it is false, SetStatePlaying
    /// starts a download instead of playing.
    /// </summary>
    public bool bStreamingDownloadReady = false;

    public SoundComp SoundComponent = null;

    /// <summary>
    /// True only once all four icon buttons exist; every icon toggle is skipped while it is false,
    /// so an object without full icons still plays sound.
    /// </summary>
    public bool bIsControlButtonCreated = false;

    /// <summary>
    /// Each SetState method returns early when the state already matches, so resetting this to
    /// Unknow forces the next transition to run.
    /// </summary>
    public AudioObjectState CurrentAudioObjectState = AudioObjectState.Default;

    #region Voice Icon

    /// <summary>
    /// JSON field on an image component that marks which playback state the icon stands for.
    /// </summary>
    public const string ImageCompSoundStateKey = "soundState";
    public const string DefaultStateValue = "default";

    public ImageComp DefaultStateIconComp = null;
    public Texture2D DefaultStateIcon = null;

    public const string LoadingStateValue = "loading";
    public ImageComp LoadingStateIconComp = null;
    public Texture2D LoadingStateIcon = null;

    public const string PauseStateValue = "pause";
    public ImageComp PauseStateIconComp = null;
    public Texture2D PauseStateIcon = null;

    public const string PlayStateValue = "play";
    public ImageComp PlayStateIconComp = null;
    public Texture2D PlayStateIcon = null;

    #endregion

    #region Voice Label Text

    public TextComp LabelTextComp = null;

    #endregion

    #region Duration Text

    public ExpressText DurationText = null;

    #endregion

    public AudioObject()
    {
    }

    /// <summary>
    /// Shared experience volume, scaled by 0.75 for background music; for example, 0.8 becomes 0.6.
    /// </summary>
    public float SelfControlVolume
    {
        get
        {
            float _volume = ExperienceCoreAdmin.ExperienceVolume;

            if (bAsBgm)
            {
                _volume *= 0.75f;
            }

            return _volume;
        }
    }

    public Transform AudioSourceContainer
    {
        get { return VeerYeast.MonoSingleton<AppHierarchy>.Instance.ExperienceAudioSourceContainer; }
    }

    /// <summary>
    /// Collects the components this object needs from ComponentList; when several sound or text
    /// components are present, the last one wins.
    /// </summary>
    protected override void DeserilizeMyComponentInternal(JSONObject inComponentsJson)
    {
        foreach (ExperienceComponent _componentInLoop in this.ComponentList)
        {
            if (_componentInLoop == null)
            {
                continue;
            }
            else if (_componentInLoop is ImageComp)
            {
                ImageComp _imageComp = _componentInLoop as ImageComp;

                // Image components without the state key, or with an unrecognized value, are left
                // unassigned.
                if (_imageComp.ComponentOriginalJson.HasField(ImageCompSoundStateKey))
                {
                    String _soundState = (String)_imageComp.ComponentOriginalJson[ImageCompSoundStateKey];

                    switch (_soundState)
                    {
                        case DefaultStateValue:
                            DefaultStateIconComp = _imageComp;
                            break;
                        case LoadingStateValue:
                            LoadingStateIconComp = _imageComp;
                            break;
                        case PauseStateValue:
                            PauseStateIconComp = _imageComp;
                            break;
                        case PlayStateValue:
                            PlayStateIconComp = _imageComp;
                            break;
                    }
                }
            }
            else if (_componentInLoop is SoundComp)
            {
                SoundComponent = _componentInLoop as SoundComp;
            }
            else if (_componentInLoop is TextComp)
            {
                LabelTextComp = _componentInLoop as TextComp;
            }
        }

        // An "icons" block on the sound component replaces any tagged icons with newly created
        // ones; a missing key passes a null source. The play icon is read from the "playing" key,
        // not "play".
        if (SoundComponent != null && SoundComponent.ComponentOriginalJson.HasField("icons"))
        {
            JSONObject _iconsJsonObject = SoundComponent.ComponentOriginalJson["icons"];

            DefaultStateIconComp = ImageComp.CreateImageComp("sound_state_default", this, (String)(!_iconsJsonObject.HasField(DefaultStateValue) ? null : _iconsJsonObject[DefaultStateValue]));
            LoadingStateIconComp = ImageComp.CreateImageComp("sound_state_loading", this, (String)(!_iconsJsonObject.HasField(LoadingStateValue) ? null : _iconsJsonObject[LoadingStateValue]));
            PauseStateIconComp = ImageComp.CreateImageComp("sound_state_pause", this, (String)(!_iconsJsonObject.HasField(PauseStateValue) ? null : _iconsJsonObject[PauseStateValue]));
            PlayStateIconComp = ImageComp.CreateImageComp("sound_state_play", this, (String)(!_iconsJsonObject.HasField("playing") ? null : _iconsJsonObject["playing"]));

            // The created icons are added to ComponentList so they are handled like the
            // deserialized components.
            if (!ComponentList.Contains(DefaultStateIconComp))
            {
                ComponentList.Add(DefaultStateIconComp);
            }

            if (!ComponentList.Contains(LoadingStateIconComp))
            {
                ComponentList.Add(LoadingStateIconComp);
            }

            if (!ComponentList.Contains(PauseStateIconComp))
            {
                ComponentList.Add(PauseStateIconComp);
            }

            if (!ComponentList.Contains(PlayStateIconComp))
            {
                ComponentList.Add(PlayStateIconComp);
            }
        }

        // Copies the default icon's style to the other three so all of them occupy the same place
        // when swapped.
        if (DefaultStateIconComp != null)
        {
            if (LoadingStateIconComp != null) { LoadingStateIconComp.Style = DefaultStateIconComp.Style; }
            if (PauseStateIconComp != null) { PauseStateIconComp.Style = DefaultStateIconComp.Style; }
            if (PlayStateIconComp != null) { PlayStateIconComp.Style = DefaultStateIconComp.Style; }
        }
    }

    public override void ExpressObject()
    {
        // An opacity of -1 is taken as unset and replaced with full opacity.
        if (UnityCoreExtension.FloatEqual(this.Opacity, -1f))
        {
            this.Opacity = 1.0f;
        }

        // Destroys any earlier expressed object so that expressing again does not leave a
        // duplicate.
        if (ExpressedGameObject != null)
        {
            UnityEngine.GameObject.Destroy(ExpressedGameObject);
            ExpressedGameObject = null;
        }

        if (SoundComponent == null || string.IsNullOrEmpty(SoundComponent.AudioAssetUid))
        {
            BelnoRex.LogWarning("Experience", " audio object has no sound comp or asset uid is null ...");
            return;
        }

        // Unknow makes sure the first SetStateDefault or SetStatePlaying after express is not
        // skipped by its equality guard.
        this.CurrentAudioObjectState = AudioObjectState.Unknow;

        this.bStreamingDownloadReady = false;
        this.bIsControlButtonCreated = false;
        
        this.CreateExpressedObject();
        this.DefaultSetExpressedGameObjectTransform();

        // A spatialized sound lives on the expressed object, so it is heard from that object's
        // position; otherwise it goes on the shared non-spatial container.
        GameObject _audioSourceContainer = this.SoundComponent.bSpatialize 
                ? this.ExpressedGameObject 
                : this.AudioSourceContainer.gameObject;

        this.AudioSource = _audioSourceContainer.AddComponent<AudioSource>();

        // AddIfNotContain keeps repeated expressions from registering this object twice for volume
        // and pause broadcasts.
        ExperienceCoreAdmin.ExperienceVolumeList.AddIfNotContain<IExperienceVolume>(this);
        Singleton<ExperienceSceneAdmin>.Instance.ExperiencePausableList.AddIfNotContain<IExperiencePausable>(this);

        this.AudioSource.volume = this.SelfControlVolume;
        this.AudioSource.loop = this.SoundComponent.bLoop;

        // The buttons and texts are built only when all four icons exist, because the state
        // methods switch between exactly these four.
        if (this.DefaultStateIconComp != null && this.LoadingStateIconComp != null
            && this.PauseStateIconComp != null && this.PlayStateIconComp != null)
        {
            this.CreateSoundControlButtonAndBindFunction();
            this.CreateLabelText();
            this.CreateDurationText();
        }

        // Gives each child button the hotspot look with a press scale of 1.2, unless the object
        // cannot be paused; a failure on one child is logged and the loop moves on.
        foreach (Transform _childTransfrom in ExpressedGameObject.transform)
        {
            try
            {
                ExpressButton _expressButton = _childTransfrom.GetComponent<ExpressButton>();
                
                if (!_expressButton || CanNotBePaused) continue;
                
                ButtonStyle.ApplyButtonStyle(_expressButton, ButtonStyleRegister.HOTSPOTBUTTON);
                _expressButton.HoverScale = Vector3.one;
                _expressButton.PressScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            catch (Exception _e)
            {
                BelnoRex.LogError("Get Expressed GameObject failed " + _e.Message);
            }
        }

        // The object stays hidden until OnShow or PlayAsBgm sets a state.
        this.ExpressedGameObject.gameObject.SetActive(false);
    }

    private void CreateSoundControlButtonAndBindFunction()
    {
        // The flag is set before any button is built, so a second call returns at once and never
        // stacks duplicate buttons.
        if (this.bIsControlButtonCreated)
        {
            BelnoRex.LogWarning(" try CreateSoundControlButtonAndBindFunction but bIsControlButtonCreated is true ...");
            return;
        }

        this.bIsControlButtonCreated = true;

        GameObject _addExpressButtonGameObject = null;
        ExpressButton _addedExpressButton = null;

        // Each icon is expressed under the host rect, and its parent object receives the raycaster
        // and click handler; all four start inactive until a state shows one.
        _addExpressButtonGameObject = DefaultStateIconComp.ExpressImageComp(DefaultStateIconComp.ComponentUid, this.ExpressedGameObject.Rect()).transform.parent.gameObject;
        
        ExperienceUtils.AddGraphicRaycaster(_addExpressButtonGameObject);
        _addedExpressButton = ExperienceUtils.AddExpressButton(_addExpressButtonGameObject, true);
        _addedExpressButton.onClick.AddListener(this.OnClickDefaultIcon);
        
        _addExpressButtonGameObject.SetActive(false);

        _addExpressButtonGameObject = LoadingStateIconComp.ExpressImageComp(LoadingStateIconComp.ComponentUid, this.ExpressedGameObject.Rect()).transform.parent.gameObject;
        
        ExperienceUtils.AddGraphicRaycaster(_addExpressButtonGameObject);
        _addedExpressButton = ExperienceUtils.AddExpressButton(_addExpressButtonGameObject, true);
        _addedExpressButton.onClick.AddListener(this.OnClickLoadingIcon);
        
        _addExpressButtonGameObject.SetActive(false);

        _addExpressButtonGameObject = PauseStateIconComp.ExpressImageComp(PauseStateIconComp.ComponentUid, this.ExpressedGameObject.Rect()).transform.parent.gameObject;
        
        ExperienceUtils.AddGraphicRaycaster(_addExpressButtonGameObject);
        _addedExpressButton = ExperienceUtils.AddExpressButton(_addExpressButtonGameObject, true);
        _addedExpressButton.onClick.AddListener(this.OnClickPauseIcon);
        
        _addExpressButtonGameObject.SetActive(false);

        _addExpressButtonGameObject = PlayStateIconComp.ExpressImageComp(PlayStateIconComp.ComponentUid, this.ExpressedGameObject.Rect()).transform.parent.gameObject;
        
        ExperienceUtils.AddGraphicRaycaster(_addExpressButtonGameObject);
        _addedExpressButton = ExperienceUtils.AddExpressButton(_addExpressButtonGameObject, true);
        // The play icon is shown while paused, and clicking it resumes; likewise the pause icon is
        // shown while playing.
        _addedExpressButton.onClick.AddListener(OnClickPlayIcon);
        
        _addExpressButtonGameObject.SetActive(false);
    }

    private void CreateLabelText()
    {
        if (LabelTextComp == null)
        {
            return;
        }

        // The label is placed below the default icon. The icon's transform is reset for the
        // binding and restored afterwards, and SetParent keeps the text's world position when it
        // moves under the host.
        LabelTextComp.ComponentExpress();

        ExpressText _expressText = LabelTextComp.ExpressTextInst;
        _expressText.alignment = TextAnchor.UpperCenter;
        _expressText.fontSize = 20;
        _expressText.fontStyle = FontStyle.Bold;

        DefaultStateIconComp.ResetTransform();

        ExperienceUtils.BindRectToBottom(DefaultStateIconComp.ImageInst.rectTransform, _expressText.rectTransform);
        _expressText.rectTransform.SetParent(this.ExpressedGameObject.Rect(), true);

        DefaultStateIconComp.SetAsExperienceTransform();
    }

    /// <summary>
    /// Builds a "current / total" text placed above the default icon, using the same reset, bind
    /// and restore steps as the label; UpdateDurationText fills it each frame.
    /// </summary>
    private void CreateDurationText()
    {
        GameObject _durationTextGo = ExperienceUtils.CreateEmptyRectObject("audio_duration_text", this.ExpressedGameObject.Rect());

        ExpressText _expressText = TextComp.CreateDefaultExperienceExpressTextInst(_durationTextGo);
        _expressText.alignment = TextAnchor.LowerCenter;
        _expressText.fontSize = 20;
        _expressText.fontStyle = FontStyle.Bold;

        DefaultStateIconComp.ResetTransform();

        ExperienceUtils.BindRectToTop(DefaultStateIconComp.ImageInst.rectTransform, _expressText.rectTransform);
        _expressText.rectTransform.SetParent(this.ExpressedGameObject.Rect(), true);

        DefaultStateIconComp.SetAsExperienceTransform();

        this.DurationText = _expressText;
    }

    /// <summary>
    /// Needs ExpressObject to have run first, since it uses AudioSource and the expressed object;
    /// it plays the sound looping with no visible icon.
    /// </summary>
    public void PlayAsBgm()
    {
        this.bAsBgm = true;
        this.AudioSource.loop = true;
        this.AudioSource.volume = SelfControlVolume;

        this.SetStatePlaying();
        this.ExpressedGameObject.SetActive(false);
    }

    /// <summary>
    /// Stops playback, so the source starts again from the beginning on the next play.
    /// </summary>
    public void SetStateDefault()
    {
        if (CurrentAudioObjectState == AudioObjectState.Default)
        {
            return;
        }

        this.CurrentAudioObjectState = AudioObjectState.Default;
        this.CloseAllStateIcon();

        if (this.bIsControlButtonCreated)
        {
            DefaultStateIconComp.ImageCompRootGo.SetActive(true);
        }

        this.AudioSource.Stop();
    }

    /// <summary>
    /// Shows the default icon without changing the state or playback; SetStatePlaying uses it when
    /// the object cannot be paused.
    /// </summary>
    public void SetIconDefault()
    {
        this.CloseAllStateIcon();
        
        if (this.bIsControlButtonCreated)
        {
            DefaultStateIconComp.ImageCompRootGo.SetActive(true);
        }
    }

    public void SetStateLoading()
    {
        if (CurrentAudioObjectState == AudioObjectState.Loading)
        {
            return;
        }

        this.CurrentAudioObjectState = AudioObjectState.Loading;
        this.CloseAllStateIcon();

        if (this.bIsControlButtonCreated)
        {
            LoadingStateIconComp.ImageCompRootGo.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the play icon so a click resumes playback.
    /// </summary>
    public void SetStatePause()
    {
        if (CurrentAudioObjectState == AudioObjectState.Pause || this.AudioSource == null)
        {
            return;
        }

        this.CurrentAudioObjectState = AudioObjectState.Pause;
        this.CloseAllStateIcon();
        
        if (this.bIsControlButtonCreated)
        {
            PlayStateIconComp.ImageCompRootGo.SetActive(true);
        }

        this.AudioSource.Pause();
    }

    /// <summary>
    /// The state is set to Playing first, then SetStateLoading changes it to Loading while the
    /// download runs. The callback plays only if the state is still Loading, so a hide or stop in
    /// the meantime cancels playback. Its second call then takes the else branch, because the ready
    /// flag is now true.
    /// </summary>
    public void SetStatePlaying()
    {
        if (CurrentAudioObjectState == AudioObjectState.Playing || this.AudioSource == null)
        {
            return;
        }

        this.CurrentAudioObjectState = AudioObjectState.Playing;
        this.CloseAllStateIcon();

        if (!this.bStreamingDownloadReady)
        {
            this.SetStateLoading();

            String _assetUid = this.SoundComponent.AudioAssetUid;
            
            CalneVik _audioAsset = MonoSingleton<ExperienceCoreAdmin>.Instance.AssetAdmin.GetAsset(_assetUid) as CalneVik;
            
            // Returning here, or on a missing media path, leaves the object in Loading with the
            // loading icon shown.
            if (_audioAsset == null) return;

            bool isOgg = true;

            AudioMediaInfo _audioMediaInfo = _audioAsset.GetMediaInfoOgg();

            if (_audioMediaInfo == null || string.IsNullOrEmpty(_audioMediaInfo.path))
            {
                return;
            }

            String _url = _audioMediaInfo.path;
            BaseAssetDownloader _assetDownloader = new OggAssetDownloader(_url);
            isOgg = true;
            _assetDownloader.StartDownload((success, error) =>
            {
                if (!success)
                {
                    BelnoRex.Log(error);
                    return;
                }

                // The ready flag is set only after this check, so a cancelled download is fetched
                // again on the next play.
                if (this == null || this.AudioSource == null || CurrentAudioObjectState != AudioObjectState.Loading)
                {
                    return;
                }

                this.bStreamingDownloadReady = true;

                // A failure to read the clip is only logged; SetStatePlaying still runs and starts
                // the source.
                try
                {
                    this.AudioSource.clip = !isOgg
                        ? (_assetDownloader as MP3AssetDownloader).DownloadedClip
                        : (_assetDownloader as OggAssetDownloader).DownloadedClip;
                }
                catch (Exception e)
                {
                    BelnoRex.LogError("Get audio source clip error: " + e.Message + e.StackTrace);
                }

                this.SetStatePlaying();

            });
        }
        else
        {
            if (this.bIsControlButtonCreated)
            {
                PauseStateIconComp.ImageCompRootGo.SetActive(true);
            }

            if (CanNotBePaused)
            {
                SetIconDefault();
            }

            // Volume is re-applied here because the shared volume or the background flag may have
            // changed since express.
            this.AudioSource.volume = this.SelfControlVolume;
            this.AudioSource.Play();
        }
    }

    /// <summary>
    /// No-op until the buttons exist, because the icons' root objects are only usable after
    /// CreateSoundControlButtonAndBindFunction.
    /// </summary>
    public void CloseAllStateIcon()
    {
        if (!this.bIsControlButtonCreated)
        {
            return;
        }

        DefaultStateIconComp.ImageCompRootGo.SetActive(false);
        LoadingStateIconComp.ImageCompRootGo.SetActive(false);
        PauseStateIconComp.ImageCompRootGo.SetActive(false);
        PlayStateIconComp.ImageCompRootGo.SetActive(false);
    }

    /// <summary>
    /// Runs the base update and then refreshes the duration text.
    /// </summary>
    public override void UpdateObject()
    {
        base.UpdateObject();

        UpdateDurationText();
    }

    /// <summary>
    /// Only Pause and Playing have a running clip to measure; other states leave the text as it
    /// was. For example, 65.4 s of 200 s shows MillisecondsToMSString(65400) /
    /// MillisecondsToMSString(200000).
    /// </summary>
    private void UpdateDurationText()
    {
        if (CurrentAudioObjectState == AudioObjectState.Pause
            || CurrentAudioObjectState == AudioObjectState.Playing)
        {
            if (this.DurationText == null)
            {
                return;
            }

            ExpressText _durationText = this.DurationText;

            AudioClip _audioClip = this.AudioSource.clip;
            float _clipLength = _audioClip.length;

            float _currentTime = this.AudioSource.time;

            // Treats reaching within 0.1 ms of the end, or a Playing source that has stopped on its
            // own, as finished: rewinds to 0 and returns to Default, which stops the source.
            // Looping sources wrap their time before this is reached.
            if (_clipLength - _currentTime < 0.0001f
                || (CurrentAudioObjectState == AudioObjectState.Playing && !this.AudioSource.isPlaying))
            {
                this.AudioSource.time = 0f;
                _currentTime = 0f;

                this.SetStateDefault();
            }

            _durationText.text = FriendlyConvertUtils.MillisecondsToMSString((int)(_currentTime * 1000)) + " / "
                                                    + FriendlyConvertUtils.MillisecondsToMSString((int)(_clipLength * 1000));
        }
    }

    /// <summary>
    /// Ignored while button clicks are banned or pausing is disabled; otherwise playback starts,
    /// with a download if needed.
    /// </summary>
    public void OnClickDefaultIcon()
    {
        if (ExpressButton.IsBanningClick || CanNotBePaused)
        {
            return;
        }

        SetStatePlaying();
    }

    public void OnClickLoadingIcon()
    {
    }

    /// <summary>
    /// A user pause clears the experience flag, so a later experience-wide resume does not restart
    /// this sound.
    /// </summary>
    public void OnClickPauseIcon()
    {
        if (ExpressButton.IsBanningClick || CanNotBePaused)
        {
            return;
        }

        bPausedByExperience = false;
        SetStatePause();
    }

    public void OnClickPlayIcon()
    {
        if (ExpressButton.IsBanningClick || CanNotBePaused)
        {
            return;
        }

        SetStatePlaying();
    }

    /// <summary>
    /// Called by the show actions: it autoplays or resets to Default; it does nothing before
    /// express has created the AudioSource.
    /// </summary>
    public void OnShow()
    {
        if (this.AudioSource == null)
        {
            return;
        }

        if (!this.SoundComponent.bAutoPlay)
        {
            this.SetStateDefault();
            return;
        }

        this.SetStatePlaying();
    }

    /// <summary>
    /// Stops the sound and clears the state, so a later OnShow sets its state again.
    /// </summary>
    public void OnHide()
    {
        if (this.AudioSource != null)
        {
            this.AudioSource.Stop();
            this.CurrentAudioObjectState = AudioObjectState.Unknow;
        }
    }

    /// <summary>
    /// Leaves the volume and pause lists first so that no broadcast reaches a destroyed source,
    /// then destroys only the AudioSource component, not its host object.
    /// </summary>
    public override void UnexpressObject()
    {
        ExperienceCoreAdmin.ExperienceVolumeList.Remove(this);
        Singleton<ExperienceSceneAdmin>.Instance.ExperiencePausableList.Remove(this);

        if (this.AudioSource != null)
        {
            this.AudioSource.Stop();
            this.AudioSource.clip = null;
            UnityEngine.GameObject.Destroy(this.AudioSource);
        }
    }
    #region IExperiencePausable
    /// <summary>
    /// True only while this object is paused by an experience-wide pause, so OnExperiencePlay
    /// resumes just the sounds it paused itself.
    /// </summary>
    private bool bPausedByExperience = false;

    public void OnExperiencePlay()
    {
        if (CurrentAudioObjectState == AudioObjectState.Pause && bPausedByExperience)
        {
            bPausedByExperience = false;
            this.SetStatePlaying();
        }
    }

    public void OnExperiencePause()
    {
        if (CurrentAudioObjectState == AudioObjectState.Playing)
        {
            bPausedByExperience = true;
            this.SetStatePause();
        }
    }
    #endregion

    #region IExperienceVolume
    /// <summary>
    /// The argument is not used; the volume is read again through SelfControlVolume, so the
    /// background music scaling still applies.
    /// </summary>
    public void SetVolume(float volume)
    {
        if (AudioSource != null)
        {
            AudioSource.volume = this.SelfControlVolume;
        }
    }
    #endregion

    #region IAction
    /// <summary>
    /// Showing, adding the addon and undoing its deletion all call OnShow; the opposite actions
    /// call OnHide. The Directly variants behave the same as the normal ones.
    /// </summary>
    public void DisplayExecute()
    {
        OnShow();
    }

    public void DisplayExecuteDirectly()
    {
        OnShow();
    }

    public void DisplayUnexecute()
    {
        OnHide();
    }

    public void AddAddonExecute()
    {
        OnShow();
    }

    public void AddAddonExecuteDirectly()
    {
        OnShow();
    }

    public void AddAddonUnexecute()
    {
        OnHide();
    }

    public void DeleteAddonExecute()
    {
        OnHide();
    }

    public void DeleteAddonExecuteDirectly()
    {
        OnHide();
    }

    public void DeleteAddonUnexecute()
    {
        OnShow();
    }
    #endregion
}
