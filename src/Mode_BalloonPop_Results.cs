using UnityEngine;

/// <summary>
/// Builds the end-of-round screen: scores the round, stores and submits the high score, fills
/// per-wave stats and logs them to Flurry.
/// </summary>
public class Mode_BalloonPop_Results : MonoBehaviour {
	// ui elements
	public SpriteText gameScore;
	public SpriteText highScore;
	public SpriteText totalHits;
	public SpriteText totalMisses;
	public SpriteText totalFruitsThrown;
	public SpriteText balloonPopPercent;
	public SpriteText accuracyPercent;
	public SpriteText[] hitsPerWave;
	public SpriteText[] missesPerWave;
	public SpriteText prompt;
	public GameObject postButtons;
	public GameObject gcButton;

	// platform right check
	// TWITTER bools
	private bool twitterActive;
	// FACEBOOK bools
	private bool facebookActive;

	// WEIGHTS -- all of these are configurable by design, feel free
	private float BalloonPopPercentMaxWeight;
	private float AccuracyPercentMaxWeight;
	private float AccuracyGaussCenterPosition;
	private float AccuracyGaussBellWidth;
	private float BonusPercentMaxWeight;
	private float BonusGaussCenterPosition;
	private float BonusGaussBellWidth;

	// WORK VARIABLES -- used to temporarily hold data
	private float balloonPopPercentValue;
	public float BalloonPopPercentValue {
		get { return balloonPopPercentValue; }
	}
	private float accuracyPercentValue;
	private float bonusPercentValue;

	// OTHER VARIABLES
	private float calculatedScoreBeforePointConversion;
	private int calculatedScoreAfterPointConversion;
	private int pointConversionFactor;

	// login state
	private bool isTwitterLoggedIn;
	private bool isFacebookLoggedIn;

	// Use this for initialization
	void Awake () {
		// set the weights for a balanced game
		BalloonPopPercentMaxWeight = 0.95f;
		AccuracyPercentMaxWeight = 0.05f;
		AccuracyGaussCenterPosition = 1f;
		AccuracyGaussBellWidth = 0.285f;
		BonusPercentMaxWeight = 1f;
		// The bonus curve gives its full weight of 1 only when the bonus value equals 78.
		BonusGaussCenterPosition = 78f;
		BonusGaussBellWidth = 35.34f;

		// set the factor that we will multiply our calculated score by to get points
		pointConversionFactor = 1000000;

		// initialize all work variables to zero
		balloonPopPercentValue = 0f;
		accuracyPercentValue = 0f;
		bonusPercentValue = 0f;
		calculatedScoreBeforePointConversion = 0f;
		calculatedScoreAfterPointConversion = 0;
	}

	/// <summary>
	/// Handlers are attached while enabled and detached in OnDisable, so the static plugin events
	/// never call a disabled results screen.
	/// </summary>
	void OnEnable() {
		// A successful login leads straight into TwitterPost, so the post goes out right after the
		// login dialog.
		TwitterAndroidManager.loginDidSucceedEvent += TwitterPost;
		TwitterAndroidManager.loginDidFailEvent += TwitterLoginFailed;

		FacebookAndroidManager.authDidSucceedEvent += FBPost;
		FacebookAndroidManager.authDidFailEvent += FBPostFailed;
	}

	void OnDisable() {
		TwitterAndroidManager.loginDidSucceedEvent -= TwitterPost;
		TwitterAndroidManager.loginDidFailEvent -= TwitterLoginFailed;

		FacebookAndroidManager.authDidSucceedEvent -= FBPost;
		FacebookAndroidManager.authDidFailEvent -= FBPostFailed;
	}

	// make interface calls
	public void TwitterButton() {
		isTwitterLoggedIn = TwitterAndroid.isLoggedIn();
		if(isTwitterLoggedIn) {
			// The argument is ignored; the post text is built from the score label.
			TwitterPost("player");
		}
		else {
			TwitterAndroid.showLoginDialog();
		}
	}
	public void TwitterLogin(string textOne, string textTwo) {
	}
	public void TwitterLoginFailed(string theError) {
	}
	public void TwitterPost(string thePost) {
		string customPost = "I scored " + gameScore.Text + " playing @SampleFruitShow: #KitchenCarnage Balloon Pop Mode for Android by @SampleStudio. http://bit.ly/sZ3JXq";
		TwitterAndroid.postUpdate(customPost);

		// tell the user what happened
		EtceteraAndroid.showAlert("Post Complete", "Your game score has been posted to your Twitter feed!", "OK");
		
		// flurry logging
		FlurryAndroid.logEvent("g_Twitter Post");
	}
	public void TwitterPostFailed(string theError) {
	}

