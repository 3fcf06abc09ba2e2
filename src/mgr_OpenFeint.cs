using UnityEngine;

public class mgr_OpenFeint : MonoBehaviour {
	
	//#==> Create an instance for OpenFeint class
    public static mgr_OpenFeint s_Instance=null;
	
	//#==> Declare Open feint global
    private OpenFeintFacade openFeint;
   
	string productName = "GallaVia: Kitchen Carnage";
    string key = "YOUR_OPENFEINT_KEY";
    string secret = "YOUR_OPENFEINT_SECRET";
    string id = "YOUR_OPENFEINT_APP_ID";
	
	/// <summary>
	/// s_Instance is set in Start, not Awake, so a call from another object's Awake finds it null.
	/// DontDestroyOnLoad keeps this object and its facade across scene loads.
	/// </summary>
	public void Start(){
		//#==> Set OpenFeint instance
		s_Instance=this;
		
		//#==> Copy to next Scene
		DontDestroyOnLoad(this);
		
		//#==> Initialize OpenFeint
		openFeint = new OpenFeintFacade();
	}//---void Start
	
	//#==> This public method checks if OF initialized already
	public bool CheckOF(){
		return openFeint.isInitialized();		
	}//---public bool CheckOF
	
	//#==> This public method initializes OF
	public void InitOF(){
		openFeint.Init(productName, key, secret, id, OF_Orientation.Portrait);
	}//---public void InitOF
	
	//#==> This public method opens OF dashboard
	public void OpenDashboard(){
		if(openFeint.isInitialized()){
			openFeint.OpenDashboard();
		}
	}//---public void OpenDashboard
	
	//#==> THis public method submits achievements
    public void SubmitAchievement(int achievementID)
    {
        // An unlock is skipped, not queued, while no user is logged in.
        if (openFeint.isUserLoggedIn())
        {
            openFeint.UnlockAchievement(achievementID);
        }
    }
    //#==> This public method updates achievements. OFAchievement ID, percentage of completion from 0.0 to 100.0 and if false will send an unlock when 100.0 is reached.
    public void UpdateAchievement(int achievementID, float percentage)
    {
        if (openFeint.isUserLoggedIn())
        {
            openFeint.UpdateAchievement(achievementID, percentage, false);
        }
    }
	//#==> This public method submits scores
	public void SubmitScore(string leaderboard, int score){
		// A score is likewise dropped when no user is logged in.
		if(openFeint.isUserLoggedIn()){
			openFeint.SubmitScore(leaderboard, score);
		}
	}//---public void SubmitScore
}
