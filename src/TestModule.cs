/*
 * At load, collects the GUITestBase components on this object. For a given tester, GUIInternal
 * draws a button for each method whose name starts with Test_, labeled without that prefix, and
 * invokes the method with no arguments when the button is clicked.
 */
using System;
using System.Reflection;
using UnityEngine;
using VeerYeast;

public class TestModule : MonoSingleton<TestModule>, IModule
{
		public TestModule()
		{
		}

		public void LoadModule()
		{
			InitGUITest();
		}

		public void UnloadModule()
		{
		}

		private void InitGUITest()
		{
			GUITestArray = GetComponents<GUITestBase>();
		}

		private void GUIInternal(GUITestBase tester)
		{
			foreach (MethodInfo methodInfo in tester.GetType().GetMethods(BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (methodInfo.Name.StartsWith("Test_", StringComparison.OrdinalIgnoreCase) && GUILayout.Button(methodInfo.Name.Substring(5), new GUILayoutOption[0]))
				{
					methodInfo.Invoke(tester, null);
				}
			}
		}

		[HideInInspector]
		public GUITestBase[] GUITestArray;
}
