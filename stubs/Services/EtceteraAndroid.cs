// Plain stand-in for the alert dialog plug-in: it only prints the alert it would show.
using UnityStub;

public class EtceteraAndroid {
	// Prints `alert <title>: <message> [<button>]`.
	public static void showAlert(string title, string message, string positiveButton) {
		Engine.Print("alert " + title + ": " + message + " [" + positiveButton + "]");
	}
}
