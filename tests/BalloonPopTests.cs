// Balloon Pop mode through the player's commands on the Mode_BalloonPop scene.
// With the fixed seed the config picks wave files 1_1|2_2|3_2: 2, 3 and 4 balloons (9 in all).
// Wave 1 plays from 8.1 s: balloon 1 is released at 9.1 s and missed at 13.1 s, balloon 2 at 10.1 s / 14.1 s;
// the game is over at 60.9 s and the results show at 67.9 s.
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test drives one Play of the scene with command strings through Do and checks logged
	/// lines with Saw or reads objects and the manager directly; times in the comments count from
	/// the start of the Play.
	/// </summary>
	public class BalloonPopTests
	{
		/// <summary>
		/// Passed to Play only by the tests that assert sound lines; the high-score tests pass the
		/// voice pref alone.
		/// </summary>
		static readonly string[] Sound = { "pf_sfxState=1", "pf_fvoiceState=1", "pf_specialState=1" };
		const string Flick = "swipe 320 40 320 220";	// bottom quarter, 180 px up in 0.1 s

		/// <summary>
		/// Looked up on each use, so it reads whatever s_Instance holds at that moment.
		/// </summary>
		static mgr_BalloonPop Mgr { get { return mgr_BalloonPop.s_Instance; } }

		[Fact]
		public void ConfigBuildsWavesOfBalloonsAndStartsTheMode()
		{
			using Play p = new Play("Mode_BalloonPop");
			p.Do("wait 0.1");
			Assert.True(p.Saw("MasterConfiguration: 1_1|2_2|3_2"));
			Assert.True(p.Saw("ModeConfigurationCompleted!"));
			Assert.True(p.Saw("text lvlProgress: WAVE 1 OF 3"));
			Wave[] waves = mgr_BalloonPop_Config.s_Instance.waves;
			Assert.Equal(new[] { 2, 3, 4 }, Array.ConvertAll(waves, w => w.balloons.Length));
			Assert.Equal("wave3_balloon4", waves[2].balloons[3].name);
			// wave_1_1: 1 s before release + 4 s on the path; wave_3_2 balloon 4: 4 s + 6 s
			Assert.Equal(5000f, p.Get<UltimateTimer>("wave1_balloon1").TotalTimeToRun);
			Assert.Equal(10000f, p.Get<UltimateTimer>("wave3_balloon4").TotalTimeToRun);
			Assert.False(waves[0].balloons[0].active);	// hidden until its wave starts
			Assert.Equal(9, Mgr.totPoppableBalloons);
			Assert.Equal(mgr_BalloonPop.GameMode.Init, Mgr.myMode);
		}

		[Fact]
		public void WaveCountdownShowsWaveIconsTimerAndFillsTheBar()
		{
			using Play p = new Play("Mode_BalloonPop", Sound);
			p.Do("wait 8");
			Assert.True(p.Saw("sprite waveNumber: ani_Wave1"));
			Assert.True(p.Saw("sound orange: vo_Orange_Wave1"));
			Assert.True(p.Saw("sprite balloonIcon2: ani_Idle"));
			Assert.True(p.Saw("sound mgr_BalloonPop: sfx_BalloonIcon_Add"));
			Assert.True(p.Saw("sprite countdown: ani_Go"));
			Assert.True(p.Saw("text timeDisplay: 5.0"));	// the first balloon's time, before it runs
			Assert.Equal(mgr_BalloonPop.GameMode.Countdown, Mgr.myMode);
			p.Do("wait 3");
			Assert.Equal(mgr_BalloonPop.GameMode.PlayTime, Mgr.myMode);
			Assert.True(p.Saw("text timeDisplay: 3.0"));
			// 0 -> 0.9 over the last balloon's 6 s
			Assert.InRange(p.Get<UIProgressBar>("lvlProgress").Value, 0.4f, 0.5f);
			// the timer moves on to balloon 2 when balloon 1 pops, then to wave 2's first balloon
			p.Do("hit wave1_balloon1/trigger Apple1", "wait 0.1");
			Assert.Same(p.Get<Mode_BalloonPop_Balloon>("wave1_balloon2"), Mgr.nextActiveBalloon);
			Assert.Equal("3.0", p.Get<SpriteText>("timeDisplay").Text);	// balloon 1's would be 2.0
			// At 15.1 s balloon 2 has been missed (14.1 s), wave 1 has nothing left and the timer
			// turns to wave 2's first balloon, shown at its full 5.0 before it runs.
			p.Do("wait 4");
			Assert.Same(p.Get<Mode_BalloonPop_Balloon>("wave2_balloon1"), Mgr.nextActiveBalloon);
			Assert.Equal("5.0", p.Get<SpriteText>("timeDisplay").Text);
		}

		[Fact]
		public void FlickFlingsTheFruitAHitPopsAndAnOutlivedBalloonIsAMiss()
		{
			using Play p = new Play("Mode_BalloonPop", Sound);
			// 8.5 s is after wave 1 starts at 8.1 s, so the flick is taken; the same swipe at 6 s
			// is refused in SwipesOutsideTheZoneTooShortTooSlowOrBeforePlayAreRefused.
			p.Do("wait 8.5", Flick);
			Assert.True(p.Saw("sound mgr_BalloonPop: sfx_Swipe"));
			// 2 after a fling, against 1 for the served fruit whose swipes are all refused in that
			// test.
			Assert.Equal(2, p.Get<Mode_BalloonPop_Fruit>("Apple1").myState);
			Assert.True(p.Get<Rigidbody>("Apple1").velocity.y > 0);
			Assert.Equal(1, Mgr.gameFlings);
			// At 9.5 s balloon 1 has been released (9.1 s), so the hit pops it.
			p.Do("wait 1", "hit wave1_balloon1/trigger Apple1");
			Assert.True(p.Saw("sprite balloonIcon1: ani_Score"));
			Assert.Equal(1, Mgr.hitCounts[0]);
			Assert.False(Find("wave1_balloon1").active);
			// At 14.5 s balloon 2 has outlived its timer, which ran out at 14.1 s, and counts as
			// wave 1's miss.
			p.Do("wait 5");
			Assert.True(p.Saw("sprite balloonIcon2: ani_Miss"));
			Assert.Equal(1, Mgr.missCounts[0]);
		}

		[Fact]
		public void NextWaveAfterTheLastBalloonThenGameOverAndResults()
		{
			using Play p = new Play("Mode_BalloonPop", Sound);
			// 22 s is past wave 1's end at 14.1 s; neither balloon was hit, so the wave logs 2
			// misses.
			p.Do("wait 22");
			Assert.True(p.Saw("flurry event g_Balloon_Misses_Wave_1 {Wave 1 Misses=2}"));
			Assert.True(p.Saw("text lvlProgress: WAVE 2 OF 3"));
			Assert.True(p.Saw("sprite waveNumber: ani_Wave2"));
			// 61.5 s: past the game over at 60.9 s but short of the results at 67.9 s.
			p.Do("wait 39.5");
			Assert.True(p.Saw("text lvlProgress: WAVE 3 OF 3"));
			Assert.True(p.Saw("flurry event g_Games Completed_MODE_BALLOON_POP"));
			Assert.True(p.Saw("sprite messages: ani_GameOver"));
			Assert.Equal(mgr_BalloonPop.GameMode.GameOver, Mgr.myMode);
			Assert.False(p.Saw("panel pnl_Results"));
			p.Do("wait 7");
			Assert.True(p.Saw("panel pnl_Results"));
		}

		[Fact]
		public void ResultsScoreBreakdownHighScoreAndPageSlide()
		{
			using Play p = new Play("Mode_BalloonPop", Sound);
			// OFButton at 0.1 s, the flick at 8.5 s, the hit on balloon 1 at 9.5 s just after its
			// release, then results by 69.5 s; each test that checks openfeint score lines taps
			// OFButton first.
			p.Do("wait 0.1", "tap OFButton", "wait 8.4", Flick, "wait 1", "hit wave1_balloon1/trigger Apple1", "wait 60");
			// by hand: pop 1/9, accuracy 1 hit / 1 fling = 1 (curve peak 0.05): 0.95 * 0.1111 + 0.05 = 0.155555
			Assert.True(p.Saw("text gameScore: 155555"));
			Assert.True(p.Saw("text balloonPopPercent: 11.1"));
			Assert.True(p.Saw("text accuracyPercent: 100.0"));
			Assert.True(p.Saw("text hitsWave1: 1"));
			// All of wave 3's four balloons go unhit, as do wave 2's three, matching the
			// Balloons_Missed event.
			Assert.True(p.Saw("text missesWave3: 4"));
			Assert.True(p.Saw("text highScore: HIGH  SCORE : 155555"));
			Assert.Equal(155555, PlayerPrefs.GetInt("pf_modeBalloonPop_highScore"));
			Assert.True(p.Saw("openfeint score 1029247 155555"));	// the first game is submitted
			Assert.True(p.Saw("sound orange: vo_Orange_GameOver1"));	// under half popped
			Assert.True(p.Saw("flurry event g_EndOfGame_Balloons_Popped {Wave1=1, Wave2=0, Wave3=0}"));
			Assert.True(p.Saw("flurry event g_EndOfGame_Balloons_Missed {Wave1=1, Wave2=3, Wave3=4}"));
			Assert.True(p.Saw("flurry event g_FruitsFlung {Total Fruits Flung=1}"));

			// The back tap 0.1 s into the slide finds input blocked and is dropped; had it gone
			// through, page1 would not sit at -20 one second later.
			p.Do("tap OnWaveBreakdownPressed", "wait 0.1", "tap OnBackToPage1");
			Assert.True(UIManager.instance.blockInput);	// the slide is running: the back tap is ignored
			p.Do("wait 1");
			Assert.Equal(Vector3.zero, Find("page2").transform.position);
			Assert.Equal(new Vector3(-20, 0, 0), Find("page1").transform.position);
			Assert.False(UIManager.instance.blockInput);
			p.Do("tap OnBackToPage1", "wait 1.1");
			Assert.Equal(Vector3.zero, Find("page1").transform.position);
		}

		[Fact]
		public void ResultsButtonsAndPause()
		{
			using Play p = new Play("Mode_BalloonPop");
			// The resume command at 9 s, with the mode running, opens the pause panel and sets the
			// time scale to 0.
			p.Do("wait 9", "resume");
			Assert.True(p.Saw("panel pnl_Pause"));
			Assert.Equal(0f, Time.timeScale);
			p.Do("tap ResumeGame");
			Assert.True(p.Saw("panel pnl_Game"));
			Assert.Equal(2f, Time.timeScale);	// as the game sets it
			// 69 s is past the results at 67.9 s; no fruit was flung, so the post gives a score of
			// 0.
			p.Do("wait 60", "tap TwitterButton");
			Assert.True(p.Saw("panel pnl_Results"));
			Assert.True(p.Saw("twitter login "));
			Assert.True(p.Saw("twitter post I scored 0 playing"));
			p.Do("tap FBButton");
			Assert.True(p.Saw("facebook login "));
			Assert.True(p.Saw("facebook post dialog: "));
			p.Do("tap OFButton", "tap OFButton");
			Assert.True(p.Saw("openfeint init "));
			Assert.True(p.Saw("openfeint dashboard"));
			// Emptied so the MasterConfiguration line below can only come from the restarted
			// scene, not from the first load.
			p.Clear();
			p.Do("tap RestartGame", "wait 1");
			Assert.True(p.Saw("text prompt: LOADING..."));
			Assert.True(p.Saw("load scene Mode_BalloonPop"));
			Assert.True(p.Saw("MasterConfiguration: "));
			p.Do("tap MainMenu", "wait 1");
			Assert.True(p.Saw("load scene Menu"));
		}

		// ---- the rules the tests above rest on

		[Fact]
		public void OverFullAccuracyAddsTheBonusCurveAndABeatenHighScoreIsSubmitted()
		{
			using Play p = new Play("Mode_BalloonPop", "pf_fvoiceState=1", "pf_modeBalloonPop_highScore=300000");
			// The flick at 8.5 s, then both hits at 10.2 s, when wave 1's balloons are both
			// released (9.1 and 10.1 s): two hits from one fling.
			p.Do("wait 0.1", "tap OFButton", "wait 8.4", Flick, "wait 1.7",
				"hit wave1_balloon1/trigger Apple1", "hit wave1_balloon2/trigger Apple1", "wait 60");
			// 2 hits / 1 fling: accuracy 1 + bonus 1 -> 0.95 * 2/9 + 0.05 + exp(-(77^2) / (2 * 35.34^2)) = 0.211111 + 0.05 + 0.093139
			Assert.True(p.Saw("text accuracyPercent: 200.0"));
			Assert.True(p.Saw("text gameScore: 354250"));
			Assert.True(p.Saw("openfeint score 1029247 354250"));
			Assert.True(p.Saw("sound orange: vo_Orange_NewHS"));
			// 354250 beats the preset 300000, so it is stored and submitted.
			Assert.Equal(354250, PlayerPrefs.GetInt("pf_modeBalloonPop_highScore"));
		}

		[Fact]
		public void NoFlingsScoresZeroAndATieIsNoNewHighScore()
		{
			using Play p = new Play("Mode_BalloonPop", "pf_fvoiceState=1", "pf_modeBalloonPop_highScore=0");
			p.Do("wait 0.1", "tap OFButton", "wait 68");
			// Score 0 equals the preset high score of 0: the tie is no new high score and is not
			// submitted.
			Assert.True(p.Saw("text gameScore: 0"));
			Assert.True(p.Saw("NO HIGH SCORE"));
			Assert.True(p.Saw("text highScore: HIGH  SCORE : 0"));
			Assert.False(p.Saw("openfeint score"));
			Assert.True(p.Saw("sound orange: vo_Orange_GameOver1"));
		}

		[Fact]
		public void SwipesOutsideTheZoneTooShortTooSlowOrBeforePlayAreRefused()
		{
			using Play p = new Play("Mode_BalloonPop");
			p.Do("wait 6", Flick);	// fruit served, still counting down
			Assert.Equal(0, Mgr.gameFlings);
			// Three refused swipes at 8.5 s: one starting at y 300, above the bottom quarter (240)
			// of the default 960-pixel screen height; one only 20 px long; one taking 1 s.
			p.Do("wait 2.5", "swipe 320 300 320 480", "swipe 320 40 320 60", "swipe 320 40 320 220 1");
			Assert.True(p.Saw("Not enough swipe distance."));
			Assert.True(p.Saw("Not enough swipe time."));
			// None of the three counts as a fling, and the fruit stays in state 1.
			Assert.Equal(0, Mgr.gameFlings);
			Assert.Equal(1, p.Get<Mode_BalloonPop_Fruit>("Apple1").myState);
		}

		[Fact]
		public void HitsBeforeReleaseOrAfterThePopDoNotCount()
		{
			using Play p = new Play("Mode_BalloonPop");
			p.Do("wait 8.5", "hit wave1_balloon1/trigger Apple1");	// shown, not yet released
			Assert.Equal(0, Mgr.hitCounts[0]);
			// At 9.5 s balloon 1 is released; the second hit lands on the popped balloon and adds
			// nothing.
			p.Do("wait 1", "hit wave1_balloon1/trigger Apple1", "hit wave1_balloon1/trigger Apple1");
			Assert.Equal(1, Mgr.hitCounts[0]);
			Assert.Equal(1, Mgr.totBalloonHits);
		}

		[Fact]
		public void ResumeBeforeTheModeStartsDoesNotPauseAndPauseFreezesTheBalloons()
		{
			using Play p = new Play("Mode_BalloonPop");
			p.Do("resume", "wait 0.1");
			Assert.False(p.Saw("panel pnl_Pause"));
			// The pause at 9.1 s freezes balloon 1's timer; unpaused it would run out at 13.1 s,
			// inside the five-second wait, and log a miss.
			p.Do("wait 9", "resume");
			float left = p.Get<UltimateTimer>("wave1_balloon1").TimeLeft;
			p.Do("wait 5");
			Assert.Equal(left, p.Get<UltimateTimer>("wave1_balloon1").TimeLeft);
			Assert.False(p.Saw("ani_Miss"));
		}

		[Fact]
		public void OfflineResultsHideThePostButtons()
		{
			// Set before the Play is built, because Settings.Read takes the reachability from
			// UNITY_OFFLINE; the finally unsets it for the tests that follow.
			Environment.SetEnvironmentVariable("UNITY_OFFLINE", "1");
			try
			{
				using Play p = new Play("Mode_BalloonPop");
				p.Do("wait 0.1", "resume");
				Assert.True(p.Saw("text prompt: TAP ABOVE TO PLAY AGAIN"));
				Assert.False(Find("postButtons").active);
				Assert.False(Find("TwitterButton").active);
			}
			finally { Environment.SetEnvironmentVariable("UNITY_OFFLINE", null); }
		}

		static GameObject Find(string path) { return UnityStub.Engine.Find(path); }
	}
}
