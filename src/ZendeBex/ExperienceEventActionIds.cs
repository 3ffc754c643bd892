/*
 * Two-way registry between JSON names and concrete ExperienceEventAction subclasses, built once by
 * a static constructor that scans the assemblies loaded at first use. A repeated JSON name makes
 * Add throw, and the type then fails to initialize.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZendeBex
{
    public static class ExperienceEventActionIds
    {
        private static readonly Dictionary<string, Type> _IdTypeMap;
        private static readonly Dictionary<Type, string> _TypeIdMap;
        static ExperienceEventActionIds()
        {
            _IdTypeMap = new Dictionary<string, Type>();
            _TypeIdMap = new Dictionary<Type, string>();

            var asmList = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var asm in asmList)
            {
                var typeList = asm.GetTypes();
                foreach (var eventType in typeList)
                {
                    if (eventType.IsSubclassOf(typeof(ExperienceEventAction)) && !eventType.IsAbstract)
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
            // Both lookups use the dictionary indexer, so an unknown type or id throws
            // KeyNotFoundException and a null one throws ArgumentNullException.
            return _TypeIdMap[eventType];
        }

        public static Type GetTypeById(string id)
        {
            return _IdTypeMap[id];
        }
    }
}
