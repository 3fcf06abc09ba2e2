// Classic mode played through the player on the Mode_Classic scene, then the rules it rests on.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

namespace Tests
{
	public class ClassicTests
	{
		// Sound, fruit voice, music and the special effects (the HUD messages) on, as the menu leaves them.
		static readonly string[] Options = { "pf_sfxState=1", "pf_fvoiceState=1", "pf_musState=1", "pf_specialState=1" };
		// An upward swipe in the bottom-quarter zone: 150 px in 0.1 s.
		const string Flick = "swipe 320 50 320 200";

		/// <summary>
		/// The test's own prefs are appended after the four option keys, so a test can add keys
		/// such as a stored high score without restating the options.
		/// </summary>
		static Play Start(params string[] prefs) { return new Play("Mode_Classic", Options.Concat(prefs).ToArray()); }

		/// <summary>
		/// Reads the static instance on every use instead of caching it, so after a restart reloads
		/// the scene it yields the new round's manager.
		/// </summary>
		static mgr_Game Game { get { return mgr_Game.s_Instance; } }

		/// <summary>The fruit on the serving board (served fruit leave their parent).</summary>
		static string Served()
		{
			// Every level's list is searched so the helper still works after a level-up, and the
			// holiday fruit is searched as well because a fed vent puts it into the current list.
			GameObject[][] lists = { Game.lvl1Fruits, Game.lvl2Fruits, Game.lvl3Fruits, Game.lvl4Fruits, Game.lvl5Fruits, Game.lvl6Fruits, Game.lvl7Fruits, new[] { Game.holidayFruit } };
			// Yields null between serves: right after a flick fruitState drops to 0, and no fruit
			// is on the board until the next one arrives about 0.7 s later.
			GameObject fruit = lists.SelectMany(l => l).FirstOrDefault(f => f.GetComponent<Fruit>().myState == (int)Fruit.FruitState.OnBoard);
			return fruit == null ? null : fruit.name;
		}

		/// <summary>Flicks the served fruit into the target and waits for the next to be served.</summary>
		static string Score(Play p, string target)
		{
			string fruit = Served();
			// The hit command forces the contact a real throw would need luck to make, and the 0.7
			// s wait covers the gap before the next serve so calls can be chained; the name is
			// returned so a caller can check that fruit afterwards.
			p.Do(Flick, "hit " + target + " " + fruit, "wait 0.7");
			return fruit;
		}

		/// <summary>Seconds left on the clock, as shown.</summary>
		static int Clock(Play p)
		{
			string[] t = p.Get<SpriteText>("Timer").Text.Split(':');
			// The timer shows minutes and seconds, so "1:39" gives 1 * 60 + 39 = 99.
			return int.Parse(t[0]) * 60 + int.Parse(t[1]);
		}

		/// <summary>Game time of the first printed line containing the text.</summary>
		static float When(Play p, string text)
		{
			// First throws if the text was never printed.
			string line = p.Lines.First(l => l.Contains(text));
			// Every printed line starts with the game time and a space, so "4.50 sound ..." gives
			// 4.5; the invariant culture keeps the decimal point readable whatever the machine's
			// locale.
			return float.Parse(line.Substring(0, line.IndexOf(' ')), CultureInfo.InvariantCulture);
		}

		[Fact]
		public void RoundStart_CountsDownWithTheOrangesVoice_RunsTheClock_ServesTheFirstFruit()
		{
			using Play p = Start();
			// At 11 s the countdown is still running and the clock still shows its full 1:40, that
			// is 100 s.
			p.Do("wait 11");
			Assert.True(p.Saw("text Timer: 1:40"));
			// Compares when each line was first printed, so only the order is checked, not exact
			// times.
			Assert.True(When(p, "sound Orange: vo_Orange_Ready") < When(p, "sound Orange: vo_Orange_Set"));
			Assert.True(When(p, "sprite Countdown: 2") < When(p, "sprite Countdown: 1"));
			Assert.True(p.Saw("sound Orange: vo_Orange_Go"));
			Assert.Equal(mgr_Game.GameMode.Countdown, Game.myMode);

			// By 12.5 s play has begun, one second has left the clock, and fruitState 1 marks the
			// first level-1 fruit on the board.
			p.Do("wait 1.5");
			Assert.Equal(mgr_Game.GameMode.PlayTime, Game.myMode);
			Assert.False(Engine.Find("Countdown").active);
			Assert.Equal(1, Game.fruitState);
			Assert.Equal("Apple1", Served());
			Assert.True(p.Saw("sound Orange: vo_Orange_Welcome_Apple"));
			Assert.True(p.Saw("text Timer: 1:39"));
			Assert.True(p.Saw("sound mgr_Audio: mus_AO_Theme"));
		}

