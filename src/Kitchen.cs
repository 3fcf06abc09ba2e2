/*
 * Runs the kitchen set, with its knocking cabinet buddy, the vent and the crashing dishes, as a
 * singleton. myState is a step counter: 1 ready, 3 cabinet opening, 4 buddy talking, 5 bonus wait,
 * 6 closing, 100 buddy hit. Each step starts a coroutine that waits and then checks myState before
 * moving on, so a change of state, such as BuddyHit setting 100, stops the chain. The vent is
 * separate: opening makes its trigger live, one caught fruit or ten seconds closes it, and a catch
 * scores four times the fruit's balloon score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kitchen : MonoBehaviour
{
	// SINGLETON
	public static Kitchen s_Instance;
	
	public Animation myAnim;
	public int myState;
	/// <summary>
	/// 0 for the left cabinet, 1 for the right, chosen in KnockStart and reused by the open and
	/// close steps.
	/// </summary>
	int currCabinet;
	
	public GameObject myBuddy;
	public Vector2[] buddyLeftCabPos;
	public Vector2[] buddyRightCabPos;
	public PackedSprite myBuddyAnim;
	public string[] aniBuddyNormal;
	public string[] aniBuddyTalk;
	public string[] voBuddyTalk;
	public string[] voPearTalk;
	public string[] voMarshmallowTalk;
	public string[] voGPawLemmonTalk;
	public string[] voPassionTalk;
	public string[] voMidgetAppleTalk;
	public string[] voGrapefruitTalk;
	
	public GameObject dishes;
	
	bool ventOpen;
	public GameObject ventTrigger;
	public Transform ventFruitTarget;
	public Color[] ventSplatterColors;
	public Material matVentSplatter;
	public ParticleEmitter ventSplatterLeft;
	public ParticleEmitter ventSplatterRight;
	
	AudioClip currAudioClip;
	AudioClip sfx_ventKill;
	AudioClip sfx_closeVent;
	
	public GameObject myCam;
	
	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	
	public void Init()
	{
		// SINGLETON
		s_Instance = this;
		
		sfx_ventKill = (AudioClip)Resources.Load("sfx_SuperBonusCS");
		sfx_closeVent = (AudioClip)Resources.Load("sfx_VentClose");
		
		// The cap clips run on layer 1 so vent animations can play alongside the cabinet clips on
		// layer 0.
		myAnim["idle"].speed = 1.0f;
		
		myAnim["cabinet_ir_knock"].speed = 0.5f;
		myAnim["cabinet_ir_close"].speed = 1.5f;
		myAnim["cabinet_ir_open"].speed = 0.5f;
		
		myAnim["cabinet_il_knock"].speed = 0.5f;
		myAnim["cabinet_il_close"].speed = 1.5f;
		myAnim["cabinet_il_open"].speed = 0.5f;
		
		myAnim["cap_open"].speed = 0.5f;
		myAnim["cap_close"].speed = 2.0f;
		myAnim["cap_open"].layer = 1;
		myAnim["cap_close"].layer = 1;
		
		fieldScore.Text = string.Empty;
		// Init ends in the ready state with level 1's voice lines selected.
		NewLevel(1);
		myState = 1;
	}
	
	public void NewLevel(int theLevel)
	{
		// Levels outside 1 to 6 keep whatever voice set was last chosen.
		if (theLevel == 1)
		{
			voBuddyTalk = voPearTalk;			
		}
		else if (theLevel == 2)
		{
			voBuddyTalk = voMarshmallowTalk;
		}
		else if (theLevel == 3)
		{
			voBuddyTalk = voGPawLemmonTalk;
		}
		else if (theLevel == 4)
		{
			voBuddyTalk = voPassionTalk;
		}
		else if (theLevel == 5)
		{
			voBuddyTalk = voMidgetAppleTalk;
		}
		else if (theLevel == 6)
		{
			voBuddyTalk = voGrapefruitTalk;
		}
	}
	
	public void KnockStart()
	{
		// A knock only starts from the ready state, so a knock cannot begin while a cabinet
		// sequence is running.
		if (myState == 1)
		{
			myBuddyAnim.PlayAnim(aniBuddyNormal[mgr_Game.s_Instance.currLevel]);
			
			// The integer overload excludes the upper bound, so this yields only 0 or 1.
			currCabinet = Random.Range(0,2);
			
			Vector2 thePos = new Vector2(0,0);
			
			if (currCabinet == 0)
			{
				thePos = buddyLeftCabPos[(Random.Range(0, buddyLeftCabPos.Length))];
				myAnim.Play("cabinet_il_knock");
			}
			else
			{
				thePos = buddyRightCabPos[(Random.Range(0, buddyRightCabPos.Length))];
				myAnim.Play("cabinet_ir_knock");
			}
			
			myBuddy.transform.localPosition = new Vector3(thePos[0], thePos[1], -0.15f);
			
			// Buddy spots higher than 12 put the dishes at the lower height, and the rest at the
			// higher one.
			if (thePos[1] > 12)
				dishes.transform.localPosition = new Vector3(thePos[0], 10.83f, -2.45f);
			else
				dishes.transform.localPosition = new Vector3(thePos[0], 13.89f, -2.45f);
			
			currAudioClip = (AudioClip)Resources.Load("sfx_DoorKnock");
			if (mgr_Game.s_Instance.isSFXActive)
				this.audio.PlayOneShot(currAudioClip);
			
			StartCoroutine( KnockComplete() );
		}
	}
	
	public IEnumerator KnockComplete()
	{
		// The game manager only accepts the next step once twice the knock sound's length has
		// passed.
		yield return new WaitForSeconds(currAudioClip.length * 2);
		mgr_Game.s_Instance.knockActive = true;
	}
	
	public void OpenCabinetStart()
	{
		if (currCabinet == 0)
		{
			myAnim.Play("cabinet_il_open");
		}
		else if (currCabinet == 1)
		{
			myAnim.Play("cabinet_ir_open");
		}
		
		currAudioClip = (AudioClip)Resources.Load("sfx_CabinetOpen");
		if (mgr_Game.s_Instance.isSFXActive)
			this.audio.PlayOneShot(currAudioClip);
		
		// The delay uses the left cabinet's open clip for either cabinet.
		StartCoroutine( OpenCabinetComplete( myAnim["cabinet_il_open"].length * 2) );
		myState = 3;
	}
	
	public IEnumerator OpenCabinetComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		// A hit or close during the wait changes myState, which drops this notification.
		if (myState == 3)
			Orange.s_Instance.CabinetOpened();
	}
	
	public void BuddyHit()
	{
		// State 100 matches no pending coroutine check, so the talk and bonus steps stop.
		myState = 100;
		
		this.audio.Stop();
		myBuddyAnim.PauseAnim( );
		
		Orange.s_Instance.BuddyHit();
		
		CloseCabinetStart();
		
		mgr_OpenFeint.s_Instance.SubmitAchievement(1185902);
	}
	
	public void BuddyStart()
	{
		if (myState == 3)
		{
			int theLevel = mgr_Game.s_Instance.currLevel;
			
			// On level 2 the buddy bobs up and down; CloseCabinetComplete stops the tween.
			if (theLevel == 2)
				iTween.MoveBy(myBuddy, iTween.Hash("y", 0.5f, "time", 0.5f, "looptype", "pingPong"));
			
			int talkIndex = Random.Range(0, voBuddyTalk.Length);
			string talkClipName = voBuddyTalk[talkIndex];
			currAudioClip = (AudioClip)Resources.Load(talkClipName);
			if (mgr_Game.s_Instance.isVOActive == true)
			{
				myBuddyAnim.PlayAnim(aniBuddyTalk[mgr_Game.s_Instance.currLevel]);
				this.audio.PlayOneShot(currAudioClip);
			}
			StartCoroutine(BuddyComplete());
			myState = 4;
		}
	}
	
	public IEnumerator BuddyComplete()
	{
		yield return new WaitForSeconds(currAudioClip.length * 2);
		// Moves on to the six-second bonus wait only if nothing interrupted the talk.
		if (myState == 4)
		{
			myBuddyAnim.PauseAnim( );

			StartCoroutine(BonusDelayComplete());
			myState = 5;
		}
	}
	
	public IEnumerator BonusDelayComplete()
	{
		yield return new WaitForSeconds(6);
		if (myState == 5)
			CloseCabinetStart();
	}
	
	public void CloseCabinetStart()
	{
		if (currCabinet == 0)
		{
			myAnim.Play("cabinet_il_close");
		}
		else if (currCabinet == 1)
		{
			myAnim.Play("cabinet_ir_close");
		}
		
		currAudioClip = (AudioClip)Resources.Load("sfx_CabinetClose");
		if (mgr_Game.s_Instance.isSFXActive)
			this.audio.PlayOneShot(currAudioClip);
		
		StartCoroutine( CloseCabinetComplete() );
		myState = 6;
	}
	
	public IEnumerator CloseCabinetComplete()
	{
		// Waits twice the default clip's length, then returns to the ready state whatever state it
		// was in.
		yield return new WaitForSeconds(myAnim.clip.length * 2);
		iTween.Stop(myBuddy);
		myState = 1;
	}
	
	
	public void OpenVentStart()
	{
		// Ignored while already open; ventOpen is not set until the open animation has finished.
		if (ventOpen == false)
		{
			currAudioClip = (AudioClip)Resources.Load("sfx_VentOpen");
			if (mgr_Game.s_Instance.isSFXActive)
				this.audio.PlayOneShot(currAudioClip);
			
			myAnim.Play("cap_open");
			StartCoroutine( OpenVentComplete( myAnim["cap_open"].length * 2) );
		}
	}
	
	public IEnumerator OpenVentComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		// Only now can fruit reach the vent trigger and be caught.
		ventTrigger.active = true;
		ventOpen = true;
		// An earlier opening's timeout is stopped, so it can't close this opening early.
		StopCoroutine( "VentDelay" );
		StartCoroutine( "VentDelay" );
	}
	
	public void VentFruitCatch(GameObject fruit)
	{	
		// Catches count only while open; each catch closes the vent, so one opening takes one
		// fruit.
		if (ventOpen)
		{
			string fruitName = fruit.tag;
			Fruit target = (Fruit)fruit.GetComponent("Fruit");
			target.VentKill(ventFruitTarget);
			
			// the score is the balloon score multiplied by 4
			mgr_Game.s_Instance.ScoreFruit(target.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] * 4);
			StartCoroutine(mgr_Game.s_Instance.ShowMessage(4));
			
			if (mgr_Game.s_Instance.isSpecialActive)
			{
				// The fruit's tag picks the splatter tint; other tags keep the previous colour.
				if (fruitName == "Apple")
					matVentSplatter.SetColor("_TintColor", ventSplatterColors[0]);
				else if (fruitName == "Banana")
					matVentSplatter.SetColor("_TintColor", ventSplatterColors[1]);
				else if (fruitName == "Tomato")
					matVentSplatter.SetColor("_TintColor", ventSplatterColors[2]);
				else if (fruitName == "Cantaloupe")
					matVentSplatter.SetColor("_TintColor", ventSplatterColors[3]);
				else if (fruitName == "Pineapple")
					matVentSplatter.SetColor("_TintColor", ventSplatterColors[4]);
				else if (fruitName == "Strawberry")
					matVentSplatter.SetColor("_TintColor", ventSplatterColors[5]);
				else if (fruitName == "Figglecorn")
					matVentSplatter.SetColor("_TintColor", ventSplatterColors[6]);
				myCam.SendMessage("Shake", 1);
				if (mgr_Game.s_Instance.isSFXActive)
					this.audio.PlayOneShot(sfx_ventKill);
				if (mgr_Game.s_Instance.isVibrationActive)
					iPhoneUtils.Vibrate();
				// Splatter keeps emitting for twice the grinding sound's length.
				StartCoroutine( VentDoneGrinding(sfx_ventKill.length * 2) );
				ventSplatterLeft.emit = true;
				ventSplatterRight.emit = true;
			}

			DisplayFieldScore (target.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel] * 4);
			
			mgr_OpenFeint.s_Instance.SubmitAchievement(1185922);
			Orange.s_Instance.VentEnter();	
			CloseVentStart();
			
			// enable / disable the holiday bonus
			mgr_Game.s_Instance.InitializeHolidayBonus();
		}
	}
	
	public IEnumerator VentDoneGrinding(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		ventSplatterLeft.emit = false;
		ventSplatterRight.emit = false;
	}
	
	public IEnumerator VentDelay()
	{
		// Closes an unused vent after ten seconds.
		yield return new WaitForSeconds(10);
		if (ventOpen)
			CloseVentStart();
	}
	
	public void CloseVentStart()
	{
		if (ventOpen)
		{
			ventOpen = false;
			
			ventTrigger.active = false;
			
			if (mgr_Game.s_Instance.isSFXActive)
				this.audio.PlayOneShot(sfx_closeVent);
			
			myAnim.Play("cap_close");
		}
	}
	
	public void VentHit()
	{
		// These hit sounds play only when the source is silent, so rapid hits don't pile up.
		if (audio.isPlaying == false)
		{
			if (mgr_Game.s_Instance.isSFXActive)
			{
				currAudioClip = (AudioClip)Resources.Load("sfx_VentHit");
				this.audio.PlayOneShot(currAudioClip);
			}
		}
	}
	
	public void DoorHit()
	{
		if (audio.isPlaying == false)
		{
			if (mgr_Game.s_Instance.isSFXActive)
			{
				currAudioClip = (AudioClip)Resources.Load("sfx_DoorHit");
				this.audio.PlayOneShot(currAudioClip);
			}
		}
	}
	
	public void DishHit()
	{
		// shake the dishes!
		Vector3 shakeVec = new Vector3(0.1f, 0.1f, 0);
		iTween.ShakePosition(dishes, shakeVec, 2);
		
		if (audio.isPlaying == false)
		{
			if (mgr_Game.s_Instance.isSFXActive)
			{
				currAudioClip = (AudioClip)Resources.Load("sfx_DishCrash");
				this.audio.PlayOneShot(currAudioClip);
			}
		}
	}
	
	public void DisplayFieldScore(int theScore)
	{
		fieldScore.Text = theScore.ToString();
		// Slides the score text up from y -5.18 over three seconds; the completion callback is
		// routed to this object, which clears the text.
		iTween.MoveFrom(fieldScoreGO, iTween.Hash("y", -5.18f, "time", 3, "oncomplete", "FieldScoreComplete", "oncompletetarget", this.gameObject));
	}
	
	public void FieldScoreComplete()
	{
		fieldScore.Text = string.Empty;
	}
}
