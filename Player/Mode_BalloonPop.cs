// The Mode_BalloonPop scene as the scene file would hold it.
using UnityEngine;
using B = Player.Build;

namespace Player
{
	public static class BalloonPopScene
	{
		// The fruit the player flings, in serving order (children of lvlParents[1]); tags as the serving board reads them.
		static readonly string[] Fruits = { "Apple", "Banana", "Tomato", "Strawberry" };
		static readonly Mode_BalloonPop_Fruit.Type[] FruitTypes = {
			Mode_BalloonPop_Fruit.Type.Apple, Mode_BalloonPop_Fruit.Type.Banana, Mode_BalloonPop_Fruit.Type.Tomato, Mode_BalloonPop_Fruit.Type.Strawberry };

		public static void Build()
		{
			// Kept from the menu in the real game; made here only when none is kept.
			if (!mgr_OpenFeint.s_Instance) B.Add<mgr_OpenFeint>(B.Go("mgr_OpenFeint"));

			// camera, HUD and panels
			GameObject camGo = B.Go("Main Camera", null, 0, 0, -20);
			Camera cam = B.Add<Camera>(camGo);
			B.Add<CameraShake>(camGo).shakeTime = 0.5f;
			UIPanelManager panels = B.Add<UIPanelManager>(B.Go("UIPanelManager"));
			GameObject hud = B.Go("pnl_Game");
			SpriteText timeDisplay = B.Text("timeDisplay", hud);
			GameObject progBar = B.Go("lvlProgress", hud);
			UIProgressBar lvlProgress = B.Add<UIProgressBar>(progBar);
			GameObject iconHUD = B.Go("balloonIconHUD", hud, 0, 8);
			GameObject cdObj = B.Go("countdown", hud);
			PackedSprite cdSprite = B.Sprite(cdObj, "ani_Ready", "ani_Set", "ani_Go", "ani_Wave");
			GameObject cdWaveNumObj = B.Go("waveNumber", hud, 0, -2);
			PackedSprite cdWaveNumSprite = B.Sprite(cdWaveNumObj, "ani_Wave1", "ani_Wave2", "ani_Wave3");
			GameObject messages = B.Go("messages", hud);
			PackedSprite messageSprite = B.Sprite(messages, "ani_GameOver");
			messages.active = false;
			GameObject pauseLoading = B.Go("pauseLoadingTxt", hud);
			B.Add<SpriteText>(pauseLoading).text = "LOADING...";
			pauseLoading.active = false;

			GameObject iconPrefab = B.Prefab("pf_BalloonIcon");
			B.Add<BalloonIcon>(iconPrefab);
			B.Sprite(iconPrefab, "ani_Idle", "ani_Score", "ani_Miss");
			B.Add<Renderer>(iconPrefab);

			// fruit: fruitParent holds the level parents; level 1's fruit are served in turn
			GameObject fruitParent = B.Go("fruitParent");
			GameObject lvl0 = B.Go("lvl0Fruits", fruitParent), lvl1 = B.Go("lvl1Fruits", fruitParent, 0, -12);
			for (int i = 0; i < Fruits.Length; i++) Fruit(Fruits[i], FruitTypes[i], lvl1, i * 2 - 3);

			// the game manager: created before the config, whose Start raises the event its Start subscribes to
			GameObject mgrGo = B.Go("mgr_BalloonPop");
			B.Add<AudioSource>(mgrGo);
			mgr_BalloonPop mgr = B.Add<mgr_BalloonPop>(mgrGo);
			mgr.gameMenu = panels;
			mgr.myCam = cam;
			mgr.progBar = progBar;
			mgr.lvlProgressDisplay = lvlProgress;
			mgr.lvlPointGates = new float[] { 0, 20, 40 };
			mgr.levelBonusTime = new float[] { 5, 5 };
			mgr.buddyBonusTime = new float[] { 5, 5 };
			mgr.ballooonIconHUD = iconHUD;
			mgr.balloonIconPrefab = iconPrefab;
			mgr.timeDisplay = timeDisplay;
			mgr.cdObj = cdObj;
			mgr.cdSprite = cdSprite;
			mgr.cdWaveNumObj = cdWaveNumObj;
			mgr.cdWaveNumSprite = cdWaveNumSprite;
			mgr.timeBetweenWaves = 2;
			mgr.fruitParent = fruitParent.transform;
			mgr.lvlParents = new[] { lvl0.transform, lvl1.transform };
			// the player's swipe zone: bottom quarter, middle half of a 640x960 screen (SetInputZones makes the same)
			mgr.flickZones = new[] { new Rect(160, 0, 320, 240) };
			mgr.minSwipeDist = 50;
			mgr.maxSwipeDist = 245;
			mgr.maxSwipeTime = 0.5f;
			mgr.swipeSound = B.Clip("sfx_Swipe");
			mgr.balloonIconAdded = B.Clip("sfx_BalloonIcon_Add");
			mgr.balloonIconRemoved = B.Clip("sfx_BalloonIcon_Remove");
			mgr.messages = messages;
			mgr.messageSprite = messageSprite;
			mgr.pauseLoadingTxtGO = pauseLoading;

			// the config: header and the eight balloon prefabs
			mgr_BalloonPop_Config config = B.Add<mgr_BalloonPop_Config>(B.Go("mgr_BalloonPop_Config"));
			config.modeXMLHeader = (TextAsset)Resources.Load("xml/Mode_BalloonPop/header");
			config.appleBalloonPrefab = Balloon("pf_AppleBalloon");
			config.bananaBalloonPrefab = Balloon("pf_BananaBalloon");
			config.cantaloupeBalloonPrefab = Balloon("pf_CantaloupeBalloon");
			config.pineappleBalloonPrefab = Balloon("pf_PineappleBalloon");
			config.strawberryBalloonPrefab = Balloon("pf_StrawberryBalloon");
			config.tomatoBalloonPrefab = Balloon("pf_TomatoBalloon");
			config.holidayBalloonPrefab = Balloon("pf_HolidayBalloon");
			config.figglecornBalloonPrefab = Balloon("pf_FigglecornBalloon");

			// kitchen, audio, serving board
			GameObject kitchenGo = B.Go("kitchen");
			B.Add<AudioSource>(kitchenGo);
			Mode_BalloonPop_Kitchen kitchen = B.Add<Mode_BalloonPop_Kitchen>(kitchenGo);
			kitchen.myAnim = B.Anim(kitchenGo, 1f, "idle", "cabinet_ir_knock", "cabinet_ir_close", "cabinet_ir_open",
				"cabinet_il_knock", "cabinet_il_close", "cabinet_il_open", "cap_open", "cap_close");
			kitchen.myCam = camGo;
			kitchen.fieldScoreGO = B.Go("fieldScore", kitchenGo);
			kitchen.fieldScore = B.Add<SpriteText>(kitchen.fieldScoreGO);
			kitchen.fieldScoreTrans = kitchen.fieldScoreGO.transform;
			mgr.kitchen = kitchenGo;

			GameObject audioGo = B.Go("mgr_Audio_BalloonPop");
			B.Add<AudioSource>(audioGo).loop = true;
			B.Add<mgr_Audio_BalloonPop>(audioGo).fruitParent = fruitParent;

			GameObject boardGo = B.Go("servingBoard");
			Mode_BalloonPop_ServingBoard board = B.Add<Mode_BalloonPop_ServingBoard>(boardGo);
			board.myLoadPos = new Vector3(0, -16, 0);
			board.myServePos = new Vector3(0, -11, 0);
			board.serveTime = 0.5f;
			board.appleOffset = board.bananaOffset = board.tomatoOffset = board.strawberryOffset = new Vector3(0, 1, 0);
			board.cantaloupeOffset = board.pineappleOffset = board.figglecornOffset = board.holidayOffset = board.specialOffset = new Vector3(0, 1.5f, 0);
			mgr.servingBoard = boardGo;

			// results panel: page 1 (scores, buttons), page 2 (wave breakdown)
			GameObject resultsGo = B.Go("pnl_Results");
			Mode_BalloonPop_Results results = B.Add<Mode_BalloonPop_Results>(resultsGo);
			GameObject page1 = B.Go("page1", resultsGo), page2 = B.Go("page2", resultsGo, 20);
			results.gameScore = B.Text("gameScore", page1);
			results.highScore = B.Text("highScore", page1);
			results.totalHits = B.Text("totalHits", page1);
			results.totalMisses = B.Text("totalMisses", page1);
			results.totalFruitsThrown = B.Text("totalFruitsThrown", page1);
			results.balloonPopPercent = B.Text("balloonPopPercent", page1);
			results.accuracyPercent = B.Text("accuracyPercent", page1);
			results.prompt = B.Text("prompt", page1);
			results.hitsPerWave = new[] { B.Text("hitsWave1", page2), B.Text("hitsWave2", page2), B.Text("hitsWave3", page2) };
			results.missesPerWave = new[] { B.Text("missesWave1", page2), B.Text("missesWave2", page2), B.Text("missesWave3", page2) };
			results.postButtons = B.Go("postButtons", page1);
			B.Button<UIButton>("TwitterButton", results.postButtons, resultsGo, "TwitterButton");
			B.Button<UIButton>("FBButton", results.postButtons, resultsGo, "FBButton");
			results.gcButton = B.Button<UIButton>("OFButton", page1, resultsGo, "OFButton").gameObject;
			B.Button<UIButton>("RestartGame", page1, resultsGo, "RestartGame");
			B.Button<UIButton>("MainMenu", page1, resultsGo, "MainMenu");
			mgr.results = resultsGo;

			WaveStatsTransitionController slide = B.Add<WaveStatsTransitionController>(B.Go("waveStatsTransition", resultsGo));
			slide.lengthOfTransition = 1f;
			slide.page1Content = page1;
			slide.page2Content = page2;
			slide.page1StartPos = Vector3.zero;
			slide.page1EndPos = new Vector3(-20, 0, 0);
			slide.page2StartPos = new Vector3(20, 0, 0);
			slide.page2EndPos = Vector3.zero;
			B.Button<UIButton>("OnWaveBreakdownPressed", page1, slide.gameObject, "OnWaveBreakdownPressed");
			B.Button<UIButton>("OnBackToPage1", page2, slide.gameObject, "OnBackToPage1");

			// pause panel
			B.Button<UIButton>("ResumeGame", B.Go("pnl_Pause"), mgrGo, "ResumeGame");

			// the host orange
			GameObject orangeGo = B.Go("orange", null, 5, -10);
			B.Add<AudioSource>(orangeGo);
			Mode_BalloonPop_Orange orange = B.Add<Mode_BalloonPop_Orange>(orangeGo);
			orange.mySprite = B.Sprite(orangeGo, "ani_Idle", "ani_Talk");
			orange.results = results;
			orange.voRSG = B.Clips("vo_Orange_Ready", "vo_Orange_Set", "vo_Orange_Go");
			orange.voWaveCount = B.Clips("vo_Orange_Wave1", "vo_Orange_Wave2", "vo_Orange_Wave3");
			orange.voFruitWelcome = B.Clips("vo_Orange_Welcome_Apple", "vo_Orange_Welcome_Banana", "vo_Orange_Welcome_Tomato",
				"vo_Orange_Welcome_Cantaloupe", "vo_Orange_Welcome_Pineapple", "vo_Orange_Welcome_Strawberry",
				"vo_Orange_Welcome_Figglecorn", "vo_Orange_Welcome_Holiday", "vo_Orange_Welcome_Special");
			orange.voBalloonPop = B.Clips("vo_Orange_Pop1", "vo_Orange_Pop2");
			orange.voGameOver = B.Clips("vo_Orange_GameOver1", "vo_Orange_GameOver2", "vo_Orange_GameOver3");
			orange.voNewHS = B.Clip("vo_Orange_NewHS");
		}

