using UnityEngine;

/// <summary>
/// The round clock. Counts down in scaled time, shown as m:ss, and ends the round through
/// mgr_Game: TimerExpired at zero, then GameOver once every fruit in play is checked back in.
/// </summary>
public class Timer : MonoBehaviour {
	public SpriteText timerText;

	private float timeLeft;
	private bool isRunning;
	private bool isPaused;
	private bool isExpired;

	void Update () {
		if (isRunning && !isPaused) {
			// Time.deltaTime is scaled, so the clock also stops while Time.timeScale is 0.
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0) {
				timeLeft = 0;
			}
			ShowTime();
			if (timeLeft == 0) {
				isRunning = false;
				isExpired = true;
				mgr_Game.s_Instance.TimerExpired();
			}
		}
		else if (isExpired) {
			// Checked from the next frame on, until the last fruit out has been checked in.
			if (mgr_Game.s_Instance.checkedOutFruits <= 0) {
				isExpired = false;
				mgr_Game.s_Instance.GameOver();
			}
		}
	}

	public void SetText(string theText) {
		timerText.Text = theText;
	}
	public void StartTimer(float seconds) {
		timeLeft = seconds;
		isRunning = true;
		ShowTime();
	}
	public void BonusTime(float seconds) {
		// Time is only added while the clock runs, so a bonus after expiry changes nothing.
		if (isRunning) {
			timeLeft += seconds;
			ShowTime();
		}
	}
	public void PauseTimer(bool theState) {
		isPaused = theState;
	}

	private void ShowTime() {
		// Whole seconds round up, so 100 s shows 1:40 and 0:00 shows only at expiry.
		int secs = Mathf.CeilToInt(timeLeft);
		string theTime = (secs / 60).ToString() + ":" + (secs % 60).ToString("00");
		// The text is only set when the shown m:ss changes.
		if (theTime != timerText.Text) {
			SetText(theTime);
		}
	}
}
