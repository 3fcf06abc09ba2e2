// Plain stand-in for the Twitter plug-in: it only prints what it would send; its login dialog signs in at once.
using System;
using UnityStub;

public class TwitterAndroid {
	static string account;

	public static void init(string consumerKey, string consumerSecret) {
		Engine.Print("twitter init " + consumerKey);
	}

	public static bool isLoggedIn() {
		return account != null;
	}

	// Signs in as the player's account and raises loginDidSucceedEvent with its name.
	public static void showLoginDialog() {
		account = Services.PlayerAlias();
		Engine.Print("twitter login " + account);
		TwitterAndroidManager.LoginSucceeded(account);
	}

	public static void postUpdate(string status) {
		if (account == null)
			Engine.Print("twitter post refused, not logged in: " + status);
		else
			Engine.Print("twitter post " + status);
	}

	internal static void Reset() {
		account = null;
	}
}

public class TwitterAndroidManager {
	// The account name that signed in.
	public static event Action<string> loginDidSucceedEvent;
	// The error: never raised here (sign-in always succeeds), so no handler is kept.
	public static event Action<string> loginDidFailEvent { add { } remove { } }

	internal static void LoginSucceeded(string accountName) {
		if (loginDidSucceedEvent != null)
			loginDidSucceedEvent(accountName);
	}

	internal static void Reset() {
		loginDidSucceedEvent = null;
	}
}
