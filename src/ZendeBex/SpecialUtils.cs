using System.Collections.Generic;
using UnityEngine;

namespace ZendeBex
{
    /// <summary>
    /// The countdown of a multiple-choice hotspot. It counts the choice's CountdownTime (seconds)
    /// down, holds while PauseCountDown is set, shows the seconds left when the choice asks for it,
    /// and at zero posts "ExperienceMessage_OnMultiChoiceHotspotDisappear". Only one countdown runs
    /// at a time.
    /// </summary>
    public static class SpecialUtils
    {
        /// <summary>
        /// True from CreateCountdownTool until the countdown ends or is destroyed.
        /// </summary>
        public static bool Counting;

        /// <summary>
        /// While true the countdown holds its time.
        /// </summary>
        public static bool PauseCountDown;

        private static GameObject _CountdownObj;

        /// <summary>
        /// Starts the countdown of the choice, replacing any running one. A choice without a
        /// positive CountdownTime or without an expressed GameObject gets none, and then waits for
        /// a click.
        /// </summary>
        public static void CreateCountdownTool(MultipleChoiceObject choiceObject)
        {
            DestroyCountdownObj();
            if (choiceObject == null || choiceObject.ExpressedGameObject == null || choiceObject.CountdownTime <= 0)
            {
                return;
            }

            _CountdownObj = ExperienceUtils.CreateEmptyRectObject("countdown_" + choiceObject.ObjectUid, choiceObject.ExpressedGameObject.Rect());
            CountdownTicker ticker = _CountdownObj.AddComponent<CountdownTicker>();
            ticker.ChoiceObject = choiceObject;
            ticker.RemainingTime = choiceObject.CountdownTime;

            if (choiceObject.ShowCountdown)
            {
                // Placed like the option labels, at the middle of the options on the sphere.
                _CountdownObj.transform.localPosition = ExperienceUtils.GetWorldPositionViaCoor2DWrong(GetOptionCenter(choiceObject.OptionLocationList), ExperienceUtils.EXPERIENCE_CANVAS_OBJECT_DEF_DISTANCE);
                _CountdownObj.transform.LookAt(Camera.main.transform);
                _CountdownObj.transform.Rotate(Vector3.up, 180f, Space.Self);
                ticker.CountdownText = TextComp.CreateDefaultExperienceExpressTextInst(_CountdownObj);
                ticker.RefreshText();
            }
            Counting = true;
        }

        /// <summary>
        /// Stops the running countdown, if any, without posting anything.
        /// </summary>
        public static void DestroyCountdownObj()
        {
            Counting = false;
            if (_CountdownObj != null)
            {
                Object.Destroy(_CountdownObj);
                _CountdownObj = null;
            }
        }

        private static Vector2 GetOptionCenter(List<Vector2> locationList)
        {
            if (locationList == null || locationList.Count == 0)
            {
                return Vector2.zero;
            }
            Vector2 sum = Vector2.zero;
            foreach (Vector2 location in locationList)
            {
                sum += location;
            }
            return sum / locationList.Count;
        }

        /// <summary>
        /// Counts down once per frame on the countdown object, so destroying the object ends it.
        /// </summary>
        private class CountdownTicker : MonoBehaviour
        {
            public MultipleChoiceObject ChoiceObject;
            public float RemainingTime;
            public ExpressText CountdownText;

            private void Update()
            {
                // A replaced countdown may tick once more before it is destroyed; it is ignored.
                if (_CountdownObj != gameObject || !Counting || PauseCountDown)
                {
                    return;
                }
                RemainingTime -= Time.deltaTime;
                RefreshText();
                if (RemainingTime <= 0f)
                {
                    Counting = false;
                    MessageHubModule.Post(ChoiceObject, "ExperienceMessage_OnMultiChoiceHotspotDisappear");
                }
            }

            public void RefreshText()
            {
                if (CountdownText != null)
                {
                    CountdownText.text = Mathf.Max(0, Mathf.CeilToInt(RemainingTime)).ToString();
                }
            }
        }
    }
}