	// FB interface calls
	public void FBButton() {
		isFacebookLoggedIn = FacebookAndroid.isSessionValid();
		if(isFacebookLoggedIn) { 
			// Without a valid session the login dialog opens, and authDidSucceedEvent then calls
			// FBPost.
			FBPost();
		}
		else {
			FacebookAndroid.showLoginDialog();
		}
	}
	public void FBLoginFailed(string theError) {
	}
	public void FBPost() {
		FacebookAndroid.showPostMessageDialogWithOptions("http://bit.ly/sZ3JXq", "Sample Fruit Show: Kitchen Carnage Game for Android", "http://apps.sample-studio.example/kitchencarnage/ANDFBImage.jpg", "Don't be an Apple!" );
		// flurry logging
		FlurryAndroid.logEvent("g_Facebook Post");
	}
	public void FBPostFailed(string theError) {
	}

	// open feint
	public void OFButton() {
		// If OpenFeint is not ready it is initialized instead of opening the dashboard. The Flurry
		// event is logged in both cases.
		if(mgr_OpenFeint.s_Instance.CheckOF()) {
			mgr_OpenFeint.s_Instance.OpenDashboard();
		}
		else {
			mgr_OpenFeint.s_Instance.InitOF();
		}
		FlurryAndroid.logEvent("g_OpenFeint Leaderboards_MODE_BALLOON_POP");
	}

