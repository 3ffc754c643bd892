/*
 * Drives a player panel's progress bar and its elapsed and total time labels. The constructor
 * stores the panel, bar and labels, then builds four strategy objects bound to that bar. Express
 * runs when content changes: it picks a strategy from the panel's entity type, and for experiences
 * from the timeline control mode, then shows or hides the bar, writes the duration and resets the
 * elapsed label. UpdateProgressBar runs each frame: it picks a strategy from the player manager's
 * state, lets the bar update itself and writes the elapsed time. Both methods share one piece of
 * state, the strategy slot on the bar, and any failing read becomes "--:--".
 */
using DG.Tweening;
using UnityEngine;
using VeerYeast;
using ZendeBex;
using UnityEngine.UI;

namespace ContentPlayerPanelPart
{
    /// <summary>
    /// Picks the progress bar strategy for the current content and fills in the elapsed and total
    /// time labels.
    /// </summary>
    public class ProgressBarPart
    {
        #region Ctor


        public ProgressBarPart(UIRootPanel panel
            , ProgressBarEnhanced contentProgressBar, Text currentTimeText, Text durationTimeText)
        {
            // BindReference has to run first because InitProgressBar builds each strategy from
            // ContentProgressBar; in the other order every strategy would get a null bar.
            BindReference(panel, contentProgressBar, currentTimeText, durationTimeText);
            InitProgressBar();
        }
        #endregion

        #region Method Private

        /// <summary>
        /// Copies the four references with no null checks; later calls dereference each of them,
        /// and the ones outside a try block throw directly.
        /// </summary>
        private void BindReference(UIRootPanel panel
            , ProgressBarEnhanced contentProgressBar, Text currentTimeText, Text durationTimeText)
        {
            this.UIRootPanel = panel;
            this.ContentProgressBar = contentProgressBar;
            this.CurrentTimeText = currentTimeText;
            this.DurationTimeText = durationTimeText;
        }

        /// <summary>
        /// Each strategy is created once and reused; switching only swaps the bar's active
        /// strategy.
        /// </summary>
        private void InitProgressBar()
        {
            // These four instances are the only strategies ever assigned to the bar, apart from
            // null in ExpressAsDisable.
            _StrategyForVideoEntity = new ProgressBarStrategyForVideoEntity(ContentProgressBar);
            _StrategyForLocalVideoEntity = new ProgressBarStrategyForLocalVideoEntity(ContentProgressBar);
            _StrategyForExperienceAdmin = new ProgressBarStrategyForExperienceAdmin(ContentProgressBar);
            _StrategyForExperienceVideo = new ProgressBarStrategyForExperienceVideo(ContentProgressBar);
        }
        #endregion

        #region  Property

        /// <summary>
        /// Within this class the panel is read only for CurrentEntityType, in Express.
        /// </summary>
        public UIRootPanel UIRootPanel
        {
            get;
            private set;
        }

        public ProgressBarEnhanced ContentProgressBar
        {
            get;
            private set;
        }

        /// <summary>
        /// Stored on the bar itself, so assigning it here changes how ProcessBarUpdate reads
        /// progress.
        /// </summary>
        private IProgressBarStrategy _CurrentProgressBarStrategy
        {
            get
            {
                return ContentProgressBar.ProgressBarStrategy;
            }
            set
            {
                ContentProgressBar.ProgressBarStrategy = value;
            }
        }

        /// <summary>
        /// Set once in InitProgressBar and not reassigned later; only the bar's strategy slot
        /// changes between them.
        /// </summary>
        private ProgressBarStrategyForVideoEntity _StrategyForVideoEntity {get; set;}
        private ProgressBarStrategyForLocalVideoEntity _StrategyForLocalVideoEntity {get; set;}
        private ProgressBarStrategyForExperienceAdmin _StrategyForExperienceAdmin {get; set;}
        private ProgressBarStrategyForExperienceVideo _StrategyForExperienceVideo {get; set;}

        public Text CurrentTimeText
        {
            get;
            private set;
        }

        public Text DurationTimeText
        {
            get;
            private set;
        }

        /// <summary>
        /// Shown whenever a duration or position cannot be read, because a failing call throws into
        /// the catch blocks.
        /// </summary>
        public const string UNKNOW_TIME_STRING = "--:--";
        #endregion