		[Fact]
		public void Flick_InTheZoneFlingsAndLoadsTheNext_ShortSlowOrOutsideRefused()
		{
			using Play p = Start();
			// A swipe takes start and end points and an optional duration; this one moves only 10
			// px.
			p.Do("wait 12", "swipe 320 50 320 60");
			Assert.True(p.Saw("Not enough swipe distance."));
			// The same 150 px stretched over 1 s is too slow.
			p.Do("swipe 320 50 320 200 1");
			Assert.True(p.Saw("Not enough swipe time."));
			// Cleared so that the next check sees only the two swipes after it.
			p.Clear();
			// One starts at x 100 and the other runs from y 300 to 500, both outside the zone, so
			// neither prints a swipe line nor counts a fling.
			p.Do("swipe 100 50 100 200", "swipe 320 300 320 500");
			Assert.False(p.Saw("swipe"));
			Assert.Equal(0, Game.gameFlings);

			p.Do(Flick);
			Fruit apple = p.Get<Fruit>("Apple1");
			Assert.Equal((int)Fruit.FruitState.InFlight, apple.myState);
			Assert.False(apple.rigidbody.isKinematic);
			Assert.True(apple.rigidbody.velocity.y > 0);
			Assert.True(p.Saw("sound mgr_Game: sfx_Swipe"));
			Assert.Equal(1, Game.gameFlings);
			// fruitState stays 0 until the next fruit is served, and level 1 serves Banana1 after
			// Apple1.
			Assert.Equal(0, Game.fruitState);
			p.Do("wait 0.7");
			Assert.Equal("Banana1", Served());
			Assert.Equal(1, Game.fruitState);
		}

		[Fact]
		public void BlenderScoring_ScoreStreakBarAndOrange_BankShotAfterACupHit()
		{
			using Play p = Start();
			p.Do("wait 13.5");
			string first = Score(p, "Blender_1");
			Assert.True(p.Saw("text Score: 100"));
			Assert.Equal(1, Game.hitStreak);
			Assert.Equal(1, Game.killCounts[0]);
			Assert.True(p.Saw("sound Orange: vo_Orange_Wowza"));
			Assert.Equal(0.1f, p.Get<AudioSource>("Blender_1").volume, 2);	// ducked while the orange talks
			Assert.True(p.Saw("bar LevelBar: 0.1"));

			// Read before the flick, because once in flight the fruit is no longer on the board
			// and Served would return null.
			string second = Served();
			// The CupHit message reaches the fruit before its Blender_1 contact and records a
			// touch on another cup, which makes the blender hit a bank shot; the short 0.2 s wait
			// checks the result before the next serve.
			p.Do(Flick, "send " + second + " CupHit Blender_2", "hit Blender_1 " + second, "wait 0.2");
			Assert.True(p.Saw("sprite Messages: BANK SHOT"));
			Assert.True(p.Saw("sound Orange: vo_Orange_BankShot"));
			// The bank shot adds the same 100 here: 100 + 100 = 200.
			Assert.True(p.Saw("text Score: 200"));
			Assert.Equal(2, Game.hitStreak);
			p.Do("wait 3");
			// After 3 s the bar has settled at two of the three hits that level 1 needs (the
			// level-up test reaches level 2 on the third): 2 / 3 ≈ 0.67, checked to two places.
			Assert.Equal(0.67f, p.Get<UIProgressBar>("LevelBar").Value, 2);
			Assert.True(p.Saw("sound Blender_1: sfx_Blend"));
			Assert.Equal(0, p.Get<Fruit>(first).myState);
		}

