/*
 * Turns one component JSON object into an instance of the registered component class for its id,
 * calling FastJson's generic DeserializeJson for that class by reflection. It keeps the source
 * JSON on the result and attaches an "events" array, if present, for ExperienceComponent to build
 * later.
 */
using System.Reflection;
using BelnoRexNameSpace;

namespace ZendeBex
{
    public class ExperienceComponentHelper
    {
        public static ExperienceComponent DeserializeComp(string compId, JSONObject compJson)
        {
            var compType = ExperienceComponentIds.GetTypeById(compId);
            if (compType == null)
            {
                return null;
            }
            ExperienceComponent deserializedComp = null;
            // The generic method must be closed over the runtime type, because the type is only
            // known from the id.
            var deserializeInterface = typeof(FastJson).GetMethod("DeserializeJson", BindingFlags.Static | BindingFlags.Public);
            var deserializeInterfaceGen = deserializeInterface.MakeGenericMethod(compType);
            try
            {
                deserializedComp = deserializeInterfaceGen.Invoke(null, new object[] { compJson }) as ExperienceComponent;
            }
            catch
            {
                // Any deserialization error is logged with the JSON and reported as null, which
                // callers skip.
                BelnoRex.LogWarning("deserialize comp failed, compId : " + compId + " , compJson : " + compJson.ToString());
                return null;
            }
            deserializedComp.ComponentOriginalJson = compJson;
            if (compJson.HasField("events"))
            {
                var eventsJson = compJson["events"];
                // A non-array "events" value is ignored, leaving CompEventJsonArray null.
                if (eventsJson.IsArray)
                {
                    deserializedComp.CompEventJsonArray = eventsJson;
                }
            }
            return deserializedComp;
        }
    }
}
