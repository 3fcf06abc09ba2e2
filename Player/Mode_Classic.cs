// The Mode_Classic scene as the scene file would hold it.
using System;
using UnityEngine;
using static Player.Build;

namespace Player
{
	/// <summary>
	/// Builds the classic-mode scene in one call. Several objects are created early and have their
	/// components added late, because some components need references to objects made in between.
	/// Per-level arrays have Levels + 1 slots, and slot 0 is left unused.
	/// </summary>
	public static class ClassicScene
	{
		/// <summary>
		/// The per-level arrays below (fruit lists, buddy animations, gates, bonus times, balloon
		/// speeds and scores) are all sized or filled for levels 1 to 7.
		/// </summary>
		const int Levels = 7;
		/// <summary>
		/// The same order sets killCounts and killsPerFruit. Each tag must also match a Fruit.Type
		/// name, because MakeFruit parses the type from it.
		/// </summary>
		static readonly string[] Tags = { "Apple", "Banana", "Tomato", "Cantaloupe", "Pineapple", "Strawberry", "Figglecorn" };
		static readonly string[] FruitAnims = { "ani_Idle", "ani_Scream", "ani_Talk", "ani_Chop", "ani_Balloon", "ani_Fried" };
		// Per level, index 0 unused (the scripts index these arrays by level number).
		static readonly int[] FruitScores = { 0, 100, 150, 200, 250, 300, 350, 400 };