		[Fact]
		public void CuttingBoard_PlacedChoppedScored_HalvesAndPlacedAgain()
		{
			using Play p = Start();
			p.Do("wait 12");
			CuttingBoard board = p.Get<CuttingBoard>("CuttingBoard");
			// The board starts at one of its listed positions.
			Assert.Contains(board.transform.position, board.boardPositions);

			string first = Served();
			p.Do(Flick, "hit CuttingBoard " + first, "wait 0.7");
			Assert.True(p.Saw("sprite " + first + ": ani_Chop"));
			Assert.True(p.Saw("text Score: 100"));
			// The board holds one fruit: a second one is not taken.
			string second = Served();
			// No wait follows this hit, so the check comes while the first fruit is still on the
			// board.
			p.Do(Flick, "hit CuttingBoard " + second);
			Assert.Equal(100, Game.gameScore);

			// After 1.5 s the bonus shows, the first fruit is back at state 0 and the board has
			// been placed again, possibly at the same spot; it then takes the second fruit: 100 +
			// 100 = 200.
			p.Do("wait 1.5");
			Assert.True(p.Saw("sprite Messages: BOARD BONUS"));
			Assert.NotNull(Engine.Find("FruitChop(Clone)"));
			Assert.Equal(0, p.Get<Fruit>(first).myState);
			Assert.Contains(board.transform.position, board.boardPositions);
			p.Do("hit CuttingBoard " + second);
			Assert.Equal(200, Game.gameScore);
		}

		[Fact]
		public void LevelUp_Text_BonusTime_NextFruit_Achievement_Blenders_KitchenTalk_Theme()
		{
			using Play p = Start();
			// mgr_OpenFeint is started a second in, before play, so the achievement unlocks later
			// in the round are printed.
			p.Do("wait 1", "send mgr_OpenFeint InitOF", "wait 11");
			// Blender_3 opens at level 2.
			string first = Served();
			// At level 1 Blender_3 ignores the fruit and the score stays 0; the same fruit, still
			// in flight, then scores in Blender_1.
			p.Do(Flick, "hit Blender_3 " + first);
			Assert.Equal(0, Game.gameScore);
			p.Do("hit Blender_1 " + first, "wait 0.7");
			Score(p, "Blender_1");
			// Read just before the third scoring hit, the one that raises the level.
			int clock = Clock(p);
			Score(p, "Blender_1");
			Assert.Equal(2, Game.currLevel);
			Assert.True(p.Saw("text LevelBar: LEVEL : 2"));
			Assert.True(Clock(p) >= clock + 9);
			Assert.Same(Game.lvl2Fruits, Game.currLvlFruits);
			Assert.True(p.Saw("openfeint achievement 1187102 unlocked"));
			Assert.True(p.Saw("sound Orange: vo_Orange_LevelUp"));
			// From level 2 the buddy's talk clip is the marshmallow's.
			Assert.Same(Kitchen.s_Instance.voMarshmallowTalk, Kitchen.s_Instance.voBuddyTalk);

			Score(p, "Blender_3");
			// Three level-1 hits made 300, and one level-2 fruit in Blender_3 adds 150: 300 + 150
			// = 450.
			Assert.Equal(450, Game.gameScore);
			Score(p, "Blender_3");
			Score(p, "Blender_3");
			Assert.Equal(3, Game.currLevel);
			// The LEVEL UP message, the second theme and the next achievement come some time after
			// the level changes, hence the 4.5 s wait.
			p.Do("wait 4.5");
			Assert.True(p.Saw("sprite Messages: LEVEL UP"));
			Assert.True(p.Saw("sound mgr_Audio: mus_AO_Theme2"));
			Assert.True(p.Saw("openfeint achievement 1187112 unlocked"));
		}

