// Stand-in for the EZGUI library's PackedSprite: plain, prints the animation the player would see.
using UnityEngine;
using UnityStub;

public class PackedSprite : MonoBehaviour {
	// Animation names by index, as the scene file lists them (a builder fills it).
	public string[] animations = new string[0];

	public void PlayAnim(int index) {
		bool named = animations != null && index >= 0 && index < animations.Length;
		Play(named ? animations[index] : index.ToString());
	}

	public void PlayAnim(string anim) {
		Play(anim);
	}

	public void StopAnim() {
	}

	public void PauseAnim() {
	}

	void Play(string anim) {
		Engine.Print("sprite " + name + ": " + anim);
	}
}
