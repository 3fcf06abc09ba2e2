// Plain stand-in for the Facebook plug-in: it only prints what it would send; its login dialog signs in at once.
using System;
using UnityStub;

public class FacebookAndroid {
	static bool sessionValid;

	public static void init(string appId) {
		Engine.Print("facebook init " + appId);
	}

	public static bool isSessionValid() {
		return sessionValid;
	}

	// Signs in and raises authDidSucceedEvent.
	public static void showLoginDialog() {
		sessionValid = true;
		Engine.Print("facebook login " + Services.PlayerAlias());
		FacebookAndroidManager.AuthSucceeded();
	}

	public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption) {
		Engine.Print("facebook post dialog: " + linkName + " | " + caption + " | " + link + " | " + linkToImage);
	}

	internal static void Reset() {
		sessionValid = false;
	}
}

public class FacebookAndroidManager {
	public static event Action authDidSucceedEvent;
	// The error: never raised here (sign-in always succeeds), so no handler is kept.
	public static event Action<string> authDidFailEvent { add { } remove { } }

	internal static void AuthSucceeded() {
		if (authDidSucceedEvent != null)
			authDidSucceedEvent();
	}

	internal static void Reset() {
		authDidSucceedEvent = null;
	}
}
