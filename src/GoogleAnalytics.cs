/*
 * The game's analytics calls: each event or error goes to IAS_Manager's IAS_Log, which builds the
 * Measurement Protocol hit and has the manager send it. Without a manager the event is only logged.
 */
using UnityEngine;

public static class GoogleAnalytics {

	private const string EVENT_CATEGORY = "Game";

	public static void LogEvent(string inEvent) {
		if (IAS_Manager.Instance != null && IAS_Manager.Instance.IAS_Log != null) {
			IAS_Manager.Instance.IAS_Log.LogEvent(EVENT_CATEGORY, inEvent, string.Empty, 0);
		} else {
			Debug.Log("GoogleAnalytics event: " + inEvent);
		}
	}

	public static void LogError(string inError, bool inFatal) {
		if (IAS_Manager.Instance != null && IAS_Manager.Instance.IAS_Log != null) {
			IAS_Manager.Instance.IAS_Log.LogError(inError, inFatal);
		} else {
			Debug.Log("GoogleAnalytics error: " + inError + (inFatal ? " (fatal)" : string.Empty));
		}
	}
}
