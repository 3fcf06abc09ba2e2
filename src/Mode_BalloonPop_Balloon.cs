using UnityEngine;

/// <summary>
/// One balloon of a wave. It waits hidden until its wave starts, then waits timeBeforeRelease at
/// its lane start and travels its path for timeOnPath. A served fruit that hits it after release
/// pops it (a hit); if its timer runs out first it is a miss. Times come from the wave XML in
/// seconds; the timer counts in milliseconds.
/// </summary>
public class Mode_BalloonPop_Balloon : MonoBehaviour {
	public UltimateTimer balloonTimer;

	// start position of each lane, picked by startingPosition
	public Vector3[] lanes;
	// travel of each path, picked by balloonPathType, added to the lane start
	public Vector3[] paths;

	private int startingPosition;
	private float timeOnPath;
	private float timeBeforeRelease;
	private int balloonPathType;

	private int myWave;
	private bool isStarted;
	private bool isReleased;
	// true once popped or missed
	private bool isPopped;

	public void Update() {
		if(isStarted && !isPopped){
			if(balloonTimer.IsFinished){
				BalloonMissed();
			}
			else{
				// The timer holds timeOnPath once timeBeforeRelease has run down.
				if(!isReleased && balloonTimer.TimeLeft <= timeOnPath * 1000f){
					isReleased = true;
				}
				if(isReleased){
					// Follows the timer, so the balloon reaches its path end as the timer runs out.
					float pathDone = 1f - (balloonTimer.TimeLeft / (timeOnPath * 1000f));
					transform.position = Vector3.Lerp(lanes[startingPosition], lanes[startingPosition] + paths[balloonPathType], pathDone);
				}
			}
		}
	}

	/// <summary>
	/// props is SerializableBalloon.GetBalloonProperties(): startingPosition, timeOnPath (s),
	/// timeBeforeRelease (s), balloonPathType.
	/// </summary>
	public void SetBalloonProperties(object[] props) {
		startingPosition = (int)props[0];
		timeOnPath = (float)props[1];
		timeBeforeRelease = (float)props[2];
		balloonPathType = (int)props[3];

		// seconds to milliseconds. TimeLeft starts full so the HUD shows it before the wave starts.
		balloonTimer.TotalTimeToRun = (timeBeforeRelease + timeOnPath) * 1000f;
		balloonTimer.TimeLeft = balloonTimer.TotalTimeToRun;
	}

	/// <summary>
	/// wave is the 0-based index of this balloon's wave in mgr_BalloonPop_Config.waves.
	/// </summary>
	public void Init(int wave) {
		myWave = wave;
		isStarted = false;
		isReleased = false;
		isPopped = false;
		// Recursive so the child trigger is off too until the wave starts.
		gameObject.SetActiveRecursively(false);
	}

	public void StartBalloonTimer() {
		transform.position = lanes[startingPosition];
		gameObject.SetActiveRecursively(true);
		balloonTimer.StartTimer();
		isStarted = true;
	}

	/// <summary>
	/// Sent up by the child Mode_BalloonPop_BalloonTrigger. Ignored before release and after the
	/// balloon is popped or missed.
	/// </summary>
	public void BalloonHitByServedFruit(Mode_BalloonPop_BalloonTrigger trigger) {
		if(isReleased && !isPopped){
			isPopped = true;
			balloonTimer.StopTimer();
			HandOnHUDTimer();
			mgr_BalloonPop.s_Instance.ScoreBalloon(GetBalloonIndex());
			Mode_BalloonPop_Orange.s_Instance.BalloonPoppped();
			gameObject.SetActiveRecursively(false);
		}
	}

	private void BalloonMissed() {
		isPopped = true;
		HandOnHUDTimer();
		mgr_BalloonPop.s_Instance.KillBalloon(GetBalloonIndex());
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Once this balloon, the one the HUD timer shows, is popped or missed, the HUD follows the
	/// first balloon of its wave still live, else the next wave's first balloon (its timer is full).
	/// </summary>
	private void HandOnHUDTimer() {
		if(mgr_BalloonPop.s_Instance.nextActiveBalloon != this){
			return;
		}
		Wave[] waves = mgr_BalloonPop_Config.s_Instance.waves;
		foreach(GameObject balloonGO in waves[myWave].balloons){
			Mode_BalloonPop_Balloon balloon = balloonGO.GetComponent<Mode_BalloonPop_Balloon>();
			if(!balloon.isPopped){
				mgr_BalloonPop.s_Instance.nextActiveBalloon = balloon;
				return;
			}
		}
		if(myWave + 1 < waves.Length){
			mgr_BalloonPop.s_Instance.nextActiveBalloon = waves[myWave + 1].balloons[0].GetComponent<Mode_BalloonPop_Balloon>();
		}
	}

	/// <summary>
	/// The place of this balloon in its wave, which is also the index of its HUD icon.
	/// </summary>
	private int GetBalloonIndex() {
		return System.Array.IndexOf(mgr_BalloonPop_Config.s_Instance.waves[myWave].balloons, gameObject);
	}
}
