/*
 * Target platforms, with explicit numeric values starting at one.
 */
using UnityEngine;

public enum Platform {
	iPhone = 1,
	WebPlayer = 2,
	iPad = 3,
	iPhoneRetina = 4,
	Standalone = 5,
	Android = 6
}
