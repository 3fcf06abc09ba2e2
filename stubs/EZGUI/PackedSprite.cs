// Stand-in for the EZGUI library's PackedSprite: plain, keeps and prints the animation the player would see.
using System;
using UnityEngine;
using UnityStub;

public class PackedSprite : MonoBehaviour {
	// Animation names by index, as the scene file lists them (a builder fills it).
	public string[] animations = new string[0];

	int currentIndex = -1;
	string currentAnim = "";
	bool playing;

	// Index of the current animation (-1 if none, or a name the list lacks).
	public int CurrentAnimIndex { get { return currentIndex; } }
	// Name of the current animation, or its index when the list has no name for it.
	public string CurrentAnim { get { return currentAnim; } }
	// False after StopAnim / PauseAnim.
	public bool IsPlaying { get { return playing; } }

	public void PlayAnim(int index) {
		bool named = animations != null && index >= 0 && index < animations.Length;
		Play(index, named ? animations[index] : index.ToString());
	}

	public void PlayAnim(string anim) {
		Play(animations == null ? -1 : Array.IndexOf(animations, anim), anim);
	}

	public void StopAnim() {
		playing = false;
	}

	public void PauseAnim() {
		playing = false;
	}

	void Play(int index, string anim) {
		currentIndex = index;
		currentAnim = anim;
		playing = true;
		Engine.Print("sprite " + name + ": " + anim);
	}
}
