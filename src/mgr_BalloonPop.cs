/*
 * Runs one session of a wave-based balloon-pop game in Unity. When a config object raises its
 * completion event, Init resets counters, builds a pooled row layout of balloon icons and a fruit
 * rotation, and then a delayed two-step countdown leads into StartGame. During PlayTime, Update
 * turns a vertical drag inside a bottom-of-screen zone into a fling of the fruit on the serving
 * board, then loads the next fruit. Balloons report back through ScoreBalloon or KillBalloon. Once
 * every balloon of a wave is counted, EndCurrentWave either ends the game or clears the icons,
 * drains the progress bar and reruns the countdown for the next wave. currWave counts from 1,
 * while most per-wave arrays are read at currWave-1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mgr_BalloonPop : MonoBehaviour {
	public enum GameMode {Init, Countdown, PlayTime, WaveExpired, GameOver, Results, Restart};
	/// <summary>
	/// Assigned in Awake, so other scripts can reach the manager through it from their Start
	/// methods; the last instance to wake replaces any earlier one.
	/// </summary>
	public static mgr_BalloonPop s_Instance;	
	
	/// <summary>
	/// Gates the rest of the class: Update reads touches only in PlayTime, LoadFruit does nothing
	/// in WaveExpired, and OnApplicationPause skips pausing in Init, GameOver and Results.
	/// </summary>
	public GameMode myMode;
	public int fruitState; //0 = not serving board, 1 = serving board
	public bool isGamePaused;
	public UIPanelManager gameMenu;
	public Camera myCam;
	
	
	/// <summary>
	/// Init clears it and StartCountdown sets it. While it is true, Update shows the live timer of
	/// nextActiveBalloon instead of "0.0".
	/// </summary>
	public bool updateNextBalloonTimerHUD;
	private int CountDownStep;
	public float gameSpeed;	
	/// <summary>
	/// SetInputZones assigns 0 or 2 from the screen width. Update uses the value to pick the
	/// divisor that scales a drag length.
	/// </summary>
	public int myPlatform; // 0 = iPhone, 1 = iPad, 2 = Android
	
	//BALLOON STUFF	 
	public int totWaves; //how many waves per round
	/// <summary>
	/// Starts at 1 in Init and is raised by NextLevel. Per-wave arrays are indexed with currWave-1,
	/// but lvlPointGates and lvlParents are read at currWave itself.
	/// </summary>
	public int currWave; //current increment
	
	/// <summary>
	/// Init adds each wave's balloon count to this total. EndCurrentWave ends the game once
	/// totBalloonsPopped reaches it.
	/// </summary>
	public int totPoppableBalloons;
	public int totBalloonsPopped;
	
	/// <summary>
	/// Reset from the config in StartGame for each wave. CheckForWaveCompletion compares the popped
	/// count of the wave against it.
	/// </summary>
	public int totPoppableBalloonsInCurrentWave;
	public int totBalloonsPoppedInCurrentWave;
	
	[HideInInspector]	
	public Mode_BalloonPop_Balloon nextActiveBalloon;
	
	//balloon level progress HUD stuff
	public GameObject progBar;
	public float lvlProg;
	public UIProgressBar lvlProgressDisplay;
	/// <summary>
	/// Init halves the entry at currWave to get knockScore; a gate of 40 gives 20.
	/// </summary>
	public float[] lvlPointGates;
	
	private bool progRefill;
	
	public float[] levelBonusTime; //0 = flower, 1 = buddy	
	public float[] buddyBonusTime; //0 = flower, 1 = buddy	
	
	//Icon stufff
	public GameObject ballooonIconHUD;
	public GameObject balloonIconPrefab;
	/// <summary>
	/// The pool is sized to the largest wave, so the same icons are reused for every wave.
	/// balloonIconHUDPositions keeps each icon's home local position, which BalloonIconOutroFinish
	/// restores.
	/// </summary>
	public GameObject[] balloonIcons;
	public Vector3[] balloonIconHUDPositions;
	private int maxBalloonsInIconRow;
	private Vector3 balloonIconHUDStartPos;
	
	/// <summary>
	/// After CreateBalloonIconHUD it holds the delay of the last icon's intro, which sums to the
	/// MAX value. CountdownStep uses it as the first countdown step's duration, floored at the MIN
	/// value.
	/// </summary>
	private float wavePunchScaleLength;
	private float wavePunchScaleLengthMIN;
	private float wavePunchScaleLengthMAX;
	
	/// <summary>
	/// After ClearBalloonIconHUD it holds the delay of the last icon's outro, which sums to 2.25.
	/// EndCurrentWave uses it to time the bar drain, floored at 0.8.
	/// </summary>
	private float progBarValueToLength;
	private float progBarValueToLengthMIN;
	private float progBarValueToLengthMAX;
	
	//timer HUD stuff
	public SpriteText timeDisplay;
	/// <summary>
	/// UltimateTimer of the last balloon in the current wave. StartGame reads its TotalTimeToRun,
	/// divided by 1000, as the length of the progress fill.
	/// </summary>
	private UltimateTimer currentWaveTimer;
	//STATS
	public int totBalloonMisses;
	public int totBalloonHits;
	/// <summary>
	/// Sized to the wave count in Init and indexed by currWave-1 in ScoreBalloon and KillBalloon.
	/// </summary>
	public int[] hitCounts;
	public int[] missCounts;
	public float gameFlings;	
	
	//cd stuff
	public GameObject cdObj;
	public PackedSprite cdSprite;
	/// <summary>
	/// The countdown goes through only two values: 3, which runs with the wave number, and then 2.
	/// </summary>
	private int cdStep;
	
	public GameObject cdWaveNumObj;
	public PackedSprite cdWaveNumSprite;
	private int cdWaveNumStep;
	
	/// <summary>
	/// Seconds that EndCurrentWave waits after the last balloon of a wave is counted.
	/// </summary>
	public int timeBetweenWaves;
	
	//kitchen
	public GameObject kitchen;
	
	public float knockScore;
	public bool knockActive;	
	
	//fruitstuff
	public Transform fruitParent;
	public Transform[] lvlParents;
	/// <summary>
	/// Raised by FruitCheckOut each time LoadFruit takes a fruit and lowered by FruitCheckIn.
	/// </summary>
	public int checkedOutFruits;
	public GameObject[] currLvlFruits;
	public GameObject[] lvl1Fruits;
	public GameObject[] lvl2Fruits;
	public GameObject[] lvl3Fruits;
	public GameObject[] lvl4Fruits;
	public GameObject[] lvl5Fruits;
	
	/// <summary>
	/// Index of the next fruit LoadFruit takes from currLvlFruits; it wraps back to 0 after the
	/// last entry.
	/// </summary>
	private int currFruitCount;
	/// <summary>
	/// The fruit last taken by LoadFruit. Update flings it and WaveExpired resets it.
	/// </summary>
	private GameObject activeFruit;
	public GameObject holidayFruit;
	
	public GameObject servingBoard;	
	
	//INPUT STUFF
	public Rect[] flickZones;
	/// <summary>
	/// Computed by SetInputZones in screen pixels with the origin at the bottom left, the same
	/// space as Touch.position.
	/// </summary>
	private Rect flickZone;
	/// <summary>
	/// True from a Began touch inside flickZone, while a fruit is served, until the next Ended or
	/// Canceled touch of any finger.
	/// </summary>
	private bool flickLocked;
	private Vector2 touchStartPosition;
	private float touchStartTime;
	public float minSwipeDist; // min distance traveled by touch to be considered a swipe
	public float maxSwipeDist; // max distance traveled by touch to be considered a swipe		
	public float maxSwipeTime; // max time for swipe to be performed		
	public float swipeDist;
	public float swipeTime;
	public float swipeVelocity;
	public float touchStopXPos;
	
	//GUI STUFF
	public GameObject pauseMenu;
	
	public bool isVOActive;
	public bool isSFXActive;
	public bool isMUSActive;
	
	//SFX
	public AudioClip swipeSound;
	public AudioClip balloonIconAdded;
	public AudioClip balloonIconRemoved;
	
	
	//SPECIAL EVENTS TRIGGER BASED ON THIS BOOL
	public bool isSpecialActive;
	public bool isVibrationActive;	

	public GameObject messages;
	public PackedSprite messageSprite;
	
	public GameObject results;
	

	public int fruitActive;
	public GameObject pauseLoadingTxtGO;
	private int iconPoolMAX;


	private int socialType;
	
	public void Awake(){
		s_Instance = this;		
	}
	
	public void Start(){
		// Init runs only when the config raises this event, so the config singleton must already
		// exist here. The settings manager is created from Resources and kept across scene loads
		// if absent, because SetInputZones reads its screen sizes during Init.
		mgr_BalloonPop_Config.s_Instance.MODE_CONFIGURATION_COMPLETE += ModeConfigurationCompleted;
		if(!mgr_Settings.s_Instance){
			Instantiate(Resources.Load("pf_Settings"));
			DontDestroyOnLoad(mgr_Settings.s_Instance);
		}
		
	}
	
	// Update is called once per frame
	public void Update () {
		// Countdown, WaveExpired and the other modes ignore touches and leave the timer text as it
		// is.
		if(myMode == GameMode.PlayTime){
			if(updateNextBalloonTimerHUD){
				// nextActiveBalloon is set in Init and StartGame, and handed on by each balloon that
				// pops or is missed. It is never null in PlayTime as long as wave 0 and the current
				// wave each have at least one balloon.
				timeDisplay.Text = nextActiveBalloon.balloonTimer.DisplayTimer(nextActiveBalloon.balloonTimer.TimeLeft);
			}
			else{
				timeDisplay.Text = "0.0";
			}
		
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					if (IsFingerInsideBounds(touch.position,flickZone)) {
						// fruitState becomes 1 only in ServeFruit, so a touch that begins while
						// the fruit is still moving onto the board is not tracked.
						if(fruitState == 1){
							touchStartPosition = touch.position;
							touchStartTime = Time.time;								
							flickLocked = true;
						} 
				   	}				
				}	
				else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){	
				  	if(flickLocked == true){
						// Only the vertical travel counts, and an upward drag is positive.
						// Example: on platform 0, a drag from y 100 to y 208 gives 108 / 0.9 =
						// 120.
						float startYPos = touchStartPosition[1];
						float endYPos = touch.position[1];
						
						switch (myPlatform) {
							default:
								swipeDist = (endYPos - startYPos)/0.9f;
								break;
							case 1:
								swipeDist = (endYPos - startYPos)/1.8f;
								break;
							case 2:
								// Platform 2 uses a smaller divisor when the device model string
								// is exactly "iPad".
								if(SystemInfo.deviceModel == "iPad"){
									swipeDist = (endYPos - startYPos)/1.3f;
								}
								else{
									swipeDist = (endYPos - startYPos)/1.2f;
								}
								break;
						}
						
						
						
						// Rounds the scaled drag length up to a fixed set of fling strengths, so
						// the fling distance comes in steps. Example: a raw 120 becomes 155. Anything
						// under 25 is left as it is.
						if(swipeDist >= 25f && swipeDist < 100f){
							swipeDist = 125f;
						}
						else if(swipeDist >= 100f && swipeDist < 150f){
							swipeDist = 155f;
						}
						else if(swipeDist >= 150f && swipeDist < 200f){
							swipeDist = 180f;
						}
						else if(swipeDist >= 200f && swipeDist < 250f){
							swipeDist = 200f;
						}
						else if(swipeDist >= 250f && swipeDist < 300f){
							swipeDist = 230f;
						}
						else if(swipeDist >= 300f){
							swipeDist = 245f;
						}
						
						// The duration runs from the Began touch, and the velocity uses the
						// stepped distance, not the raw one.
						swipeTime = Time.time - touchStartTime;						
					  	swipeVelocity = swipeDist / swipeTime;					  	
						touchStopXPos = touch.position[0];
						// A drag that is too short or takes longer than maxSwipeTime is discarded
						// with a log, and the fruit stays served.
						if(swipeDist < minSwipeDist){
							Debug.Log("Not enough swipe distance.");
						}
						else if(swipeTime > maxSwipeTime){
							Debug.Log("Not enough swipe time.");	
						}
						else{
							// Clearing fruitState blocks further flicks until the next fruit is
							// served. LoadFruit then puts the next fruit on the board right after
							// this one is sent flying.
							fruitState = 0;
							gameFlings++;
							activeFruit.SendMessage("Fling");
							if(isSFXActive){
								audio.PlayOneShot(swipeSound);
							}
							LoadFruit();
						}					
						//set flag stating that the next touch is locked out until finger lift
						flickLocked = false;				
				  	}							
				}
			}
		}
	}
	
	/// <summary>
	/// Builds a multi-line text of the state and score counters plus one line per wave. It reads
	/// hitCounts[currWave-1], so it needs Init to have run.
	/// </summary>
	private string PrintDebugScoring(){		
		
		string waveScoring = string.Empty;
		for (int i = 0; i < hitCounts.Length; i++) {			
			waveScoring += "\n" + "wave " + (i+1) + " hits: " + hitCounts[i] + " | misses: " + missCounts[i];
		}		
			return (
				"(state)total waves: " + totWaves + "\n" +
				"(state)total poppable balloons: " + totPoppableBalloons + "\n" +
				"(state)total poppable balloons in current wave: " + totPoppableBalloonsInCurrentWave + "\n" +
				"(state)total balloons popped: " + totBalloonsPopped + "\n" +
				"(state)total balloons popped in current wave: " + totBalloonsPoppedInCurrentWave + "\n" +
				"(score)total balloon hits: " + totBalloonHits + "\n" +
				"(score)total balloon hits in current wave: " + hitCounts[currWave-1] + "\n" +
				"(score)total balloon misses: " + totBalloonMisses + "\n" +
				"(score)total balloon misses in current wave: " + missCounts[currWave-1] + "\n" +
				"(score)total flings: " + gameFlings + "\n" +
				waveScoring
								
				);
	}
	private void ModeConfigurationCompleted(object obj,BalloonPopConfigEventArgs e){
		Debug.Log("ModeConfigurationCompleted! About to run main game Init()");
		Init();
 	}
	
	/// <summary>
	/// Order matters: counters and settings first, then the icon pool and fruit list, then balloon
	/// and input setup, and finally a 2-second delay before StartCountdown.
	/// </summary>
	public void Init(){
		myMode = mgr_BalloonPop.GameMode.Init;	
		
		// Restores full volume, since PauseGame mutes the listener.
		AudioListener.volume = 1;	
		
		isGamePaused = false;
		fruitActive = 0;
		
		//input states
		fruitState = 0; //disables pulp object/food item input
		updateNextBalloonTimerHUD = false;
		
		// Each option is on only when its stored value is exactly 1. A key that was never saved
		// reads as 0, so it starts off.
		if(PlayerPrefs.GetInt("pf_sfxState") == 1){
			isSFXActive = true;
		}
		else{
			isSFXActive = false;	
		}
		if(PlayerPrefs.GetInt("pf_fvoiceState") == 1){
			isVOActive = true;
		}
		else{
			isVOActive = false;	
		}	
		if(PlayerPrefs.GetInt("pf_musState") == 1){
			isMUSActive = true;
		}
		else{
			isMUSActive = false;	
		}
		if(PlayerPrefs.GetInt("pf_specialState") == 1){
			isSpecialActive = true;
		}
		else{
			isSpecialActive = false;	
		}	
		
		if(PlayerPrefs.GetInt("pf_vibrationState") == 1){
			isVibrationActive = true;
		}
		else{
			isVibrationActive = false;	
		}
		
		totWaves = mgr_BalloonPop_Config.s_Instance.waves.Length;
		currWave = 1; //currentLevel	
		
		lvlProgressDisplay.Text = "WAVE 1 OF " + mgr_BalloonPop_Config.s_Instance.waves.Length;
		
		// MIN and MAX are both 3.0, so the icon intro always spans 3 seconds.
		wavePunchScaleLengthMIN = 0.3f * 10f;
		wavePunchScaleLengthMAX = 0.3f * 10f;
		
		progBarValueToLengthMIN = 0.8f;
		progBarValueToLengthMAX = 2.25f;
		
		gameFlings = 0;
		hitCounts = new int[mgr_BalloonPop_Config.s_Instance.waves.Length];
		missCounts = new int[mgr_BalloonPop_Config.s_Instance.waves.Length];
		
		int totBalloonsInCurrWave = 0;
		int maxBalloonsCountWave = 0;
		iconPoolMAX = 0;
	
		//get total count of poppable for game from mgr config
		for (int i = 0; i < mgr_BalloonPop_Config.s_Instance.waves.Length; i++) {
			totBalloonsInCurrWave = mgr_BalloonPop_Config.s_Instance.waves[i].balloons.Length;
			totPoppableBalloons += totBalloonsInCurrWave;
			if(totBalloonsInCurrWave > maxBalloonsCountWave){
				maxBalloonsCountWave = totBalloonsInCurrWave;
			}		
		}
		
		//create the maximum possible icons we might need
		iconPoolMAX = maxBalloonsCountWave;
		
		totBalloonsPopped = 0;//reset	
		// Assumes wave 0 has at least one balloon, since nextActiveBalloon is taken from its first
		// entry.
		totPoppableBalloonsInCurrentWave = mgr_BalloonPop_Config.s_Instance.waves[0].balloons.Length;//1st round count of poppable
		totBalloonsPoppedInCurrentWave = 0; //reset
		nextActiveBalloon = mgr_BalloonPop_Config.s_Instance.waves[0].balloons[0].GetComponent<Mode_BalloonPop_Balloon>();
		
				
		//instantiate a pool of balloon icons - we structure and use them and just make
		//them look different with the help of our sprite manager names and numbers
		balloonIcons = new GameObject[iconPoolMAX];
		balloonIconHUDPositions = new Vector3[iconPoolMAX];
		
		maxBalloonsInIconRow = 10;
		
		Vector3 iconHUDPos = new Vector3(-5,0,0);
		float iconSize = 1.8f;
		
		GameObject curriconGO;
		int iconRow = 1;
		// Lays icons out in rows of 10, x from -5 stepping by 1 and each row 1.8 lower. Example:
		// index 9 sits at (4, 0) and index 10 starts row 2 at (-5, -1.8).
		for (int i = 0; i < balloonIcons.Length; i++) {
			balloonIcons[i] = Instantiate(balloonIconPrefab) as GameObject;
			curriconGO = balloonIcons[i];
			curriconGO.name = "balloonIcon" + (i+1);
			// Icons stay hidden until BalloonIconIntro switches each one on.
			curriconGO.active = false;
			curriconGO.transform.parent = ballooonIconHUD.transform;
			
			//1st row
			if(i >= maxBalloonsInIconRow){
				if(i % maxBalloonsInIconRow == 0){
					iconHUDPos.x = -5;
					iconRow++;
				}				
			}		
					
			balloonIconHUDPositions[i] = new Vector3(iconHUDPos.x++,-((iconRow-1) * iconSize),0);
			curriconGO.transform.localPosition = balloonIconHUDPositions[i];	
		}
		
		// Saved so CreateBalloonIconHUD can move the HUD back before applying each wave's
		// centering offset.
		balloonIconHUDStartPos = ballooonIconHUD.transform.position;
		
		//run countdown
		cdStep = 3; //3
		cdSprite.PlayAnim(cdStep);
		
		
		cdWaveNumStep = 0;
		cdWaveNumSprite.PlayAnim(cdWaveNumStep);
		

		//INIT ALL THEMES
		kitchen.SendMessage("Init");
		
		// Reads lvlPointGates[1] on the first wave, so the array needs at least two entries.
		knockScore = lvlPointGates[currWave] / 2;
		knockActive = false;
		
		currFruitCount = 0;		
		checkedOutFruits = 0;
		
		// The children of lvlParents[currWave] become the fruit rotation, each renamed with a
		// 1-based suffix, so the third child gets "3" appended.
		lvl1Fruits = new GameObject[lvlParents[currWave].GetChildCount()];
		for (int i = 0; i < lvl1Fruits.Length; i++) {
			lvl1Fruits[i] = lvlParents[currWave].GetChild(i).gameObject;
			lvl1Fruits[i].name = lvl1Fruits[i].name + (i+1);
		}
		
		// currLvlFruits is assigned only here in this class, and NextLevel only resets the index,
		// so every wave cycles through this same list.
		currLvlFruits = lvl1Fruits;
		
		
		
		fruitParent.BroadcastMessage("Init");
		
		InitializeBalloons();
		SetInputZones();

		flickLocked = false;
		StartCoroutine(StartDelay(2.0f));
		
	}//END INIT
	
	/// <summary>
	/// Each balloon receives Init with its 0-based wave index.
	/// </summary>
	private void InitializeBalloons(){
		Mode_BalloonPop_Balloon balloon;
		//send an init() msg to all balloons (they will auto remove + unipool themselves)
		for (int i = 0; i < mgr_BalloonPop_Config.s_Instance.waves.Length; i++) {
			foreach (GameObject balloonGO in mgr_BalloonPop_Config.s_Instance.waves[i].balloons) {
            	balloon = balloonGO.GetComponent<Mode_BalloonPop_Balloon>();
				balloon.SendMessage("Init",i);
			}
		}	
	}
	
	IEnumerator StartDelay(float waitTime) {    
    	yield return new WaitForSeconds(waitTime);
		StartCountdown();
	}
	public void StartCountdown(){
		cdStep = 3; //3
		cdObj.active = true;
		cdSprite.PlayAnim(cdStep);
		
		
		// Selects the wave-number frame counting from 0, so wave 1 plays frame 0.
		cdWaveNumStep = currWave-1;
		cdWaveNumObj.active = true;
		cdWaveNumSprite.PlayAnim(cdWaveNumStep);
		
		//setup the last balloon being popped to establish the awards timer - then set it to notify HUD on Update
		currentWaveTimer = mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons[mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length-1].GetComponent<UltimateTimer>();
		updateNextBalloonTimerHUD = true;
		timeDisplay.Text = nextActiveBalloon.balloonTimer.DisplayTimer(nextActiveBalloon.balloonTimer.TimeLeft);
		
		CreateBalloonIconHUD();
		// Mode becomes Countdown only after the icons and the first step are started.
		CountdownStep(cdStep);

		myMode = GameMode.Countdown;	
	}
	private void CountdownStep(int theStep){
		// Step 3 runs a MoveTo of the icon HUD to its own position. The HUD does not move, so the
		// tween works only as a timer lasting wavePunchScaleLength (at least 3 seconds) that then
		// calls CDStepComplete. Step 2 relies instead on the completion of its own punch scale.
		if(theStep != 2){
			Mode_BalloonPop_Orange.s_Instance.WaveCount(currWave - 1);
			iTween.MoveTo(ballooonIconHUD, iTween.Hash("position",ballooonIconHUD.transform.position,"time",(wavePunchScaleLength < wavePunchScaleLengthMIN) ? wavePunchScaleLengthMIN : wavePunchScaleLength, 
				"oncomplete", "CDStepComplete", 
				"oncompletetarget", gameObject
				));
			
			iTween.PunchScale(cdWaveNumObj,iTween.Hash("amount",new Vector3(2.0f,2.0f,0),"time",3.0f));	
			iTween.PunchScale(cdObj,iTween.Hash("amount",new Vector3(2.0f,2.0f,0),"time",3.0f));
		}
		else{
			Mode_BalloonPop_Orange.s_Instance.RSG(theStep);
			iTween.PunchScale(cdObj,iTween.Hash("amount",new Vector3(2.0f,2.0f,0),"time",3.0f,
				"oncomplete", "CDStepComplete",
				"oncompletetarget", gameObject
				));
		}		
	}
	
	/// <summary>
	/// Two stages: after step 3 it hides the wave number, switches to step 2 and loads the first
	/// fruit so it is on the board when play starts; after step 2 it hides the countdown and calls
	/// StartGame.
	/// </summary>
	private void CDStepComplete(){
		if(cdStep != 2){			
			iTween.Stop(cdWaveNumObj);
			cdWaveNumObj.transform.localScale = Vector3.one;
			cdWaveNumObj.active = false;
			cdStep = 2;
			cdSprite.PlayAnim(cdStep);
			CountdownStep(cdStep);
			LoadFruit();
		}
		else{
			cdObj.active = false;
			StartGame();
		}		
	}
	//CURRENT, PROVEN ICON APPROACH
	private void CreateBalloonIconHUD(){
		ballooonIconHUD.transform.position = balloonIconHUDStartPos;
		
		float iconTargetXPos = 0;
		float iconTargetYPos = 0;
		
		
		// A wave that fits in one row is shifted right to center it. Example: 6 balloons give (10
		// - 6 + 1) * 0.5 = 2.5 on x and -0.9 on y.
		if(mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length <= maxBalloonsInIconRow){
			iconTargetXPos = (maxBalloonsInIconRow - mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length + 1) * 0.5f;
			iconTargetYPos = -0.9f;
		}else{
			iconTargetXPos = 0.5f;
			
			// With several rows, only the partial last row is centered. Example: 23 balloons give
			// a remainder of 23 - 20 = 3, so icons 20 to 22 move right by (10 - 3) * 0.5 = 3.5.
			// BalloonIconOutroFinish later puts them back at their home positions.
			int remainder = mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length - (maxBalloonsInIconRow * (mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length / maxBalloonsInIconRow));
			if(remainder > 0){				
				int startingIndex = mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length - remainder;
				Debug.Log("startingIndex: " + startingIndex);
				for (int i = startingIndex; i < mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length; i++) {
					balloonIcons[i].transform.localPosition+= new Vector3 ((maxBalloonsInIconRow - remainder) * 0.5f, 0, 0);
				}
			}
		}
						
		ballooonIconHUD.transform.position += new Vector3(iconTargetXPos, iconTargetYPos, 0);
		wavePunchScaleLength = 0;
		
		// Staggers the intros by 3.0/count, so the last icon starts at 3.0 seconds; 6 balloons
		// give delays of 0.5, 1.0 and so on up to 3.0.
		for (int i = 0, count = mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length; i < count; i++) {
			wavePunchScaleLength += wavePunchScaleLengthMAX/count;
			
			balloonIcons[i].transform.localScale = new Vector3(1,1,1);
			
			StartCoroutine(BalloonIconIntro(balloonIcons[i], wavePunchScaleLength));
		}
	}
	
	/// <summary>
	/// After its delay, the icon is switched on, reset to frame 0 and punch-scaled, with the add
	/// sound played when the tween starts.
	/// </summary>
	IEnumerator BalloonIconIntro(GameObject go, float delay ){
		
		yield return new WaitForSeconds(delay);
		go.active = true;
		BalloonIcon icon = go.GetComponent<BalloonIcon>();
		icon.gameObject.GetComponent<PackedSprite>().PlayAnim(0);
		iTween.PunchScale(go, iTween.Hash("amount",new Vector3(2f,2f,0),"time",1.0f,
			"onstart",
			"PlayBalloonIconAddedSE",
			"onstarttarget", gameObject
			));
	}	
	private void PlayBalloonIconAddedSE(){
		if(isSFXActive){
			audio.PlayOneShot(balloonIconAdded);
		}		
	}
	/// <summary>
	/// Staggers the outros by 2.25/count, leaving progBarValueToLength at 2.25, which
	/// EndCurrentWave reads right after this call.
	/// </summary>
	private void ClearBalloonIconHUD(){		
		progBarValueToLength = 0;
		for (int i = 0, count = mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length; i < count; i++) {
			progBarValueToLength += progBarValueToLengthMAX/count;
			StartCoroutine(BalloonIconOutro(balloonIcons[i], progBarValueToLength));
		}
	}
	
	IEnumerator BalloonIconOutro(GameObject go, float delay ){
		yield return new WaitForSeconds(delay);
		iTween.ScaleTo(go,iTween.Hash("scale",new Vector3(0.01f,0.01f,0.01f),"time",0.8f,
			"onstart",
			"PlayBalloonIconRemovedSE",
			"onstarttarget", gameObject,
			"oncomplete", "BalloonIconOutroFinish", 
			"oncompleteparams", iTween.Hash("gameObject",go), 
			"oncompletetarget", gameObject
			));
	}
	
	/// <summary>
	/// Finds the icon's slot in the pool to restore its home position. That final position replaces
	/// the temporary (0,25,0), and the icon is left hidden at frame 0.
	/// </summary>
	private void BalloonIconOutroFinish(object completionObj){
		Hashtable completionParams = completionObj as Hashtable;
		GameObject obj = completionParams["gameObject"] as GameObject;
		obj.transform.localPosition = new Vector3(0,25,0);
		BalloonIcon icon = obj.GetComponent<BalloonIcon>();
		icon.gameObject.GetComponent<PackedSprite>().PlayAnim(0);
		obj.active = false;
		
		int inArrayIndex = System.Array.IndexOf(balloonIcons, obj);
		
		obj.transform.localPosition = balloonIconHUDPositions[inArrayIndex];
	}
	
	private void PlayBalloonIconRemovedSE(){
		if(isSFXActive){
			audio.PlayOneShot(balloonIconRemoved);
		}	
	}
	
	/// <summary>
	/// Only balloons of the current wave get their timers started. The bar fills from 0 to 0.9 over
	/// the last balloon's total time; for example, 30000 with timeScale 2 gives a tween time of 60.
	/// </summary>
	private void StartGame(){		
		//start current waves theme
		mgr_Audio_BalloonPop.s_Instance.PlayTheme(currWave-1);
		
		//config the level
		totPoppableBalloonsInCurrentWave = mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons.Length;//1st round count of poppable
		totBalloonsPoppedInCurrentWave = 0; //reset
		nextActiveBalloon = mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons[0].GetComponent<Mode_BalloonPop_Balloon>();	
		
		//start balloons WITHIN ONLY THE CURRENT WAVE - others are disabled
		Mode_BalloonPop_Balloon balloon;
		foreach(GameObject balloonGO in mgr_BalloonPop_Config.s_Instance.waves[currWave-1].balloons){

			balloon = balloonGO.GetComponent<Mode_BalloonPop_Balloon>();
			balloon.StartBalloonTimer();
		    
		}		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to",0.9f, "time",(currentWaveTimer.TotalTimeToRun / 1000.0f)* Time.timeScale , "onupdate", "FillProgressHUD", "onupdatetarget", gameObject));
			
		// PlayTime is set last, so Update reads touches only after the balloons and fill are
		// running.
		myMode = GameMode.PlayTime;
	}
	
	
	/// <summary>
	/// balloonIndex selects an icon in the pool. A miss counts toward the popped totals just as a
	/// hit does, so every balloon ends the wave once it is reported.
	/// </summary>
	public void KillBalloon(int balloonIndex){ //this is a miss
		
		GameObject balloonIconGO = balloonIcons[balloonIndex]; 
		// Any running intro tween is stopped, and alpha and scale are restored so the result
		// animation shows at full size.
		iTween.Stop(balloonIconGO);
		balloonIconGO.renderer.material.color = new Color(balloonIconGO.renderer.material.color.r, balloonIconGO.renderer.material.color.g, balloonIconGO.renderer.material.color.b, 1);
		balloonIconGO.transform.localScale = new Vector3(1,1,1);
		balloonIconGO.GetComponent<PackedSprite>().PlayAnim("ani_Miss");
		totBalloonMisses++;
		missCounts[currWave-1]++;
		totBalloonsPopped++;
		totBalloonsPoppedInCurrentWave++;
		CheckForWaveCompletion();
	}	
	
	public void ScoreBalloon(int balloonIndex){ //this is a hit
		
		GameObject balloonIconGO = balloonIcons[balloonIndex]; 
		iTween.Stop(balloonIconGO);
		balloonIconGO.renderer.material.color = new Color(balloonIconGO.renderer.material.color.r, balloonIconGO.renderer.material.color.g, balloonIconGO.renderer.material.color.b, 1);
		balloonIconGO.transform.localScale = new Vector3(1,1,1);
		balloonIconGO.GetComponent<PackedSprite>().PlayAnim("ani_Score");
		totBalloonHits++;
		hitCounts[currWave-1]++;
		totBalloonsPopped++;
		totBalloonsPoppedInCurrentWave++;
		CheckForWaveCompletion();
	}	
		
	private void CheckForWaveCompletion(){
		// The wave ends once the counted balloons reach the wave's total.
		if(totBalloonsPoppedInCurrentWave >= totPoppableBalloonsInCurrentWave) {
			StartCoroutine(EndCurrentWave(timeBetweenWaves));
		}
	}
	
	/// <summary>
	/// After the wave delay, the game ends if every balloon of every wave is counted. Otherwise
	/// per-wave hits and misses are logged to Flurry, the fruit is reset, the icons are cleared and
	/// the bar drains from full. The next wave starts 3 seconds after the drain, 5.25 seconds with
	/// the usual 2.25.
	/// </summary>
	IEnumerator EndCurrentWave(float delay) {
    	yield return new WaitForSeconds(delay);
		//in case of wave 5
		if(totBalloonsPopped >= totPoppableBalloons){
			EndGame();	
		}
		else{
			Dictionary<string, string> flurryHitDict = new Dictionary<string, string>();
			Dictionary<string, string> flurryMissDict = new Dictionary<string, string>();
			
			flurryHitDict.Add("Wave " + currWave.ToString() + " Pops",hitCounts[currWave-1].ToString());
			flurryMissDict.Add("Wave " + currWave.ToString() + " Misses",missCounts[currWave-1].ToString());
			
			FlurryAndroid.logEvent("g_Balloon_Pops_Wave_" + currWave.ToString(), flurryHitDict);
			FlurryAndroid.logEvent("g_Balloon_Misses_Wave_" + currWave.ToString(), flurryMissDict);
			
			
			lvlProgressDisplay.Value = 1;	
			WaveExpired();
			ClearBalloonIconHUD();
			iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to",0f, "time",(progBarValueToLength < progBarValueToLengthMIN) ? progBarValueToLengthMIN : progBarValueToLength, "onupdate", "FillProgressHUD", "onupdatetarget", gameObject));
			
			StartCoroutine(StartNewWave(((progBarValueToLength < progBarValueToLengthMIN) ? progBarValueToLengthMIN : progBarValueToLength) + 3.0f));
		}
	}	
	
	private void FillProgressHUD(float percent){
		lvlProgressDisplay.Value = percent;
	}
	
	/// <summary>
	/// NextLevel must run before StartCountdown so the countdown, icons and timer read the new
	/// wave.
	/// </summary>
	IEnumerator StartNewWave(float delay) {    
    	
		yield return new WaitForSeconds(delay);
		NextLevel();
		StartCountdown();
		
	}
	private void EndGame(){
		GameOver();
	}

//PLAYER INPUT CALLBACKS
	public void FruitCheckOut(){
		checkedOutFruits++;
	}
	public void FruitCheckIn(){
		checkedOutFruits--;
	}
	/// <summary>
	/// Puts the mode back to PlayTime and loads a fruit so flinging can go on.
	/// </summary>
	public void ExtendedPlay(){//optional extended play method after session ends
		
		myMode = GameMode.PlayTime;
		LoadFruit();
	}
	/// <summary>
	/// Skipped while a wave is expiring, so a fling near the end of a wave does not load another
	/// fruit. With 4 fruits the index runs 0, 1, 2, 3, 0.
	/// </summary>
	public void LoadFruit(){
		if(myMode != GameMode.WaveExpired){
			activeFruit = currLvlFruits[currFruitCount];//level management sets this array
			FruitCheckOut();
		
			if(currFruitCount == currLvlFruits.Length-1){
				currFruitCount = 0;
			}
			else{
				currFruitCount++;				
			}		
		
			servingBoard.SendMessage("LoadFruit",activeFruit);
			activeFruit.SendMessage("MoveOnServingBoard");
		}
	}
	//method to tell mgr this fruit is mine now
	public void ServeFruit(){
		activeFruit.transform.parent = null;//next fruit is coming
		fruitState = 1; //allow player to fling the active fruit	
	}
	
	//Level management
	//increment levels
	//increment lvl counter
	
	public void NextLevel(){		
		currWave++;
		lvlProgressDisplay.Text = "WAVE " + currWave + " OF " + mgr_BalloonPop_Config.s_Instance.waves.Length;	
		
		//reset level
		currFruitCount = 0;
	}//END NEXT_LEVEL()
	
	/// <summary>
	/// Passes currWave unchanged, while StartGame passes currWave-1 for the same theme call.
	/// </summary>
	IEnumerator NewTheme(float waitTime) {
        yield return new WaitForSeconds(waitTime);
		mgr_Audio_BalloonPop.s_Instance.PlayTheme(currWave);
	}
	
//WAVE, GAME STUFF
	public void WaveExpired(){		
		myMode = GameMode.WaveExpired;		
		
		activeFruit.SendMessage("ResetFruit");
		servingBoard.SendMessage("WaveExpired");
		if(s_Instance.isVibrationActive){
			iPhoneUtils.Vibrate(); 
		}
	}
	
	/// <summary>
	/// The results panel appears 7 seconds later, after the 6-second message scale of message 0 has
	/// finished.
	/// </summary>
	public void GameOver(){
		myMode = GameMode.GameOver;
		FlurryAndroid.logEvent("g_Games Completed_MODE_BALLOON_POP");
	 	GameStats();
		StartCoroutine(ShowMessage(0)); //bingo message is the last message before the results
		StartCoroutine(ResultsDelay(7.0f));
		
 	}
	 
	private void GameStats(){
		messages.active = false;
	}
	IEnumerator ResultsDelay(float waitTime) {    
    	yield return new WaitForSeconds(waitTime);
		messages.active = false;
		ResultsScreen();
	}
	private void ResultsScreen(){
		//called after win/lose
		results.SendMessage("DisplayResults");
		gameMenu.BringIn("pnl_Results");
 	}
	
	/// <summary>
	/// Shown only when the special option is on. The message is set to 1.75 scale and ScaleFrom
	/// grows it from 1 up to that size; any message but 0 hides itself through MessageComplete when
	/// done.
	/// </summary>
	public IEnumerator ShowMessage(int theMessage) {
		if(isSpecialActive){
			iTween.Stop(messages);
			yield return new WaitForSeconds(0.1f);
			messages.transform.localScale = new Vector3(1.75f,1.75f,1.0f);
			messages.active = true;
			messageSprite.PlayAnim(theMessage);
			
	        
			if(theMessage == 0){//bingo
				iTween.ScaleFrom(messages, iTween.Hash("scale",new Vector3(1f,1f,1),"time",6.0f));
			}
			else{
				iTween.ScaleFrom(messages, iTween.Hash("scale",new Vector3(1f,1f,1),"time",3.0f,
					"oncomplete", "MessageComplete",
					"oncompletetarget", gameObject
					));
				
			}
			
		}
		
	}
	
	public void MessageComplete(){
		messages.active = false;		
	}	
	
	public void MessageCompleteLvlUp(){
		messages.active = false;		
	}	
	
	/// <summary>
	/// The zone spans half the screen width and the bottom quarter of its height. Example: a width
	/// of 640 with screenWidthHalf 320 gives x = 320 - 160 = 160 and width 320.
	/// </summary>
	private void SetInputZones(){
		//scaled to ride above ads
		float halfScreenWidth = mgr_Settings.s_Instance.screenWidth * 0.5f;
		float inputHeight = mgr_Settings.s_Instance.screenHeight * 0.25f;
		
		float inputLeft = halfScreenWidth - mgr_Settings.s_Instance.screenWidthHalf/2f;
		
		flickZone.x = inputLeft;						
		flickZone.y = 0;						
		flickZone.width = halfScreenWidth;						
		flickZone.height = inputHeight;
		
		// A width of 320 or less gives platform 0, and anything wider gives 2.
		if(mgr_Settings.s_Instance.screenWidth <= 320){
			myPlatform = 0;
		}
		else if(mgr_Settings.s_Instance.screenWidth > 320 && mgr_Settings.s_Instance.screenWidth <= 640){
			myPlatform = 2;
		}
		else{
			myPlatform = 2;
		}
		
	}//END SET_INPUT_ZONES()
	
	public void OnApplicationPause(bool theState){
		
		// A false state means the app is coming back, so the game opens the pause menu unless it
		// is in Init, GameOver or Results.
		if(theState == false){	
			FlurryAndroid.logEvent("g_App Resumed");
			//fire pause stuff
			if(myMode != GameMode.GameOver && myMode != GameMode.Results && myMode != GameMode.Init){				
				PauseGame();
			}		
		}
		else{
			//do not fire anything here, the game is going to the background
			FlurryAndroid.logEvent("g_App Suspended");
			
		}
	}	
	
	/// <summary>
	/// Freezing timeScale also halts iTween and every WaitForSeconds coroutine until ResumeGame.
	/// </summary>
	public void PauseGame(){
		myCam.SendMessage("CancelShake");
		gameMenu.BringInImmediate("pnl_Pause");
		isGamePaused = true;
		AudioListener.volume = 0.0f;
		Time.timeScale = 0.0f;
	}
	
	/// <summary>
	/// Play resumes at timeScale 2.0, the same value set before the restart and menu loads.
	/// </summary>
	public void ResumeGame(){
		gameMenu.BringInImmediate("pnl_Game");
		Time.timeScale = 2.0f;
		AudioListener.volume = 1.0f;
		isGamePaused = false;
	}
	
	public void RestartGame(){
		
		mgr_Audio_BalloonPop.s_Instance.FadeOutTheme();
		pauseLoadingTxtGO.active = true;
		StartCoroutine(RestartDelay(1.0f));
	}
	
	IEnumerator RestartDelay(float waitTime) {    		
		// timeScale is set before waiting, because WaitForSeconds counts scaled time and would
		// never finish at 0 after a pause.
		Time.timeScale = 2.0f;
    	yield return new WaitForSeconds(waitTime);
		Application.LoadLevel("Mode_BalloonPop");
	}
	
	public void MainMenu(){
		
		mgr_Audio_BalloonPop.s_Instance.FadeOutTheme();
		pauseLoadingTxtGO.active = true;
		// Stores a flag that the game was left to the menu before the scene loads.
		PlayerPrefs.SetInt("pf_fromGame",1);
		StartCoroutine(MainMenuDelay(1.0f));
	}
	
	IEnumerator MainMenuDelay(float waitTime) {  		
		Time.timeScale = 2.0f;
    	yield return new WaitForSeconds(waitTime);
		Application.LoadLevel("Menu");
	}
	
	public bool IsFingerInsideBounds(Vector2 touchPosition, Rect analogBounds)
	{
		return analogBounds.Contains(touchPosition);
	}	
	
	
}//END CLASS
