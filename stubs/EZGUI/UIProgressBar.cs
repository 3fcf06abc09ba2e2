// Stand-in for the EZGUI library's UIProgressBar: plain, prints the bar's text and fill the player would see.
using System.Globalization;
using UnityEngine;
using UnityStub;

public class UIProgressBar : MonoBehaviour {
	// The text the scene starts with (a builder may set it without printing).
	public string text = "";

	float value;
	string shown;

	public string Text {
		get { return text; }
		set {
			text = value ?? "";
			SpriteText.PrintText(name, text);
		}
	}

	// Fill from 0 to 1. Prints `bar <object>: <0.0>` only when that shown figure changes,
	// so a tween does not print every frame.
	public float Value {
		get { return value; }
		set {
			this.value = Mathf.Clamp01(value);
			string now = this.value.ToString("0.0", CultureInfo.InvariantCulture);
			if (now != shown) {
				shown = now;
				Engine.Print("bar " + name + ": " + now);
			}
		}
	}
}
