/*
 * Records screen orientation changes in a history list; InitManager seeds it with the starting
 * orientation as a change from Unknown.
 */
using System.Collections.Generic;
using System.Linq;

using VeerYeast;
using UnityEngine;
using VeerYeast.Interface;

public class ScreenManager : MonoSingleton<ScreenManager>, IManager
{
	public List<ScreenOrientationChangeRecord> HistoryList;
	public ScreenOrientation LastOrientation;
	public ScreenOrientationChangeRecord LastOrientationChange;

	public void InitManager()
	{
		this.HistoryList = new List<ScreenOrientationChangeRecord>();
		this.LastOrientation = Screen.orientation;
		// An Unknown starting orientation is recorded as Portrait.
		if (this.LastOrientation == ScreenOrientation.Unknown)
			this.LastOrientation = ScreenOrientation.Portrait;
		// Stamped with Time.realtimeSinceStartup, so the time scale does not affect it.
		this.LastOrientationChange = new ScreenManager.ScreenOrientationChangeRecord (ScreenOrientation.Unknown, this.LastOrientation, Time.realtimeSinceStartup);

		this.HistoryList.Add(this.LastOrientationChange);
	}

	public void UpdateScreenManager()
	{
		ScreenOrientation currentOrientation = Screen.orientation;

	}

	/// <summary>
	/// Record of one change; its fields are private and set only in the constructor.
	/// </summary>
	public class ScreenOrientationChangeRecord
	{
		ScreenOrientation From;
		ScreenOrientation To;
		float Time;

		public ScreenOrientationChangeRecord(ScreenOrientation from, ScreenOrientation to, float time)
		{
			this.From = from;
			this.To = to;
			this.Time = time;
		}
	}
}
