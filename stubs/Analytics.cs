// Stand-ins for the Flurry and Google Analytics v4 plug-ins, not the services: nothing is sent
// anywhere; each call is one line on standard output with the event's name and its parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAnalytics
{
	static FlurryAnalytics instance = new FlurryAnalytics();

	public static FlurryAnalytics Instance() => instance;

	/// <summary>
	/// isTimed is ignored, so the line reads LogEvent even where Flurry would start a timed event.
	/// </summary>
	public void LogEvent(string eventName, Dictionary<string, string> parameters = null, bool isTimed = false) => Log("LogEvent", eventName, parameters);
	public void LogTimedEvent(string eventName, Dictionary<string, string> parameters = null) => Log("LogTimedEvent", eventName, parameters);
	public void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null) => Log("EndTimedEvent", eventName, parameters);

	static void Log(string call, string eventName, Dictionary<string, string> parameters) =>
		Console.WriteLine("Flurry " + call + " " + eventName + (parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}"));
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogTiming(TimingHitBuilder builder) => Console.WriteLine("GoogleAnalytics LogTiming " + builder);
	public void LogEvent(EventHitBuilder builder) => Console.WriteLine("GoogleAnalytics LogEvent " + builder);
}

// The fields of one hit, in the order they are set
public class HitBuilder<T> where T : HitBuilder<T>
{
	List<string> fields = new List<string>();

	protected T Set(string field, object value)
	{
		fields.Add(field + "=" + value);
		return (T)this;
	}

	public T SetCampaignSource(string campaignSource) => Set("campaignSource", campaignSource);
	public T SetCampaignMedium(string campaignMedium) => Set("campaignMedium", campaignMedium);
	public T SetCampaignContent(string campaignContent) => Set("campaignContent", campaignContent);
	public T SetCampaignName(string campaignName) => Set("campaignName", campaignName);
	public override string ToString() => string.Join(", ", fields);
}

public class TimingHitBuilder : HitBuilder<TimingHitBuilder>
{
	public TimingHitBuilder SetTimingCategory(string timingCategory) => Set("timingCategory", timingCategory);
	public TimingHitBuilder SetTimingInterval(long timingInterval) => Set("timingInterval", timingInterval);
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
	public EventHitBuilder SetEventCategory(string eventCategory) => Set("eventCategory", eventCategory);
	public EventHitBuilder SetEventAction(string eventAction) => Set("eventAction", eventAction);
}