        /// <summary>
        /// Runs when content changes. It sets the strategy and the duration, and resets the elapsed
        /// time until UpdateProgressBar fills it in.
        /// </summary>
        public void Express()
        {
            // Video and local video show the bar unconditionally, while experiences let the
            // hide-timeline flag decide.
            if (UIRootPanel.CurrentEntityType == EEntityType.Video)
            {
                ContentProgressBar.gameObject.SetActive(true);
                _CurrentProgressBarStrategy = _StrategyForVideoEntity;
                try
                {
                    // Any exception from the controller or from the formatter lands in the catch,
                    // so the label never keeps the previous content's duration.
                    DurationTimeText.text = FriendlyConvertUtils.MillisecondsToMSString(PlayerManager.Instance.VideoCtrl.GetDuration());
                }
                catch
                {
                    DurationTimeText.text = UNKNOW_TIME_STRING;
                }

                // The elapsed label is reset rather than read, so it shows "--:--" until the next
                // UpdateProgressBar call writes a position.
                CurrentTimeText.text = UNKNOW_TIME_STRING;
            }
            else if (UIRootPanel.CurrentEntityType == EEntityType.LocalVideo
                || UIRootPanel.CurrentEntityType == EEntityType.LocalVideoScreenshot)
            {
                // LocalVideoScreenshot shares the local strategy and LocalVideoCtrl with
                // LocalVideo, matching the two local states in UpdateProgressBar.
                ContentProgressBar.gameObject.SetActive(true);
                _CurrentProgressBarStrategy = _StrategyForLocalVideoEntity;
                try
                {
                    DurationTimeText.text = FriendlyConvertUtils.MillisecondsToMSString(PlayerManager.Instance.LocalVideoCtrl.GetDuration());
                }
                catch
                {
                    DurationTimeText.text = UNKNOW_TIME_STRING;
                }
                CurrentTimeText.text = UNKNOW_TIME_STRING;
            }
            else if (UIRootPanel.CurrentEntityType == EEntityType.Experience)
            {
                // An experience can drive the bar from its own timeline or from the video
                // controller; Disable hides the bar.
                ExperienceTimeLineControlMode mode = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.TimelineControlMode;
                // A mode other than the three listed cases changes nothing, so the bar, strategy
                // and labels keep whatever the previous content set.
                switch (mode)
                {
                    case ExperienceTimeLineControlMode.None:
                        {
                             // None mode is handled exactly like an unsupported entity type.
                             ExpressAsDisable();
                        }
                        break;
                    case ExperienceTimeLineControlMode.ExperienceAdmin:
                        {
                            try
                            {
                                // The bar is only shown when the timeline is not hidden. If the
                                // info lookup throws, the bar keeps its earlier visibility.
                                ContentProgressBar.gameObject.SetActive(PlayerControllerExperience.CurrentExperienceSimpleInfo.bHideTimeLine == false);
                            }
                            catch
                            {

                            }
                            // The strategy is set even when the bar is hidden, and
                            // UpdateProgressBar still calls ProcessBarUpdate on it in that case.
                            _CurrentProgressBarStrategy = _StrategyForExperienceAdmin;
                            try
                            {
                                // The duration is cast from the timeline value to int milliseconds
                                // before formatting.
                                DurationTimeText.text = FriendlyConvertUtils.MillisecondsToMSString((int)ExperienceSceneAdmin.Instance.Timeline.DurationTimeInMs);
                            }
                            catch
                            {
                                DurationTimeText.text = UNKNOW_TIME_STRING;
                            }
                            CurrentTimeText.text = UNKNOW_TIME_STRING;
                        }
                        break;
                    // Visibility follows the experience info as in the admin case, but the
                    // duration comes from the online video controller, as for a Video entity.
                    case ExperienceTimeLineControlMode.ExperienceVideo:
                        {
                            try
                            {
                                ContentProgressBar.gameObject.SetActive(PlayerControllerExperience.CurrentExperienceSimpleInfo.bHideTimeLine == false);
                            }
                            catch
                            {

                            }
                            // This strategy must match the ExperienceVideo branch of
                            // UpdateProgressBar, which reassigns it every frame anyway.
                            _CurrentProgressBarStrategy = _StrategyForExperienceVideo;
                            try
                            {
                                DurationTimeText.text = FriendlyConvertUtils.MillisecondsToMSString(PlayerManager.Instance.VideoCtrl.GetDuration());
                            }
                            catch
                            {
                                DurationTimeText.text = UNKNOW_TIME_STRING;
                            }
                            CurrentTimeText.text = UNKNOW_TIME_STRING;
                        }
                        break;
                }
                
            }
            else
            {
                // Every remaining entity type hides the bar and clears the labels.
                ExpressAsDisable();
            }
        }

        /// <summary>
        /// Also called for experiences in None mode; nothing here re-enables the bar, so only a
        /// later Express call can show it again.
        /// </summary>
        public void ExpressAsDisable()
        {
            ContentProgressBar.gameObject.SetActive(false);
            // This null lasts only while the player state is not one of the playing states, since
            // UpdateProgressBar assigns a strategy again on any matching frame.
            _CurrentProgressBarStrategy = null;
            // Labels get an empty string here, not UNKNOW_TIME_STRING, so a hidden bar shows no
            // text at all.
            DurationTimeText.text = string.Empty; ;
            CurrentTimeText.text = string.Empty;
        }