		[Fact]
		public void Cabinet_KnockAtHalfProgress_ShakeOpens_BuddyTalks_ThenCloses()
		{
			using Play p = Start();
			p.Do("wait 12");
			// One hit is not enough for the knock; the second brings it.
			Score(p, "Blender_1");
			Assert.False(p.Saw("sfx_DoorKnock"));
			Score(p, "Blender_1");
			Assert.True(p.Saw("sound Kitchen: sfx_DoorKnock"));
			Assert.True(p.Saw("sprite Messages: KNOCK KNOCK"));

			// Two tilts 0.1 s apart make the shake that opens the cabinet, so the tap that follows
			// finds it already open.
			p.Do("wait 1.5", "tilt 2 2 0", "wait 0.1", "tilt 0 0 -1", "tap btn_Cabinet");
			Assert.Single(p.Lines, l => l.Contains("sound Kitchen: sfx_CabinetOpen"));	// a tap once it is open does nothing
			Assert.False(Game.knockActive);
			p.Do("wait 2");
			// The orange speaks about 2 s after opening, and the pear about 3 s after that, while
			// the kitchen sits in state 4.
			Assert.True(p.Saw("sound Orange: vo_Orange_Buddy1"));
			p.Do("wait 3");
			Assert.True(p.Saw("sound Kitchen: vo_Pear_Talk1"));
			Assert.True(p.Saw("sprite Buddy: buddy_Pear_Talk"));
			Assert.Equal(4, Kitchen.s_Instance.myState);
			// From here the cabinet closes between 8.5 and 9.5 s later, and the kitchen is back in
			// state 1 about 2 s after the close.
			p.Clear();
			p.Do("wait 8.5");
			Assert.False(p.Saw("sfx_CabinetClose"));
			p.Do("wait 1");
			Assert.True(p.Saw("sound Kitchen: sfx_CabinetClose"));
			p.Do("wait 2.1");
			Assert.Equal(1, Kitchen.s_Instance.myState);
		}

		[Fact]
		public void Vent_TenHitsOpenIt_CatchScoresFourTimes_Achievement_HolidaySwap()
		{
			using Play p = Start();
			p.Do("wait 1", "send mgr_OpenFeint InitOF", "wait 11");
			// Nine hits are not enough; the tenth opens the vent and resets hitStreak to 0.
			for (int i = 0; i < 9; i++) Score(p, "Blender_1");
			Assert.False(p.Saw("sfx_VentOpen"));
			Score(p, "Blender_1");
			Assert.True(p.Saw("sound Kitchen: sfx_VentOpen"));
			Assert.True(p.Saw("anim Kitchen: cap_open"));
			Assert.Equal(0, Game.hitStreak);
			// The trigger that catches fruit turns on only after a further 1.5 s.
			p.Do("wait 1.5");
			Assert.True(Engine.Find("Kitchen/VentTrigger").active);

			string fruit = Served();
			// The worth comes from the fruit's per-level table at the current level, and the score
			// is kept beforehand; a catch adds four times the worth, so a 150-point fruit adds
			// 600.
			int worth = p.Get<Fruit>(fruit).myScoreBasedOnLevel[Game.currLevel], before = Game.gameScore;
			// VentFruitCatch is sent straight to the kitchen with the fruit's name, so no contact
			// has to be simulated.
			p.Do(Flick, "send Kitchen VentFruitCatch " + fruit, "wait 0.2");
			Assert.Equal(before + 4 * worth, Game.gameScore);
			// Only checks that the kitchen score shows digits, not its value.
			Assert.Contains(p.Lines, l => System.Text.RegularExpressions.Regex.IsMatch(l, "text KitchenScore: [0-9]+$"));
			Assert.True(p.Saw("sprite Messages: VENT BONUS"));
			Assert.True(p.Saw("openfeint achievement 1185922 unlocked"));
			Assert.True(p.Saw("particles VentSplatterLeft: on"));
			Assert.True(p.Saw("sound Kitchen: sfx_VentClose"));
			Assert.False(Engine.Find("Kitchen/VentTrigger").active);
			// Feeding the vent adds the holiday fruit to the current level's list and shows it as
			// the next fruit.
			Assert.Contains(Game.holidayFruit, Game.currLvlFruits);
			Assert.True(p.Saw("sprite NextFruit: Holiday"));
		}

