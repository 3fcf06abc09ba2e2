/*
 * Forwards analytics session starts and event logs from Unity scripts to natively linked
 * functions, but only in the iOS player, and does nothing on other platforms. Event parameters are
 * flattened into one delimited string before crossing into native code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class FlurryBinding
{
	/// <summary>
	/// "__Internal" binds to symbols linked statically into the app binary rather than to a
	/// separate library.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _startSession (string apiKey);
	
	[DllImport ("__Internal")]
	private static extern void _logEvent (string eventName);

	[DllImport ("__Internal")]
	private static extern void _logEventWithParams (string eventName, string parameters);

	// Converts a Dictionary<string, string> to a Key||Value string with pairs delimited by "|||", which
	// can be parsed on the native side.
	private static string dictionaryToString (Dictionary <string, string> dict)
	{
		List <string> keyValues = new List<string>();
		foreach (KeyValuePair <string, string> kvp in dict)
			keyValues.Add (String.Format("{0}||{1}", kvp.Key, kvp.Value));
		
		// For example, {"level":"3","mode":"hard"} becomes "level||3|||mode||hard", in the
		// dictionary's enumeration order; an empty dictionary yields "".
		return String.Join ("|||", keyValues.ToArray());
	}

	#region Public Methods

	public static void startSession (string apiKey)
	{
		// Outside the iOS player, including the Editor, the native symbols are unavailable, so the
		// call is skipped.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_startSession (apiKey);
		}
	}

	public static void logEvent (string eventName)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_logEvent (eventName);
		}
	}

	public static void logEventWithParameters (string eventName, Dictionary <string, string> parameters)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// A null dictionary makes the foreach in dictionaryToString throw.
			_logEventWithParams (eventName, dictionaryToString(parameters));
		}
	}

	#endregion
}
