// The Menu scene, each part played through the player's commands, then a few of the rules they rest on.
using System;
using System.Globalization;
using UnityEngine;
using UnityStub;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test builds its own Play on the Menu scene from key=value prefs; pf_fromGame=1 skips
	/// the splash.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Listed in parade order, which the parade test follows from Apple to Figglecorn.
		/// </summary>
		static readonly string[] Fruit = { "Apple", "Banana", "Tomato", "Cantaloupe", "Pineapple", "Strawberry", "Figglecorn" };

		static Vector3 Pos(string name) { return Engine.Find(name).transform.position; }
		// A title stands where its pose transform says.
		static bool AtPose(string title, int pose) { return Pos(title) == Pos(title + "Pos_" + pose); }
		static bool Titles(int pose) { return AtPose("titleKitchen", pose) && AtPose("titleCarnage", pose) && AtPose("titleSplat", pose); }
		// Fruit rest off screen at x 4; the parade starts them at x 3 and walks them left.
		static bool Parading(string fruit) { return Pos(fruit).x < 2.99f; }
		/// <summary>
		/// Exact x 4, the off-screen rest.
		/// </summary>
		static bool Home(string fruit) { return Pos(fruit).x == 4f; }
		static float Volume(string name) { return Engine.Find(name).audio.volume; }
		/// <summary>
		/// Counts lines rather than testing for presence, for checks that something happened
		/// exactly once or twice.
		/// </summary>
		static int Count(Play p, string text) { return p.Lines.FindAll(l => l.Contains(text)).Count; }
		static float When(Play p, string text)
		{
			// Unlike the Classic helper, a missing line fails with the text it looked for instead
			// of an exception; the time is parsed from the line's start in the same way.
			string line = p.Lines.Find(l => l.Contains(text));
			Assert.True(line != null, "never saw: " + text);
			return float.Parse(line.Substring(0, line.IndexOf(' ')), CultureInfo.InvariantCulture);
		}

		/// <summary>The Menu on an iOS device of the given model (the settings are read when the player starts).</summary>
		static Play OnIPhone(string model, params string[] prefs)
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
			Environment.SetEnvironmentVariable("UNITY_DEVICE_MODEL", model);
			// The variables are cleared in finally, even if the constructor throws, so later tests
			// start on the default platform.
			try { return new Play("Menu", prefs); }
			finally
			{
				Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
				Environment.SetEnvironmentVariable("UNITY_DEVICE_MODEL", null);
			}
		}

		[Fact]
		public void FirstRunSplashesToWhatsNew_LaterRunToMainMenuAndParade_FromGameSkipsSplash()
		{
			// No prefs at all: a first run.
			using (Play p = new Play("Menu"))
			{
				Assert.NotNull(Engine.Find("pf_Settings(Clone)").GetComponent<mgr_Settings>());
				// The first run writes each of the four options as 1.
				foreach (string key in new[] { "pf_sfxState", "pf_musState", "pf_fvoiceState", "pf_specialState" })
					Assert.Equal(1, PlayerPrefs.GetInt(key));
				Assert.True(p.Saw("0.00 sound mgr_Music: mus_AO_Theme"));
				Assert.True(AtPose("titlePresents", 0) && Titles(0));
				p.Do("wait 3.1");
				// By 3.1 s the black screen has faded to alpha 0; it is switched off later.
				Assert.Equal(0f, Engine.Find("blackScreen").renderer.material.color.a, 3);
				p.Do("wait 12");
				Assert.False(Engine.Find("blackScreen").active);
				// The splash timeline, each step within 0.1 s: the orange speaks at 4.5 s and
				// idles at 6, the swish comes at 7, the knife at 8, and the panel at 14.
				Assert.Equal(4.5f, When(p, "sound menuOrange: vo_Menu_Orange_Android"), 1);
				Assert.Equal(6f, When(p, "sprite menuOrange: idle"), 1);
				Assert.Equal(7f, When(p, "sound mgr_Menu: sfx_Swish"), 1);
				Assert.Equal(8f, When(p, "sound mgr_Menu: sfx_Knife"), 1);
				Assert.Equal(14f, When(p, "panel pnl_WhatsNew"), 1);
				Assert.True(Titles(3) && AtPose("titlePresents", 0));
				// Showing the panel leaves its flag at 1.
				Assert.Equal(1, PlayerPrefs.GetInt("pf_WhatsNew_1_3"));
			}
			using (Play p = new Play("Menu", "pf_WhatsNew_1_3=0"))
			{
				// With the flag at 0 the same splash ends at the main menu at 14 s, with the
				// titles at pose 2 and the parade under way.
				p.Do("wait 16");
				Assert.Equal(14f, When(p, "panel pnl_MainMenu"), 1);
				Assert.False(p.Saw("pnl_WhatsNew"));
				Assert.True(Titles(2) && Parading("Apple") && Home("Banana"));
			}
			using (Play p = new Play("Menu", "pf_fromGame=1"))
			{
				p.Do("wait 1.5");
				// Coming back from a game, the main menu opens at 0.1 s, nothing of the intro
				// plays, and the flag is reset to 0.
				Assert.Equal(0.1f, When(p, "panel pnl_MainMenu"), 2);
				Assert.False(p.Saw("menuOrange") || p.Saw("sfx_Swish"));
				Assert.False(Engine.Find("blackScreen").active);
				Assert.True(Titles(2) && Parading("Apple"));
				Assert.Equal(0, PlayerPrefs.GetInt("pf_fromGame"));
			}
		}

		[Fact]
		public void TogglesAreSaved_MusicFadesAndPlays_VibrationOnlyOnPlatform2()
		{
			using (Play p = new Play("Menu", "pf_fromGame=1"))
			{
				// All four toggles off are saved as 0, and within 2.6 s the music has faded to
				// silence.
				p.Do("wait 0.5", "tap sfxButton", "tap fvoiceButton", "tap specialButton", "tap musButton", "wait 2.6");
				foreach (string key in new[] { "pf_sfxState", "pf_musState", "pf_fvoiceState", "pf_specialState" })
					Assert.Equal(0, PlayerPrefs.GetInt(key));
				Assert.Equal(0f, Volume("mgr_Music"), 3);
				p.Do("tap musButton", "wait 2.6");
				// Music back on plays the theme a second time and fades the volume back up to 1.
				Assert.Equal(2, Count(p, "sound mgr_Music: mus_AO_Theme"));
				Assert.Equal(1f, Volume("mgr_Music"), 3);
				Assert.Equal(1, PlayerPrefs.GetInt("pf_musState"));
				// On the default platform the vibration button is hidden, and a tap writes no key.
				Assert.False(Engine.Find("vibrationButton").active);
				p.Do("tap vibrationButton");
				Assert.False(PlayerPrefs.HasKey("pf_vibrationState"));
			}
			using (Play p = OnIPhone("iPhone", "pf_fromGame=1"))
			{
				Assert.True(Engine.Find("vibrationButton").active);
				Assert.True(p.Saw("toggle vibrationButton: 0"));
				// The -1 default shows that the key really exists, stored as 0.
				Assert.Equal(0, PlayerPrefs.GetInt("pf_vibrationState", -1));
				p.Do("tap vibrationButton");
				Assert.Equal(1, PlayerPrefs.GetInt("pf_vibrationState"));
			}
		}

		[Fact]
		public void ClearPrefsShowsResetCompleteAndRewritesDefaults_LoadResetMenuClearsIt()
		{
			using Play p = new Play("Menu", "pf_fromGame=1", "pf_highScore=120", "pf_sfxState=0", "pf_musState=0", "pf_fvoiceState=1");
			// The Apple tap before the reset counts, the reset clears the prefs, and the tap after
			// it counts again from scratch.
			p.Do("wait 0.5", "tap btn_OpenFeint", "tap Apple", "tap btn_LoadResetMenu", "tap btn_ClearPrefs", "tap Apple");
			Assert.True(p.Saw("text resetConfirmTxt: RESET COMPLETE"));
			Assert.Equal(2, Count(p, "openfeint achievement 1185852 15%"));	// the fruit taps are forgotten: the first counts again
			Assert.Equal(15f, PlayerPrefs.GetFloat("pf_ach_menu_fruitTaps"));
			// The reset deletes the high score and writes the defaults again, so sfx and music
			// read 1 although the run began with them at 0.
			Assert.False(PlayerPrefs.HasKey("pf_highScore"));
			Assert.Equal(1, PlayerPrefs.GetInt("pf_sfxState"));
			Assert.Equal(1, PlayerPrefs.GetInt("pf_musState"));
			Assert.Equal(1f, Volume("mgr_Menu"));
			// Music was off at the start, so the theme plays only once, after the reset.
			Assert.Equal(1, Count(p, "sound mgr_Music: mus_AO_Theme"));
			// With no high score the tutorial button shows and the score splats are hidden, the
			// reverse of the saved-score test.
			Assert.True(Engine.Find("btn_LoadTutorialMenu").active);
			Assert.False(Engine.Find("menuScoreSplats").active);
			// Reopening the reset menu empties the confirmation text, which is printed once as "".
			p.Do("tap btn_LoadResetMenu");
			Assert.Equal("", p.Get<SpriteText>("resetConfirmTxt").Text);
			Assert.Equal(1, Count(p, "text resetConfirmTxt: \"\""));
		}

		[Fact]
		public void FruitSpeaks_FirstTapOfEachAdds15ToTheAchievement_NothingCountsWithVoiceOff()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			p.Do("wait 0.5", "tap btn_OpenFeint");
			// Each of the first six fruit is tapped twice and only the first tap counts: six
			// lines, rising by 15 each to 6 × 15 = 90%.
			for (int i = 0; i < 6; i++) p.Do("tap " + Fruit[i], "tap " + Fruit[i]);
			Assert.True(p.Saw("sound Apple: vo_Menu_Apple_") && p.Saw("sprite Apple: talk"));
			Assert.True(p.Saw("flurry event m_Parade Fruit Touched {Fruit=Strawberry}"));
			Assert.True(p.Saw("openfeint achievement 1185852 90%"));
			Assert.Equal(6, Count(p, "openfeint achievement 1185852"));
			// With the fruit voice off, a tap prints nothing about the fruit and the count stays
			// at 90.
			p.Do("tap fvoiceButton", "tap Figglecorn");
			Assert.False(p.Saw("Figglecorn"));
			Assert.Equal(90f, PlayerPrefs.GetFloat("pf_ach_menu_fruitTaps"));
			// With the voice back on, Figglecorn's first tap counts, 90 + 15 = 105%, and by 2 s
			// the fruit is idle again.
			p.Do("tap fvoiceButton", "tap Figglecorn", "wait 2");
			Assert.True(p.Saw("sound Figglecorn: vo_Menu_Figglecorn_") && p.Saw("sprite Figglecorn: idle"));
			Assert.True(p.Saw("openfeint achievement 1185852 105%"));
			Assert.Equal(105f, PlayerPrefs.GetFloat("pf_ach_menu_fruitTaps"));
		}

		[Fact]
		public void VotesAreLoggedAndDismissWhatsNew_BackButtonTapDismissesToo()
		{
			using Play p = new Play("Menu");
			p.Do("wait 14.5");
			Assert.True(p.Saw("panel pnl_WhatsNew"));
			// Each vote is logged under its own option name and leaves the flag at 0.
			p.Do("tap btn_NewOptionVoteOne", "tap btn_NewOptionVoteTwo", "tap btn_NewOptionVoteThree");
			Assert.True(p.Saw("flurry event m_New Option Vote {Vote=Microwave}"));
			Assert.True(p.Saw("flurry event m_New Option Vote {Vote=Burner}"));
			Assert.True(p.Saw("flurry event m_New Option Vote {Vote=Toaster}"));
			Assert.Equal(0, PlayerPrefs.GetInt("pf_WhatsNew_1_3"));
			// Set back to 1 here, so that the 0 read after the button tap shows the dismissal
			// writes the flag itself.
			PlayerPrefs.SetInt("pf_WhatsNew_1_3", 1);
			p.Do("tap whatsNewToMainMenuButton", "wait 1.5");
			Assert.Equal(0, PlayerPrefs.GetInt("pf_WhatsNew_1_3"));
			Assert.True(Titles(2) && Parading("Apple"));
		}

		[Fact]
		public void SubmenusMoveTitlesAndStopTheParade_BackRestartsIt_TutorialAchievement()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			p.Do("wait 1.5", "tap btn_OpenFeint");
			// Both submenus move the titles to pose 3 and send the fruit home; backing out returns
			// the titles to pose 2 and restarts the parade.
			foreach (string menu in new[] { "About", "ModeSelect" })
			{
				p.Do("tap btn_Load" + menu + "Menu", "wait 1.5");
				Assert.True(Titles(3) && Home("Apple"));
				p.Do("tap btn_BackFrom" + menu, "wait 1.5");
				Assert.True(Titles(2) && Parading("Apple"));
			}
			Assert.True(p.Saw("flurry event m_About Launched"));
			// Options keeps the titles at pose 2 but still stops the parade.
			p.Do("tap btn_LoadOptionsMenu", "wait 1.5");
			Assert.True(Titles(2) && Home("Apple") && p.Saw("flurry event m_Options Launched"));
			p.Do("tap btn_LoadTutorialMenu", "wait 1.5");
			Assert.True(Titles(3) && p.Saw("flurry event m_Tutorial Launched"));
			Assert.True(p.Saw("openfeint achievement 1185712 unlocked"));
			// Going back to the main menu from the tutorial restarts the parade, while the titles
			// stay at pose 3.
			p.Do("tap btn_LoadMainMenu", "wait 1.5");
			Assert.True(Titles(3) && Parading("Apple"));
		}

		[Fact]
		public void AboutLinksAndYouTubeOpenTheirUrls_YouTubeAchievement()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			// The first tap on btn_OpenFeint starts the service, so the achievement line is
			// printed.
			p.Do("wait 0.5", "tap btn_OpenFeint", "tap btn_LaunchYouTube");
			Assert.True(p.Saw("openfeint achievement 1185872 unlocked"));
			Assert.True(p.Saw("flurry event m_AO YouTube Launched"));
			foreach (string who in new[] { "AO", "Thruster" })
				foreach (string site in new[] { "Facebook", "Twitter", "Web", "YouTube" })
					p.Do("tap btn_About" + who + site);
			// Each button opens its own page, and the loop checks all eight.
			foreach (string host in new[] { "brand", "studio" })
				foreach (string page in new[] { "facebook", "twitter", "site", "youtube" })
					Assert.True(p.Saw("open URL http://" + host + ".example/" + page), host + " " + page);
			Assert.True(p.Saw("flurry event m_Thruster Web Launched"));
		}

		[Fact]
		public void OpenFeintFirstTapInitialisesThenOpensTheDashboard()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			p.Do("wait 0.5", "tap btn_OpenFeint");
			Assert.True(p.Saw("flurry event m_OpenFeint Dashboard Launched"));
			Assert.True(p.Saw("openfeint init GallaVia: Kitchen Carnage"));
			Assert.False(p.Saw("openfeint dashboard"));
			p.Do("tap btn_OpenFeint");
			Assert.True(p.Saw("openfeint dashboard"));
			// After a game and back in the same Play, the service stays started: a tap opens the
			// dashboard and init is not repeated.
			p.Do("load Mode_Classic", "load Menu", "tap btn_OpenFeint");	// still started after a game
			Assert.Equal(2, Count(p, "openfeint dashboard"));
			Assert.Equal(1, Count(p, "openfeint init"));
		}

		[Fact]
		public void GameCenterSignsInAndShowsTheAlias_ThenAchievements()
		{
			// Sets the alias read at sign-in; finally clears it for later tests.
			Environment.SetEnvironmentVariable("PLAYER_ALIAS", "Kim");
			try
			{
				using Play p = new Play("Menu", "pf_fromGame=1");
				// The first tap signs in and shows the alias; the second shows achievements
				// without signing in again.
				p.Do("wait 0.5", "tap btn_GCAuthenticate");
				Assert.True(p.Saw("gamecenter sign-in Kim"));
				Assert.Equal("Kim", p.Get<SpriteText>("GCAliasTxt").Text);
				Assert.False(p.Saw("gamecenter achievements"));
				p.Do("tap btn_GCAuthenticate");
				Assert.True(p.Saw("gamecenter achievements"));
				Assert.Equal(1, Count(p, "gamecenter sign-in"));
			}
			finally { Environment.SetEnvironmentVariable("PLAYER_ALIAS", null); }
		}

		[Fact]
		public void SavedHighScoreAndLevelShowInTheSplats()
		{
			using Play p = new Play("Menu", "pf_fromGame=1", "pf_highScore=120", "pf_highLevel=4");
			// The saved score and level are written into the splats, which are shown, and the
			// tutorial button is hidden.
			Assert.True(p.Saw("text menuScoreTxt: 120") && p.Saw("text menuLvlTxt: 4"));
			Assert.True(Engine.Find("menuScoreSplats").active && Engine.Find("menuLvlTxt").active);
			Assert.False(Engine.Find("btn_LoadTutorialMenu").active);
		}

		[Fact]
		public void PlayRollsTheOrangeFadesMusicStopsParadeAndLoadsTheMode()
		{
			foreach (string mode in new[] { "Classic", "BalloonPop" })
			{
				using Play p = new Play("Menu", "pf_fromGame=1");
				// One second after the tap, the loading orange has turned 120°, the music is
				// part-faded to between 0.5 and 0.7, the parade has stopped and no scene has
				// loaded yet.
				p.Do("wait 1.5", "tap btn_Play" + mode, "wait 1");
				Assert.True(p.Saw("flurry event m_" + mode + " Launched"));
				Assert.Equal(120f, Engine.Find("loadingOrange").transform.eulerAngles.z, 0);
				Assert.InRange(Volume("mgr_Music"), 0.5f, 0.7f);
				Assert.True(Home("Apple"));
				Assert.False(p.Saw("load scene Mode_"));
				p.Do("wait 2.2");
				// The load comes at 4.5 s, 3 s after the tap at 1.5 s, and the menu manager is
				// gone with the old scene.
				Assert.Equal(4.5f, When(p, "load scene Mode_" + mode), 1);
				Assert.Null(Engine.Find("mgr_Menu"));
			}
		}

		// ---------------------------------------------------------------- rules the tests above rest on

		[Fact]
		public void SavedOptionsOff_NoMusicSilentMenuAndTheSplashGoesOnWithoutTheOrange()
		{
			using Play p = new Play("Menu", "pf_sfxState=0", "pf_musState=0", "pf_fvoiceState=0", "pf_specialState=0", "pf_WhatsNew_1_3=0");
			// With all options saved off, the music never plays and the menu is silent.
			p.Do("wait 15");
			Assert.False(p.Saw("sound mgr_Music"));
			Assert.Equal(0f, Volume("mgr_Menu"));
			Assert.True(p.Saw("toggle fvoiceButton: 0") && p.Saw("toggle specialButton: 0"));
			Assert.False(p.Saw("sound menuOrange"));
			Assert.False(p.Saw("sfx_Swish"));	// played, not heard
			// The main menu comes at 12.5 s, 1.5 s sooner than the 14 s of the run with the
			// options on.
			Assert.Equal(12.5f, When(p, "panel pnl_MainMenu"), 1);
		}

		[Fact]
		public void Parade_FirstFruitAfter1s_NextEvery10sInOrder_WrapsAfterTheSeventh()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			// A fruit sets off 1 s after the menu opens, Apple first, and the next follows every
			// 10 s.
			p.Do("wait 1.5");
			Assert.True(Parading("Apple") && Home("Banana"));
			p.Do("wait 10");
			Assert.True(Parading("Banana") && Home("Tomato"));
			// At 61.5 s the seventh, Figglecorn, is out, and Apple has reached the end of its walk
			// at x -3.
			p.Do("wait 50");
			Assert.True(Parading("Figglecorn"));
			Assert.Equal(-3f, Pos("Apple").x, 3);
			p.Do("wait 10");
			// Ten seconds later the order wraps: Apple sets off again and sits just left of its
			// start at 3.
			Assert.InRange(Pos("Apple").x, 2.5f, 2.99f);
		}

		[Fact]
		public void FruitTapsWhileOpenFeintIsNotStarted_CountLocallyButSendNothing()
		{
			using Play p = new Play("Menu", "pf_fromGame=1");
			// Without btn_OpenFeint tapped first, the tap plays and counts 15 locally but prints
			// nothing for the service.
			p.Do("wait 0.5", "tap Apple");
			Assert.True(p.Saw("sound Apple"));
			Assert.False(p.Saw("openfeint"));
			Assert.Equal(15f, PlayerPrefs.GetFloat("pf_ach_menu_fruitTaps"));
		}
	}
}