		public static void Build()
		{
			// Kept from the menu in the game; made here only when the scene is started on its own.
			if (!mgr_OpenFeint.s_Instance) Add<mgr_OpenFeint>(Go("mgr_OpenFeint"));

			// Starts as a bare object so that the kitchen, pause and results buttons can target
			// it. mgr_Game is added near the end.
			GameObject gameGo = Go("mgr_Game");
			GameObject camGo = Go("Main Camera", null, 0, 0, -10);
			Camera cam = Add<Camera>(camGo);
			Add<CameraShake>(camGo).shakeTime = 1f;

			// The fruit root sits 20 units below the origin. Level parents and the holiday fruit
			// are placed relative to it.
			GameObject fruitGo = Go("Fruit", null, 0, -20, 0);
			GameObject blenderGo = Go("Blenders");
			GameObject audioGo = Go("mgr_Audio");
			Add<AudioSource>(audioGo);
			mgr_Audio audioMgr = Add<mgr_Audio>(audioGo);
			audioMgr.fruitParent = fruitGo;
			audioMgr.blenderParent = blenderGo;

			// Fruit: each level's list under its own parent, every fruit its own object.
			GameObject[][] lvlFruits = new GameObject[Levels + 1][];
			// Levels run from 1, so lvlFruits[0] stays null.
			for (int lvl = 1; lvl <= Levels; lvl++)
			{
				// Each level parent is offset by lvl * 2 on x, giving 2, 4, ... up to 14.
				GameObject parent = Go("Level" + lvl, fruitGo, lvl * 2, 0, 0);
				// A level uses lvl + 1 kinds, capped at 7: level 1 has 2 kinds, level 3 has 4, and
				// levels 6 and 7 both have 7.
				int kinds = Math.Min(lvl + 1, Tags.Length);
				// Below 4 kinds, each kind appears twice: level 1 gets 4 fruit and level 2 gets 6.
				// From level 3 on there is one of each, so level 3 gets 4.
				int count = kinds < 4 ? kinds * 2 : kinds;
				lvlFruits[lvl] = new GameObject[count];
				// Level 1 traces as Apple1, Banana1, Apple1b, Banana1b at x 0, 0.5, 1 and 1.5. The
				// "b" suffix marks the second copy of a kind.
				for (int i = 0; i < count; i++)
					lvlFruits[lvl][i] = MakeFruit(Tags[i % kinds] + lvl + (i < kinds ? "" : "b"), Tags[i % kinds], parent, i * 0.5f);
			}
			// Tagged "Holiday", so Fruit.Type needs a Holiday member for the parse in MakeFruit to
			// succeed.
			GameObject holiday = MakeFruit("HolidayFruit", "Holiday", fruitGo, -2);

			GameObject orangeGo = Go("Orange", null, 3, -5, 0);
			Add<AudioSource>(orangeGo);
			Orange orange = Add<Orange>(orangeGo);
			orange.mySprite = Sprite(orangeGo, "ani_Idle", "ani_Talk");
			orange.voRSG = Clips("vo_Orange_Ready", "vo_Orange_Set", "vo_Orange_Go");
			// Nine welcome clips in a fixed order, from Apple through Special.
			orange.voFruitWelcome = Clips("vo_Orange_Welcome_Apple", "vo_Orange_Welcome_Banana", "vo_Orange_Welcome_Tomato", "vo_Orange_Welcome_Cantaloupe",
				"vo_Orange_Welcome_Pineapple", "vo_Orange_Welcome_Strawberry", "vo_Orange_Welcome_Figglecorn", "vo_Orange_Welcome_Holiday", "vo_Orange_Welcome_Special");
			orange.voBlenderEnter = Clips("vo_Orange_Wowza1", "vo_Orange_Wowza2");
			// Seven buddy clips.
			orange.voBuddyTalk = Clips("vo_Orange_Buddy1", "vo_Orange_Buddy2", "vo_Orange_Buddy3", "vo_Orange_Buddy4", "vo_Orange_Buddy5", "vo_Orange_Buddy6", "vo_Orange_Buddy7");
			orange.voBuddyHit = Clip("vo_Orange_BuddyHit");
			orange.voBankShot = Clip("vo_Orange_BankShot");
			orange.voBoardEnter = Clip("vo_Orange_BoardEnter");
			orange.voMegaBonus = Clip("vo_Orange_MegaBonus");
			orange.voLevelUp = Clip("vo_Orange_LevelUp");
			orange.voGameOver = Clips("vo_Orange_GameOver1", "vo_Orange_GameOver2", "vo_Orange_GameOver3");
			orange.voNewHS = Clip("vo_Orange_NewHS");
			orange.voBalloonEnter = Clip("vo_Orange_BalloonEnter");
			orange.voBalloonBonus = Clip("vo_Orange_BalloonBonus");
			orange.voHolidayBonus = Clip("vo_Orange_HolidayBonus");
			orange.voMicroOpen = Clip("vo_Orange_MicroOpen");

			// Kitchen: cabinets (buddy and dishes), vent, its field score.
			GameObject kitchenGo = Go("Kitchen");
			Add<AudioSource>(kitchenGo);
			Kitchen kitchen = Add<Kitchen>(kitchenGo);
			// Nine clips, each given 1 second.
			kitchen.myAnim = Anim(kitchenGo, 1f, "idle", "cabinet_ir_knock", "cabinet_ir_open", "cabinet_ir_close",
				"cabinet_il_knock", "cabinet_il_open", "cabinet_il_close", "cap_open", "cap_close");
			kitchen.myBuddy = Go("Buddy", kitchenGo);
			kitchen.myBuddyAnim = Sprite(kitchen.myBuddy, "buddy_Pear", "buddy_Pear_Talk");
			// Two spots per cabinet side, at x -4 and x 4, each at heights 13.5 and 10.5.
			kitchen.buddyLeftCabPos = new[] { new Vector2(-4, 13.5f), new Vector2(-4, 10.5f) };
			kitchen.buddyRightCabPos = new[] { new Vector2(4, 13.5f), new Vector2(4, 10.5f) };
			// Slot 0 is left empty and the loop skips it. Levels 6 and 7 both use Grapefruit. For
			// example, level 3 gets "buddy_GPawLemmon" and "buddy_GPawLemmon_Talk".
			string[] buddies = { "", "Pear", "Marshmallow", "GPawLemmon", "Passion", "MidgetApple", "Grapefruit", "Grapefruit" };
			kitchen.aniBuddyNormal = new string[Levels + 1];
			kitchen.aniBuddyTalk = new string[Levels + 1];
			for (int lvl = 1; lvl <= Levels; lvl++)
			{
				kitchen.aniBuddyNormal[lvl] = "buddy_" + buddies[lvl];
				kitchen.aniBuddyTalk[lvl] = "buddy_" + buddies[lvl] + "_Talk";
			}
			kitchen.voPearTalk = new[] { "vo_Pear_Talk1" };
			kitchen.voMarshmallowTalk = new[] { "vo_Marshmallow_Talk1" };
			kitchen.voGPawLemmonTalk = new[] { "vo_GPawLemmon_Talk1" };
			kitchen.voPassionTalk = new[] { "vo_Passion_Talk1" };
			kitchen.voMidgetAppleTalk = new[] { "vo_MidgetApple_Talk1" };
			kitchen.voGrapefruitTalk = new[] { "vo_Grapefruit_Talk1" };
			kitchen.dishes = Go("Dishes", kitchenGo);
			kitchen.ventTrigger = Go("VentTrigger", kitchenGo, 0, 8, 4);
			// The vent trigger is a trigger collider and starts inactive.
			kitchen.ventTrigger.AddComponent<Collider>().isTrigger = true;
			kitchen.ventTrigger.active = false;
			kitchen.ventFruitTarget = Go("VentTarget", kitchenGo, 0, 9, 5).transform;
			// Seven splatter colours.
			kitchen.ventSplatterColors = new[] { new Color(1, 0, 0), new Color(1, 1, 0), new Color(1, 0, 0), new Color(1, 0.6f, 0.2f), new Color(1, 1, 0), new Color(1, 0, 0), new Color(1, 0, 1) };
			kitchen.matVentSplatter = new Material("mat_VentSplatter");
			kitchen.ventSplatterLeft = Add<ParticleEmitter>(Go("VentSplatterLeft", kitchenGo, -1, 8, 4));
			kitchen.ventSplatterRight = Add<ParticleEmitter>(Go("VentSplatterRight", kitchenGo, 1, 8, 4));
			kitchen.myCam = camGo;
			// The score text's own object serves as fieldScoreGO.
			kitchen.fieldScore = Text("KitchenScore", kitchenGo);
			kitchen.fieldScoreGO = kitchen.fieldScore.gameObject;
			// The cabinet button sends "CabinetTap" to gameGo.
			Button<UIButton>("btn_Cabinet", kitchenGo, gameGo, "CabinetTap");

			// Microwave with its catch trigger, fruit holder, field score, and the flash.
			GameObject microGo = Go("Microwave", null, 5, 2, 3);
			// A child of the camera, 1 unit in front of it.
			GameObject blastGo = Go("NukeBlast", camGo, 0, 0, 1);
			NukeBlast blast = Add<NukeBlast>(blastGo);
			blast.NukeMat = new Material("mat_NukeBlast");
			blast.fadeInTime = 0.5f;
			blast.fadeOutTime = 1f;
			blast.alphaBuffer = 0.05f;

			// Blenders; the first drops its fruit into the microwave through a power trigger.
			string[] blenderNames = { "Blender_1", "Blender_2", "Blender_3" };
			// Blender i opens at openLevels[i]: the first two at level 1 and the third at level 2.
			int[] openLevels = { 1, 1, 2 };
			for (int i = 0; i < blenderNames.Length; i++)
			{
				// The three blenders stand at x -4, 0 and 4.
				GameObject b = Go(blenderNames[i], blenderGo, -4 + i * 4, 3, 4);
				Add<AudioSource>(b);
				b.AddComponent<Collider>().isTrigger = true;
				Blender blender = Add<Blender>(b);
				blender.openLevel = openLevels[i];
				blender.fruitTarget = Go("Target", b, 0, -1, 0).transform;
				blender.sfx_Blend = Clip("sfx_Blend");
				blender.triggerDelay = 1f;
				// Only Blender_1 gets the NukePower trigger that points at the microwave.
				if (i == 0)
				{
					blender.nukePowerTrigger = Go("NukePower", b, 0, -2, 0);
					blender.nukePowerTrigger.AddComponent<Collider>().isTrigger = true;
					Add<NukePowerTrigger>(blender.nukePowerTrigger).micro = microGo;
				}
			}

			// Cutting board: waits off-screen (its start position) until placed.
			GameObject boardGo = Go("CuttingBoard", null, 0, -30, 0);
			boardGo.AddComponent<Collider>().isTrigger = true;
			CuttingBoard board = Add<CuttingBoard>(boardGo);
			board.boardPositions = new[] { new Vector3(-3, -3, 2), new Vector3(3, -3, 2) };
			board.fruitSpot = Go("FruitSpot", boardGo, 0, 0.3f, 0).transform;
			// The FruitChop prefab carries a front and a back rigidbody, each thrown with a force
			// of 5.
			GameObject chop = Prefab("FruitChop");
			FruitChop halves = Add<FruitChop>(chop);
			halves.fruitFront = Add<Rigidbody>(Go("Front", chop));
			halves.fruitBack = Add<Rigidbody>(Go("Back", chop));
			halves.topForce = 5;
			halves.bottomForce = 5;
			halves.killTime = 2;
			board.fruitChop = chop.transform;
			// The orange and the game manager both hold the cutting board.
			orange.cuttingBoard = boardGo;

			GameObject servingGo = Go("ServingBoard");
			Game_Board serving = Add<Game_Board>(servingGo);
			// The board loads at y -7 and serves 2 units higher, at y -5, taking half a second.
			serving.myLoadPos = new Vector3(0, -7, -1);
			serving.myServePos = new Vector3(0, -5, -1);
			serving.serveTime = 0.5f;

			// Balloon with its pop trigger and its "Special" rider.
			GameObject balloonGo = Go("Balloon", null, 20, 4, 0);
			Add<AudioSource>(balloonGo);
			Balloon balloon = Add<Balloon>(balloonGo);
			balloon.frontRowXStart = new Vector2(-11, 11);
			balloon.middleRowXStart = new Vector2(-11, 11);
			balloon.frontRowZPos = 0;
			balloon.middleRowZPos = 3;
			// Slot 0 is unused. At level n the speed is 1 + 0.2 × (n − 1) and the score is 500 +
			// 100 × (n − 1), so level 4 gives 1.6 and 800.
			balloon.lvlSpeeds = new[] { 0, 1f, 1.2f, 1.4f, 1.6f, 1.8f, 2f, 2.2f };
			balloon.lvlScores = new[] { 0, 500, 600, 700, 800, 900, 1000, 1100 };
			GameObject bust = Prefab("BalloonBust");
			Sprite(bust, "ani_Bust");
			balloon.balloonBust = bust.transform;
			GameObject trigger = Go("Trigger", balloonGo);
			trigger.AddComponent<Collider>().isTrigger = true;
			Add<BalloonTrigger>(trigger);
			// The balloon's button targets the balloon itself with "BalloonTap".
			Button<UIButton>("btn_Balloon", balloonGo, balloonGo, "BalloonTap");
			// The rider is a full talking fruit tagged "Special", hanging 1 unit below the
			// balloon.
			balloon.myRider = MakeFruit("Rider", "Special", balloonGo, 0, -1);
			// This replaces the empty array that MakeFruit set, giving the rider one balloon line.
			balloon.myRider.GetComponent<Fruit>().voBalloonEnter = new[] { "vo_Special_BalloonEnter" };

			// HUD and panels.
			GameObject panelsGo = Go("Panels");
			UIPanelManager panels = Add<UIPanelManager>(panelsGo);
			GameObject hud = Go("pnl_Game", panelsGo);
			GameObject timerGo = Go("Timer", hud);
			Timer timer = Add<Timer>(timerGo);
			timer.timerText = Add<SpriteText>(timerGo);
			SpriteText score = Text("Score", hud);
			UIProgressBar bar = Add<UIProgressBar>(Go("LevelBar", hud));
			// Nine animations, named after the fruit types, for showing the next fruit.
			PackedSprite nextFruit = Sprite(Go("NextFruit", hud), "Apple", "Banana", "Tomato", "Cantaloupe", "Pineapple", "Strawberry", "Figglecorn", "Holiday", "Special");
			GameObject cdGo = Go("Countdown", hud);
			PackedSprite cdSprite = Sprite(cdGo, "3", "2", "1");
			cdGo.active = false;
			GameObject msgGo = Go("Messages", hud);
			// Nine message animations in one sprite. The sprite starts hidden.
			PackedSprite msgSprite = Sprite(msgGo, "LEVEL UP", "BUDDY BONUS", "BANK SHOT", "BOARD BONUS", "VENT BONUS", "GAME OVER", "KNOCK KNOCK", "BALLOON BONUS", "HOLIDAY BONUS");
			msgGo.active = false;
			Button<UIButton>("btn_Pause", hud, gameGo, "PauseGame");
			// The nuke button sends "OpenDoor" to the microwave. Its sprite is set up later, in
			// the microwave section.
			UIButton nuke = Button<UIButton>("btn_Nuke", hud, microGo, "OpenDoor");
			GameObject pause = Go("pnl_Pause", panelsGo);
			Button<UIButton>("btn_Resume", pause, gameGo, "ResumeGame");
			Button<UIButton>("btn_Restart", pause, gameGo, "RestartGame");
			Button<UIButton>("btn_MainMenu", pause, gameGo, "MainMenu");
			// The loading text sits inside the pause panel and starts hidden.
			GameObject loading = Go("Loading", pause);
			Add<SpriteText>(loading).text = "LOADING...";
			loading.active = false;
			GameObject resultsPanel = Go("pnl_Results", panelsGo);
			// The Results component sits on a child object, but its texts are made directly under
			// pnl_Results.
			Results results = Add<Results>(Go("Results", resultsPanel));
			results.gameScore = Text("res_Score", resultsPanel);
			results.highScore = Text("res_HighScore", resultsPanel);
			results.gameLevel = Text("res_Level", resultsPanel);
			results.accuracyPercent = Text("res_Accuracy", resultsPanel);
			results.totalFruitsThrown = Text("res_Flings", resultsPanel);
			results.killsPerFruit = new SpriteText[Tags.Length];
			// One text per tag, such as res_Kills_Apple, seven in all.
			for (int i = 0; i < Tags.Length; i++) results.killsPerFruit[i] = Text("res_Kills_" + Tags[i], resultsPanel);
			results.totalNukes = Text("res_Nukes", resultsPanel);
			results.totalBalloonPops = Text("res_BalloonPops", resultsPanel);
			results.leaderboardID = "1029237";
			Button<UIButton>("btn_ResultsRestart", resultsPanel, gameGo, "RestartGame");
			Button<UIButton>("btn_ResultsMenu", resultsPanel, gameGo, "MainMenu");

			// The component is added only now, because nukeButtonAnim needs the nuke button made
			// above.
			Microwave micro = Add<Microwave>(microGo);
			Add<AudioSource>(microGo);
			// Four clips of 0.5 seconds each.
			micro.myAnim = Anim(microGo, 0.5f, "idle", "open", "close", "shake");
			micro.myTrigger = Go("MicroTrigger", microGo);
			micro.myTrigger.AddComponent<Collider>().isTrigger = true;
			Add<MicroTrigger>(micro.myTrigger);
			micro.nukeButtonAnim = Sprite(nuke.gameObject, "nuke_0", "nuke_1", "nuke_2", "nuke_3", "nuke_Ready");
			micro.blast = blastGo;
			micro.fruitPos = Go("FruitPos", microGo, 0, 0, -0.5f).transform;
			micro.openLength = 20;
			micro.sfx_MicroButton_Inactive = Clip("sfx_MicroButton_Inactive");
			micro.sfx_MicroButton_Activated = Clip("sfx_MicroButton_Activated");
			micro.sfx_MicroBeep = Clip("sfx_MicroBeep");
			micro.sfx_MicroCooking = Clip("sfx_MicroCooking");
			micro.sfx_Nuke = Clip("sfx_Nuke");
			micro.sfx_DoorOpen = Clip("sfx_MicroDoorOpen");
			micro.sfx_DoorClose = Clip("sfx_MicroDoorClose");
			micro.fieldScore = Text("MicroScore", microGo);
			micro.fieldScoreGO = micro.fieldScore.gameObject;

			// The manager, then the lime (its Start reads the manager's options, set in the manager's Start).
			Add<AudioSource>(gameGo);
			mgr_Game game = Add<mgr_Game>(gameGo);
			game.gameMenu = panels;
			game.myCam = cam;
			game.totLevels = Levels;
			game.lvlProgressDisplay = bar;
			// Each array has Levels + 1 entries. The level bonus time is 0 for levels 0 and 1 and
			// 10 after that. The buddy bonus time is 5 from level 1 on.
			game.lvlPointGates = new float[] { 0, 300, 450, 600, 750, 900, 1050, 1200 };
			game.levelBonusTime = new float[] { 0, 0, 10, 10, 10, 10, 10, 10 };
			game.buddyBonusTime = new float[] { 0, 5, 5, 5, 5, 5, 5, 5 };
			game.gameTimer = timer;
			game.timerMat = new Material("mat_Timer");
			game.startGameTime = 100;
			game.scoreDisplay = score;
			// One zeroed counter per tag.
			game.killCounts = new int[Tags.Length];
			game.cdObj = cdGo;
			game.cdSprite = cdSprite;
			game.kitchen = kitchenGo;
			game.fruitParent = fruitGo.transform;
			// Levels 1 to 7 are wired one field each. The unused slot 0 of lvlFruits is never
			// read.
			game.lvl1Fruits = lvlFruits[1];
			game.lvl2Fruits = lvlFruits[2];
			game.lvl3Fruits = lvlFruits[3];
			game.lvl4Fruits = lvlFruits[4];
			game.lvl5Fruits = lvlFruits[5];
			game.lvl6Fruits = lvlFruits[6];
			game.lvl7Fruits = lvlFruits[7];
			game.holidayFruit = holiday;
			game.servingBoard = servingGo;
			game.fruitDisplay = nextFruit;
			game.blenderParent = blenderGo.transform;
			game.cuttingBoard = boardGo.transform;
			game.balloon = balloonGo;
			game.microwave = microGo;
			// Against the snapped distances (125 ... 245): a swipe of 25 px or more counts, taking at most half a second.
			game.minSwipeDist = 125;
			game.maxSwipeDist = 245;
			game.maxSwipeTime = 0.5f;
			game.swipeSound = Clip("sfx_Swipe");
			game.messages = msgGo;
			game.messageSprite = msgSprite;
			game.results = results.gameObject;
			game.pauseLoadingTxtGO = loading;

			// The lime's holder starts at x 20, off to the side like the balloon.
			GameObject limeHolder = Go("LimeHolder", null, 20, -4.4f, 2);
			GameObject limeGo = Go("Lime", limeHolder);
			Add<AudioSource>(limeGo);
			limeGo.AddComponent<Collider>().isTrigger = true;
			Lime lime = Add<Lime>(limeGo);
			lime.myParentTrans = limeHolder.transform;
			lime.middleRowXStart = new Vector2(-9, 9);
			lime.backRowXStart = new Vector2(-9, 9);
			lime.middleRowZPos = 2;
			lime.backRowZPos = 5;
			lime.micro = microGo;
			// The manager gets the lime last, after its holder and rows are set.
			game.lime = limeGo;
		}

