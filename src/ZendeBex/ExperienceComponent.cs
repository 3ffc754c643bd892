/*
 * Base for components attached to an experience object, each deserialized from JSON with its uid
 * and type. ComponentExpress is the entry point: it builds the component's events from
 * CompEventJsonArray, lets the subclass create its content, and then expresses each event, so
 * events see content that already exists. Subclasses supply version, GameObject, express,
 * unexpress and preload behavior, while owner type and priority have defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendeBex
{
    public abstract class ExperienceComponent
    {
        public const string COMPONENT_UID_KEY = "cuid";
        [JsonTarget(COMPONENT_UID_KEY)]
        public string ComponentUid;

        [JsonTarget("type")]
        public string ComponentType;

        /// <summary>
        /// Set by the owning object after deserialization; subclasses read ExpressedGameObject from
        /// it while expressing.
        /// </summary>
        public ExperienceObject OwnerObject;
        public JSONObject ComponentOriginalJson;
        public JSONObject CompEventJsonArray;
        /// <summary>
        /// Stays null when the event array is missing or empty, which ComponentExpress checks
        /// before expressing events.
        /// </summary>
        public List<ExperienceEvent> CompEventList;

        public abstract Version GetVersion();
        public abstract GameObject GetComponentExpressGo();
        protected abstract void InternalComponentExpress();
        public abstract void ComponentUnexpress();
        public abstract void SubmitPreloadAsset();

        public virtual ExpressCompOwnerObjectType GetOwnerObjectType()
        {
            return ExpressCompOwnerObjectType.Any;
        }

        public virtual int GetComponentPriority()
        {
            return 0;
        }

        public void ComponentExpress()
        {
            DeseriaizeCompEvents();
            InternalComponentExpress();
            if (CompEventList != null)
            {
                foreach (var compEvent in CompEventList)
                {
                    compEvent.ExpressEvent();
                }
            }
        }

        private void DeseriaizeCompEvents()
        {
            if (CompEventJsonArray == null)
            {
                return;
            }
            var eventCount = CompEventJsonArray.Count;
            // A fresh list is made on each call that has events, replacing any list from an
            // earlier express; for example, an array of 3 where one entry throws yields a list of
            // 2.
            if (eventCount > 0)
            {
                CompEventList = new List<ExperienceEvent>();
            }
            for (int i = 0; i < eventCount; i++)
            {
                var eventJson = CompEventJsonArray[i];
                ExperienceEvent compEvent = null;
                try
                {
                    // An exception, such as an unknown event type, drops just this event; an entry
                    // without a "type" is passed as null and treated as "condition" by the helper.
                    compEvent = ExperienceEventHelper.DeserializeEvent(this, (string)eventJson["type"], eventJson);
                }
                catch
                {
                    continue;
                }
                if (compEvent == null)
                {
                    continue;
                }
                CompEventList.Add(compEvent);
            }
        }
    }
}
