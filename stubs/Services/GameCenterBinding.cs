// Plain stand-in for the Game Center plug-in: it only prints what it would send; signing in succeeds at once.
using System;
using System.Collections.Generic;
using UnityStub;

public class GameCenterBinding {
	static bool authenticated;

	public static bool isGameCenterAvailable() {
		return true;
	}

	// Signs the player in and raises playerAuthenticated.
	public static void authenticateLocalPlayer() {
		authenticated = true;
		Engine.Print("gamecenter sign-in " + Services.PlayerAlias());
		GameCenterManager.PlayerAuthenticated();
	}

	public static void showAchievements() {
		Engine.Print("gamecenter achievements");
	}

	// The signed-in player's name (PLAYER_ALIAS, else the machine's user name); null before sign-in.
	public static string playerAlias() {
		return authenticated ? Services.PlayerAlias() : null;
	}

	internal static void Reset() {
		authenticated = false;
	}
}

public class GameCenterManager {
	// Only playerAuthenticated is ever raised here; the others keep no handlers.
	public static event Action<string> loadPlayerDataFailed { add { } remove { } }
	public static event Action<List<GameCenterPlayer>> playerDataLoaded { add { } remove { } }
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate { add { } remove { } }
	public static event Action playerLoggedOut { add { } remove { } }

	internal static void PlayerAuthenticated() {
		if (playerAuthenticated != null)
			playerAuthenticated();
	}

	internal static void Reset() {
		playerAuthenticated = null;
	}
}

public class GameCenterPlayer {
}
