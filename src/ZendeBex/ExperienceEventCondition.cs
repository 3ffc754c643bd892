/*
 * Reads a comma-separated Condition string when the event is expressed and uses its second field
 * to decide when the event runs. A number gives a time in milliseconds, and the word "end" gives
 * the timeline's end. The event then adds itself to the scene admin's shared timeline. For
 * example, "x,0" runs on begin, "x,1500" runs mid-way at 1500 ms, and "x,END" runs at the end.
 */
using UnityEngine;

namespace ZendeBex
{
    [JsonTarget("condition")]
    public class ExperienceEventCondition : ExperienceEvent
    {
        [JsonTarget("condition")]
        public string Condition = "";

        public bool bExecuteOnBegin;
        public bool bExecuteOnMid;
        public bool bExecuteOnEnd;
        public float ExecuteTimeInMs;
        protected override void ExpressEventInternal()
        {
            ParseCondition();
            AddToSceneTimeLine();
        }

        private void ParseCondition()
        {
            if (string.IsNullOrEmpty(Condition))
            {
                return;
            }

            // Only the second field is read. If Condition is empty or has no comma, the flags keep
            // their earlier values, but the event is still added to the timeline.
            string[] temps = Condition.Split(',');

            if (temps.Length < 2)
            {
                return;
            }

            float fout;

            // Parsing uses the invariant culture, so "2.5" reads as 2.5 ms whatever the device
            // locale is. A zero time means begin, and any other number means mid.
            if (float.TryParse(temps[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fout))
            {
                bExecuteOnBegin = fout.EqualZero();
                bExecuteOnMid = false;
                bExecuteOnEnd = false;
                ExecuteTimeInMs = fout;
                if (!bExecuteOnBegin)
                {
                    bExecuteOnMid = true;
                }
            }
            else if (temps[1].ToLower() == "end")
            {
                bExecuteOnBegin = false;
                bExecuteOnMid = false;
                bExecuteOnEnd = true;
                ExecuteTimeInMs = VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.Timeline.DurationTimeInMs;
            }
        }

        private void AddToSceneTimeLine()
        {
            VeerYeast.Singleton<ExperienceSceneAdmin>.Instance.Timeline.AddEvent(this);
        }
    }
}
