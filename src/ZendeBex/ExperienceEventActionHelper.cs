/*
 * Builds one event action from its type id and JSON through FastJson's generic DeserializeJson,
 * closed over the action type by reflection, and then sets its Context.
 */
using System.Reflection;
using BelnoRexNameSpace;

namespace ZendeBex
{
    public class ExperienceEventActionHelper
    {
        public static ExperienceEventAction DeserializeEventAction(object context, string eventActionId, JSONObject eventJson)
        {
            // An unregistered id throws KeyNotFoundException here, outside the try, so the caller
            // gets the exception rather than null.
            var eventActionType = ExperienceEventActionIds.GetTypeById(eventActionId);
            ExperienceEventAction deserializedEventAction = null;
            var deserializeInterface = typeof(FastJson).GetMethod("DeserializeJson", BindingFlags.Static | BindingFlags.Public);
            var deserializeInterfaceGen = deserializeInterface.MakeGenericMethod(eventActionType);
            try
            {
                deserializedEventAction = deserializeInterfaceGen.Invoke(null, new object[] { eventJson }) as ExperienceEventAction;
            }
            catch
            {
                // Deserialization errors are logged and give null.
                BelnoRex.LogWarning("deserialize comp failed, compId : " + eventActionId + " , compJson : " + eventJson.ToString());
                return null;
            }
            deserializedEventAction.Context = context;

            return deserializedEventAction;
        }
    }
}
