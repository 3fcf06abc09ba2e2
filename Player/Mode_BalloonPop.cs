// The Mode_BalloonPop scene as the scene file would hold it.
using UnityEngine;
using static Player.Build;

namespace Player
{
	/// <summary>
	/// Builds the balloon-pop scene in one call. The fruit, the manager, the config, the kitchen
	/// and the results are wired by the references assigned here, and the manager comes before the
	/// config.
	/// </summary>
	public static class BalloonPopScene
	{
		// The fruit the player flings, in serving order (children of lvlParents[1]); tags as the serving board reads them.
		static readonly string[] Fruits = { "Apple", "Banana", "Tomato", "Strawberry" };
		/// <summary>
		/// Runs parallel to Fruits: index i gives the name and tag, and also the type, of the same
		/// fruit.
		/// </summary>
		static readonly Mode_BalloonPop_Fruit.Type[] FruitTypes = {
			Mode_BalloonPop_Fruit.Type.Apple, Mode_BalloonPop_Fruit.Type.Banana, Mode_BalloonPop_Fruit.Type.Tomato, Mode_BalloonPop_Fruit.Type.Strawberry };

		public static void Build()
		{
			// Kept from the menu in the real game; made here only when none is kept.
			if (!mgr_OpenFeint.s_Instance) Add<mgr_OpenFeint>(Go("mgr_OpenFeint"));

			// camera, HUD and panels
			GameObject camGo = Go("Main Camera", null, 0, 0, -20);
			// The camera stands 20 units back on z, looking toward the scene at z 0.
			Camera cam = Add<Camera>(camGo);
			Add<CameraShake>(camGo).shakeTime = 0.5f;
			// The panel manager lives on its own root object. pnl_Game and the results panel are
			// made as separate roots.
			UIPanelManager panels = Add<UIPanelManager>(Go("UIPanelManager"));
			GameObject hud = Go("pnl_Game");
			SpriteText timeDisplay = Text("timeDisplay", hud);
			UIProgressBar lvlProgress = Add<UIProgressBar>(Go("lvlProgress", hud));
			GameObject iconHUD = Go("balloonIconHUD", hud, 0, 8);
			GameObject cdObj = Go("countdown", hud);
			// Four countdown animations in one sprite.
			PackedSprite cdSprite = Sprite(cdObj, "ani_Ready", "ani_Set", "ani_Go", "ani_Wave");
			GameObject cdWaveNumObj = Go("waveNumber", hud, 0, -2);
			// One animation per wave. This matches the three hit and miss text fields per wave on
			// the results page.
			PackedSprite cdWaveNumSprite = Sprite(cdWaveNumObj, "ani_Wave1", "ani_Wave2", "ani_Wave3");
			GameObject messages = Go("messages", hud);
			PackedSprite messageSprite = Sprite(messages, "ani_GameOver");
			// Hidden at start, like pauseLoadingTxt below. Both are handed to the manager, which
			// can show them later.
			messages.active = false;
			GameObject pauseLoading = Go("pauseLoadingTxt", hud);
			Add<SpriteText>(pauseLoading).text = "LOADING...";
			pauseLoading.active = false;

			// A template outside the scene. Its components are added here so that every copy made
			// from it carries BalloonIcon, the sprite and a Renderer.
			GameObject iconPrefab = Prefab("pf_BalloonIcon");
			Add<BalloonIcon>(iconPrefab);
			Sprite(iconPrefab, "ani_Idle", "ani_Score", "ani_Miss");
			Add<Renderer>(iconPrefab);

			// fruit: fruitParent holds the level parents; level 1's fruit are served in turn
			GameObject fruitParent = Go("fruitParent");
			// lvl0Fruits stays empty. lvl1Fruits sits 12 units below fruitParent and holds the
			// fruit that are served.
			GameObject lvl0 = Go("lvl0Fruits", fruitParent), lvl1 = Go("lvl1Fruits", fruitParent, 0, -12);
			// x = i * 2 - 3 spreads the four fruit to -3, -1, 1 and 3 under lvl1Fruits.
			for (int i = 0; i < Fruits.Length; i++) Fruit(Fruits[i], FruitTypes[i], lvl1, i * 2 - 3);

			// the game manager: created before the config, whose Start raises the event its Start subscribes to
			GameObject mgrGo = Go("mgr_BalloonPop");
			Add<AudioSource>(mgrGo);
			mgr_BalloonPop mgr = Add<mgr_BalloonPop>(mgrGo);
			mgr.gameMenu = panels;
			mgr.myCam = cam;
			mgr.lvlProgressDisplay = lvlProgress;
			// Three point gates: 0, 20 and 40.
			mgr.lvlPointGates = new float[] { 0, 20, 40 };
			mgr.ballooonIconHUD = iconHUD;
			mgr.balloonIconPrefab = iconPrefab;
			mgr.timeDisplay = timeDisplay;
			mgr.cdObj = cdObj;
			mgr.cdSprite = cdSprite;
			mgr.cdWaveNumObj = cdWaveNumObj;
			mgr.cdWaveNumSprite = cdWaveNumSprite;
			mgr.timeBetweenWaves = 2;
			mgr.fruitParent = fruitParent.transform;
			// The index order here matters: the Fruits comment above refers to lvlParents[1] as
			// the served fruit.
			mgr.lvlParents = new[] { lvl0.transform, lvl1.transform };
			// A swipe is read against a distance range from 50 to 245, and a time limit of half a
			// second.
			mgr.minSwipeDist = 50;
			mgr.maxSwipeDist = 245;
			mgr.maxSwipeTime = 0.5f;
			mgr.swipeSound = Clip("sfx_Swipe");
			mgr.balloonIconAdded = Clip("sfx_BalloonIcon_Add");
			mgr.balloonIconRemoved = Clip("sfx_BalloonIcon_Remove");
			mgr.messages = messages;
			mgr.messageSprite = messageSprite;
			mgr.pauseLoadingTxtGO = pauseLoading;

			// the config: header and the eight balloon prefabs
			mgr_BalloonPop_Config config = Add<mgr_BalloonPop_Config>(Go("mgr_BalloonPop_Config"));
			// The cast assumes the resource at that path loads as a TextAsset.
			config.modeXMLHeader = (TextAsset)Resources.Load("xml/Mode_BalloonPop/header");
			// Each Balloon call makes a new, separate prefab with its own balloon, timer and
			// trigger, so the eight share no components.
			config.appleBalloonPrefab = Balloon("pf_AppleBalloon");
			config.bananaBalloonPrefab = Balloon("pf_BananaBalloon");
			config.cantaloupeBalloonPrefab = Balloon("pf_CantaloupeBalloon");
			config.pineappleBalloonPrefab = Balloon("pf_PineappleBalloon");
			config.strawberryBalloonPrefab = Balloon("pf_StrawberryBalloon");
			config.tomatoBalloonPrefab = Balloon("pf_TomatoBalloon");
			config.holidayBalloonPrefab = Balloon("pf_HolidayBalloon");
			config.figglecornBalloonPrefab = Balloon("pf_FigglecornBalloon");

			// kitchen, audio, serving board
			GameObject kitchenGo = Go("kitchen");
			Add<AudioSource>(kitchenGo);
			Mode_BalloonPop_Kitchen kitchen = Add<Mode_BalloonPop_Kitchen>(kitchenGo);
			// Nine clips, each given 1 second, with "idle" first.
			kitchen.myAnim = Anim(kitchenGo, 1f, "idle", "cabinet_ir_knock", "cabinet_ir_close", "cabinet_ir_open",
				"cabinet_il_knock", "cabinet_il_close", "cabinet_il_open", "cap_open", "cap_close");
			kitchen.myCam = camGo;
			// The score text is a child of the kitchen. Its object and its SpriteText are both
			// handed over.
			kitchen.fieldScoreGO = Go("fieldScore", kitchenGo);
			kitchen.fieldScore = Add<SpriteText>(kitchen.fieldScoreGO);
			mgr.kitchen = kitchenGo;

			GameObject audioGo = Go("mgr_Audio_BalloonPop");
			Add<AudioSource>(audioGo).loop = true;
			// The looping audio source and the audio manager share one object. The manager gets
			// the same fruitParent that mgr_BalloonPop holds.
			Add<mgr_Audio_BalloonPop>(audioGo).fruitParent = fruitParent;

			GameObject boardGo = Go("servingBoard");
			Mode_BalloonPop_ServingBoard board = Add<Mode_BalloonPop_ServingBoard>(boardGo);
			// Loading happens at y -16 and serving 5 units higher, at y -11. The fruit under
			// lvl1Fruits rest at y -12.
			board.myLoadPos = new Vector3(0, -16, 0);
			board.myServePos = new Vector3(0, -11, 0);
			board.serveTime = 0.5f;
			// The chained assignment copies the one Vector3 value into each field. Since Vector3
			// is a struct, the fields stay independent.
			board.appleOffset = board.bananaOffset = board.tomatoOffset = board.strawberryOffset = new Vector3(0, 1, 0);
			// Cantaloupe, pineapple, figglecorn, holiday and special sit 1.5 up on the board. The
			// four fruit on the line above sit 1 up.
			board.cantaloupeOffset = board.pineappleOffset = board.figglecornOffset = board.holidayOffset = board.specialOffset = new Vector3(0, 1.5f, 0);
			mgr.servingBoard = boardGo;

			// results panel: page 1 (scores, buttons), page 2 (wave breakdown)
			GameObject resultsGo = Go("pnl_Results");
			Mode_BalloonPop_Results results = Add<Mode_BalloonPop_Results>(resultsGo);
			// page2 starts 20 units to the right, the same as page2StartPos below, so only page1
			// is in view at first.
			GameObject page1 = Go("page1", resultsGo), page2 = Go("page2", resultsGo, 20);
			results.gameScore = Text("gameScore", page1);
			results.highScore = Text("highScore", page1);
			results.totalHits = Text("totalHits", page1);
			results.totalMisses = Text("totalMisses", page1);
			results.totalFruitsThrown = Text("totalFruitsThrown", page1);
			results.balloonPopPercent = Text("balloonPopPercent", page1);
			results.accuracyPercent = Text("accuracyPercent", page1);
			results.prompt = Text("prompt", page1);
			// Three texts each for hits and misses, one per wave.
			results.hitsPerWave = new[] { Text("hitsWave1", page2), Text("hitsWave2", page2), Text("hitsWave3", page2) };
			results.missesPerWave = new[] { Text("missesWave1", page2), Text("missesWave2", page2), Text("missesWave3", page2) };
			results.postButtons = Go("postButtons", page1);
			// These results buttons send their own names to resultsGo, where
			// Mode_BalloonPop_Results is.
			Button<UIButton>("TwitterButton", results.postButtons, resultsGo, "TwitterButton");
			Button<UIButton>("FBButton", results.postButtons, resultsGo, "FBButton");
			Button<UIButton>("OFButton", page1, resultsGo, "OFButton");
			Button<UIButton>("RestartGame", page1, resultsGo, "RestartGame");
			Button<UIButton>("MainMenu", page1, resultsGo, "MainMenu");
			mgr.results = resultsGo;

			// The transition controller lives on its own child of the results panel. The two page
			// buttons target that child.
			WaveStatsTransitionController slide = Add<WaveStatsTransitionController>(Go("waveStatsTransition", resultsGo));
			slide.lengthOfTransition = 1f;
			slide.page1Content = page1;
			slide.page2Content = page2;
			slide.page1StartPos = Vector3.zero;
			// Over 1 second, page1 moves from 0 to -20 while page2 moves from 20 to 0, so the two
			// trade places.
			slide.page1EndPos = new Vector3(-20, 0, 0);
			slide.page2StartPos = new Vector3(20, 0, 0);
			slide.page2EndPos = Vector3.zero;
			Button<UIButton>("OnWaveBreakdownPressed", page1, slide.gameObject, "OnWaveBreakdownPressed");
			Button<UIButton>("OnBackToPage1", page2, slide.gameObject, "OnBackToPage1");

			// pause panel
			Button<UIButton>("ResumeGame", Go("pnl_Pause"), mgrGo, "ResumeGame");

			// the host orange
			GameObject orangeGo = Go("orange", null, 5, -10);
			Add<AudioSource>(orangeGo);
			Mode_BalloonPop_Orange orange = Add<Mode_BalloonPop_Orange>(orangeGo);
			orange.mySprite = Sprite(orangeGo, "ani_Idle", "ani_Talk");
			// The orange holds the results component itself, not the results GameObject that the
			// manager holds.
			orange.results = results;
			orange.voRSG = Clips("vo_Orange_Ready", "vo_Orange_Set", "vo_Orange_Go");
			orange.voWaveCount = Clips("vo_Orange_Wave1", "vo_Orange_Wave2", "vo_Orange_Wave3");
			// Nine welcome clips in a fixed order, from Apple through Special.
			orange.voFruitWelcome = Clips("vo_Orange_Welcome_Apple", "vo_Orange_Welcome_Banana", "vo_Orange_Welcome_Tomato",
				"vo_Orange_Welcome_Cantaloupe", "vo_Orange_Welcome_Pineapple", "vo_Orange_Welcome_Strawberry",
				"vo_Orange_Welcome_Figglecorn", "vo_Orange_Welcome_Holiday", "vo_Orange_Welcome_Special");
			orange.voBalloonPop = Clips("vo_Orange_Pop1", "vo_Orange_Pop2");
			orange.voGameOver = Clips("vo_Orange_GameOver1", "vo_Orange_GameOver2", "vo_Orange_GameOver3");
			orange.voNewHS = Clip("vo_Orange_NewHS");
		}

