// Plain stand-in for the OpenFeint plug-in: it only prints what it would send; the user is logged in once Init has run.
using System.Globalization;
using UnityStub;

public enum OF_Orientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

public class OpenFeintFacade {
	// The plug-in's state belongs to the app, not to one facade (Services.Reset clears it).
	static bool initialized;

	public void Init(string productName, string productKey, string productSecret, string clientApplicationId, OF_Orientation orientation) {
		initialized = true;
		Engine.Print("openfeint init " + productName);
	}

	public bool isInitialized() {
		return initialized;
	}

	public void OpenDashboard() {
		Engine.Print("openfeint dashboard");
	}

	public bool isUserLoggedIn() {
		return initialized;
	}

	public void UnlockAchievement(int achievementId) {
		Engine.Print("openfeint achievement " + achievementId + " unlocked");
	}

	// Prints `openfeint achievement <id> <percent>%`.
	public void UpdateAchievement(int achievementId, float percentComplete, bool showNotification) {
		Engine.Print("openfeint achievement " + achievementId + " " + percentComplete.ToString("0.##", CultureInfo.InvariantCulture) + "%");
	}

	internal static void Reset() {
		initialized = false;
	}

	public void SubmitScore(string leaderboardId, int score) {
		Engine.Print("openfeint score " + leaderboardId + " " + score);
	}
}