	// make the buttons work
	public void RestartGame(){
		prompt.Text = "LOADING...";
		mgr_BalloonPop.s_Instance.RestartGame();
	}
	public void MainMenu() {
		prompt.Text = "LOADING...";
		mgr_BalloonPop.s_Instance.MainMenu();
	}
	// focus change, try to reconnect when we go back
	public void OnApplicationPause( bool theState ) {
		// false means the app is resuming, so the post buttons are rechecked against the current
		// connection.
		if(!theState) {
			Debug.Log("App in Focus");
			CheckConnectivity();
		}
	}
	public void CheckConnectivity() {
		// In the editor the post buttons are left as they are.
		if(Application.isEditor != true) {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				postButtons.SetActiveRecursively(false);
				prompt.Text = "TAP ABOVE TO PLAY AGAIN";
			}
			else {
				postButtons.SetActiveRecursively(true);
			}
		}
	}

	private void CalculateGameStats() {
		// 1) FIND THE % OF BALLOONS THE USER POPPED
		if (mgr_BalloonPop.s_Instance.totPoppableBalloons > 0) {
			// The casts keep the ratio fractional, e.g. 30 of 40 gives 0.75.
			balloonPopPercentValue = ((float)mgr_BalloonPop.s_Instance.totBalloonHits / (float)mgr_BalloonPop.s_Instance.totPoppableBalloons);
		}
		else {
			balloonPopPercentValue = 0f;
		}
		// 2) FIND THE ACCURACY PERCENT OF THE USER'S TOTAL FRUITS | BALOONS POPPED
		if (mgr_BalloonPop.s_Instance.gameFlings > 0) {
			accuracyPercentValue = mgr_BalloonPop.s_Instance.totBalloonHits / mgr_BalloonPop.s_Instance.gameFlings;
		}
		else {
			accuracyPercentValue = 0f;
		}
		// move the display guys to show the user how they did
		balloonPopPercent.Text = (balloonPopPercentValue * 100f).ToString("0.0");
		accuracyPercent.Text = (accuracyPercentValue * 100f).ToString("0.0");

		// fill out the users depth of stats
		totalHits.Text = mgr_BalloonPop.s_Instance.totBalloonHits.ToString();
		totalMisses.Text = mgr_BalloonPop.s_Instance.totBalloonMisses.ToString();
		totalFruitsThrown.Text = Mathf.FloorToInt(mgr_BalloonPop.s_Instance.gameFlings).ToString();

		// 3) ONLY USED IN THE EVENT THAT THE USER HS MORE THAN 100% ACCURACY IN THE LOAD WAVES
		if (accuracyPercentValue > 1f) {
			// we have to figure out where they are on the curve
			bonusPercentValue = accuracyPercentValue - 1 ;
			accuracyPercentValue = 1;
			
			calculatedScoreBeforePointConversion = 
				BalloonPopPercentMaxWeight * balloonPopPercentValue +
				GaussianPercentage(accuracyPercentValue, AccuracyPercentMaxWeight, AccuracyGaussCenterPosition, AccuracyGaussBellWidth) +
				GaussianPercentage(bonusPercentValue, BonusPercentMaxWeight, BonusGaussCenterPosition, BonusGaussBellWidth);
		}
		else {
			// the accuracy will be as inputted by the user, and we don't have a bonus
			bonusPercentValue = 0f;
			// Zero accuracy skips the curve, which would otherwise still add about 0.0001, roughly
			// 106 points.
			if (accuracyPercentValue > 0f) {
				calculatedScoreBeforePointConversion = 
					BalloonPopPercentMaxWeight * balloonPopPercentValue +
					GaussianPercentage(accuracyPercentValue, AccuracyPercentMaxWeight, AccuracyGaussCenterPosition, AccuracyGaussBellWidth);
			}
			else {
				calculatedScoreBeforePointConversion = 
					BalloonPopPercentMaxWeight * balloonPopPercentValue;
			}
		}

		// Floored, e.g. pop 0.8 and accuracy 1 give 0.95*0.8 + 0.05 = 0.81, which is 810000
		// points.
		calculatedScoreAfterPointConversion = Mathf.FloorToInt(calculatedScoreBeforePointConversion * pointConversionFactor);

		gameScore.Text = calculatedScoreAfterPointConversion.ToString();
	}
	
	/// <summary>
	/// Bell curve peak*exp(-(x-c)^2/(2w^2)). E.g. accuracy 0.8 gives 0.05*exp(-0.04/0.16245) ≈
	/// 0.039.
	/// </summary>
	private float GaussianPercentage(float percent, float gaussPeakHeight, float gaussCenterPosition, float gaussBellWidth){
		return gaussPeakHeight * Mathf.Exp(-1f * ((percent - gaussCenterPosition) * (percent - gaussCenterPosition) / (2f * gaussBellWidth * gaussBellWidth)));
	}

	private void FillWaveBreakdownData() {
		// parameters for flurry logging
		var brokenBalls = new System.Collections.Generic.Dictionary<string, string>();
		var missedBalls = new System.Collections.Generic.Dictionary<string, string>();

		// fill all of the waves
		for (int i = 0; i < mgr_BalloonPop_Config.s_Instance.waves.Length; i++) {
			// fill the hits per wave
			hitsPerWave[i].Text = mgr_BalloonPop.s_Instance.hitCounts[i].ToString();
			// Keys "Wave1", "Wave2" and so on are unique, so Add cannot throw on a duplicate.
			brokenBalls.Add("Wave" + ( i + 1 ).ToString(), mgr_BalloonPop.s_Instance.hitCounts[i].ToString());
			
			// fill the misses per wave
			missesPerWave[i].Text = mgr_BalloonPop.s_Instance.missCounts[i].ToString();
			missedBalls.Add("Wave" + ( i + 1 ).ToString(), mgr_BalloonPop.s_Instance.missCounts[i].ToString());
		}	
		// flurry logging
		FlurryAndroid.logEvent("g_EndOfGame_Balloons_Popped", brokenBalls);
		FlurryAndroid.logEvent("g_EndOfGame_Balloons_Missed", missedBalls);
	}

	public void DisplayResults() {
		// handle connection
		CheckConnectivity();

		// calculate game results
		CalculateGameStats();

		FillWaveBreakdownData();

		// NEW HIGH SCORE CHECK
		if (PlayerPrefs.HasKey("pf_modeBalloonPop_highScore")) {
			int storedHighScore = PlayerPrefs.GetInt("pf_modeBalloonPop_highScore");
            // Strictly greater, so tying the stored score is not a new high score.
            if (calculatedScoreAfterPointConversion > storedHighScore) {
				PlayerPrefs.SetInt("pf_modeBalloonPop_highScore", calculatedScoreAfterPointConversion);
                highScore.Text = "HIGH  SCORE : " + gameScore.Text;
                mgr_OpenFeint.s_Instance.SubmitScore("1029247", calculatedScoreAfterPointConversion);

                Mode_BalloonPop_Orange.s_Instance.NewHS();
            }
			else {
				highScore.Text = "HIGH  SCORE : " + storedHighScore.ToString();
				Debug.Log("NO HIGH SCORE");
				Mode_BalloonPop_Orange.s_Instance.GameOver();
			}
        }
        else {
            // The first finished game always becomes the high score but is reported through
            // GameOver, not NewHS.
            highScore.Text = "HIGH  SCORE : " + gameScore.Text;
			PlayerPrefs.SetInt("pf_modeBalloonPop_highScore", calculatedScoreAfterPointConversion);
            mgr_OpenFeint.s_Instance.SubmitScore("1029247", calculatedScoreAfterPointConversion);
			Mode_BalloonPop_Orange.s_Instance.GameOver();
        }

		//Flurry total fruits flung
		var totalFruits = new System.Collections.Generic.Dictionary<string, string>();
		totalFruits.Add("Total Fruits Flung", Mathf.FloorToInt(mgr_BalloonPop.s_Instance.gameFlings).ToString());
		FlurryAndroid.logEvent("g_FruitsFlung", totalFruits);
	}
}
