/*
 * Runs an experience's timed events. Events are split into begin, end and normal lists, and each
 * frame UpdateTimeline advances the clock, gathers due events into a reused scratch list and
 * executes those not yet flagged as run by the timeline. SetTimeInMs handles seeking: it runs
 * events crossed going forward and undoes them in reverse going back. Special actions registered
 * through OnAddSpecialEventCondition take over the end of the timeline: while any exist, the end
 * pass, ExecuteOnEndEvents, ExecuteOnTowardsEndEvents and GetTowardsEndDuration use them instead
 * of the end-event list. Updates happen only while State is Playing.
 */
using System.Collections.Generic; using System.Linq; using UnityEngine;
namespace ZendeBex {
public class ExperienceTimeline 
{
    /// <summary>
    /// AddEvent routes each event into exactly one of these lists, and begin takes precedence when
    /// an event is flagged for both begin and end.
    /// </summary>
    public List<ExperienceEventCondition> _OnBeginEventList = new List<ExperienceEventCondition>();
    public List<ExperienceEventCondition> _OnEndEventList = new List<ExperienceEventCondition>();
    public List<ExperienceEventCondition> _NormalEventList = new List<ExperienceEventCondition>();

    public float DurationTimeInMs { get; private set; } // total duration of the timeline
    private float _CurrentTimeInMs = 0; // current time of playing.
    public float CurrentTimeInMs
    {
        get
        {
            return _CurrentTimeInMs;
        }
        set
        {
            _CurrentTimeInMs = value;
            // Moving the clock more than 300 ms before the end rearms the once-towards-end flag.
            // For example, with a 10000 ms duration any time below 9700 clears it.
            if (value < DurationTimeInMs - 300)
            {
                TimeTowardsEndOnceFlag = false;
            }
        }
    }

    /// <summary>
    /// light event on towards end, don't accurate.
    /// </summary>
    public bool TowardsEnd;

    /// <summary>
    /// Once time towards end execute event flag.
    /// </summary>
    public bool TimeTowardsEndOnceFlag;

    public ExperienceTimelineState State { get; private set; }

    /// <summary>
    /// Starts with a 1000 ms duration in the Unknow state, so UpdateTimeline does nothing until
    /// ResetTimeline or SetStatePlay sets Playing.
    /// </summary>
    public ExperienceTimeline()
    {
        TimeTowardsEndOnceFlag = false;
        TowardsEnd = false;
        CurrentTimeInMs = 0;
        DurationTimeInMs = 1000;
        State = ExperienceTimelineState.Unknow;
    }

    /// <summary>
    /// Clears every event list and the special actions, rewinds to zero and enters Playing at once,
    /// so events must be added after this call.
    /// </summary>
    public void ResetTimeline(float durationInMs = 1000)
    {
        TimeTowardsEndOnceFlag = false;
        TowardsEnd = false;
        CurrentTimeInMs = 0;
        DurationTimeInMs = durationInMs;
        _OnBeginEventList.Clear();
        _OnEndEventList.Clear();
        _NormalEventList.Clear();
        ResetSpecialEventCondition();
        State = ExperienceTimelineState.Playing;
    }

    public void SetStatePlay()
    {
        State = ExperienceTimelineState.Playing;
    }

    public void SetStatePause()
    {
        State = ExperienceTimelineState.Paused;
    }

    public void SetStateEnd()
    {
        State = ExperienceTimelineState.End;
    }

    public float GetCurrentTimeInMs()
    {
        return CurrentTimeInMs;
    }

    public float GetDurationTimeInMs()
    {
        return DurationTimeInMs;
    }

    public float GetCurrentProgressInPercentage()
    {
        // A zero or negative duration returns 0 instead of dividing. Otherwise the ratio is
        // clamped, so 2500 of 10000 ms gives 0.25 and 12000 of 10000 gives 1.
        if (DurationTimeInMs <= 0)
        {
            return 0;
        }
        return Mathf.Clamp(CurrentTimeInMs / DurationTimeInMs, 0, 1);
    }

    public void AddEvent(ExperienceEventCondition inEvent)
    {
        if (inEvent == null)
        {
            return;
        }
        if (inEvent.bExecuteOnBegin)
        {
            _OnBeginEventList.AddIfNotContain(inEvent);
        }
        else if (inEvent.bExecuteOnEnd)
        {
            _OnEndEventList.AddIfNotContain(inEvent);
        }
        else
        {
            _NormalEventList.AddIfNotContain(inEvent);
        }
    }

