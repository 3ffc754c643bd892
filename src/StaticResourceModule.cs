/*
 * Caches objects loaded from Unity Resources by path, so each path is loaded at most once per
 * module load. LoadModule must run first, because it creates the dictionary.
 */
using System;
using System.Collections.Generic;
using VeerYeast;

public class StaticResourceModule : Singleton<StaticResourceModule>, IModule
{
		public StaticResourceModule()
		{
		}

		public void LoadModule()
		{
			_StaticResourceDic = new Dictionary<string, object>();
		}

		public void UnloadModule()
		{
		}

		public static T GetStaticResource<T>(string path) where T : UnityEngine.Object
		{
			T resource = null;
			if (!Singleton<StaticResourceModule>.Instance._StaticResourceDic.ContainsKey(path))
			{
				resource = UnityEngine.Resources.Load<T>(path);
				// A path whose load returns null is cached as null and never retried.
				Singleton<StaticResourceModule>.Instance._StaticResourceDic.Add(path, resource);
			}
			else
			{
				resource = Singleton<StaticResourceModule>.Instance._StaticResourceDic[path] as T;
			}
			return resource;
		}

		private Dictionary<string, object> _StaticResourceDic;
}
