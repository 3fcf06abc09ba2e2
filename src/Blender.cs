using UnityEngine;

/// <summary>
/// A blender hole. It is open from openLevel on and takes a flung fruit while open, scores it and
/// has the orange react. A blender that feeds the microwave re-arms its power trigger after each
/// blend.
/// </summary>
public class Blender : MonoBehaviour {
	public int openLevel;
	public Transform fruitTarget;
	public AudioClip sfx_Blend;

	// only set on blenders that feed the microwave
	public GameObject nukePowerTrigger;
	public float triggerDelay;

	private bool isOpen;

	public void Init() {
		SetBlenders(mgr_Game.s_Instance.currLevel);
	}
	public void SetBlenders(int theLevel) {
		isOpen = (theLevel >= openLevel);
	}
	public void GameOver() {
		isOpen = false;
	}

	/// <summary>
	/// Broadcast by mgr_Audio to duck the blend sound while the orange talks, as the fruit do.
	/// </summary>
	public void ChangeAudioLevel(float level) {
		iTween.AudioTo(this.gameObject, level, 1, 0.5f);
	}

	/// <summary>
	/// Sent by the fruit when its move into the blender completes.
	/// </summary>
	public void FruitBlended() {
		if (mgr_Game.s_Instance.isSFXActive) {
			audio.PlayOneShot(sfx_Blend);
		}
		// The trigger switches itself off when it adds power. It comes back on here and counts
		// again after triggerDelay seconds.
		if (nukePowerTrigger != null) {
			nukePowerTrigger.active = true;
			StartCoroutine(nukePowerTrigger.GetComponent<NukePowerTrigger>().TriggerDelay(triggerDelay));
		}
	}

	void OnTriggerEnter(Collider other) {
		Fruit fruit = other.gameObject.GetComponent<Fruit>();
		// Only a fruit in flight is taken, and only while the blender is open.
		if (isOpen && fruit != null && fruit.myState == (int)Fruit.FruitState.InFlight) {
			fruit.BlenderKill(gameObject, fruitTarget);
			mgr_Game.s_Instance.ScoreFruit(fruit.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel]);
			if (fruit.tag == "Special") {
				Orange.s_Instance.BalloonScore();
			}
			else if (fruit.tag == "Holiday") {
				Orange.s_Instance.HolidayScore();
			}
			else {
				// A fruit that hit something new on the way in makes a bank shot.
				Orange.s_Instance.BlenderEnter(fruit.tag, fruit.uniqueHits > 0);
			}
		}
	}
}
