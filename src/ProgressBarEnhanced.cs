/*
 * A slider that follows playback and seeks when the user releases it, getting its position from a
 * pluggable IProgressBarStrategy. ProgressBarEnhanced receives Unity pointer events plus an
 * outside call to ProcessBarUpdate on each update. While the pointer is down it stops pushing the
 * playback position into the slider, and on release it asks the strategy to seek once. Each
 * strategy maps the slider value to an experience timeline percentage or to a media player's seek
 * bar value, and the video-entity one also logs scrub start and end events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VeerYeast;
using ZendeBex;

public class ProgressBarEnhanced : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler , IEndDragHandler
{
    public const float DRAG_INTERVAL_TIME = 0.2f;
    public Slider ProgressBarSlider;
    public IProgressBarStrategy ProgressBarStrategy { get; set; }
    protected float _DragCoolingTime = 0f;
    /// <summary>
    /// _bDragActive lets one press produce one seek: when a drag ends, both OnPointerUp (which
    /// calls OnEndDrag) and OnEndDrag itself may arrive, and whichever comes first clears the flag.
    /// </summary>
    protected bool _bDragActive = true;
    protected bool _bDoUpdate = true;//isDrag or pointerDown make it false
    /// <summary>
    /// The cooldown re-arms _bDragActive once more than DRAG_INTERVAL_TIME has passed since it was
    /// cleared; at 0.06 s per call the counter reads 0.06, 0.12, 0.18, 0.24 and re-arms on the
    /// fourth call. A new pointer-down re-arms it at once.
    /// </summary>
    public void ProcessBarUpdate()
    {
        if (!_bDragActive)
        {
            _DragCoolingTime += Time.deltaTime;
            if (_DragCoolingTime > DRAG_INTERVAL_TIME)
            {
                _bDragActive = true;
                _DragCoolingTime = 0f;
            }
        }
        if (!_bDoUpdate)
        {
            return;
        }
        if (this.ProgressBarStrategy != null)
        {
            this.ProgressBarStrategy.ProgressBarUpdate();
        }
    }
    #region drag
    public void OnPointerEnter(PointerEventData eventData)
    {
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving during a drag keeps updates off, so the slider stays where the user is dragging
        // it.
        if (eventData.dragging) { return; }
        _bDoUpdate = true;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        _bDragActive = true;
        // The bar stops following playback from pointer-down until pointer-up, pointer-exit outside
        // a drag, or disable, so updates do not overwrite the value the user is choosing.
        _bDoUpdate = false;
        if (this.ProgressBarStrategy != null)
        {
            this.ProgressBarStrategy.ProgressBarOnPointerDown();
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // The seek is requested before updates resume, so the playback position is pushed into the
        // slider again only after the seek request.
        this.OnEndDrag(eventData);
        _bDoUpdate = true;
    }

    private void OnDisable()
    {
        // Disabling drops any pending seek and turns updates back on, so a press cut short by
        // disabling leaves the bar following playback when it is shown again.
        _bDragActive = false;
        _bDoUpdate = true;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
    }
    public void OnDrag(PointerEventData eventData)
    {
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_bDragActive) { return; }
        _bDragActive = false;

        if (this.ProgressBarStrategy != null)
        {
            this.ProgressBarStrategy.ProgressBarDragEnd();
        }
    }
    #endregion drag
}

/// <summary>
/// The slider value is passed straight to and from the timeline's percentage methods, so the
/// slider's range must match the range those methods use.
/// </summary>
public class ProgressBarStrategyForExperienceAdmin : IProgressBarStrategy
{
    //construct
    public ProgressBarStrategyForExperienceAdmin(ProgressBarEnhanced progressBar)
    {
        _ProgressBar = progressBar;
    }

    //decorate
    ProgressBarEnhanced _ProgressBar { get; set; }
    private ExperienceTimeline _ExperienceTimeline => Singleton<ExperienceSceneAdmin>.Instance.Timeline;

    //progress bar stragety
    public void ProgressBarUpdate()
    {
        _ProgressBar.ProgressBarSlider.value = _ExperienceTimeline.GetCurrentProgressInPercentage();
    }
    public void ProgressBarOnPointerDown()
    {

    }
    public void ProgressBarDragEnd()
    {
        _ExperienceTimeline.SetTimeInPercentage(_ProgressBar.ProgressBarSlider.value);
    }
}
public class ProgressBarStrategyForExperienceVideo: IProgressBarStrategy
{
    //construct
    public ProgressBarStrategyForExperienceVideo(ProgressBarEnhanced progressBar)
    {
        this.ProgressBar = progressBar;
    }
    
    //decorate
    public ProgressBarEnhanced ProgressBar { get; set; }
    /// <summary>
    /// Reads the video controller of ContentPlayerModule's player manager.
    /// </summary>
    private MediaPlayerCtrlBase _VideoEntityMediaPlayer => Singleton<ContentPlayerModule>.Instance.PlayerManager.VideoCtrl.MediaPlayerCtrl;

    public void ProgressBarUpdate()
    {
        // With no media player the slider keeps its value.
        if (_VideoEntityMediaPlayer == null) { return; }
        float percentage = _VideoEntityMediaPlayer.GetSeekBarValue();//这里是real Time
        int timeInMiliSecond = _VideoEntityMediaPlayer.GetSeekPosition();//range : 0 ~ duration
        if (ProgressBar.ProgressBarSlider != null)
        {
            ProgressBar.ProgressBarSlider.value = _VideoEntityMediaPlayer.GetSeekBarValue();
        }
    }
    public void ProgressBarOnPointerDown()
    {
    }
    public void ProgressBarDragEnd()
    {
        _VideoEntityMediaPlayer.SetSeekBarValue(this.ProgressBar.ProgressBarSlider.value);
    }
}
public class ProgressBarStrategyForLocalVideoEntity: IProgressBarStrategy
{
    //construct
    public ProgressBarStrategyForLocalVideoEntity(ProgressBarEnhanced progressBar)
    {
        ProgressBar = progressBar;
    }
    //variable
    public ProgressBarEnhanced ProgressBar { get; set; }
    private MediaPlayerCtrlBase _LocalVideoEntityMediaPlayer => Singleton<ContentPlayerModule>.Instance.PlayerManager.LocalVideoCtrl.MediaPlayerCtrl;

    public void ProgressBarUpdate()
    {
        // Both the local player and the slider must exist for the slider to move.
        if (_LocalVideoEntityMediaPlayer != null && ProgressBar.ProgressBarSlider != null)
        {
            ProgressBar.ProgressBarSlider.value = _LocalVideoEntityMediaPlayer.GetSeekBarValue();
        }
    }
    public void ProgressBarOnPointerDown()//可以不写
    {
    }
    public void ProgressBarDragEnd()
    {
        _LocalVideoEntityMediaPlayer.SetSeekBarValue(this.ProgressBar.ProgressBarSlider.value);
    }
}
public class ProgressBarStrategyForVideoEntity: IProgressBarStrategy
{
    //construct
    public ProgressBarStrategyForVideoEntity(ProgressBarEnhanced progressBar)
    {
        this.ProgressBar = progressBar;
    }
    //variable
    public ProgressBarEnhanced ProgressBar { get; set; }
    private MediaPlayerCtrlBase _VideoEntityMediaPlayer => Singleton<ContentPlayerModule>.Instance.PlayerManager.VideoCtrl.MediaPlayerCtrl;//player manager

    public void ProgressBarUpdate()
    {
        if (_VideoEntityMediaPlayer != null && ProgressBar.ProgressBarSlider != null)
        {
            ProgressBar.ProgressBarSlider.value = _VideoEntityMediaPlayer.GetSeekBarValue();
        }
    }
    public void ProgressBarOnPointerDown()
    {
        // Playback event log: scrub start
        if(Singleton<PlayerManager>.Instance.CurrentCtrl is PlayerControllerVideo)
            Singleton<EventManager>.Instance.SendEventVideoScrubStart();
    }
    public void ProgressBarDragEnd()
    {
        // Playback event log: scrub end
        if (Singleton<PlayerManager>.Instance.CurrentCtrl is PlayerControllerVideo)
            Singleton<EventManager>.Instance.SendEventVideoScrubEnd(_VideoEntityMediaPlayer.GetDuration() * this.ProgressBar.ProgressBarSlider.value / 1000.0f);
        _VideoEntityMediaPlayer.SetSeekBarValue(this.ProgressBar.ProgressBarSlider.value);
    }
}