        /// <summary>
        /// Runs every update. It chooses the strategy from the player state, not from the panel's
        /// entity type, so it sets the strategy again on each call.
        /// </summary>
        public void UpdateProgressBar()
        {
            // The branches follow the player state, so a panel whose entity type sent it through
            // ExpressAsDisable can still get a strategy back here.
            if (PlayerManager.Instance.CurrentPlayerManagerState == PlayerManager.EPlayerManagerState.PlayVideo)
            {
                // The strategy has to be assigned before ProcessBarUpdate, because the bar reads
                // progress through its own strategy slot.
                _CurrentProgressBarStrategy = _StrategyForVideoEntity;
                ContentProgressBar.ProcessBarUpdate();
                //当前视频进度
                try
                {
                    // Only the elapsed label is refreshed for online video; its duration stays as
                    // Express wrote it.
                    CurrentTimeText.text = FriendlyConvertUtils.MillisecondsToMSString(PlayerManager.Instance.VideoCtrl.GetProcess());
                }
                catch
                {
                    CurrentTimeText.text = UNKNOW_TIME_STRING;
                }
            }
            else if (PlayerManager.Instance.CurrentPlayerManagerState == PlayerManager.EPlayerManagerState.PlayLocalVideo 
                || PlayerManager.Instance.CurrentPlayerManagerState == PlayerManager.EPlayerManagerState.PlayLocalVideoScreenshot)
            {
                // Both local states share one strategy, matching the way Express groups LocalVideo
                // and LocalVideoScreenshot.
                _CurrentProgressBarStrategy = _StrategyForLocalVideoEntity;
                ContentProgressBar.ProcessBarUpdate();
                // 视频持续时间
                try
                {
                    // Local video reads its duration again on every update, unlike online video,
                    // so a duration that arrives late still shows up.
                    DurationTimeText.text = FriendlyConvertUtils.MillisecondsToMSString(PlayerManager.Instance.LocalVideoCtrl.GetDuration());
                }
                catch
                {
                    DurationTimeText.text = UNKNOW_TIME_STRING;
                }
                // 当前视频进度
                try
                {
                    // Read after the duration, so in one frame both labels come from the same
                    // controller, and each falls back to "--:--" separately.
                    CurrentTimeText.text = FriendlyConvertUtils.MillisecondsToMSString(PlayerManager.Instance.LocalVideoCtrl.GetProcess());
                }
                catch
                {
                    CurrentTimeText.text = UNKNOW_TIME_STRING;
                }
            }
            else if (PlayerManager.Instance.CurrentPlayerManagerState == PlayerManager.EPlayerManagerState.PlayExperience)
            {
                // The mode is read again each frame, so a mode change during an experience affects
                // the bar on the next update without a new Express call.
                ExperienceTimeLineControlMode mode = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.TimelineControlMode;
                switch (mode)
                {
                    // In Disable mode, or in any other state, nothing is updated and the labels
                    // keep their last text.
                    case ExperienceTimeLineControlMode.ExperienceAdmin:
                        {
                            _CurrentProgressBarStrategy = _StrategyForExperienceAdmin;
                            // Runs whether or not Express hid the bar for this experience.
                            ContentProgressBar.ProcessBarUpdate();
                            try
                            {
                                // The timeline value is cast to int milliseconds, as the duration
                                // is in Express, before formatting.
                                CurrentTimeText.text = FriendlyConvertUtils.MillisecondsToMSString((int)ExperienceSceneAdmin.Instance.Timeline.CurrentTimeInMs);
                            }
                            catch
                            {
                                CurrentTimeText.text = UNKNOW_TIME_STRING;
                            }
                        }
                        break;
                    case ExperienceTimeLineControlMode.ExperienceVideo:
                        {
                            _CurrentProgressBarStrategy = _StrategyForExperienceVideo;
                            // Same order as the other branches: set the strategy, update the bar,
                            // then write the label.
                            ContentProgressBar.ProcessBarUpdate();
                            try
                            {
                                // Elapsed time comes from VideoCtrl, the same source Express uses
                                // for this mode's duration.
                                CurrentTimeText.text = FriendlyConvertUtils.MillisecondsToMSString(PlayerManager.Instance.VideoCtrl.GetProcess());
                            }
                            catch
                            {
                                CurrentTimeText.text = UNKNOW_TIME_STRING;
                            }
                        }
                        break;
                }
            }

        }
    }
}