		[Fact]
		public void Balloon_Flies_AHitDropsTheRider_AddsFiveSeconds_CountsAPop()
		{
			using Play p = Start();
			// StartBalloon starts a flight at once, so the test does not wait for one to come up
			// in play.
			p.Do("wait 12", "send mgr_Game StartBalloon", "wait 1");
			Transform balloon = Engine.Find("Balloon").transform;
			Assert.InRange(balloon.position.x, -12.5f, 12.5f);
			Assert.True(p.Saw("sound Balloon: sfx_Balloon_Fill"));
			float x0 = balloon.position.x;
			p.Do("wait 0.5", "tap btn_Balloon");
			float x1 = balloon.position.x;
			p.Do("wait 0.5");
			Assert.True(p.Saw("sound Balloon: sfx_Balloon_Tap"));
			// The two displacements have opposite signs only if the direction reversed: x0 = 0, x1
			// = 1, then 0.5 gives 1 × -0.5 < 0.
			Assert.True((x1 - x0) * (balloon.position.x - x1) < 0);	// the tap turned it

			int clock = Clock(p);
			string fruit = Served();
			p.Do(Flick, "hit Balloon/Trigger " + fruit);
			Fruit rider = p.Get<Fruit>("Rider");
			// The rider leaves the balloon with no parent and falls as an ordinary fruit in
			// flight.
			Assert.Null(rider.transform.parent);
			Assert.Equal((int)Fruit.FruitState.InFlight, rider.myState);
			Assert.True(p.Saw("sound Balloon: sfx_Balloon_Pop"));
			// The hit comes with no wait, so the clock is exactly 5 s higher.
			Assert.Equal(clock + 5, Clock(p));
			Assert.Equal(1, Game.balloonPops);
			// The popped balloon is parked at x 20.
			Assert.Equal(20f, balloon.position.x);

			p.Do("hit Blender_1 Rider", "wait 4");
			// Nothing had scored before, so the 500 covers the pop and the rider's blender hit
			// together.
			Assert.Equal(500, Game.gameScore);
			Assert.True(p.Saw("sprite Messages: BALLOON BONUS"));
		}

