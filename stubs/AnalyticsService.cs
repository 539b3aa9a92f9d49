// Stands in for the analytics service the framework sends game events to: no network, one log line an event.
using UnityEngine;

public static class AnalyticsService {
	public static void LogEvent(string category, string action, string label, int value) {
		Debug.Log("Analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}
