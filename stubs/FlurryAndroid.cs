/*
 * Stand-in for the Flurry analytics plugin for Android: nothing is sent; the session start and
 * each event are written to the log. A session that is started already is not started again.
 */
using UnityEngine;

public static class FlurryAndroid {
	static bool sessionStarted;

	public static void onStartSession(string apiKey, bool firstOption, bool secondOption) {
		if (!sessionStarted) {
			sessionStarted = true;
			Debug.Log("Flurry: session started");
		}
	}

	public static void logEvent(string eventName) {
		Debug.Log("Flurry: event " + eventName);
	}
}
