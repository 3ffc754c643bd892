/*
 * Real-time clock that ignores Time.timeScale. On first read in play mode it creates a persistent
 * hidden object, and that object updates the time and a clamped delta each frame.
 */
using UnityEngine;


public class UnScaledTime : MonoBehaviour
{

	static UnScaledTime Instance;

	float RealTime;
	float RealDeltaTime;


	public static float time
	{
		get
		{
			if(false == Application.isPlaying)
			{
				return Time.realtimeSinceStartup;
			}

			if(null == Instance)
			{
				Spawn();
			}

			return Instance.RealTime;
		}
	}


	public static float deltaTime
	{
		get
		{
			if(false == Application.isPlaying)
			{
				return 0f;
			}

			if(null == Instance)
			{
				Spawn();
			}

			return Instance.RealDeltaTime;
		}
	}


	static void Spawn()
	{
		var go = new GameObject("_UnScaledTime");
		GameObject.DontDestroyOnLoad(go);

		Instance = go.AddComponent<UnScaledTime>();

		// Seeding this keeps the first frame's delta from spanning all time since startup.
		Instance.RealTime = Time.realtimeSinceStartup;
	}


	void Update()
	{
		float currRealTime = Time.realtimeSinceStartup;

		// Clamped to 0..1, so a 3-second stall reports a delta of 1.
		RealDeltaTime = Mathf.Clamp01(currRealTime - RealTime);
		RealTime = currRealTime;
	}
}
