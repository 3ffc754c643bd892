using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZendeBex
{
	/// <summary>
	/// Experience object helper.
	/// 反序列化帮助类 deserailize
	/// </summary>
	public class ExperienceObjectHelper
	{

		/// <summary>
		/// Deserialize the object.
		/// </summary>
		/// <returns>The object.</returns>
		/// <param name="objectId">Object identifier.</param>
		/// <param name="objectJson">Object json.</param>
		public static ExperienceObject DeserializeObject(string objectId, JSONObject objectJson)
		{
			Type type = ExperienceObjectIds.GetTypeById(objectId);
			if (type == null)
			{
				return null;
			}

			ExperienceObject _xObj = null;

			// Resolves FastJson.DeserializeJson<T> for the runtime type, because the generic
			// argument is known only from the id string.
			MethodInfo deserializeMethod = typeof(FastJson).GetMethod ("DeserializeJson" , BindingFlags.Static | BindingFlags.Public)
				.MakeGenericMethod (new Type[]{ type });

			try { 
				_xObj = deserializeMethod.Invoke(null , new object[] {objectJson}) as ExperienceObject;
			} catch {
				BelnoRex.LogWarning("deserialize comp failed, compId : " + objectId + " , compJson : " + objectJson.ToString());
			}

			return _xObj;
		}
	}

	/// <summary>
	/// Veer experience object id.
	/// </summary>
	public static class ExperienceObjectIds
	{
		// Id-Type映射表, 构造
		private static readonly Dictionary<string, Type> _IdTypeMap = new Dictionary<string, Type>();
		// Type-Id映射表, 构造
		private static readonly Dictionary<Type, string> _TypeIdMap = new Dictionary<Type, string>();

		/// <summary>
		/// Runs once on first use and scans every loaded assembly. Two concrete ExperienceObject
		/// subclasses with the same JSON name make Dictionary.Add throw here, and the type
		/// initializer then fails for every later call.
		/// </summary>
		static ExperienceObjectIds()
		{
			// 反射获得所有的VeerExperienceObject子类
			Assembly[] _assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly _a in _assemblies)
			{
				Type[] _types = _a.GetTypes();
				foreach (Type _t in _types)
				{
					// 该类必须是VeerExperienceObject的子类并且不能是抽象类（不可被实例化）
					if (_t.IsSubclassOf(typeof (ExperienceObject)) && !_t.IsAbstract)
					{
						// 该类的id必须从它的JsonTargetAttribute中获取
						string _jsonName = JsonTargetAttribute.GetJsonName(_t);
						// 将 类型-Id 添加到字典中
						_IdTypeMap.Add(_jsonName, _t);
						_TypeIdMap.Add(_t, _jsonName);
					}
				}
			}
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <returns>The count.</returns>
		public static int GetCount()
		{
			return _TypeIdMap.Count;
		}

		/// <summary>
		/// Gets the identifier from the object Type.
		/// </summary>
		/// <returns>The identifier.</returns>
		/// <param name="objectType">Object type.</param>
		public static string GetId(Type objectType)
		{
			if (objectType == null)
			{
				return null;
			}

			if (!objectType.IsSubclassOf(typeof (ExperienceObject)))
			{
				BelnoRex.LogWarning("Only get ID of VeerExperienceObject Types!");
				return null;
			}

			// The indexer throws KeyNotFoundException for an abstract subclass or one from an
			// assembly loaded after the static constructor ran.
			return _TypeIdMap[objectType];
		}

		/// <summary>
		/// Returns the object Type by Id.
		/// </summary>
		/// <returns>The type by identifier.</returns>
		/// <param name="id">Identifier.</param>
		public static Type GetTypeById(string id)
		{
			// A null id makes ContainsKey throw ArgumentNullException; it is not reported as an
			// invalid id.
			if (!_IdTypeMap.ContainsKey(id))
			{
				BelnoRex.LogWarning("InValid VeerExperienceObject Id : " + id);
				return null;
			}
			return _IdTypeMap[id];
		}
	}

}
