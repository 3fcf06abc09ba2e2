using UnityEngine;

/// <summary>
/// Counts down from TotalTimeToRun to 0 in real milliseconds once started, whatever the timeScale,
/// and halts while the game is paused (timeScale 0).
/// </summary>
public class UltimateTimer : MonoBehaviour {
	// milliseconds
	public float TotalTimeToRun;
	public float TimeLeft;

	// true once TimeLeft has reached 0; a stopped timer never finishes
	public bool IsFinished;
	private bool isRunning;

	public void Update() {
		if(isRunning && Time.timeScale > 0){
			// deltaTime is scaled; dividing by timeScale gives the real time of the frame.
			TimeLeft -= Time.deltaTime / Time.timeScale * 1000f;
			if(TimeLeft <= 0){
				TimeLeft = 0;
				isRunning = false;
				IsFinished = true;
			}
		}
	}

	public void StartTimer() {
		TimeLeft = TotalTimeToRun;
		IsFinished = false;
		isRunning = true;
	}

	public void StopTimer() {
		isRunning = false;
	}

	/// <summary>
	/// Milliseconds as seconds with one decimal. Example: 4200 gives "4.2".
	/// </summary>
	public string DisplayTimer(float timeInMS) {
		return (timeInMS / 1000f).ToString("0.0");
	}
}