		[Fact]
		public void LimeAndMicrowave_ChargeOpenCatchCookFlash_FriedFruitMultiplyTheNuke()
		{
			using Play p = Start();
			// Before any charge the nuke button plays its inactive sound and the door stays shut.
			p.Do("wait 12", "tap btn_Nuke");
			Assert.True(p.Saw("sound Microwave: sfx_MicroButton_Inactive"));
			Assert.False(p.Saw("anim Microwave: open"));

			// The lime comes out at its share of the level's progress.
			Transform lime = Engine.Find("LimeHolder").transform;
			// Stops as soon as the lime leaves its parked x of 20, after at most six hits.
			for (int i = 0; i < 6 && lime.position.x == 20f; i++) Score(p, "Blender_2");
			Assert.InRange(Math.Abs(lime.position.x), 5f, 9f);
			string fruit = Served();
			// Hitting the lime gives the first charge, nuke_1, and sends the lime back to x 20.
			p.Do(Flick, "hit Lime " + fruit);
			Assert.True(p.Saw("sound Lime: vo_Lime_Yelp"));
			Assert.True(p.Saw("sprite btn_Nuke: nuke_1"));
			Assert.Equal(20f, lime.position.x);

			// Two more through the blender that feeds the microwave.
			p.Do("wait 0.7");
			fruit = Served();
			// Each fruit gets both a blender hit and a NukePower contact; three charges in all
			// make the button ready.
			p.Do(Flick, "hit Blender_1 " + fruit, "hit Blender_1/NukePower " + fruit, "wait 3");
			fruit = Served();
			p.Do(Flick, "hit Blender_1 " + fruit, "hit Blender_1/NukePower " + fruit, "wait 0.7");
			Assert.True(p.Saw("sprite btn_Nuke: nuke_Ready"));

			p.Do("tap btn_Nuke");
			Assert.True(p.Saw("anim Microwave: open"));
			fruit = Served();
			p.Do(Flick, "hit MicroTrigger " + fruit);
			Assert.True(Game.isMicroActive);
			p.Do("wait 3");
			Assert.True(p.Saw("anim Microwave: shake"));
			Assert.True(p.Saw("sound Microwave: sfx_MicroCooking"));
			// After 3 s the microwave shakes and cooks, and the caught fruit is back at state 0.
			Assert.Equal(0, p.Get<Fruit>(fruit).myState);
			// Read now: the fruit on the board is the one the blast fries.
			string onBoard = Served();
			int clock = Clock(p);
			p.Do("wait 4.5");
			// While the microwave works, the clock stands still for 4.5 s.
			Assert.Equal(clock, Clock(p));
			p.Do("wait 0.6");
			Assert.True(p.Saw("sound Microwave: sfx_Nuke"));
			Assert.True(p.Saw("sprite " + onBoard + ": ani_Fried"));
			Assert.Equal(NukeBlast.States.FadeIn, p.Get<NukeBlast>("NukeBlast").myState);
			Assert.Equal(1, Game.nukesThisGame);
			// Every fruit still in play was fried: the one on the board and those not yet back.
			Assert.True(Game.nukeMultiplier >= 2);
			// The award is 500 × level × multiplier, so 500 × 2 × 3 = 3000; the multiplier is read
			// here because it drops back to 1 once the score is shown.
			int nuke = 500 * Game.currLevel * Game.nukeMultiplier;
			p.Do("wait 2");
			Assert.True(p.Saw("text MicroScore: " + nuke));
			Assert.Equal(1, Game.nukeMultiplier);
		}

		[Fact]
		public void PauseOnResume_ResumeRestartAndMainMenu()
		{
			using Play p = Start();
			// A resume before play has started shows no pause panel.
			p.Do("resume");
			Assert.False(p.Saw("panel pnl_Pause"));
			// Pausing and resuming the app during play brings up the pause panel and stops the
			// clock, as the 2 s wait shows.
			p.Do("wait 12", "pause", "resume");
			Assert.True(p.Saw("panel pnl_Pause"));
			Assert.True(Game.isGamePaused);
			int clock = Clock(p);
			p.Do("wait 2");
			Assert.Equal(clock, Clock(p));

			p.Do("tap btn_Resume");
			Assert.True(p.Saw("panel pnl_Game"));
			Assert.False(Game.isGamePaused);
			Assert.Equal(1f, AudioListener.volume);

			// The round's manager and the mgr_OpenFeint instance are kept so that the restart can
			// be compared against them.
			mgr_Game round = Game;
			mgr_OpenFeint kept = mgr_OpenFeint.s_Instance;
			// Restart is reached from the pause panel that a resume brings up; it reloads
			// Mode_Classic with a new manager in Init, while the same mgr_OpenFeint object
			// survives.
			p.Do("resume", "tap btn_Restart", "wait 1");
			Assert.True(p.Saw("load scene Mode_Classic"));
			Assert.NotSame(round, Game);
			Assert.Equal(mgr_Game.GameMode.Init, Game.myMode);
			Assert.Same(kept, mgr_OpenFeint.s_Instance);

			p.Do("wait 12", "send mgr_Game NukeBoard");
			Assert.Equal(2, Game.nukeMultiplier);	// only the fruit on the new round's board is fried
			p.Do("resume", "tap btn_MainMenu", "wait 1");
			Assert.True(p.Saw("load scene Menu"));
		}