    public void AddEventList(List<ExperienceEventCondition> inTimeBasedEventList)
    {
        if (inTimeBasedEventList == null)
        {
            return;
        }
        // Every item goes to the normal list regardless of its begin or end flags, and items
        // already present are skipped.
        foreach (var item in inTimeBasedEventList)
        {
            _NormalEventList.AddIfNotContain(item);
        }
    }
    
    public void SetEventList(List<ExperienceEventCondition> inTimeBasedEventList)
    {
        if (inTimeBasedEventList == null)
        {
            return;
        }

        // The caller's list is kept by reference, not copied. Later changes to it affect the
        // timeline, and the next ResetTimeline clears the caller's list too.
        _NormalEventList = inTimeBasedEventList;
    }

    /// <summary>
    /// Update the timeline, should be update every frame.
    /// first : check if this event hasn't been executed, yes : continue, no : check if this event needs to execute
    /// step : set '_CurrentTimeInMs + deltaTimeInMs' as the adjusted time;
    ///      : check if any event in the middle area of [_CurrentTimeInMs, adjusted time], yes : execute them
    /// </summary>
    /// <param name="deltaTimeInMs">delta timeo this frame</param>
    public void UpdateTimeline(float deltaTimeInMs)
    {
        if (State != ExperienceTimelineState.Playing)
        {
            return;
        }
        _OnUpdateNeedExecuteEventListTemp.Clear();
        // execute on start event
        bool justInStart = CurrentTimeInMs.EqualZero();
        if (justInStart)
        {
            _OnUpdateNeedExecuteEventListTemp.AddRange(_OnBeginEventList);
        }

        CurrentTimeInMs += deltaTimeInMs;
        // Clamping makes the end-of-time check below exact, so a large delta cannot overshoot the
        // duration.
        if (CurrentTimeInMs >= DurationTimeInMs)
        {
            CurrentTimeInMs = DurationTimeInMs;
        }

        // check events
        int count = _NormalEventList.Count();
        for (int i = 0; i < count; i++)
        {
            ExperienceEventCondition eachEvent = _NormalEventList[i];
            // Normal events are due once their time is strictly behind the new clock, and at the
            // clamped end an event exactly at the duration also qualifies. For example, with a
            // 5000 ms duration an event at 3000 is not picked on the frame the clock lands on
            // 3000, only on a later one. An event at 5000 is picked when the clock is clamped to
            // 5000. Past events are gathered again every frame, and the executed flag below
            // filters them out.
            if (eachEvent.ExecuteTimeInMs < CurrentTimeInMs || (eachEvent.ExecuteTimeInMs <= CurrentTimeInMs && CurrentTimeInMs >= DurationTimeInMs))
            {
                _OnUpdateNeedExecuteEventListTemp.Add(eachEvent);
            }
        }

        bool isTimeEnd = (CurrentTimeInMs - DurationTimeInMs).EqualZero();
        // Reaching the end pauses the timeline. If special actions are registered, they run
        // instead, and the method returns before the end-event list and the events gathered this
        // frame are executed.
        if (isTimeEnd)
        {
            State = ExperienceTimelineState.Paused;
            if (_OnSpecialNeedExecuteEventListTemp != null && _OnSpecialNeedExecuteEventListTemp.Count != 0)
            {
                ExecuteOnSpecialTimeEvents();
                return;
            }
            _OnUpdateNeedExecuteEventListTemp.AddRange(_OnEndEventList);
        }

        if (_OnUpdateNeedExecuteEventListTemp.Count == 0)
        {
            return;
        }

        int totalCount = _OnUpdateNeedExecuteEventListTemp.Count();
        for (int i = 0; i < totalCount; i++)
        {
            // The executed flag keeps a past event from firing again on every later frame.
            if (!_OnUpdateNeedExecuteEventListTemp[i].bExecutedByTimeLine)
            {
                _OnUpdateNeedExecuteEventListTemp[i].Execute();

                // Events whose condition contains "end" (in any case, as ParseCondition reads it) or
                // "T,0,=" are never marked executed, so they can fire again.
                if (!(_OnUpdateNeedExecuteEventListTemp[i].Condition.ToUpper().Contains("END")) && !(_OnUpdateNeedExecuteEventListTemp[i].Condition.Contains("T,0,=")))
                {
                    _OnUpdateNeedExecuteEventListTemp[i].bExecutedByTimeLine = true;
                }
            }
        }
    }

