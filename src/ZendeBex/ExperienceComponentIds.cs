/*
 * Registry that maps JSON names to concrete ExperienceComponent subclasses and back. The static
 * constructor runs once, on first use, scanning every assembly loaded at that moment and naming
 * each type through JsonTargetAttribute; the lookups then only read the two dictionaries.
 */
using System;
using System.Collections.Generic;
using BelnoRexNameSpace;

namespace ZendeBex
{
    public static class ExperienceComponentIds
    {
        private static readonly Dictionary<string, Type> _IdTypeMap;
        private static readonly Dictionary<Type, string> _TypeIdMap;
        static ExperienceComponentIds()
        {
            _IdTypeMap = new Dictionary<string, Type>();
            _TypeIdMap = new Dictionary<Type, string>();

            var asmList = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var asm in asmList)
            {
                var typeList = asm.GetTypes();
                foreach (var compType in typeList)
                {
                    if (compType.IsSubclassOf(typeof(ExperienceComponent)) && !compType.IsAbstract)
                    {
                        var compName = JsonTargetAttribute.GetJsonName(compType);
                        // Dictionary.Add throws on a repeated name, which would fail the static
                        // constructor, so each component's JSON name must be unique.
                        _IdTypeMap.Add(compName, compType);
                        _TypeIdMap.Add(compType, compName);
                    }
                }
            }
        }

        public static int GetCount()
        {
            return _TypeIdMap.Count;
        }

        public static string GetId(Type componentType)
        {
            if (componentType == null)
            {
                return null;
            }
            if (!componentType.IsSubclassOf(typeof(ExperienceComponent)))
            {
                // Non-component types are refused; an abstract component subclass was never
                // registered, so the indexer below throws for it.
                BelnoRex.LogWarning("Only get ID of DramevikComponent Types!");
                return null;
            }
            return _TypeIdMap[componentType];
        }

        public static Type GetTypeById(string id)
        {
            // An unknown id logs a warning and returns null, which DeserializeComp turns into a
            // skipped component.
            if (!_IdTypeMap.ContainsKey(id))
            {
                BelnoRex.LogWarning("InValid DramevikComponent Id : " + id);
                return null;
            }
            return _IdTypeMap[id];
        }
    }
}