		/// <summary>A balloon prefab: the balloon and its timer, and a child trigger pointing back at both.</summary>
		static GameObject Balloon(string name)
		{
			GameObject prefab = B.Prefab(name);
			Mode_BalloonPop_Balloon balloon = B.Add<Mode_BalloonPop_Balloon>(prefab);
			balloon.balloonTimer = B.Add<UltimateTimer>(prefab);
			balloon.lanes = new[] { new Vector3(-4, -14, 0), new Vector3(0, -14, 0), new Vector3(4, -14, 0) };
			balloon.paths = new[] { new Vector3(0, 20, 0), new Vector3(2, 20, 0) };
			GameObject trigger = B.Go("trigger", prefab);
			B.Add<Collider>(trigger).isTrigger = true;
			Mode_BalloonPop_BalloonTrigger t = B.Add<Mode_BalloonPop_BalloonTrigger>(trigger);
			t.balloonParent = balloon;
			t.balloonParentTimer = balloon.balloonTimer;
			return prefab;
		}

		static void Fruit(string name, Mode_BalloonPop_Fruit.Type type, GameObject parent, float x)
		{
			GameObject go = B.Go(name, parent, x);
			go.tag = name;
			B.Add<Rigidbody>(go).isKinematic = true;
			B.Add<AudioSource>(go);
			B.Add<Collider>(go);
			Mode_BalloonPop_Fruit fruit = B.Add<Mode_BalloonPop_Fruit>(go);
			fruit.myType = type;
			fruit.mySprite = B.Sprite(go, "ani_Idle", "ani_Scream", "ani_Talk");
			fruit.maxXForce = 8;
			fruit.maxYForce = 14;
			fruit.maxZForce = 20;
			fruit.maxZRot = 5;
			fruit.killTime = 10;
			fruit.vo_myScream = B.Clip("vo_" + name + "_Scream");
			fruit.voWelcomeResponse = new[] { "vo_" + name + "_Hello" };
		}
	}
}
