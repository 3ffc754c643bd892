/*
 * Two-way registry between JSON names and concrete ExperienceEvent subclasses, built once by a
 * static constructor that scans the assemblies loaded at first use. ExperienceEventHelper resolves
 * event ids through it, and a repeated name makes the type fail to initialize.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZendeBex
{
    public static class ExperienceEventIds
    {
        private static readonly Dictionary<string, Type> _IdTypeMap;
        private static readonly Dictionary<Type, string> _TypeIdMap;
        static ExperienceEventIds()
        {
            _IdTypeMap = new Dictionary<string, Type>();
            _TypeIdMap = new Dictionary<Type, string>();

            var asmList = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var asm in asmList)
            {
                var typeList = asm.GetTypes();
                foreach (var eventType in typeList)
                {
                    if (eventType.IsSubclassOf(typeof(ExperienceEvent)) && !eventType.IsAbstract)
                    {
                        var eventName = JsonTargetAttribute.GetJsonName(eventType);
                        _IdTypeMap.Add(eventName, eventType);
                        _TypeIdMap.Add(eventType, eventName);
                    }
                }
            }
        }

        public static int GetCount()
        {
            return _TypeIdMap.Count;
        }

        public static string GetId(Type eventType)
        {
            return _TypeIdMap[eventType];
        }

        public static Type GetTypeById(string id)
        {
            // The indexer throws KeyNotFoundException for an unknown id, so callers must catch it
            // or pass only registered ids.
            return _IdTypeMap[id];
        }
    }
}