		[Fact]
		public void TimerEnd_GameOverThenResults_HighScoreSavedForTheMenu()
		{
			using Play p = Start();
			p.Do("wait 12");
			Score(p, "Blender_1");
			// The flick after the scored hit is never hit, so it counts as a fling with no score;
			// 100 s then runs the clock out.
			p.Do(Flick, "wait 100");
			Assert.True(p.Saw("text Timer: 0:00"));
			Assert.True(Game.timerExpired);
			Assert.Equal(mgr_Game.GameMode.GameOver, Game.myMode);
			Assert.True(p.Saw("sprite Messages: GAME OVER"));
			Assert.False(p.Saw("panel pnl_Results"));

			p.Do("wait 7");
			// The results panel appears about 7 s after the completion event.
			Assert.InRange(When(p, "panel pnl_Results") - When(p, "flurry event g_Games Completed_MODE_CLASSIC"), 6.9f, 7.1f);
			Assert.True(p.Saw("text res_Score: 100"));
			// Accuracy is scored hits over flings as a percentage: 1 of 2 gives 50.
			Assert.True(p.Saw("text res_Accuracy: 50"));
			Assert.True(p.Saw("text res_Flings: 2"));
			Assert.True(p.Saw("text res_HighScore: HIGH  SCORE : 100"));
			Assert.True(p.Saw("sound Orange: vo_Orange_GameOver1"));
			Assert.Equal(100, PlayerPrefs.GetInt("pf_highScore"));
			Assert.Equal(1, PlayerPrefs.GetInt("pf_highLevel"));
			p.Clear();
			p.Do("resume");
			// Once the results are up, resuming the app no longer brings up the pause panel.
			Assert.False(p.Saw("panel pnl_Pause"));
		}

		// ---------------------------------------------------------------- rules the tests above rest on

		[Fact]
		public void Timer_GameOverWaitsForAFruitStillInPlay_AndInputIsIgnoredOnceExpired()
		{
			using Play p = Start();
			// Flicks at 107 s, shortly before the clock runs out.
			p.Do("wait 107");
			p.Do(Flick);
			float flung = When(p, "sound mgr_Game: sfx_Swipe");
			p.Do("wait 5");
			Assert.True(Game.timerExpired);
			// The fruit is still out when time ends, and checkedOutFruits counts it.
			Assert.Equal(1, Game.checkedOutFruits);
			// A flick once time is up is ignored, so flings stays at 1.
			p.Do(Flick);
			Assert.Equal(1, Game.gameFlings);
			p.Do("wait 6");
			Assert.Equal(mgr_Game.GameMode.GameOver, Game.myMode);
			// The fruit is never hit, so game over waits until it is back, about 10 s after the
			// fling.
			Assert.InRange(When(p, "flurry event g_Games Completed_MODE_CLASSIC") - flung, 9.9f, 10.2f);
		}

		[Theory]
		[InlineData(50, true)]
		[InlineData(1000, false)]
		public void Results_ABeatenHighScoreIsReplacedAndSubmitted_ElseKept(int stored, bool beaten)
		{
			using Play p = Start("pf_highScore=" + stored, "pf_highLevel=4");
			p.Do("wait 1", "send mgr_OpenFeint InitOF", "wait 11");
			Score(p, "Blender_1");
			p.Do("wait 110");
			// When beaten, the score and level overwrite the stored ones (100 and 1 over 50 and
			// 4); otherwise both stay at 1000 and 4.
			Assert.Equal(beaten ? 100 : stored, PlayerPrefs.GetInt("pf_highScore"));
			Assert.Equal(beaten ? 1 : 4, PlayerPrefs.GetInt("pf_highLevel"));
			Assert.True(p.Saw("text res_HighScore: HIGH  SCORE : " + (beaten ? 100 : stored)));
			// Only a beaten score is submitted, and the orange's closing line differs between the
			// two cases.
			Assert.Equal(beaten, p.Saw("openfeint score 1029237 100"));
			Assert.Equal(beaten, p.Saw("sound Orange: vo_Orange_NewHS"));
			Assert.Equal(!beaten, p.Saw("sound Orange: vo_Orange_GameOver1"));
		}

