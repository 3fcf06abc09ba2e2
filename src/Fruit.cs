/*
 * Drives one throwable fruit through its life: it rests at the pose saved by Init, gets an impulse
 * when swiped or dropped from a balloon, and is then sent to a blender, the board, a vent or a
 * wall by the kill and hit methods. Every path ends in ResetFruit, which puts the fruit back at
 * its start pose, reports it to the game manager and clears the per-flight hit tracking. A timer
 * started on flight or contact calls ResetFruit from Update once killTime passes, so a fruit that
 * lands nowhere still returns. myState is read by Fling and NukeFruit and written by the moves and
 * by ResetFruit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fruit : MonoBehaviour
{
	public enum Type
	{
		Apple = 0,
		Banana = 1,
		Cantaloupe = 2,
		Pineapple = 3,
		Strawberry = 4,
		Tomato = 5,
		Special = 6,
		Holiday = 7,
		Figglecorn = 8,
	}
	public enum FruitState { Parked = 0, OnBoard = 1, InFlight = 2 }
	
	public Fruit.Type myType;
	/// <summary>
	/// Holds a FruitState value cast to int; Parked after each reset, OnBoard once served, InFlight
	/// once thrown or dropped.
	/// </summary>
	public int myState;
	
	Transform myParent;
	
	public PackedSprite mySprite;
	
	Vector3 myStartTrans;
	Quaternion myStartRot;
	
	public Vector3 myLaunchTrans;
	
	GameObject myBlender;
	
	public float maxXForce;
	public float maxYForce;
	public float maxZForce;
	public float maxZRot;
	
	float xMult;
	float yMult;
	
	float xVel;
	float yVel;
	float zVel;
	
	float zRot;
	
	public AudioClip vo_myScream;
	public string[] voBalloonEnter;
	public string[] voWelcomeResponse;
	public int[] myScoreBasedOnLevel;
	
	/// <summary>
	/// Counts changes of the last object touched, not total contacts; cleared on each reset.
	/// </summary>
	public int uniqueHits;
	public string lastHit = string.Empty;
	
	bool timerOn;
	
	float startTime;
	float livingTime;
	/// <summary>
	/// Seconds after the last StartTimer before Update forces a reset; ResetFruit sets it back to
	/// 10, and Fling lowers it to 6 in micro mode.
	/// </summary>
	public float killTime;
	
	/// <summary>
	/// Cup hits counted across flights, because ResetFruit only clears it once it reaches 5.
	/// </summary>
	int blenderHits;
	
	AudioClip currAudioClip;
	bool mouthMove;

	/// <summary>
	/// Polls the kill timer and the talking animation each frame; the mouth check ends the talk
	/// animation as soon as the audio source falls silent.
	/// </summary>
	public void Update()
	{
		if (timerOn)
		{
			livingTime = Time.time - startTime;
			if (livingTime >= killTime)
			{
				StopTimer();
				ResetFruit();
			}
		}
		
		if (mouthMove)
		{
			// if we're not talking anymore, stop moving the mouth
			if (!this.audio.isPlaying)
			{
				currAudioClip = null;
				mouthMove = false;
				mySprite.PlayAnim(0);
			}
		}
	}
	
	public void Init()
	{
		// Must run before any ResetFruit, because the reset restores exactly the parent, position
		// and rotation captured here.
		myParent = transform.parent;
		myStartTrans = this.transform.position;
		myStartRot = this.transform.rotation;
		mouthMove = false;
	}
	
	public void MoveOnServingBoard()
	{
		myState = (int)FruitState.OnBoard;
		// Lets a board nuke reach this fruit; ResetFruit removes the handler again.
		mgr_Game.onNukeBoard += NukeFruit;
	}
	
	public void Fling()
	{
		// If we're in micro mode, give a little more time to catch the fruit
		if (mgr_Game.s_Instance.isMicroActive)
		{
			killTime = 6;
		}
		
		if (myState == (int)FruitState.OnBoard)
		{
			// Switching to InFlight first means a repeated Fling on the same fruit does nothing.
			// xMult maps where the touch stopped onto -1..1 around the screen centre: with width
			// 1024 and half 512, x 768 gives (768-512)/(1024-512) = 0.5 and x 256 gives
			// (256-512)/512 = -0.5.
			myState = (int)FruitState.InFlight;
			
			// account for uneven screen width
			if (mgr_Game.s_Instance.touchStopXPos > mgr_Settings.s_Instance.screenWidthHalf)
				xMult = (mgr_Game.s_Instance.touchStopXPos - mgr_Settings.s_Instance.screenWidthHalf) / (mgr_Settings.s_Instance.screenWidth - mgr_Settings.s_Instance.screenWidthHalf);
			else
				xMult = (mgr_Game.s_Instance.touchStopXPos - mgr_Settings.s_Instance.screenWidthHalf) / mgr_Settings.s_Instance.screenWidthHalf;
			
			// Longer swipes throw harder; a swipe of 1.5 times maxSwipeDist gives yMult 1.5, which
			// the clamps below cut back to the max forces.
			yMult = mgr_Game.s_Instance.swipeDist / mgr_Game.s_Instance.maxSwipeDist;
			
			xVel = xMult * maxXForce;
			yVel = yMult *  maxYForce;
			zVel = yMult * maxZForce;
			
			// Rolls the fruit against its sideways push, so a throw to the right spins with
			// negative z torque.
			zRot = -(xMult * maxZRot);
			
			// Only the upper bound is clamped; the x force is not limited here.
			if (yVel > maxYForce)
				yVel = maxYForce;
			
			if (zVel > maxZForce)
				zVel = maxZForce;
			
			this.rigidbody.isKinematic = false;
			this.rigidbody.AddRelativeForce(xVel, yVel, zVel, ForceMode.Impulse);
			
			// x rot is pitch (up/down), y rot is yaw, z rot is roll (tilt left/right)
			this.rigidbody.AddRelativeTorque(0, 0, zRot, ForceMode.Impulse);
			
			if (!mgr_Game.s_Instance.isMicroActive)
				StartTimer();
			
			// Play the screaming VO for the fruit
			if (mgr_Game.s_Instance.isVOActive && Random.Range(0, 5) == 1)
			{
				mySprite.PlayAnim(1);
				this.audio.PlayOneShot(vo_myScream);
			}
		}
	}
	
	/// <summary>
	/// Freezes physics and tweens the fruit into the blender over two seconds; the stored blender
	/// is what BlenderDone notifies when the tween completes.
	/// </summary>
	public void BlenderKill(GameObject theBlender, Transform theTrans)
	{
		StopTimer();
		this.rigidbody.isKinematic = true;
		myBlender = theBlender;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("position", theTrans.position, "time", 2.0f, "oncomplete", "BlenderDone"));
		iTween.RotateTo(this.gameObject, iTween.Hash("rotation", theTrans.eulerAngles, "time", 2.0f));
		RecordKill();
	}
	
	private void BlenderDone()
	{
		myBlender.SendMessage("FruitBlended");
		ResetFruit();
	}
	
	public void BoardKill(Transform boardPos)
	{
		StopTimer();
		this.rigidbody.isKinematic = true;
		
		iTween.MoveTo(this.gameObject, boardPos.position, 1.0f);
		iTween.RotateTo(this.gameObject, boardPos.eulerAngles, 1.0f);
		RecordKill();
		
		this.mySprite.PlayAnim("ani_Chop");
	}
	
	public void MicroKill(Transform fruitPos)
	{
		StopTimer();
		this.rigidbody.isKinematic = true;
		iTween.MoveTo(this.gameObject, fruitPos.position, 1.0f);
		iTween.RotateTo(this.gameObject, fruitPos.eulerAngles, 1.0f);
	}
	
	/// <summary>
	/// Runs from the board-nuke event; each fruit hit bumps the shared nuke multiplier once. Fruit
	/// that is not on the board gets a fresh timer so it still resets after killTime.
	/// </summary>
	public void NukeFruit()
    {
		StopTimer();
		mgr_Game.s_Instance.nukeMultiplier++;
		mySprite.PlayAnim("ani_Fried");
    	if (myState != (int)FruitState.OnBoard)
			StartTimer();
		RecordKill();
	}	
	
	public void BoardDone()
	{
		ResetFruit();
	}
	
	public void VentKill(Transform theTrans)
	{
		StopTimer();
		this.rigidbody.isKinematic = true;
		RecordKill();
		ResetFruit();
	}
	
	/// <summary>
	/// Kill counter slots do not follow enum order: Apple 0, Banana 1, Tomato 2, Cantaloupe 3,
	/// Pineapple 4, Strawberry 5, Figglecorn 6. Special and Holiday fruit are not counted.
	/// </summary>
	public void RecordKill()
	{
		if (myType == Type.Apple)
			mgr_Game.s_Instance.killCounts[0]++;
		else if (myType == Type.Banana)
			mgr_Game.s_Instance.killCounts[1]++;
		else if (myType == Type.Tomato)
			mgr_Game.s_Instance.killCounts[2]++;
		else if (myType == Type.Cantaloupe)
			mgr_Game.s_Instance.killCounts[3]++;
		else if (myType == Type.Pineapple)
			mgr_Game.s_Instance.killCounts[4]++;
		else if (myType == Type.Strawberry)
			mgr_Game.s_Instance.killCounts[5]++;
		else if (myType == Type.Figglecorn)
			mgr_Game.s_Instance.killCounts[6]++;
	}
	
	public void VentDone()
	{
		ResetFruit();
	}
	
	public void WallHit()
	{
		ResetFruit();
	}
	
	public void BalloonScore(int theScore)
	{
		myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] = theScore;
	}
	
	public void BalloonEnterSilent()
	{
		mySprite.PlayAnim(4);
		StartCoroutine(BalloonSpeakComplete(2f));
	}
	public void BalloonEnterSpeak()
	{
		if (mgr_Game.s_Instance.isVOActive)
		{
			int rndEnter = Random.Range(0, voBalloonEnter.Length);
			string enterVO = voBalloonEnter[rndEnter];
			currAudioClip = (AudioClip)Resources.Load(enterVO);
			PlayFruitAudio();
			// The balloon's entry is reported to Orange only after twice the loaded clip's length.
			StartCoroutine( BalloonSpeakComplete(currAudioClip.length * 2));
		}
	}
	
	IEnumerator BalloonSpeakComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		Orange.s_Instance.BalloonEnter();
	}
	
	/// <summary>
	/// Setting mouthMove hands control to Update, which switches the sprite back to animation 0
	/// once the clip ends.
	/// </summary>
	public void PlayFruitAudio()
	{
		this.audio.Stop();
		this.audio.clip = currAudioClip;
		this.audio.Play();
		mySprite.PlayAnim("ani_Talk");
		mouthMove = true;
	}
	
	public void PlayFruitWelcomeResponse()
	{
		if (mgr_Game.s_Instance.isVOActive)
		{
			if (voWelcomeResponse.Length > 0)
			{
				int rndResponse = Random.Range(0, voWelcomeResponse.Length);
				string fruitResponse = voWelcomeResponse[rndResponse];
				// sometimes empty strings get through.  if it's an empty string, just don't play audio
				if (!string.IsNullOrEmpty(fruitResponse))
				{
					this.audio.volume = 1f;
					currAudioClip = (AudioClip)Resources.Load(fruitResponse);
					PlayFruitAudio();
				}
				else
				{
					Debug.LogWarning("The fruit with tag '" + gameObject.tag + "' and name '" + gameObject.name + "' does not have any voWelcomeResponse audio clips in the inspector.");
				}
			}
		}
	}
	
	/// <summary>
	/// The balloon score for the current level is stored before the drop so that a later vent catch
	/// can multiply it.
	/// </summary>
	public void BalloonDrop(int theScore)
	{
		myState = (int)FruitState.InFlight;
		
		myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] = theScore;
		
		if (mgr_Game.s_Instance.isVOActive)
		{
			mySprite.PlayAnim(1);
			this.audio.PlayOneShot(vo_myScream);
		}
		
		this.rigidbody.isKinematic = false;
		
		// x rot is pitch (up/down), y rot is yaw, z rot is roll (tilt left/right)
		this.rigidbody.AddRelativeTorque(Vector3.forward * Random.Range(-25,25));
		
		StartTimer();
	}
	
	/// <summary>
	/// Undoes every flight state. iTween.Stop also cancels a pending BlenderDone callback, so a
	/// fruit reset mid-tween never reports to the blender.
	/// </summary>
	public void ResetFruit()
	{
		mgr_Game.s_Instance.FruitCheckIn();
		
		timerOn = false;
		
		iTween.Stop(this.gameObject);
        this.rigidbody.isKinematic = true;
        this.transform.position = myStartTrans;
		this.transform.rotation = myStartRot;
		
		myBlender = null;
		
		mySprite.StopAnim();
		mySprite.PlayAnim(0);
		
		lastHit = string.Empty;
		uniqueHits = 0;
		this.transform.parent = myParent;
		myState = (int)FruitState.Parked;
		
		if (blenderHits >= 5)
		{
			mgr_OpenFeint.s_Instance.SubmitAchievement(1185892);
			blenderHits = 0;
		}
		
		if (this.gameObject.tag == "Special")
			mgr_Game.s_Instance.ResetBalloonFruit();
		
		// Removing the handler is harmless when it was never added, so this covers fruit that
		// never reached the board.
		mgr_Game.onNukeBoard -= NukeFruit;
		killTime = 10;
		
		// enable / disable the holiday bonus
		if (myType == Fruit.Type.Holiday)
			mgr_Game.s_Instance.ResetHolidayBonus();
	}
	
	public void BonusBuddyHit()
	{
		if (this.rigidbody.isKinematic == false)
		{
			Vector3 currVelocity = this.rigidbody.velocity;
			currVelocity.z = 0;
			this.rigidbody.velocity = currVelocity;
		}
		ResetFruit();
	}
	
	public void CupHit(string blenderName)
	{
		if (!mgr_Game.s_Instance.isMicroActive)
			StartTimer();
		
		// Only a change of cup counts as unique: hits on A, A, B, A give uniqueHits 3 and
		// blenderHits 4.
		if (lastHit != blenderName) uniqueHits++;
		blenderHits++;
		lastHit = blenderName;
		
		
		// impose movement constraints
		if (this.rigidbody.isKinematic == false)
		{
			Vector3 currVelocity = this.rigidbody.velocity;
			currVelocity.z = 0;
			this.rigidbody.velocity = currVelocity;
		}
	}
	
	public void ShelfHit(string shelfName)
	{
		// impose movement constraints
		if (this.rigidbody.isKinematic == false)
		{
			Vector3 currVelocity = this.rigidbody.velocity;
			currVelocity.z = 0;
			this.rigidbody.velocity = currVelocity;
		}
	}
	
	public void ObjectHit(string objectName)
	{
		if (!mgr_Game.s_Instance.isMicroActive)
			StartTimer();
		
		if (lastHit != objectName) uniqueHits++;
		lastHit = objectName;
	}
	
	public void GroundHit()
	{
		if (!mgr_Game.s_Instance.isMicroActive)
			StartTimer();
	}
	
	public void StartTimer()
	{
		startTime = Time.time;
		timerOn = true;
	}
	
	public void StopTimer()
	{
		timerOn = false;
	}
	
	/// <summary>
	/// Tweens this object's audio to the given volume at pitch 1 over half a second; the instant
	/// variant uses zero time.
	/// </summary>
	public void ChangeAudioLevel(float level)
    {
    	iTween.AudioTo(this.gameObject, level, 1, 0.5f);
    }
	
	public void ChangeAudioLevelInstantly(float level)
	{
		iTween.AudioTo(this.gameObject, level, 1, 0);
	}
}
