/*
 * Builds an ExperienceEvent from JSON. It resolves the event class from the id, deserializes it
 * with FastJson's generic DeserializeJson by reflection, and attaches the source JSON and context.
 * It then deserializes each entry of the "actions" array into event actions, in order. Entries
 * that lack a type or fail to deserialize are skipped, so the action list may be shorter than the
 * array.
 */
using UnityEngine;
using BelnoRexNameSpace;
using System.Collections.Generic;
using System.Reflection;

namespace ZendeBex
{
    public class ExperienceEventHelper
    {
        public static ExperienceEvent DeserializeEvent(object context, string eventId, JSONObject eventJson)
        {
            if (string.IsNullOrEmpty(eventId))
            {
                // An event with no type id is treated as a "condition" event.
                eventId = "condition";
            }
            // An unknown id throws from this lookup; ExperienceComponent catches the exception and
            // drops the event.
            var eventType = ExperienceEventIds.GetTypeById(eventId);
            ExperienceEvent deserializedEvent = null;
            var deserializeInterface = typeof(FastJson).GetMethod("DeserializeJson", BindingFlags.Static | BindingFlags.Public);
            var deserializeInterfaceGen = deserializeInterface.MakeGenericMethod(eventType);
            try
            {
                deserializedEvent = deserializeInterfaceGen.Invoke(null, new object[] { eventJson }) as ExperienceEvent;
            }
            catch
            {
                BelnoRex.LogWarning("Experience", "deserialize comp failed, compId : " + eventId + " , compJson : " + eventJson.ToString());
                return null;
            }
            deserializedEvent.EventJson = eventJson;
            deserializedEvent.Context = context;

            // The list is created before the actions check, so every returned event has one,
            // possibly empty, which ExperienceEvent's loops need.
            deserializedEvent.EventActionList = new List<ExperienceEventAction>();
            var actionsJson = eventJson["actions"];
            // A missing or non-array "actions" value gives an event with no actions.
            if (actionsJson == null || !actionsJson.IsArray)
            {
                return deserializedEvent;
            }
            
            var actionsCount = actionsJson.Count;
            for (var i = 0; i < actionsCount; i++)
            {
                var eventActionJson = actionsJson[i];
                var eventActionType = (string)eventActionJson["type"];
                if (string.IsNullOrEmpty(eventActionType))
                {
                    BelnoRex.LogWarning("Experience", " no type event action ...");
                    continue;
                }
                var eventAction =
                    ExperienceEventActionHelper.DeserializeEventAction(context, eventActionType, actionsJson[i]);
                if (eventAction == null)
                {
                    continue;
                }
                deserializedEvent.EventActionList.Add(eventAction);
            }

            return deserializedEvent;
        }
    }
}