		[Fact]
		public void Cabinet_TapOnlyAfterTheKnock_BuddyHitClosesAtOnceWithItsAchievement_BuddyBonusAddsTime()
		{
			using Play p = Start();
			// A tap before any knock does nothing.
			p.Do("wait 1", "send mgr_OpenFeint InitOF", "wait 11", "tap btn_Cabinet");
			Score(p, "Blender_1");
			Score(p, "Blender_1");
			// A tap straight after the knock still opens nothing; one 1.5 s later does.
			p.Do("tap btn_Cabinet");
			Assert.False(p.Saw("sfx_CabinetOpen"));
			p.Do("wait 1.5", "tap btn_Cabinet", "wait 5");
			Assert.True(p.Saw("sound Kitchen: sfx_CabinetOpen"));
			Assert.Equal(4, Kitchen.s_Instance.myState);

			int clock = Clock(p);
			// BuddyHit and BuddyBonus are sent directly: the cabinet closes at once with its
			// achievement, and the bonus adds at least 4 s.
			p.Do("send Kitchen BuddyHit", "send mgr_Game BuddyBonus", "wait 0.2");
			Assert.True(p.Saw("sound Kitchen: sfx_CabinetClose"));
			Assert.True(p.Saw("openfeint achievement 1185902 unlocked"));
			Assert.True(p.Saw("sprite Messages: BUDDY BONUS"));
			Assert.True(Clock(p) >= clock + 4);
			p.Clear();
			// No second close follows in the next 10 s, and the kitchen is back in state 1.
			p.Do("wait 10");
			Assert.False(p.Saw("sfx_CabinetClose"));
			Assert.Equal(1, Kitchen.s_Instance.myState);
		}

		[Fact]
		public void Vent_UnfedClosesAfterTenSeconds()
		{
			using Play p = Start();
			p.Do("wait 12");
			for (int i = 0; i < 10; i++) Score(p, "Blender_1");
			p.Do("wait 1.5");
			Assert.True(Engine.Find("Kitchen/VentTrigger").active);
			p.Clear();
			// With nothing fed, the vent closes between 9 and 10.5 s after its trigger turned on,
			// and the lid and trigger go together.
			p.Do("wait 9");
			Assert.False(p.Saw("sfx_VentClose"));
			p.Do("wait 1.5");
			Assert.True(p.Saw("sound Kitchen: sfx_VentClose"));
			Assert.True(p.Saw("anim Kitchen: cap_close"));
			Assert.False(Engine.Find("Kitchen/VentTrigger").active);
		}

		[Fact]
		public void Contacts_AParkedFruitScoresNothing_TheMicrowaveCatchesOnlyWithItsDoorOpen()
		{
			using Play p = Start();
			// Banana1 is still parked waiting its turn, so contacts with a blender and with the
			// board score nothing.
			p.Do("wait 12", "hit Blender_1 Banana1", "hit CuttingBoard Banana1");
			Assert.Equal(0, Game.gameScore);
			string fruit = Served();
			// The door is shut, so the trigger takes nothing and the fruit flies on.
			p.Do(Flick, "hit MicroTrigger " + fruit);
			Assert.False(Game.isMicroActive);
			Assert.Equal((int)Fruit.FruitState.InFlight, p.Get<Fruit>(fruit).myState);
		}

		[Fact]
		public void Microwave_ADoorReopenedAfterACatchStaysOpenItsOwnTwentySeconds()
		{
			using Play p = Start();
			p.Do("wait 12");
			// Two rounds of three charges open the door twice; only the first opening catches a
			// fruit.
			for (int round = 0; round < 2; round++)
			{
				for (int i = 0; i < 3; i++)
				{
					string fruit = Served();
					p.Do(Flick, "hit Blender_1 " + fruit, "hit Blender_1/NukePower " + fruit, "wait 3");
				}
				p.Clear();
				p.Do("tap btn_Nuke");
				Assert.True(p.Saw("anim Microwave: open"));
				if (round == 0) p.Do(Flick, "hit MicroTrigger " + Served(), "wait 1.1");
			}
			// The 20 s run from the second opening: there is no close at 19.5 s, and there is one
			// by 20.5 s.
			p.Do("wait 19.5");
			Assert.False(p.Saw("anim Microwave: close"));
			p.Do("wait 1");
			Assert.True(p.Saw("anim Microwave: close"));
		}
	}
}