		/// <summary>A balloon prefab: the balloon and its timer, and its child trigger.</summary>
		static GameObject Balloon(string name)
		{
			GameObject prefab = Prefab(name);
			Mode_BalloonPop_Balloon balloon = Add<Mode_BalloonPop_Balloon>(prefab);
			balloon.balloonTimer = Add<UltimateTimer>(prefab);
			// Three lanes at y -14 (x -4, 0 and 4) and two path points at y 20.
			balloon.lanes = new[] { new Vector3(-4, -14, 0), new Vector3(0, -14, 0), new Vector3(4, -14, 0) };
			balloon.paths = new[] { new Vector3(0, 20, 0), new Vector3(2, 20, 0) };
			// The trigger collider is on a child, separate from the balloon's own components.
			GameObject trigger = Go("trigger", prefab);
			Add<Collider>(trigger).isTrigger = true;
			Add<Mode_BalloonPop_BalloonTrigger>(trigger);
			return prefab;
		}

		static void Fruit(string name, Mode_BalloonPop_Fruit.Type type, GameObject parent, float x)
		{
			GameObject go = Go(name, parent, x);
			go.tag = name;
			// The body is kinematic, so the physics engine does not move it until isKinematic is
			// switched off.
			Add<Rigidbody>(go).isKinematic = true;
			Add<AudioSource>(go);
			Add<Collider>(go);
			Mode_BalloonPop_Fruit fruit = Add<Mode_BalloonPop_Fruit>(go);
			fruit.myType = type;
			fruit.mySprite = Sprite(go, "ani_Idle", "ani_Scream", "ani_Talk");
			// These force and rotation limits are larger on z than in Classic mode (20 against 8).
			fruit.maxXForce = 8;
			fruit.maxYForce = 14;
			fruit.maxZForce = 20;
			fruit.maxZRot = 5;
			fruit.killTime = 10;
			// For example, Apple gets the clip "vo_Apple_Scream" and the voice name
			// "vo_Apple_Hello".
			fruit.vo_myScream = Clip("vo_" + name + "_Scream");
			fruit.voWelcomeResponse = new[] { "vo_" + name + "_Hello" };
		}
	}
}
