/*
 * Time helpers built on the local clock.
 */
using System;

public class TimeUtility
{
	public static int TimeEndOfDay()
	{
		DateTime now = TimeUtility.GetTimeNow();
		DateTime endOfDay = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999);
		// Gives the seconds left until 23:59:59.999 today, truncated toward zero; at 23:00:00 this
		// gives 3599.
		return (int)(endOfDay - now).TotalSeconds;
	}

	public static DateTime GetTimeNow()
	{
		return DateTime.Now;
	}

	public static DateTime GetTimeNow(long ticks)
	{
		return new DateTime(ticks);
	}
}
