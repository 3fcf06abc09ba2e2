using UnityEngine;

/// <summary>
/// Builds the classic end-of-round screen: shows the round's stats, then stores and submits the
/// high score and has the orange react.
/// </summary>
public class Results : MonoBehaviour {
	// ui elements
	public SpriteText gameScore;
	public SpriteText highScore;
	public SpriteText gameLevel;
	public SpriteText accuracyPercent;
	public SpriteText totalFruitsThrown;
	// in killCounts order: apple, banana, tomato, cantaloupe, pineapple, strawberry, figglecorn
	public SpriteText[] killsPerFruit;
	public SpriteText totalNukes;
	public SpriteText totalBalloonPops;

	// open feint
	public string leaderboardID;

	public void DisplayResults() {
		int theScore = mgr_Game.s_Instance.gameScore;
		int theLevel = mgr_Game.s_Instance.currLevel;

		// fill out the users stats
		gameScore.Text = theScore.ToString();
		gameLevel.Text = theLevel.ToString();
		accuracyPercent.Text = mgr_Game.s_Instance.gamePercent.ToString("0");
		totalFruitsThrown.Text = Mathf.FloorToInt(mgr_Game.s_Instance.gameFlings).ToString();
		for (int i = 0; i < killsPerFruit.Length; i++) {
			killsPerFruit[i].Text = mgr_Game.s_Instance.killCounts[i].ToString();
		}
		totalNukes.Text = mgr_Game.s_Instance.nukesThisGame.ToString();
		totalBalloonPops.Text = mgr_Game.s_Instance.balloonPops.ToString();

		// NEW HIGH SCORE CHECK
		if (PlayerPrefs.HasKey("pf_highScore")) {
			int storedHighScore = PlayerPrefs.GetInt("pf_highScore");
			// Strictly greater, so tying the stored score is not a new high score.
			if (theScore > storedHighScore) {
				PlayerPrefs.SetInt("pf_highScore", theScore);
				PlayerPrefs.SetInt("pf_highLevel", theLevel);
				highScore.Text = "HIGH  SCORE : " + gameScore.Text;
				mgr_OpenFeint.s_Instance.SubmitScore(leaderboardID, theScore);

				Orange.s_Instance.NewHS();
			}
			else {
				highScore.Text = "HIGH  SCORE : " + storedHighScore.ToString();
				Orange.s_Instance.GameOver();
			}
		}
		else {
			// The first finished game always becomes the high score but is reported through
			// GameOver, not NewHS.
			highScore.Text = "HIGH  SCORE : " + gameScore.Text;
			PlayerPrefs.SetInt("pf_highScore", theScore);
			PlayerPrefs.SetInt("pf_highLevel", theLevel);
			mgr_OpenFeint.s_Instance.SubmitScore(leaderboardID, theScore);
			Orange.s_Instance.GameOver();
		}
	}
}
