/*
 * Formats an elapsed time in seconds as a localized relative label using the largest fitting unit,
 * where a month counts as 30 days and a year as 365.
 */
using System;
using UnityEngine;

public static class SpecialConvertUtils {
	public static string DeltaDateString(double delta) {
		// Seconds times 10,000,000 gives 100-ns ticks; for example, 90000 seconds is 1 day 1 hour
		// and yields the day label with 1.
		TimeSpan ts = new TimeSpan((long)(delta*1000*10000));
		if(ts.Days/365==0 && ts.Days/30==0 && ts.Days==0 && ts.Hours==0 && ts.Minutes<2) {
			return LocalizationModule.GetLocalizedString("lt_just_now", "UNKNOW");
		}
		else if(ts.Days/365==0 && ts.Days/30==0 && ts.Days==0 && ts.Hours==0 && ts.Minutes>=2) {
			return LocalizationModule.GetLocalizedIntString("lt_minute_ago",ts.Minutes, "UNKNOW");
		}
		else if(ts.Days/365==0 && ts.Days/30==0 && ts.Days==0 && ts.Hours>0) {
			return LocalizationModule.GetLocalizedIntString("lt_hour_ago",ts.Hours, "UNKNOW");
		}
		else if(ts.Days/365==0 && ts.Days/30==0 && ts.Days>0) {
			return LocalizationModule.GetLocalizedIntString("lt_day_ago",ts.Days, "UNKNOW");
		}
		else if(ts.Days/365==0 && ts.Days/30>0) {
			return LocalizationModule.GetLocalizedIntString("lt_month_ago",ts.Days/30, "UNKNOW");
		}
		else if(ts.Days/365>0) {
			return LocalizationModule.GetLocalizedIntString("lt_year_ago",ts.Days/365, "UNKNOW");
		}

		// Reached by negative deltas of an hour or more, which fail every branch above; the
		// printed date then lies ahead of now.
		DateTime dt = DateTime.Now;
		dt = dt.AddSeconds(-delta);
		return dt.ToString("yyyy-MM-dd");
	}
}
