// Stand-in for the EZGUI library's SpriteText: plain, prints the text the player would see.
using UnityEngine;
using UnityStub;

public class SpriteText : MonoBehaviour {
	// The text the scene starts with (a builder may set it without printing).
	public string text = "";

	// Setting it shows the text: a set that changes it prints `text <object>: <text>`.
	public string Text {
		get { return text; }
		set {
			if (text == (value ?? ""))
				return;
			text = value ?? "";
			PrintText(name, text);
		}
	}

	internal static void PrintText(string owner, string shown) {
		Engine.Print("text " + owner + ": " + (shown.Length == 0 ? "\"\"" : shown));
	}
}
