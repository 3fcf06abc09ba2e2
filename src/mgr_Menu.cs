/*
 * Runs the title scene. On a first visit it fades in from black, animates four title pieces
 * through a chain of tween callbacks, and then shows either the What's New panel or the main menu.
 * When the player returns from a level it skips all of that and snaps straight to the main menu.
 * Awake runs Init, which creates the shared settings object if it is absent and then applies the
 * saved option toggles through InitOptions, which depends on that object. Public panel handlers
 * move the titles between stored layouts and start or stop a fruit parade that Update times.
 * Option toggles, fruit-tap achievements, analytics events, external links and level loading go
 * through PlayerPrefs keys and the static instances of other managers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps no state across scenes itself; everything that must survive a level load lives in
/// PlayerPrefs or in the settings object kept by DontDestroyOnLoad.
/// </summary>
public class mgr_Menu : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Init, so each new instance of this class overwrites it.
	/// </summary>
	public static mgr_Menu s_Instance;

	public bool tempReset; //#==> use this to reset entire game

	public float menuDelay; //#==> tiem before moving on after huge splat fx

    //#==> UIPanelManager menu parent
    public UIPanelManager mainMenu; //#==> refers to UIPanelManager

    /// <summary>
    /// Covers the scene at start. On a first visit iTween fades it to zero alpha over 3 s and
    /// RemoveBlack deactivates it at 4 s; on a return from a game it is deactivated at once.
    /// </summary>
    public GameObject blackScreen;
    private Material matBlackScreen;

    //#==> Fruit parade needs..
    private bool isParadeRunning = false;
    /// <summary>
    /// StopParade broadcasts StopMovement to this object and all of its children, which halts every
    /// parade fruit in one call.
    /// </summary>
    public GameObject fruitParent;
    /// <summary>
    /// Fruit are sent out in array order, one per parade tick, wrapping back to index 0 after the
    /// last one.
    /// </summary>
    public GameObject[] fruitParade;
    /// <summary>
    /// Passed as the argument of every StartMovement message sent to a parade fruit.
    /// </summary>
    public Vector3 paradeStartPos;
    /// <summary>
    /// Index of the next fruit to send; Init and StopParade reset it to 0, so a restarted parade
    /// begins again from the first fruit.
    /// </summary>
    private int nextFruit;

    public GameObject adBanner;
    public GUITexture newsImage;
    public GameObject adLaunchButton;
    public GameObject adDismissButton;

    /// <summary>
    /// Each button receives PlayVoice from its matching Play...VO method, and only while the fruit
    /// voice toggle is on.
    /// </summary>
    public UIButton appleButton, bananaButton, tomatoButton, cantaloupeButton, pineappleButton, strawberryButton, figglecornButton;

    public UIButton whatsNewToMainMenuButton;

    public GameObject YouTubeGO;
	public GameObject gameCenterGO;

    public GameObject whatsNewGO;

    /// <summary>
    /// Sent PlayVoice when the splash begins with fruit voice on, and Roll when the splash hold
    /// ends.
    /// </summary>
    public GameObject menuOrange;
    /// <summary>
    /// Sent Roll when a game mode is picked, during the 3 s wait before the level loads.
    /// </summary>
    public GameObject loadingOrange;
    public Vector3 orangeRestPos;

    //#==> Title Positions
    public GameObject titlePresents;
    public GameObject titleKitchen;
    public GameObject titleCarnage;
    public GameObject titleSplat;
    /// <summary>
    /// Each title array holds poses by index: 0 is the starting pose set in Init, 1 the splash
    /// target, 2 the main-menu layout and 3 the layout used with What's New and the other panels. A
    /// pose copies position, eulerAngles and localScale from its Transform. presentsPos is only
    /// read at indices 0 and 1.
    /// </summary>
    public Transform[] presentsPos;
    public Transform[] titleKitchenPos;
    public Transform[] titleCarnagePos;
    public Transform[] titleSplatPos;

	//#==> SFX
	public AudioClip sfx_Swish;
	/// <summary>
	/// Played when the splat lands, whereas sfx_Swish plays as the kitchen and carnage titles fly
	/// in.
	/// </summary>
	public AudioClip sfx_Knife;

    /// <summary>
    /// Time.time at which the current parade wait began; Update measures elapsed time from here.
    /// </summary>
    private float startTime;
    private float elapsedTime;
    /// <summary>
    /// The real wait is twice this value because Update halves the elapsed time, so 0.5 gives 1 s
    /// and 5 gives 10 s. StartParade overwrites it on every tick.
    /// </summary>
    public float spawnInterval;      // 5sec

    /// <summary>
    /// Option toggles are read through StateNum, where 0 is off and 1 is on; InitOptions loads them
    /// from PlayerPrefs and the Toggle methods save them back.
    /// </summary>
    public UIStateToggleBtn sfxButton;
    public UIStateToggleBtn musButton;
    public UIStateToggleBtn fvoiceButton;
    public UIStateToggleBtn specialButton;
    public UIStateToggleBtn vibrationButton;

    /// <summary>
    /// Shown instead of the score splats until a high score has been saved; InitOptions chooses
    /// between the two.
    /// </summary>
    public GameObject menuTutBtnGO;
    public GameObject menuScoreSplats;
    public SpriteText menuScoreTxt;
    public SpriteText menuLvlTxt;

    /// <summary>
    /// Moved to (-1.4, 0, 0) in Init on the return-from-game path, where the splash sequence is
    /// skipped.
    /// </summary>
    public GameObject pnlSplash;
    public GameObject pnlMenu;
    /// <summary>
    /// Cleared when the reset panel opens and set to the completion text by ClearPrefs.
    /// </summary>
    public SpriteText resetConfirmTxt;

    
	/// <summary>
	/// Init runs in Awake so that s_Instance, the settings object and the option states exist
	/// before Start is called on scene objects.
	/// </summary>
	public void Awake(){
        Init(); 
    }
    /// <summary>
    /// Hooks the What's New back button, so a tap on it clears the What's New flag through
    /// OnWhatsNewButtonInput.
    /// </summary>
    public void Start()
    {
		whatsNewToMainMenuButton.AddInputDelegate( OnWhatsNewButtonInput ); //#==> Adding OnWhatsNewButtonInput() method to unity onpress
    }
	/// <summary>
	/// A parade tick happens only while isParadeRunning is set. Each tick sends one fruit and
	/// rearms the timer, so the parade keeps going until StopParade clears the flag.
	/// </summary>
	void Update(){
        if (isParadeRunning)
        {            
            //#==> variables for controlling the spawn interval
            elapsedTime = (Time.time - startTime) / 2; // calculate how much time has passed since the parade started, divide by 2 to speed things up.
            if (elapsedTime >= spawnInterval)          // if 5 seconds have passed
            {
                // Cleared first so that this tick fires only once; StartParade below sets it
                // again.
                isParadeRunning = false;    // reset control variable for the next parade
                //#==> if we've already spawned through the whole set of spawn locations, go back to the beginning.
                if (nextFruit == fruitParade.Length)
                {
                    nextFruit = 0;
                }
                // The wrap check runs before indexing, so with three fruit the order is 0, 1, 2,
                // 0, and so on. SendMessage reaches every component on that fruit that defines
                // StartMovement.
                fruitParade[nextFruit].SendMessage("StartMovement", paradeStartPos);
                nextFruit++;

                // Every later fruit uses a fixed interval of 5, a 10 s real gap, while the first
                // fruit after a panel change uses the caller's interval.
                StartParade(5);
            }		
		}				
	}//---void Update()
	
	//#*~> This is a built-in Unity Method checks if this application is active
	public void OnApplicationFocus (bool theState){
    }//---void OnApplicationFocus
	//----------------------------------------------------- END of BUILT-IN UNITY METHODS
	
	
	//#**************************************************
	//#**** Methods ***********************************
	//#**************************************************
	
	public void Init(){
        //#==> makes his instance the public one.
        s_Instance = this;

        //#==> Set volume constant for every scene. SFX will be set individually in this scene.
        AudioListener.volume = 1;

        //#==> This data is used for the modes, instantiated here because this is the only scene with access to the 
        //#==> play button
        if(!mgr_Settings.s_Instance){
            // Loads the settings prefab by name from a Resources folder. The next line uses
            // mgr_Settings.s_Instance right away, so it must already be set while the prefab is
            // being instantiated.
            Instantiate(Resources.Load("pf_Settings"));
            // Keeps the settings object across level loads, so later visits to this scene find it
            // and skip the load.
            DontDestroyOnLoad(mgr_Settings.s_Instance);
        }

        //#==> turns on or off sfx, mus, and voice fruit
        InitOptions();
		
        //#*~> Set titles positions
        titlePresents.transform.position = presentsPos[0].position;
		// All four titles start from pose 0 on each visit, before either the splash or the instant
		// menu moves them.
		titlePresents.transform.eulerAngles = presentsPos[0].eulerAngles;
		titlePresents.transform.localScale = presentsPos[0].localScale;
        titleKitchen.transform.position = titleKitchenPos[0].position;
        titleKitchen.transform.eulerAngles = titleKitchenPos[0].eulerAngles;
        titleKitchen.transform.localScale = titleKitchenPos[0].localScale;
        titleCarnage.transform.position = titleCarnagePos[0].position;
        titleCarnage.transform.eulerAngles = titleCarnagePos[0].eulerAngles;
        titleCarnage.transform.localScale = titleCarnagePos[0].localScale;
        titleSplat.transform.position = titleSplatPos[0].position;
        titleSplat.transform.eulerAngles = titleSplatPos[0].eulerAngles;
        titleSplat.transform.localScale = titleSplatPos[0].localScale;

		//#==> Fruit Parade stuff
        isParadeRunning = false;
        // The parade stays idle until a panel path calls StartParade.
        nextFruit = 0;

        //#==> This checks if we are retuning from game, so we can jump split screen
        if (PlayerPrefs.GetInt("pf_fromGame") == 1)
        {
            // Return-from-game path: there is no fade and no splash, the titles jump to pose 2 and
            // the main menu comes in without animation.
            pnlSplash.transform.position = new Vector3(-1.4f, 0, 0);
            blackScreen.active = false;
            ImmediateMenu();
            //#==> unset this flag
            PlayerPrefs.SetInt("pf_fromGame", 0);
        }
        else
        {
            // First-visit path: the 3 s fade below finishes before RemoveBlack fires at 4 s.
            StartCoroutine(RemoveBlack(4f));
            iTween.FadeTo(blackScreen, iTween.Hash("alpha", 0f, "time", 3f));
        }
	}//---void Init
 
	//#*~> This public method removes black
	public IEnumerator RemoveBlack(float theDelay){
		yield return new WaitForSeconds(theDelay);
		
		LoadMenu();
	}//---public IEnumerator RemoveBlack(float theDelay)
	
	//#*~> This method loads menu
	private void LoadMenu(){
        blackScreen.active = false;
        
        // Half a second after the black screen goes away, LoadMenuStart begins the splash.
        StartCoroutine(LoadMenuStart(0.5f));				
	}//---private void LoadMenu()
	
	//#*~> This public method loads menu
	public IEnumerator LoadMenuStart(float theDelay){
        yield return new WaitForSeconds(theDelay);

        // With fruit voice on, only the orange's PlayVoice is sent here and PresentsSplash is not
        // called from this method; with voice off, the title animation starts directly.
        if (fvoiceButton.StateNum == 1)
        {
            menuOrange.SendMessage("PlayVoice");
        }
        else
        {
            PresentsSplash();
        }
    }//---public IEnumerator LoadMenuStart(float theDelay)

    /// <summary>
    /// Snaps the three word titles to pose 2 with no tweens; titlePresents stays at pose 0, where
    /// Init left it.
    /// </summary>
    private void ImmediateMenu()
    {
        titleKitchen.transform.position = titleKitchenPos[2].position;
        titleKitchen.transform.eulerAngles = titleKitchenPos[2].eulerAngles;
        titleKitchen.transform.localScale = titleKitchenPos[2].localScale;
        titleCarnage.transform.position = titleCarnagePos[2].position;
        titleCarnage.transform.eulerAngles = titleCarnagePos[2].eulerAngles;
        titleCarnage.transform.localScale = titleCarnagePos[2].localScale;
        titleSplat.transform.position = titleSplatPos[2].position;
        titleSplat.transform.eulerAngles = titleSplatPos[2].eulerAngles;
        titleSplat.transform.localScale = titleSplatPos[2].localScale;

        // The 0.1 s wait moves the panel change to a later frame rather than doing it during
        // Awake.
        StartCoroutine(ImmediateMenuGo(0.1f));	
    }
    public IEnumerator ImmediateMenuGo(float theDelay)
    {
        yield return new WaitForSeconds(theDelay);

        // BringInImmediate shows the main panel without its transition, and the first fruit
        // follows 1 s later.
        mainMenu.BringInImmediate("pnl_MainMenu");
        StartParade(0.5f);
    }

    /// <summary>
    /// First link of the splash chain PresentsSplash, TitleSplash, SplashComplete, HoldOnSplash.
    /// iTween calls the oncomplete methods by name on this GameObject, so renaming any of them
    /// silently breaks the chain.
    /// </summary>
    public void PresentsSplash()
    {
        // Given a Transform as its position, iTween moves to that Transform's position; the bounce
        // lasts 1 s.
        iTween.MoveTo(titlePresents, iTween.Hash("position", presentsPos[1], "time", 1.0f,
            "easetype", "bounce", "oncompletetarget", this.gameObject, "oncomplete", "TitleSplash"));
    }

    public void TitleSplash()
    {
        audio.PlayOneShot(sfx_Swish);
        iTween.MoveTo(titleKitchen, iTween.Hash("position", titleKitchenPos[1], "time", 1.0f, "easetype", "linear"));
        // Only the carnage move carries the callback. All six tweens last 1 s, so they end
        // together.
        iTween.MoveTo(titleCarnage, iTween.Hash("position", titleCarnagePos[1], "time", 1.0f,
            "easetype", "linear", "oncompletetarget", this.gameObject, "oncomplete", "SplashComplete"));
        // The rotation and scale tweens read their targets from the same pose-1 Transforms, using
        // the Transforms' rotation and scale.
        iTween.RotateTo(titleKitchen, iTween.Hash("rotation", titleKitchenPos[1], "time", 1.0f ));
        iTween.RotateTo(titleCarnage, iTween.Hash("rotation", titleCarnagePos[1], "time", 1.0f ));
        iTween.ScaleTo(titleKitchen, iTween.Hash("scale", titleKitchenPos[1], "time", 1.0f));
        iTween.ScaleTo(titleCarnage, iTween.Hash("scale", titleCarnagePos[1], "time", 1.0f));
    }

    void SplashComplete()
    {
        audio.PlayOneShot(sfx_Knife);
        // The splat is placed at pose 1 without a move tween; the punch briefly enlarges it by
        // 1.25 and lets it settle back.
        titleSplat.transform.position = titleSplatPos[1].position;
        iTween.ScaleTo(titleSplat, iTween.Hash("punchscale", 1.25f, "time", 1.0f));
        // The titles hold at pose 1 for 6 s before HoldOnSplash rearranges them.
        StartCoroutine(HoldOnSplash(6f));
    }

    /// <summary>
    /// Picks the first panel from pf_WhatsNew_1_3. A missing key or a value of 1 shows What's New
    /// with the titles at pose 3; any other value shows the main menu with the titles at pose 2.
    /// Only the main-menu branch starts the parade.
    /// </summary>
    public IEnumerator HoldOnSplash(float theDelay)
    {
        yield return new WaitForSeconds(theDelay);

        //#==> bring this back off screen next time they come to the menu
        titlePresents.transform.position = presentsPos[0].position;
        menuOrange.SendMessage("Roll");
        //#==> bring in front panel
        if (PlayerPrefs.HasKey("pf_WhatsNew_1_3"))
        {
            if (PlayerPrefs.GetInt("pf_WhatsNew_1_3") == 1)
            {
                titleSplat.transform.position = titleSplatPos[3].position;
                titleSplat.transform.eulerAngles = titleSplatPos[3].eulerAngles;
                titleSplat.transform.localScale = titleSplatPos[3].localScale;
                titleKitchen.transform.position = titleKitchenPos[3].position;
                titleKitchen.transform.eulerAngles = titleKitchenPos[3].eulerAngles;
                titleKitchen.transform.localScale = titleKitchenPos[3].localScale;
                titleCarnage.transform.position = titleCarnagePos[3].position;
                titleCarnage.transform.eulerAngles = titleCarnagePos[3].eulerAngles;
                titleCarnage.transform.localScale = titleCarnagePos[3].localScale;
                mainMenu.BringIn("pnl_WhatsNew");
            }
            else
            {
                titleSplat.transform.position = titleSplatPos[2].position;
                titleSplat.transform.eulerAngles = titleSplatPos[2].eulerAngles;
                titleSplat.transform.localScale = titleSplatPos[2].localScale;
                titleKitchen.transform.position = titleKitchenPos[2].position;
                titleKitchen.transform.eulerAngles = titleKitchenPos[2].eulerAngles;
                titleKitchen.transform.localScale = titleKitchenPos[2].localScale;
                titleCarnage.transform.position = titleCarnagePos[2].position;
                titleCarnage.transform.eulerAngles = titleCarnagePos[2].eulerAngles;
                titleCarnage.transform.localScale = titleCarnagePos[2].localScale;
                mainMenu.BringIn("pnl_MainMenu");
                StartParade(0.5f);
            }
        }
        else
        {
            // First launch creates the key as 1, so later visits keep showing What's New until a
            // vote or the back button writes 0.
            PlayerPrefs.SetInt("pf_WhatsNew_1_3", 1);
            titleSplat.transform.position = titleSplatPos[3].position;
            titleSplat.transform.eulerAngles = titleSplatPos[3].eulerAngles;
            titleSplat.transform.localScale = titleSplatPos[3].localScale;
            titleKitchen.transform.position = titleKitchenPos[3].position;
            titleKitchen.transform.eulerAngles = titleKitchenPos[3].eulerAngles;
            titleKitchen.transform.localScale = titleKitchenPos[3].localScale;
            titleCarnage.transform.position = titleCarnagePos[3].position;
            titleCarnage.transform.eulerAngles = titleCarnagePos[3].eulerAngles;
            titleCarnage.transform.localScale = titleCarnagePos[3].localScale;
            mainMenu.BringIn("pnl_WhatsNew");
        }
    }

    //#==> These methods are calld from the UIPanelManager for each panel. They reorganize our titles for the next panel.
    // Called from main, BringIn back
    public void MainMenuFromNew()
	{
        // Snaps the titles back to pose 2 instead of tweening them, unlike BackFromAbout and
        // BackFromModeSelect.
        titleSplat.transform.position = titleSplatPos[2].position;
        titleSplat.transform.eulerAngles = titleSplatPos[2].eulerAngles;
        titleSplat.transform.localScale = titleSplatPos[2].localScale;
        titleKitchen.transform.position = titleKitchenPos[2].position;
        titleKitchen.transform.eulerAngles = titleKitchenPos[2].eulerAngles;
        titleKitchen.transform.localScale = titleKitchenPos[2].localScale;
        titleCarnage.transform.position = titleCarnagePos[2].position;
        titleCarnage.transform.eulerAngles = titleCarnagePos[2].eulerAngles;
        titleCarnage.transform.localScale = titleCarnagePos[2].localScale;
        StartParade(0.5f);
	}
	/// <summary>
	/// Only restarts the parade and leaves the title poses as they are.
	/// </summary>
	public void LoadMainMenu(){
        StartParade(0.5f);
	}
	/// <summary>
	/// Tutorial, About and Mode Select each stop the parade and tween the three word titles to pose
	/// 3 over 1 s. Options stops the parade without moving the titles.
	/// </summary>
	public void LoadTutorialMenu () 
	{
        StopParade();
        iTween.MoveTo(titleKitchen, iTween.Hash("position", titleKitchenPos[3], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleCarnage, iTween.Hash("position", titleCarnagePos[3], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleSplat, iTween.Hash("position", titleSplatPos[3], "time", 1.0f, "easetype", "linear"));
        FlurryAndroid.logEvent("m_Tutorial Launched");
        // mgr_OpenFeint unlocks the achievement only when a user is logged in; otherwise the call
        // does nothing.
        mgr_OpenFeint.s_Instance.SubmitAchievement(1185712);
    }
    public void LoadOptionsMenu()
    {
        StopParade();
        FlurryAndroid.logEvent("m_Options Launched");
    }
    public void LoadAboutMenu()
    {
        StopParade();
        iTween.MoveTo(titleKitchen, iTween.Hash("position", titleKitchenPos[3], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleCarnage, iTween.Hash("position", titleCarnagePos[3], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleSplat, iTween.Hash("position", titleSplatPos[3], "time", 1.0f, "easetype", "linear"));
        FlurryAndroid.logEvent("m_About Launched");
	}
	public void LoadModeSelectMenu () 
	{
        StopParade();
        iTween.MoveTo(titleKitchen, iTween.Hash("position", titleKitchenPos[3], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleCarnage, iTween.Hash("position", titleCarnagePos[3], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleSplat, iTween.Hash("position", titleSplatPos[3], "time", 1.0f, "easetype", "linear"));
	}
    public void LoadResetMenu()
    {
        // Clears the confirmation left by an earlier ClearPrefs, so the text only shows after a
        // reset made during this visit.
        resetConfirmTxt.Text = string.Empty;
    }
    //#==> Go back to Main Menu from About
	public void BackFromAbout () 
	{
        // Brings the titles back to pose 2 over 1 s. The first fruit leaves 1 s after StartParade,
        // which is when the tween ends.
        iTween.MoveTo(titleKitchen, iTween.Hash("position", titleKitchenPos[2], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleCarnage, iTween.Hash("position", titleCarnagePos[2], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleSplat, iTween.Hash("position", titleSplatPos[2], "time", 1.0f, "easetype", "linear"));
        StartParade(0.5f);
	}
	//#==> Go back to Main Menu from Mode Select
    public void BackFromModeSelect()
    {
        iTween.MoveTo(titleKitchen, iTween.Hash("position", titleKitchenPos[2], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleCarnage, iTween.Hash("position", titleCarnagePos[2], "time", 1.0f, "easetype", "linear"));
        iTween.MoveTo(titleSplat, iTween.Hash("position", titleSplatPos[2], "time", 1.0f, "easetype", "linear"));
        StartParade(0.5f);
    }

    //#==> Methods for Frit Parade
    private void StartParade(float theInterval)
    {
        // Restarts the wait from now and replaces any wait already under way, so calling this
        // twice does not send two fruit.
        spawnInterval = theInterval;
        startTime = Time.time;
        isParadeRunning = true;
    }

    /// <summary>
    /// Clearing the flag stops new fruit from being sent, the broadcast halts fruit already moving,
    /// and resetting nextFruit makes the next parade begin with the first fruit.
    /// </summary>
    private void StopParade()
    {
        isParadeRunning = false;
        nextFruit = 0;
        fruitParent.BroadcastMessage("StopMovement");
    }

    public void NewOptionVoteOne()
    {       
        // Every vote logs the same event name with a single Vote parameter and then clears the
        // What's New flag, so the next visit goes straight to the main menu.
        Dictionary<string, string> newOptions = new Dictionary<string, string>();
        newOptions.Add("Vote", "Microwave");
        FlurryAndroid.logEvent("m_New Option Vote", newOptions);
        dismissWhatsNew();
    }
    public void NewOptionVoteTwo()
    {
        Dictionary<string, string> newOptions = new Dictionary<string, string>();
        newOptions.Add("Vote", "Burner");
        FlurryAndroid.logEvent("m_New Option Vote", newOptions);
        dismissWhatsNew();
    }
    public void NewOptionVoteThree()
    {
        Dictionary<string, string> newOptions = new Dictionary<string, string>();
        newOptions.Add("Vote", "Toaster");
        FlurryAndroid.logEvent("m_New Option Vote", newOptions);
        dismissWhatsNew();
    }
    private void dismissWhatsNew()
    {
        // Writes 0 rather than deleting the key, because HoldOnSplash treats a missing key as a
        // first launch and would show What's New again.
        PlayerPrefs.SetInt("pf_WhatsNew_1_3", 0);
    }
    private void OnWhatsNewButtonInput( ref POINTER_INFO ptr )
    {
        // Only taps clear the flag; other pointer events that reach this delegate are ignored.
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) 
        {
            PlayerPrefs.SetInt("pf_WhatsNew_1_3", 0);            
        }
    }
    public void PlayAppleVO()
    {
        // Taps made with voice off neither play the voice nor count toward the achievement. Each
        // fruit counts once, guarded by its own pf_ach_menu_*Tap key, until ClearPrefs deletes
        // those keys.
        if (fvoiceButton.StateNum == 1)
        {
            appleButton.SendMessage("PlayVoice");
            if (!PlayerPrefs.HasKey("pf_ach_menu_appleTap"))
            {
                PlayerPrefs.SetInt("pf_ach_menu_appleTap", 1);
                achIncrementFruitTap();
            }
        }
    }

    public void PlayBananaVO()
    {
        if (fvoiceButton.StateNum == 1)
        {
            bananaButton.SendMessage("PlayVoice");
            if (!PlayerPrefs.HasKey("pf_ach_menu_bananaTap"))
            {
                PlayerPrefs.SetInt("pf_ach_menu_bananaTap", 1);
                achIncrementFruitTap();
            }
        }
    }

    public void PlayTomatoVO()
    {
        if (fvoiceButton.StateNum == 1)
        {
            tomatoButton.SendMessage("PlayVoice");
            if (!PlayerPrefs.HasKey("pf_ach_menu_tomatoTap"))
            {
                PlayerPrefs.SetInt("pf_ach_menu_tomatoTap", 1);
                achIncrementFruitTap();
            }
        }
    }

    public void PlayCantaloupeVO()
    {
        if (fvoiceButton.StateNum == 1)
        {
            cantaloupeButton.SendMessage("PlayVoice");
            if (!PlayerPrefs.HasKey("pf_ach_menu_cantaloupeTap"))
            {
                PlayerPrefs.SetInt("pf_ach_menu_cantaloupeTap", 1);
                achIncrementFruitTap();
            }
        }
    }

    public void PlayPineappleVO()
    {
        if (fvoiceButton.StateNum == 1)
        {
            pineappleButton.SendMessage("PlayVoice");
            if (!PlayerPrefs.HasKey("pf_ach_menu_pineappleTap"))
            {
                PlayerPrefs.SetInt("pf_ach_menu_pineappleTap", 1);
                achIncrementFruitTap();
            }
        }
    }

    public void PlayStrawberryVO()
    {
        if (fvoiceButton.StateNum == 1)
        {
            strawberryButton.SendMessage("PlayVoice");
            if (!PlayerPrefs.HasKey("pf_ach_menu_strawberryTap"))
            {
                PlayerPrefs.SetInt("pf_ach_menu_strawberryTap", 1);
                achIncrementFruitTap();
            }
        }
    }

    public void PlayFigglecornVO()
    {
        if (fvoiceButton.StateNum == 1)
        {
            figglecornButton.SendMessage("PlayVoice");
            if (!PlayerPrefs.HasKey("pf_ach_menu_figglecornTap"))
            {
                PlayerPrefs.SetInt("pf_ach_menu_figglecornTap", 1);
                achIncrementFruitTap();
            }
        }
    }

    //#==> achievement for tapping all 7 fruit
    private void achIncrementFruitTap()
    {
        // GetFloat returns 0 when the key is missing, so the first counted fruit stores 15.
        float achCounter = PlayerPrefs.GetFloat("pf_ach_menu_fruitTaps");
        // Each fruit adds 15: six fruit give 90 and the seventh gives 105, so the percentage
        // reaches 100 only after all seven are tapped.
        achCounter += 15;
        PlayerPrefs.SetFloat("pf_ach_menu_fruitTaps", achCounter);
        // The stored counter rises whether or not the achievement update is sent, since
        // mgr_OpenFeint forwards it only for a logged-in user.
        mgr_OpenFeint.s_Instance.UpdateAchievement(1185852, achCounter);
    }

    public void OpenFeint()
    {
        FlurryAndroid.logEvent("m_OpenFeint Dashboard Launched");
        // When CheckOF is false, the first tap only initializes; the dashboard opens on a later
        // tap, once CheckOF reports true.
        if (mgr_OpenFeint.s_Instance.CheckOF())
        {
            mgr_OpenFeint.s_Instance.OpenDashboard();
        }
        else
        {
            mgr_OpenFeint.s_Instance.InitOF();
        }
    }

    public void LaunchYouTube()
    {
        // Unlike AboutAOYouTube, this link also unlocks an achievement before it opens.
        mgr_OpenFeint.s_Instance.SubmitAchievement(1185872);
        FlurryAndroid.logEvent("m_AO YouTube Launched");
        Application.OpenURL("http://brand.example/youtube");
    }

    public void PlayClassic()
    {
        // The music fades out over 2.5 s while LoadClassic waits 3 s, so the fade finishes before
        // the level loads. Stopping the parade halts the fruit during the wait.
        loadingOrange.SendMessage("Roll");
        mgr_Music.s_Instance.StopMusic();
        StopParade();
        StartCoroutine(LoadClassic());
    }

    public void PlayBalloonPop()
    {
        loadingOrange.SendMessage("Roll");
        mgr_Music.s_Instance.StopMusic();
        StopParade();
        StartCoroutine(LoadBalloonPop());
    }
	
	public IEnumerator LoadClassic(){
        // The event is logged before the wait. The scene name must match a scene included in the
        // build settings.
        FlurryAndroid.logEvent("m_Classic Launched");
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel("Mode_Classic");
	}
	public IEnumerator LoadBalloonPop(){
        FlurryAndroid.logEvent("m_BalloonPop Launched");
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel("Mode_BalloonPop");
	}

    public void AboutAOFacebook()
    {
        // Each About link logs its own event name and then hands its address to the platform
        // through Application.OpenURL.
        FlurryAndroid.logEvent("m_AO Facebook Launched");
        Application.OpenURL("http://brand.example/facebook");
    }
    public void AboutAOTwitter()
    {
        FlurryAndroid.logEvent("m_AO Twitter Launched");
        Application.OpenURL("http://brand.example/twitter");
    }
    public void AboutAOWeb()
    {
        FlurryAndroid.logEvent("m_AO Web Launched");
        Application.OpenURL("http://brand.example/site");
    }

    public void AboutAOYouTube()
    {
        FlurryAndroid.logEvent("m_AO YouTube Launched");
        Application.OpenURL("http://brand.example/youtube");
    }

    public void AboutThrusterFacebook()
    {
        FlurryAndroid.logEvent("m_Thruster Facebook Launched");
        Application.OpenURL("http://studio.example/facebook");
    }
    public void AboutThrusterTwitter()
    {
        FlurryAndroid.logEvent("m_Thruster Twitter Launched");
        Application.OpenURL("http://studio.example/twitter");
    }
    public void AboutThrusterWeb()
    {
        FlurryAndroid.logEvent("m_Thruster Web Launched");
        Application.OpenURL("http://studio.example/site");
    }

    public void AboutThrusterYouTube()
    {
        FlurryAndroid.logEvent("m_Thruster YouTube Launched");
        Application.OpenURL("http://studio.example/youtube");
    }

    /// <summary>
    /// Runs from Init and again after ClearPrefs. For each toggle, a missing key writes the default
    /// and sets the button, while a present key sets the button from the stored value.
    /// </summary>
    private void InitOptions()
    {
        //#==> if the game hasn't been played, setting will not have been saved
        //#==> Hiding the tutorial button and displaying the score button hides my tutorial button code in options
        if (PlayerPrefs.HasKey("pf_highScore"))
        {
            // A saved high score swaps the tutorial button for the score splats and fills in score
            // and level; GetInt gives 0 if pf_highLevel was never saved.
            menuTutBtnGO.SetActiveRecursively(false);
            menuScoreSplats.SetActiveRecursively(true);
            menuScoreTxt.Text = PlayerPrefs.GetInt("pf_highScore").ToString();
            menuLvlTxt.Text = PlayerPrefs.GetInt("pf_highLevel").ToString();
        }
            //#==> otherwise show the tutorial button
        else
        {
            menuScoreSplats.SetActiveRecursively(false);
            menuTutBtnGO.SetActiveRecursively(true);
        }
        //#==> toggle buttons
        //#==> if no key found, set the initial pref for this button, then set volumet to 1
        if (!PlayerPrefs.HasKey("pf_sfxState"))
        {
            sfxButton.SetToggleState(1);
            PlayerPrefs.SetInt("pf_sfxState", 1);
            // The sfx toggle sets only this object's AudioSource volume; AudioListener.volume
            // stays at the 1 set in Init.
            audio.volume = 1;
        }
            //#==> key found, read it and store into a temp variable
            //#==> then set the volume from the button state
        else
        {
            int tempPS = PlayerPrefs.GetInt("pf_sfxState");
            sfxButton.SetToggleState(tempPS);
            // A stored state other than 0 or 1 leaves the volume unchanged.
            if (sfxButton.StateNum == 0)
            {
                audio.volume = 0;
            }
            else if (sfxButton.StateNum == 1)
            {
                audio.volume = 1;
            }
        }
        //#==> if no key found, set the initial pref for this button, then start the music
        if (!PlayerPrefs.HasKey("pf_musState"))
        {
            musButton.SetToggleState(1);
            PlayerPrefs.SetInt("pf_musState", 1);
            // Music starts on a fresh install and whenever the saved state is 1, and this also
            // happens again after ClearPrefs.
            mgr_Music.s_Instance.PlayMusic();
        }
            //#==> key found, read it and store into a temp variable
            //#==> then start the music if the button is on
        else
        {
            int tempPS = PlayerPrefs.GetInt("pf_musState");
            musButton.SetToggleState(tempPS);
            if (musButton.StateNum == 1)
            {
                mgr_Music.s_Instance.PlayMusic();
            }
        }
        //#==> if no key found, set the initial pref for this button
        if (!PlayerPrefs.HasKey("pf_fvoiceState"))
        {
            fvoiceButton.SetToggleState(1);
            PlayerPrefs.SetInt("pf_fvoiceState", 1);
        }
            //#==> key found, read it and store into a temp variable
        else
        {
            int tempPS = PlayerPrefs.GetInt("pf_fvoiceState");
            fvoiceButton.SetToggleState(tempPS);
        }
        //#==> if no key found, set the initial pref for this button
        if (!PlayerPrefs.HasKey("pf_specialState"))
        {
            specialButton.SetToggleState(1);
            PlayerPrefs.SetInt("pf_specialState", 1);
        }
            //#==> key found, read it and store into a temp variable
        else
        {
            int tempPS = PlayerPrefs.GetInt("pf_specialState");
            specialButton.SetToggleState(tempPS);
        }
        //#==> This shows the vibration button only on platform 2 and hides it elsewhere
        if (mgr_Settings.s_Instance.iPlatform == 2)
        {
            //#==> if no key found, set the initial pref for this button
            if (!PlayerPrefs.HasKey("pf_vibrationState"))
            {
                // Vibration is offered only when mgr_Settings reports platform 2, and unlike the
                // other toggles it defaults to off; on other platforms its button is hidden.
                vibrationButton.SetToggleState(0);
                PlayerPrefs.SetInt("pf_vibrationState", 0);
            }
                //#==> key found, read it and store into a temp variable
            else
            {
                int tempPS = PlayerPrefs.GetInt("pf_vibrationState");
                vibrationButton.SetToggleState(tempPS);
            }
        }
        else
            vibrationButton.gameObject.SetActiveRecursively(false);
    }

    //#==> OnPress functions
    public void ToggleSFX()
    {
        // Each Toggle method runs after its button has changed state and copies a StateNum of 0 or
        // 1 into its key; any other value writes nothing. The saved sfx state is applied to
        // audio.volume in InitOptions.
        if (sfxButton.StateNum == 0)
        {
            PlayerPrefs.SetInt("pf_sfxState", 0);
        }
        else if (sfxButton.StateNum == 1)
        {
            PlayerPrefs.SetInt("pf_sfxState", 1);
        }
    }
    public void ToggleMUS()
    {
        if (musButton.StateNum == 0)
        {
            // Music is the only option that acts at once: StopMusic fades out over 2.5 s, while
            // PlayMusic restarts the clip and fades it in.
            mgr_Music.s_Instance.StopMusic();
            PlayerPrefs.SetInt("pf_musState", 0);
        }
        else if (musButton.StateNum == 1)
        {
            mgr_Music.s_Instance.PlayMusic();
            PlayerPrefs.SetInt("pf_musState", 1);
        }
    }
    public void ToggleFV()
    {
        if (fvoiceButton.StateNum == 0)
        {
            PlayerPrefs.SetInt("pf_fvoiceState", 0);
        }
        else if (fvoiceButton.StateNum == 1)
        {
            PlayerPrefs.SetInt("pf_fvoiceState", 1);
        }
    }
    public void ToggleSpecial()
    {
        if (specialButton.StateNum == 0)
        {
            PlayerPrefs.SetInt("pf_specialState", 0);
        }
        else if (specialButton.StateNum == 1)
        {
            PlayerPrefs.SetInt("pf_specialState", 1);
        }
    }
    public void ToggleVibration()
    {
        if (vibrationButton.StateNum == 0)
        {
            PlayerPrefs.SetInt("pf_vibrationState", 0);
        }
        else if (vibrationButton.StateNum == 1)
        {
            PlayerPrefs.SetInt("pf_vibrationState", 1);
        }
    }
    public void ClearPrefs()
    {
        resetConfirmTxt.Text = "RESET COMPLETE";
        // DeleteAll removes every key, including the What's New flag, the first-tap markers, the
        // fruit counter and the high score. InitOptions then restores the default toggles, shows
        // the tutorial button and starts the music again.
        PlayerPrefs.DeleteAll();
        InitOptions();
    }

    private void ClearOpenFeintAchievements()
    {
    }    
}
