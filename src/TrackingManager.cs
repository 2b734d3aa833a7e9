/*
 * Forwards analytics calls to a fixed list of adapters that Start builds and initializes. Pause
 * notices and tracked events go to each adapter in list order, and are silently dropped until
 * Start has run.
 */
using AFramework.Analytics;
using System.Collections.Generic;
using UnityEngine;

public class TrackingManager : AFramework.SingletonMono<TrackingManager>
{

	/// <summary>
	/// Set only after every adapter's Init has returned, so events raised earlier are lost rather
	/// than queued.
	/// </summary>
	private bool isInitialized;
	private List<AFramework.Analytics.IAnalytic> analytics = new List<AFramework.Analytics.IAnalytic>();

	private void Start()
	{
		analytics.Add(new AFramework.Analytics.FacebookAnalytics());
		analytics.Add(new AFramework.Analytics.FirebaseAnalytics());
		foreach (var analytic in analytics)
		{
			analytic.Init();
		}
		isInitialized = true;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (!isInitialized)
		{
			return;
		}

		foreach (var analytic in analytics)
		{
			analytic.ApplicationOnPause(pauseStatus);
		}
	}

	public void TrackEvent(string eventName, Dictionary<string, object> parameters)
	{
		if (!isInitialized)
		{
			return;
		}

		foreach (var analytic in analytics)
		{
			analytic.TrackEvent(eventName, parameters);
		}
	}

	public void TrackEvent(string eventName, string Key, string value)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters[Key] = value;
		// Routes through the dictionary overload, which applies the same initialization check.
		TrackEvent(eventName, parameters);
	}

	private void OnApplicationQuit()
	{
	}

	public void TrackEvent(string eventName)
	{
		if (!isInitialized)
		{
			return;
		}

		foreach (var analytic in analytics)
		{
			analytic.TrackEvent(eventName);
		}
	}
}