		/// <summary>A talking fruit: tag, body, voice, sprite and score per level.</summary>
		static GameObject MakeFruit(string name, string tag, GameObject parent, float x, float y = 0)
		{
			GameObject go = Go(name, parent, x, y, 0);
			go.tag = tag;
			Add<Rigidbody>(go).isKinematic = true;
			Add<AudioSource>(go);
			go.AddComponent<Collider>();
			Fruit fruit = Add<Fruit>(go);
			// Enum.Parse matches the tag against Fruit.Type names, case-sensitive, and throws
			// ArgumentException if there is no match. "Apple", "Holiday" and "Special" must all
			// exist.
			fruit.myType = (Fruit.Type)Enum.Parse(typeof(Fruit.Type), tag);
			// The static FruitAnims array is passed as the params array itself. Every fruit's
			// sprite therefore holds the same array instance.
			fruit.mySprite = Sprite(go, FruitAnims);
			fruit.maxXForce = 6;
			fruit.maxYForce = 12;
			fruit.maxZForce = 8;
			fruit.maxZRot = 10;
			fruit.killTime = 10;
			fruit.vo_myScream = Clip("vo_" + tag + "_Scream");
			fruit.voWelcomeResponse = new[] { "vo_" + tag + "_Hello" };
			// An empty array, not null. The balloon rider replaces it with its own line.
			fruit.voBalloonEnter = new string[0];
			// Clone gives each fruit its own copy of the scores, so changing one fruit's scores
			// leaves FruitScores and the other fruit alone.
			fruit.myScoreBasedOnLevel = (int[])FruitScores.Clone();
			return go;
		}
	}
}