    /// <summary>
    /// Set the current time by progress percentage[0-1]. and execute all the event need between last time and now.
    /// Execute or Unexecute depend on duration forward last time or backward.
    /// </summary>
    /// <param name="percentage"></param>
    public void SetTimeInPercentage(float percentage)
    {
        // Values outside 0 to 1 are clamped first. For example, 0.4 on a 10000 ms timeline seeks
        // to 4000 ms.
        float perc = Mathf.Clamp(percentage, 0, 1);
        float timeInMs = DurationTimeInMs * perc;
        SetTimeInMs(timeInMs);
    }

    public void SetTimeInMs(float timeInMs)
    {
        // Equal times count as forward, so setting the current time again runs unexecuted events
        // exactly at that time.
        bool isForward = timeInMs >= CurrentTimeInMs;

        // The crossed range is inclusive at both ends. Seeking from 1000 to 4000, or back from
        // 4000 to 1000, covers events at 1000, at 4000 and at every time between.
        float startTime = timeInMs < CurrentTimeInMs ? timeInMs : CurrentTimeInMs;
        float endTime = timeInMs < CurrentTimeInMs ? CurrentTimeInMs : timeInMs;
        // Assigning through the property may also rearm TimeTowardsEndOnceFlag.
        CurrentTimeInMs = timeInMs;
        
        // clear temp list
        _OnSetTimeInAreaEventListTemp.Clear();

        // conclusion events in area
        int count = _NormalEventList.Count();
        for (int i = 0; i < count; i++)
        {
            ExperienceEventCondition eachEvent = _NormalEventList[i];
            if (eachEvent.ExecuteTimeInMs >= startTime && eachEvent.ExecuteTimeInMs <= endTime)
            {
                _OnSetTimeInAreaEventListTemp.Add(eachEvent);
            }
        }

        // if no need execute event in this area, return
        if (_OnSetTimeInAreaEventListTemp.Count == 0)
        {
            return;
        }
        int eventCount = _OnSetTimeInAreaEventListTemp.Count();
        // execute event in this area
        if (isForward)
        {
            // Seeking forward uses ExecuteDirectly rather than Execute and flags each event, so
            // later updates skip it.
            for (int i = 0; i < eventCount; i++)
            {
                if (!_OnSetTimeInAreaEventListTemp[i].bExecutedByTimeLine)
                {
                    _OnSetTimeInAreaEventListTemp[i].ExecuteDirectly();
                    _OnSetTimeInAreaEventListTemp[i].bExecutedByTimeLine = true;
                }
            }
        }
        else
        {
            // Going backward walks the list in reverse, undoing only flagged events and clearing
            // their flags so they fire again when time passes them. With the list sorted by
            // OnExpressEventEndSortEvent, later events are undone first.
            for (int i = eventCount - 1; i >= 0; i--)
            {
                if (_OnSetTimeInAreaEventListTemp[i].bExecutedByTimeLine)
                {
                    _OnSetTimeInAreaEventListTemp[i].Unexecute();
                    _OnSetTimeInAreaEventListTemp[i].bExecutedByTimeLine = false;
                }
            }
        }
    }

    /// <summary>
    /// Runs every begin event, ignoring the executed flag and leaving it unset.
    /// </summary>
    public void ExecuteOnBeginEvents()
    {
        BelnoRex.Log("Experience", " timeline execute on begin events...");
        for (int i = 0; i < _OnBeginEventList.Count; i++)
        {
            _OnBeginEventList[i].Execute();
        }
    }

    public void ExecuteOnEndEvents()
    {
        BelnoRex.Log("Experience", " timeline execute on end events...");
        // Registered special actions replace the end-event list entirely.
        if (_OnSpecialNeedExecuteEventListTemp != null && _OnSpecialNeedExecuteEventListTemp.Count != 0)
        {
            ExecuteOnSpecialTimeEvents();
            return;
        }
        for (int i = 0; i < _OnEndEventList.Count; i++)
        {
            _OnEndEventList[i].Execute();
        }
    }

