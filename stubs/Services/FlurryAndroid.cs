// Plain stand-in for the analytics plug-in: it only prints what it would send.
using System.Collections.Generic;
using UnityStub;

public class FlurryAndroid {
	public static void setContinueSessionMillis(long millis) {
		Engine.Print("flurry continue session " + millis + " ms");
	}

	public static void onStartSession(string apiKey) {
		Engine.Print("flurry session start " + apiKey);
	}

	public static void onEndSession() {
		Engine.Print("flurry session end");
	}

	public static void logEvent(string eventName) {
		Engine.Print("flurry event " + eventName);
	}

	// Prints `flurry event <name> {key=value, ...}`.
	public static void logEvent(string eventName, Dictionary<string, string> parameters) {
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> kvp in parameters)
			pairs.Add(kvp.Key + "=" + kvp.Value);
		Engine.Print("flurry event " + eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
