// Stand-in for the Google Analytics plug-in: no network; each hit is printed.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public string bundleVersion;

	public void LogScreen(string title)
	{
		Console.WriteLine("analytics: screen " + title + " (version " + bundleVersion + ")");
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Console.WriteLine("analytics: event " + builder);
	}
}

public class EventHitBuilder
{
	string category, action, label;
	long value;

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel)
	{
		label = eventLabel;
		return this;
	}

	public EventHitBuilder SetEventValue(long eventValue)
	{
		value = eventValue;
		return this;
	}

	public override string ToString()
	{
		return "category=" + category + " action=" + action + " label=" + label + " value=" + value;
	}
}
