/*
 * Runs one round of a fruit-flinging game as a scene singleton. Init resets score, level, HUD and
 * the scene's helper objects, then a two-second delay and a three-step countdown lead into
 * StartGame. After that, Update turns upward swipes that begin in a bottom-centre zone into flings
 * of the fruit on the serving board. Other objects report back through public methods such as
 * ServeFruit, ScoreFruit, TimerExpired and GameOver. This class answers with SendMessage and
 * BroadcastMessage calls to the kitchen, blenders, board, balloon, lime and microwave. myMode
 * gates which steps run, and pause, restart and menu exit work through Time.timeScale and scene
 * loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class mgr_Game : MonoBehaviour {
	/// <summary>
	/// Round phases. Update only handles input in PlayTime, LoadFruit refuses to run in
	/// TimerExpired, and OnApplicationPause skips the pause menu in Init, GameOver and Results.
	/// </summary>
	public enum GameMode
	{
		Init				      =	0,
        Countdown                 = 1,
        PlayTime                  = 2,
        TimerExpired              = 3,
        GameOver                  = 4,
        Results                   = 5,
        Restart                   = 6
	}
	/// <summary>
	/// Frame indices for messageSprite passed to ShowMessage; ShowMessage is also called here with
	/// 1, 5 and 6, which have no name in this enum.
	/// </summary>
	public enum Messages { LevelUp = 0, Bank = 2, Board = 3, BalloonBonus = 7, HolidayBonus = 8 }
	
    #region Variables and Properties -------------------------------

    public GameMode             myMode;
	/// <summary>
	/// 1 while a served fruit waits to be flicked (set by ServeFruit), 0 once it is flung; Update
	/// only starts a swipe while it is 1.
	/// </summary>
	public int					fruitState;
    public bool                 isGamePaused;
    public UIPanelManager       gameMenu;
	public Camera               myCam;
    private int                 CountDownStep;

    public static mgr_Game       s_Instance = null;  
    public float                gameSpeed;
    /// <summary>
    /// Selects the divisor that scales raw swipe pixels in Update; SetInputZones sets 0 for screens
    /// up to 320 wide and 2 otherwise.
    /// </summary>
    public int                  myPlatform;

    //for game levels-

    public int                  totLevels;
    /// <summary>
    /// Levels are 1-based, so lvlPointGates, levelBonusTime and buddyBonusTime are indexed by
    /// currLevel and need more than totLevels entries.
    /// </summary>
    public int                  currLevel;
    
    public GameObject           progBar;
    /// <summary>
    /// Fraction of the current level gate reached, lvlScore / lvlPointGates[currLevel]; a value of
    /// 1 or more triggers NextLevel.
    /// </summary>
    private float               lvlProg;
    public UIProgressBar        lvlProgressDisplay;
    public float[]              lvlPointGates;
    /// <summary>
    /// Set when a level-up is pending so that ScoreFruit skips its own bar tween;
    /// ProgRefillComplete clears it.
    /// </summary>
    private bool                progRefill;

    //for game timer-

    public float[]              levelBonusTime;
    public float[]              buddyBonusTime;
    public Timer                gameTimer;
    public Material             timerMat; 
    public float                startGameTime;
    private float               currGameTime;
    public SpriteText           timeDisplay;

    //for game stats-

    public delegate void NukeBoardHandler();
    /// <summary>
    /// Static, so subscribers outlive this scene object; Init clears it for each round. NukeBoard
    /// checks it for null because it may have no subscribers.
    /// </summary>
    public static event NukeBoardHandler onNukeBoard;

    public int                  gameScore;
    /// <summary>
    /// Points counted toward the current gate; on level-up the gate is subtracted, so any overflow
    /// counts toward the next level.
    /// </summary>
    private int                 lvlScore;
    public SpriteText           scoreDisplay;
    public int                  hitStreak;
    /// <summary>
    /// Init clears entries 0 to 6, so the array needs at least seven slots.
    /// </summary>
    public int[]                killCounts;
    public int                  nukesThisGame;
    public int                  nukeMultiplier = 1;
    public float                gameFlings;
    public float                gameKills;
    public float                gamePercent;
    
    //for game start countdown-

    public GameObject           cdObj;
    public PackedSprite         cdSprite;
    /// <summary>
    /// Countdown frame, from 0 to 2; reaching 3 in CDStepComplete starts the round.
    /// </summary>
    private int                 cdStep;

    //for kitchen drama-


    public GameObject           kitchen;
    public float                knockScore;
    /// <summary>
    /// While true, a strong device shake in Update or a call to CabinetTap opens the cabinet once
    /// and clears this flag.
    /// </summary>
    public bool                 knockActive;
    /// <summary>
    /// Guards the once-per-level knock at half progress in ScoreFruit; NextLevel and
    /// ProgRefillComplete clear it.
    /// </summary>
    private  bool               knockUsed;

    //for character creation-

    public Transform            fruitParent;
    public Transform[]          lvlParents;
    /// <summary>
    /// Fruits handed out minus fruits returned, kept by FruitCheckOut and FruitCheckIn.
    /// </summary>
    public int                  checkedOutFruits;
    /// <summary>
    /// Refers to one of the lvlNFruits arrays rather than a copy, since arrays are reference types,
    /// so writes through it (InitializeHolidayBonus) change that level's array.
    /// </summary>
    public GameObject[]         currLvlFruits;
	public GameObject[]		    lvl1Fruits;
	public GameObject[]		    lvl2Fruits;
	public GameObject[]		    lvl3Fruits;
	public GameObject[]		    lvl4Fruits;
	public GameObject[]		    lvl5Fruits;
	public GameObject[]		    lvl6Fruits;
	public GameObject[]		    lvl7Fruits;
	/// <summary>
	/// Index of the next fruit to load; it wraps to 0 after the last element and is reset on each
	/// level change.
	/// </summary>
	private int 			    currFruitCount;
	private GameObject		    activeFruit;
	
	public GameObject		    holidayFruit;
	/// <summary>
	/// These three fields let ResetHolidayBonus put back the fruit that InitializeHolidayBonus
	/// replaced.
	/// </summary>
	private GameObject		    fruitSwappedForHolidayFruit;
	private int 			    fruitSwappedForHolidayFruitIndex;
	private int 			    levelThatSwapOccured;
	
	public GameObject		    servingBoard;
	public PackedSprite		    fruitDisplay;

	public Transform		    blenderParent;
	public Transform		    cuttingBoard;
	public GameObject		    balloon;
	private bool			    isBalloonActive;
	public int				    balloonPops;
	
	public bool				    isMicroActive;
	public GameObject		    microwave;

	public GameObject		    lime;
	/// <summary>
	/// Progress fraction at which the lime is placed for this level: random between 0 and 0.75 for
	/// level 1, and between 0.25 and 0.5 after that.
	/// </summary>
	private float			    limeDeployPct;
	private bool			    isLimeDeployed;


    //for flick controls-

	public Rect[]			    flickZones;
	/// <summary>
	/// Screen rectangle where a swipe must begin, with its origin at the bottom-left as for Unity
	/// touch positions; built by SetInputZones.
	/// </summary>
	private Rect			    flickZone;
	/// <summary>
	/// True from a touch that began in flickZone while a fruit was served until the next touch ends
	/// or is cancelled.
	/// </summary>
	private bool			    flickLocked;
	private Vector2			    touchStartPosition;
	private float			    touchStartTime;
	public  float			    minSwipeDist;
	public  float			    maxSwipeDist;
	public  float			    maxSwipeTime;
	public  float			    swipeDist;
	public  float			    swipeTime;
	public  float			    swipeVelocity;
    public  float               touchStopXPos;

    
    //for overlay menus-

    public GameObject           pauseMenu;

    //for sound management-

    public bool                 isVOActive;
    public bool                 isSFXActive;
    public bool                 isMUSActive;
    public AudioClip            swipeSound;

    //for gameroom-

    public bool                 isSpecialActive;
    public bool                 isVibrationActive;

    //for HUD stuff-
    
    public GameObject           messages;
    public PackedSprite         messageSprite;
    
    //for big results-

    public GameObject           results;
    
    //for game shortcut-

    public int                  fruitActive;

    //for pause menu-

    public GameObject           pauseLoadingTxtGO;
    public bool                 timerExpired;
    private int socialType;
    #endregion 

    #region Core Methods -------------------------------------------
    void Awake()
    {
        // Set in Awake so other objects can reach this instance from their own Start.
        s_Instance = this;
    }

	void Start ()
    {
        // When no settings object exists, one is created and kept across scene loads before Init
        // runs, because SetInputZones reads its screen sizes.
        if (!mgr_Settings.s_Instance)
        {
            Instantiate(Resources.Load("pf_Settings"));
            DontDestroyOnLoad(mgr_Settings.s_Instance);
        }

        Init();
    }

	void Update () 
    {
        // Runs only in PlayTime; during the countdown, after time-out and at game over, no input
        // or streak checks happen.
        if (myMode == GameMode.PlayTime)
        {
            if (knockActive)
            {
                // The squared length is compared with 2.25, so any acceleration vector longer than
                // 1.5 counts as a knock.
                if (Input.acceleration.sqrMagnitude > 2.25f)
                {
                    kitchen.SendMessage("OpenCabinetStart");
                    knockActive = false;
                }
            }
    		// Exactly ten consecutive hits opens the vent; the streak is then zeroed, so the next
    		// vent needs ten more.
    		if (hitStreak == 10)
    		{
                kitchen.SendMessage("OpenVentStart");
                ResetHitStreak();
    		}

            // All touches are scanned, and whichever touch ends first after a lock completes the
            // swipe.
            foreach (Touch myTouch in Input.touches) 
            {
                if (myTouch.phase == TouchPhase.Began)
                {
                    if (IsFingerInsideBounds(myTouch.position, flickZone))
                    {
                        if (fruitState == 1)
                        {
                            touchStartPosition = myTouch.position;
                            touchStartTime = Time.time;                            
                            flickLocked = true;
                        }
                    }
                }
                if (myTouch.phase == TouchPhase.Ended || myTouch.phase == TouchPhase.Canceled)
                {
                    if (flickLocked)
                    {
                        // Only vertical travel counts; an upward swipe is positive because touch y
                        // grows upward.
                        float startYPos = touchStartPosition[1];
                        float currYPos = myTouch.position[1];
                        // Raw pixels are divided by a per-platform factor; for example, a
                        // 180-pixel drag on platform 1 gives 180 / 1.8 = 100.
                        if (myPlatform == 2)
                        {
                            if (SystemInfo.deviceModel == "iPad")
                            {
                                swipeDist = (currYPos - startYPos) / 1.3f;
                            }
                            else
                            {
                                swipeDist = (currYPos - startYPos) / 1.2f; 
                            }    
                        }
                        else if (myPlatform == 1)
                        {
                            swipeDist = (currYPos - startYPos) / 1.8f;
                        }
                        else
                        {
                            swipeDist = (currYPos - startYPos) / 0.9f; 
                        }
                        // Scaled distances from 25 up snap to fixed fling strengths: 100 falls in
                        // the 100–150 band and becomes 155, anything from 300 becomes 245, and
                        // values under 25 pass unchanged.
                        if (swipeDist >= 25 && swipeDist < 100)
                        {
                            swipeDist = 125; 
                        }
                        else if (swipeDist >= 100 && swipeDist < 150)
                        {
                            swipeDist = 155;
                        }
                        else if (swipeDist >= 150 && swipeDist < 200)
                        {
                            swipeDist = 180;
                        }
                        else if (swipeDist >= 200 && swipeDist < 250)
                        {
                            swipeDist = 200;
                        }
                        else if (swipeDist >= 250 && swipeDist < 300)
                        {
                            swipeDist = 230;
                        }
                        else if (swipeDist >= 300)
                        {
                            swipeDist = 245;
                        }
                        // Time since touch-down; the velocity is the snapped distance divided by
                        // this time.
                        swipeTime = Time.time - touchStartTime;
                        swipeVelocity = swipeDist / swipeTime;
                        touchStopXPos = myTouch.position[0];
                        // A swipe that is too short or too slow leaves the fruit served with
                        // fruitState still 1, so the player can try again.
                        if (swipeDist < minSwipeDist)
                        {
                            Debug.Log("Not enough swipe distance.");
                        }
                        else  if (swipeTime > maxSwipeTime)
                        {
                            Debug.Log("Not enough swipe time.");
                        }
                        else
                        { 
                            // fruitState drops to 0 before LoadFruit, so no new swipe can begin
                            // until ServeFruit marks the next fruit ready.
                            fruitState = 0;
                            gameFlings++;
                            activeFruit.SendMessage("Fling");
                            if (isSFXActive) audio.PlayOneShot(swipeSound);
                            LoadFruit();
                        }
                        flickLocked = false;
                    }
                }
            }
        }
    }
    #endregion 

    #region General Methods ----------------------------------------


    /// <summary>
    /// Resets the per-round values and the scene's helper objects, then starts the two-second delay
    /// before the countdown; Start calls it once per scene load.
    /// </summary>
    public void Init()
    {
        myMode = GameMode.Init;
        onNukeBoard = null;
        
        AudioListener.volume = 1;
        isGamePaused = false;

        fruitActive = 0;
        fruitState = 0;
        // Each preference is on only when stored as 1; a missing key reads as 0, so that option
        // starts off.
        if (PlayerPrefs.GetInt("pf_sfxState") == 1)
        {
            isSFXActive = true;
        }
        else
        {
            isSFXActive = false;
        }
        if (PlayerPrefs.GetInt("pf_fvoiceState") == 1)
        {
            isVOActive = true;
        }
        else
        {
            isVOActive = false;
        }
        if (PlayerPrefs.GetInt("pf_musState") == 1)
        {
            isMUSActive = true;
        }
        else
        {
            isMUSActive = false;
        }
        if (PlayerPrefs.GetInt("pf_specialState") == 1)
        {
            isSpecialActive = true;
        }
        else
        {
            isSpecialActive = false;
        }
        if (PlayerPrefs.GetInt("pf_vibrationState") == 1)
        {
            isVibrationActive = true;
        }
        else
        {
            isVibrationActive = false;
        }

        currLevel = 1;
        lvlProg = 0;
        UpdateProgressHUD(lvlProg);
        lvlProgressDisplay.Text = "LEVEL : 1";
       
        gameFlings = 0;
        gameKills = 0;
        lvlScore = 0;
        hitStreak = 0;
        gamePercent = 0;
        UpdateScoreHUD(false);
        killCounts[0] = 0;
        killCounts[1] = 0;
        killCounts[2] = 0;
        killCounts[3] = 0;
        killCounts[4] = 0;
        killCounts[5] = 0;
        killCounts[6] = 0;
        nukesThisGame = 0;

        cdStep = 0;
        cdSprite.PlayAnim(cdStep);
        kitchen.SendMessage("Init");
        // Half of the level-1 gate; for example, a gate of 200 gives 100.
        knockScore = lvlPointGates[currLevel] / 2;
        knockActive = false;
        
        currFruitCount = 0;
        checkedOutFruits = 0;
        // The round starts on the level-1 fruit queue at index 0, and UpdateFruitHUD shows that
        // first fruit.
        currLvlFruits = lvl1Fruits;
        UpdateFruitHUD();
        
        fruitParent.BroadcastMessage("Init");
        blenderParent.BroadcastMessage("Init");
        cuttingBoard.BroadcastMessage("Init");
   
        isBalloonActive = false;
        balloon.SendMessage("Init");
        balloonPops = 0;
        // The lime appears when level-1 progress reaches a random fraction between 0 and 0.75.
        limeDeployPct = UnityEngine.Random.Range(0.0f, 0.75f);

        SetInputZones();
        flickLocked = false;

        // Only the timer text is set here; the timer itself starts from startGameTime in
        // StartGame.
        gameTimer.SetText("1:40");
        StartCoroutine(StartDelay(2));
    }

    IEnumerator StartDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        StartCountdown();
    }

    private void StartCountdown()
    {
        // Shows the countdown object with frame cdStep, which is 0 after Init.
        cdObj.active = true;
        CountdownStep(cdStep);
        myMode = GameMode.Countdown;
    }

    private void CountdownStep(int theStep)
    {
        // Each step plays a three-second punch whose completion callback, CDStepComplete, advances
        // the step, so the steps chain without Update.
        Orange.s_Instance.RSG(theStep);
        iTween.PunchScale(cdObj, iTween.Hash("amount", new Vector3(2, 2, 0), "time", 3.0f, "oncomplete", "CDStepComplete", "oncompletetarget", gameObject));
    }

    private void CDStepComplete()
    {
        // Steps 0, 1 and 2 are shown; the third completion hides the countdown, starts play and
        // plays the level-1 theme.
        cdStep++;
        if (cdStep == 3)
        {
            cdObj.active = false;
            StartGame();
            mgr_Audio.s_Instance.PlayTheme(currLevel);
        }
        else
        {
            cdSprite.PlayAnim(cdStep);
            CountdownStep(cdStep);
        }
    }

    private void StartGame()
    {
        // The timer starts before the first fruit loads, and the mode switches to PlayTime last,
        // after which Update accepts swipes.
        gameTimer.StartTimer(startGameTime);
        LoadFruit();
        cuttingBoard.BroadcastMessage("RandomPlace");
        myMode = GameMode.PlayTime;
    }

	/// <summary>
	/// Paired with FruitCheckIn to count the fruits in play.
	/// </summary>
	public void FruitCheckOut()
	{
		checkedOutFruits++;
	}
	
	public void FruitCheckIn()
	{
		checkedOutFruits--;
	}
	
    /// <summary>
    /// Returns from TimerExpired to play and loads a fruit, which LoadFruit would refuse to do
    /// while the mode is still TimerExpired.
    /// </summary>
    public void ExtendedPlay()
    {
        myMode = GameMode.PlayTime;
        LoadFruit();
    }
    	
	/// <summary>
	/// Takes the fruit at currFruitCount, advances the index cyclically (with four fruits, index 3
	/// goes back to 0) and hands the fruit to the serving board; nothing happens once the timer has
	/// expired.
	/// </summary>
	public void LoadFruit()
	{
        if (myMode != GameMode.TimerExpired)
		{
			activeFruit = currLvlFruits[currFruitCount];
			FruitCheckOut();
			if (currFruitCount == (currLvlFruits.Length -1))
			{
				currFruitCount = 0;
			}
			else
			{
				currFruitCount++;
			}
            servingBoard.SendMessage("LoadFruit", activeFruit);
            activeFruit.SendMessage("MoveOnServingBoard");
		}
	}
	
	public void ServeFruit()
	{
		// Detaches the fruit from the board; the HUD then shows the following fruit because
		// LoadFruit already advanced the index.
		activeFruit.transform.parent = null;
        UpdateFruitHUD();
		fruitState = 1;
	}

    /// <summary>
    /// Adds the points to both totals, counts a kill, extends the streak and updates level
    /// progress. For example, a gate of 200 with lvlScore 230 gives lvlProg 1.15, so 200 is
    /// subtracted, 30 carries over and NextLevel runs.
    /// </summary>
    public void ScoreFruit(int calcVal)
    {
        gameKills++;

        lvlScore = lvlScore + calcVal;
        gameScore = gameScore + calcVal;
        hitStreak++;
        UpdateScoreHUD(false);

        // lvlPointGates holds floats, so this is real division, not integer division.
        lvlProg = lvlScore / lvlPointGates[currLevel];
		// The lime is placed at most once per level, when progress first reaches limeDeployPct.
		if (!isLimeDeployed)
		{
			if (lvlProg >= limeDeployPct)
			{
				lime.SendMessage("PlaceLime");
				isLimeDeployed = true;
			}
		}
        if (lvlProg >= 1)
        {
            UpdateProgressHUD(lvlProg);
            progRefill = true;
            int levelGate = (int)lvlPointGates[currLevel];
            lvlScore = lvlScore - levelGate;
            NextLevel();
        }
        // Without a pending level-up, the bar animates for three seconds toward the new fraction
        // through UpdateProgressHUD. At the last level, NextLevel does not clear progRefill, so
        // later calls skip this tween.
        if (!progRefill)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", lvlProgressDisplay.Value, "to", lvlProg, "time", 3.0f, "onupdate", "UpdateProgressHUD"));
        }
        // Once per level, at half progress, the kitchen starts its knock and message 6 is shown.
        if ((lvlProg >= 0.5f) && (!knockUsed))
        {
            kitchen.SendMessage("KnockStart");
            knockUsed = true;
            StartCoroutine(ShowMessage(6));
        }
    }

    public void CabinetTap()
    {
        if (knockActive)
        {
            kitchen.SendMessage("OpenCabinetStart");
            knockActive = false;
        }
    }
    	
	/// <summary>
	/// Adds the current level's buddy bonus time and shows message 1.
	/// </summary>
	public void BuddyBonus()
	{
        gameTimer.BonusTime(buddyBonusTime[currLevel]);
        StartCoroutine(ShowMessage(1));
	}
	
	public void BalloonBonus()
	{
		// Adds a fixed five seconds per pop, regardless of level.
		gameTimer.BonusTime(5);
		balloonPops++;
	}
	
	public void StartBalloon()
	{
		// Only one balloon can be active at a time; ResetBalloonFruit allows the next one.
		if (!isBalloonActive)
		{
			balloon.SendMessage("PlaceBalloon");
			isBalloonActive = true;
		}
	}
	
	public void ResetBalloonFruit()
	{
		isBalloonActive = false;
	}
	
	/// <summary>
	/// Returns false without pausing once the timer has expired, so callers can tell whether the
	/// pause took effect.
	/// </summary>
	public bool PauseTimer()
	{
        if (myMode == GameMode.TimerExpired)
        {
            return false;
        }
        else
        {
		    gameTimer.PauseTimer(true);
            return true;
        }
	}
	
	public void ResumeTimer()
	{
		gameTimer.PauseTimer(false);
	}

    public void MicroActive(bool isActive)
    {
        if (isActive)
            isMicroActive = true;
        else
            isMicroActive = false;
    }

    /// <summary>
    /// Shakes the camera, vibrates if vibration is enabled, then lets each subscriber of
    /// onNukeBoard react.
    /// </summary>
    public void NukeBoard()
    {
        myCam.SendMessage("Shake", 1);
        if (s_Instance.isVibrationActive) iPhoneUtils.Vibrate();
        if (onNukeBoard != null)
        {
            onNukeBoard();
        }
    }

    /// <summary>
    /// Resumes the timer, hands the multiplier to the microwave for scoring, then resets it to 1
    /// for the next nuke.
    /// </summary>
    public void NukeComplete()
    {
        ResumeTimer();
        isMicroActive = false;
		Debug.Log(nukeMultiplier);
        microwave.SendMessage("ScoreNuke", nukeMultiplier);
		nukeMultiplier = 1;
        mgr_Audio.s_Instance.RaiseAudioLevels();
    }
	
	/// <summary>
	/// Below totLevels, raises the level, adds that level's bonus time, swaps in the next fruit
	/// queue from its start, submits achievements, resets the bar and lime, and changes the music
	/// after four seconds. At totLevels it only holds the bar full.
	/// </summary>
	public void NextLevel()
	{
		if (currLevel < totLevels)
		{		
	        currLevel++;
			lvlProgressDisplay.Text = "LEVEL : " + currLevel;
			// Uses the new level's index, so levelBonusTime[2] is the reward for reaching level 2.
			gameTimer.BonusTime(levelBonusTime[currLevel]);			
            Orange.s_Instance.LevelUp();
				
			currFruitCount = 0;
				
			if (currLevel == 2)
			{
				currLvlFruits = lvl2Fruits;
				mgr_OpenFeint.s_Instance.SubmitAchievement(1187102);
			}
			else if (currLevel == 3)
			{
				currLvlFruits = lvl3Fruits;
				mgr_OpenFeint.s_Instance.SubmitAchievement(1187112);
			}
			else if (currLevel == 4)
			{
				currLvlFruits = lvl4Fruits;
				mgr_OpenFeint.s_Instance.SubmitAchievement(1187122);
			}
			else if (currLevel == 5)
			{
				currLvlFruits = lvl5Fruits;
				mgr_OpenFeint.s_Instance.SubmitAchievement(1187132);
			}
			else if (currLevel == 6)
			{
				currLvlFruits = lvl6Fruits;
				mgr_OpenFeint.s_Instance.SubmitAchievement(1187142);
				mgr_OpenFeint.s_Instance.SubmitAchievement(1375692);
			}
			else if (currLevel == 7)
			{
				currLvlFruits = lvl7Fruits;
				mgr_OpenFeint.s_Instance.SubmitAchievement(1375982);
			}
				
			// The blenders and kitchen learn the new level before the bar refills.
			blenderParent.BroadcastMessage("SetBlenders", currLevel);
            Kitchen.s_Instance.NewLevel(currLevel);
		    // The bar goes to 0 and then tweens to the carried-over score measured against the new
		    // gate.
		    ResetProgressHUD();
            UpdateFruitHUD();
            limeDeployPct = UnityEngine.Random.Range(0.25f, 0.5f);
            isLimeDeployed = false;

            StartCoroutine(NewTheme(4));
		}
        else
        {
            UpdateProgressHUD(1);
        }
        // Cleared on every call, including at the top level, so the knock can trigger again at the
        // next half-progress point.
        knockUsed = false;
	}

    IEnumerator NewTheme(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        mgr_Audio.s_Instance.PlayTheme(currLevel); 
    }

    /// <summary>
    /// Sets the mode first so LoadFruit stops handing out fruit, then resets the active fruit and
    /// notifies the serving board.
    /// </summary>
    public void TimerExpired()
    {
        timerExpired = true;
        myMode = GameMode.TimerExpired;
        activeFruit.SendMessage("ResetFruit");
        servingBoard.SendMessage("TimerExpired");
        if (s_Instance.isVibrationActive) iPhoneUtils.Vibrate();
    }

    /// <summary>
    /// Stops the board and blenders, logs completion, computes stats, shows message 5 and brings in
    /// the results after seven seconds.
    /// </summary>
    public void GameOver()
    {
        myMode = GameMode.GameOver;
        cuttingBoard.SendMessage("GameOver");
        blenderParent.BroadcastMessage("GameOver");
		FlurryAndroid.logEvent("g_Games Completed_MODE_CLASSIC");
        GameStats();
        StartCoroutine(ShowMessage(5));
        StartCoroutine(ResultsDelay(7));
    }
    
    IEnumerator GameOverDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        ResultsScreen();
    }

    private void GameStats()
    {
        messages.active = false;
        // Zero kills give 0 directly, which also avoids dividing 0 by 0 when nothing was flung.
        if (gameKills > 0)
        {
            // Hit rate truncated to a whole percent: 7 kills from 9 flings give 77.7…, which
            // floors to 77.
            gamePercent = Mathf.Floor(gameKills / gameFlings * 100) / 100 * 100;
        }
        else
        {
            gamePercent = 0;
        }
    }

    /// <summary>
    /// Hides the GameOver message before bringing in the results panel.
    /// </summary>
    IEnumerator ResultsDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        messages.active = false;
        ResultsScreen();
    }

    private void ResultsScreen()
    {
        results.SendMessage("DisplayResults");
        gameMenu.BringIn("pnl_Results");
    }

    public void ResetHitStreak()
    {
        hitStreak = 0;
    }
	
    public void UpdateProgressHUD(float tgtVal)
    {
		lvlProgressDisplay.Value = tgtVal;
    }

    public void ResetProgressHUD()
    {        
        // Acts only when there is progress; it then empties the bar and refills it from the
        // carried-over score.
        if (lvlProg > 0)
        {
            lvlProgressDisplay.Value = 0;
            ProgRefillComplete();
        }
    }

    public void ProgRefillComplete()
    {
        // Recomputed against the current gate; for example, 30 carried points against a gate of
        // 300 gives 0.1.
        lvlProg = lvlScore / lvlPointGates[currLevel];
        iTween.ValueTo(gameObject, iTween.Hash("from", lvlProgressDisplay.Value, "to", lvlProg, "time", 3.0f, "onupdate", "UpdateProgressHUD"));
        progRefill = false;
        // Also disarms the knock for the new level.
        knockActive = false;
        knockUsed = false;
    }
	
	public void UpdateScoreHUD(bool punchScore)
	{
		scoreDisplay.Text = gameScore.ToString();
        if (punchScore)
        {
		    iTween.PunchScale(scoreDisplay.gameObject, new Vector3(2, 2, 0), 2);
        }
	}
	
	public void UpdateFruitHUD()
	{
		// Shows the fruit that LoadFruit will hand out next, choosing its animation by the fruit's
		// tag.
		GameObject nextFruit = currLvlFruits[currFruitCount];
		fruitDisplay.PlayAnim(nextFruit.tag);
	}

    public IEnumerator ShowMessage(int theMessage)
    {
        // Nothing is shown when the special setting is off.
        if (isSpecialActive)
        {
            // Stops any running message tween and waits briefly so the new message starts from a
            // fresh scale.
            iTween.Stop(messages);
            yield return new WaitForSeconds(0.1f);
            messages.transform.localScale = new Vector3(1.75f, 1.75f, 1);
            messages.active = true;
            messageSprite.PlayAnim(theMessage);
            // Message 5 grows from scale 1 to 1.75 over six seconds with no completion callback,
            // so it stays until GameStats or ResultsDelay hides it. Message 6 shakes for three
            // seconds, and the others scale in over three seconds and then hide.
            if (theMessage == 5)
            {
                iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 6f));
            }
            else if (theMessage == 6)
            {
                messages.transform.localScale = new Vector3(1.75f, 1.75f, 1);
                iTween.ShakePosition(messages, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0), "time", 3f, "oncomplete", "MessageComplete", "oncompletetarget", gameObject));
            }
            else if (theMessage == (int)Messages.LevelUp)
            {
                iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 3f, "oncomplete", "MessageCompleteLvlUp", "oncompletetarget", gameObject));
            }
            else
            {
                iTween.ScaleFrom(messages, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 3f, "oncomplete", "MessageComplete", "oncompletetarget", gameObject));
            }
        }
    }

    public void MessageComplete()
    {
        messages.active = false;
    }

    public void MessageCompleteLvlUp()
    {
        messages.active = false;
    }
        
    private void SetInputZones()
    {
        // The zone is half the screen wide and the bottom quarter high, with its left edge at half
        // the width minus half of screenWidthHalf.
        float halfScreenWidth = mgr_Settings.s_Instance.screenWidth * 0.5f;
        float inputHeight = mgr_Settings.s_Instance.screenHeight * 0.25f;

        float inputLeft = halfScreenWidth - mgr_Settings.s_Instance.screenWidthHalf / 2f;
        flickZone.x = inputLeft;
        flickZone.y = 0;
        flickZone.width = halfScreenWidth;
        flickZone.height = inputHeight;

        // Screens up to 320 wide give 0; any wider screen gives 2.
        if (mgr_Settings.s_Instance.screenWidth <= 320)
        {
            myPlatform = 0;
        }
        else if ((mgr_Settings.s_Instance.screenWidth > 320) && (mgr_Settings.s_Instance.screenWidth <= 640))
        {
            myPlatform = 2;
        }
        else
        {
            myPlatform = 2;
        }
    }

    public void OnApplicationPause(bool theState)
    {
        // On resume (false), a round in progress, including the countdown, is put into the pause
        // menu.
        if (!theState)
        {
			FlurryAndroid.logEvent("g_App Resumed");
            if ((myMode != GameMode.GameOver) && (myMode != GameMode.Results) && (myMode != GameMode.Init))
            {
                PauseGame();
            }
        }
        else
        {
			FlurryAndroid.logEvent("g_App Suspended");
        }
    }

    /// <summary>
    /// A time scale of 0 also freezes WaitForSeconds coroutines and scaled tweens until ResumeGame.
    /// </summary>
    public void PauseGame()
    {
        myCam.SendMessage("CancelShake");
        gameMenu.BringInImmediate("pnl_Pause");
        isGamePaused = true;
        AudioListener.volume = 0;
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        gameMenu.BringInImmediate("pnl_Game");
        // Sets time scale 2, the same value the restart and menu delays set.
        Time.timeScale = 2;
        AudioListener.volume = 1;
        isGamePaused = false;
    }

    public void RestartGame()
    {
        mgr_Audio.s_Instance.FadeOutTheme();
        timerMat.color = new Color(0.5f, 0.5f, 0.5f, 1);
        pauseLoadingTxtGO.active = true;
        StartCoroutine(RestartDelay(1));
    }

    IEnumerator RestartDelay(float waitTime)
    {
        // The time scale is set non-zero first because WaitForSeconds counts scaled time and would
        // never finish at 0, as after PauseGame; at scale 2 the one-second wait takes about half a
        // real second.
        Time.timeScale = 2;
        yield return new WaitForSeconds(waitTime);
        Application.LoadLevel("Mode_Classic");
    }

    public void MainMenu()
    {
        mgr_Audio.s_Instance.FadeOutTheme();
        timerMat.color = new Color(0.5f, 0.5f, 0.5f, 1);
        pauseLoadingTxtGO.active = true;
        // Stores a flag in the preferences before leaving for the menu scene.
        PlayerPrefs.SetInt("pf_fromGame", 1);
        StartCoroutine(MainMenuDelay(1));
    }

    IEnumerator MainMenuDelay(float waitTime)
    {
        Time.timeScale = 2;
        yield return new WaitForSeconds(waitTime);
        Application.LoadLevel("Menu");
    }

    #endregion 

    #region Intra-class Methods ------------------------------------
	public bool IsFingerInsideBounds(Vector2 touchPosition, Rect analogBounds)
	{		
		return analogBounds.Contains(touchPosition);
	}
	
	/// <summary>
	/// Replaces the next fruit to load with holidayFruit, remembering the level, index and original
	/// fruit so ResetHolidayBonus can restore it.
	/// </summary>
	public void InitializeHolidayBonus()
	{
		levelThatSwapOccured = currLevel;
		fruitSwappedForHolidayFruitIndex = currFruitCount;
		fruitSwappedForHolidayFruit = currLvlFruits[currFruitCount];
		currLvlFruits[currFruitCount] = holidayFruit;
		UpdateFruitHUD();
	}
	
	public void ResetHolidayBonus()
	{
		// Restores the fruit only if the level has not changed, because after a level-up the queue
		// and index no longer match.
		if (levelThatSwapOccured == currLevel)
		{
			currLvlFruits[fruitSwappedForHolidayFruitIndex] = fruitSwappedForHolidayFruit;
		}
	}
	
	#endregion
}