    /// <summary>
    /// execute scene transition on special bools
    /// </summary>
    public void ExecuteOnTowardsEndEvents()
    {
        // Only transition effects start here, for go-to-scene actions that have a transition. The
        // scene change itself is not executed.
        if (_OnSpecialNeedExecuteEventListTemp != null && _OnSpecialNeedExecuteEventListTemp.Count != 0)
        {
            for (int i = 0; i < _OnSpecialNeedExecuteEventListTemp.Count; i++)
            {
                if (_OnSpecialNeedExecuteEventListTemp[i] is EventActionGotoScene)
                {
                    EventActionGotoScene gotoSceneAction = (EventActionGotoScene)_OnSpecialNeedExecuteEventListTemp[i];
                    if (gotoSceneAction.transition != null)
                    {
                        // execute tranition
                        gotoSceneAction.ProcessEffects();
                    }
                }
            }
            return;
        }

        for (int i = 0; i < _OnEndEventList.Count; i++)
        {
            for (int j = 0; j < _OnEndEventList[i].EventActionList.Count; j++)
            {
                if (_OnEndEventList[i].EventActionList[j] is EventActionGotoScene)
                {
                    EventActionGotoScene gotoSceneAction = (EventActionGotoScene)_OnEndEventList[i].EventActionList[j];
                    if (gotoSceneAction.transition != null)
                    {
                        // execute tranition
                        gotoSceneAction.ProcessEffects();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Get the end transition duration.
    /// </summary>
    /// <returns></returns>
    public float GetTowardsEndDuration()
    {
        if (_OnSpecialNeedExecuteEventListTemp != null && _OnSpecialNeedExecuteEventListTemp.Count != 0)
        {
            for (int i = 0; i < _OnSpecialNeedExecuteEventListTemp.Count; i++)
            {
                if (_OnSpecialNeedExecuteEventListTemp[i] is EventActionGotoScene)
                {
                    var gotoSceneAction = (EventActionGotoScene)_OnSpecialNeedExecuteEventListTemp[i];
                    if (gotoSceneAction.transition != null)
                    {
                        // The first go-to-scene action with a transition decides the result. A
                        // duration within epsilon of zero becomes 1000 ms here, while the
                        // end-event path below uses 700 ms.
                        float transDuration = (float)gotoSceneAction.transition["duration"];
                        if (transDuration > -Mathf.Epsilon && transDuration < Mathf.Epsilon)
                        {
                            return 1000;
                        }
                        return transDuration;
                    }
                }
            }
        }

        int endEventCount = _OnEndEventList.Count();
        for (int i = 0; i < endEventCount; i++)
        {
            int actionCount = _OnEndEventList[i].EventActionList.Count();
            for (int j = 0; j < actionCount; j++)
            {
                if (_OnEndEventList[i].EventActionList[j] is EventActionGotoScene)
                {
                    EventActionGotoScene gotoSceneAction = (EventActionGotoScene)_OnEndEventList[i].EventActionList[j];
                    if (gotoSceneAction.transition != null)
                    {
                        float transDuration = (float)gotoSceneAction.transition["duration"];
                        if (transDuration > -Mathf.Epsilon && transDuration < Mathf.Epsilon)
                        {
                            return 700;
                        }
                        return transDuration;
                    }
                }
            }
        }
        // 0 means no go-to-scene action with a transition was found in either source.
        return 0;
    }

    internal void OnExpressEventEndSortEvent()
    {
        // Replaces the normal list with a new copy sorted by time ascending. A list passed to
        // SetEventList is no longer shared after this call.
        _NormalEventList = _NormalEventList.OrderBy(e => e.ExecuteTimeInMs).ToList();
    }

    public void OnAddSpecialEventCondition(ExperienceEventAction delayAction)
    {
        // An action already registered is not added twice, so it runs once per end.
        if (!_OnSpecialNeedExecuteEventListTemp.Contains(delayAction)) {
            _OnSpecialNeedExecuteEventListTemp.Add(delayAction);
        }
    }
    
    public void ExecuteOnSpecialTimeEvents()
    {
        // Only go-to-scene actions run; other action types in the list are skipped.
        for (int i = 0; i < _OnSpecialNeedExecuteEventListTemp.Count; i++)
        {
            if (_OnSpecialNeedExecuteEventListTemp[i] is EventActionGotoScene)
            {
                // execute tranition
                var gotoSceneAction = (EventActionGotoScene)_OnSpecialNeedExecuteEventListTemp[i];
                gotoSceneAction.Execute();
            }
        }
    }
    
    public void ResetSpecialEventCondition()
    {
        if (_OnSpecialNeedExecuteEventListTemp != null && _OnSpecialNeedExecuteEventListTemp.Count != 0)
        {
            _OnSpecialNeedExecuteEventListTemp.Clear();
        }
    }

    // Update temp
    public List<ExperienceEventCondition> _OnUpdateNeedExecuteEventListTemp = new List<ExperienceEventCondition>();
    /// <summary>
    /// Special actions stay registered until ResetSpecialEventCondition or ResetTimeline clears
    /// them.
    /// </summary>
    List<ExperienceEventAction> _OnSpecialNeedExecuteEventListTemp = new List<ExperienceEventAction>();
    List<ExperienceEventCondition> _OnSetTimeInAreaEventListTemp = new List<ExperienceEventCondition>();
}
}
