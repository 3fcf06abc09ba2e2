// The Menu scene as the scene file would hold it.
using UnityEngine;
using UnityStub;
using static Player.Build;

namespace Player
{
	/// <summary>
	/// Builds the whole menu in one call, top to bottom. Each Go call without a parent makes a root
	/// object. The order matters in places: music first, panels and their buttons before the
	/// manager, and the options buttons before the lookup by path near the end.
	/// </summary>
	public static class MenuScene
	{
		/// <summary>
		/// The index ties together each fruit's object name, tag, voice names, tap method and the
		/// mgr_Menu button field. Index 0 is Apple through index 6 Figglecorn, so reordering this
		/// array would swap which button each field receives.
		/// </summary>
		static readonly string[] Fruit = { "Apple", "Banana", "Tomato", "Cantaloupe", "Pineapple", "Strawberry", "Figglecorn" };

		public static void Build()
		{
			// mgr_Menu's Awake plays the music through mgr_Music.s_Instance, so the music comes first.
			GameObject music = Go("mgr_Music");
			// The same object gets both the looping AudioSource and mgr_Music.
			Add<AudioSource>(music).loop = true;
			Add<mgr_Music>(music);

			GameObject feint = Go("mgr_OpenFeint");
			Add<mgr_OpenFeint>(feint);
			GameObject gameCenter = Go("mgr_GameCenter");
			// Kept as a reference so that GCAliasTxt can be set once the main panel exists.
			mgr_GameCenter gc = Add<mgr_GameCenter>(gameCenter);

			// Sits at z -1, nearer than the titles at z 0 and the fruit and oranges at z 1. Its
			// colour is fully opaque black (alpha 1).
			GameObject black = Go("blackScreen", null, 0, 0, -1);
			Add<Renderer>(black).material.color = new Color(0, 0, 0, 1);

			// Titles and their poses: 0 start (off screen), 1 splash, 2 main menu, 3 What's New and submenus.
			GameObject poses = Go("titlePoses");
			// The four titles are plain root objects at the origin. Their poses are separate empty
			// objects under titlePoses, and mgr_Menu receives both.
			GameObject presents = Go("titlePresents"), kitchen = Go("titleKitchen"), carnage = Go("titleCarnage"), splat = Go("titleSplat");
			Transform[] presentsPos = Poses("titlePresentsPos", poses, 0, 3);
			// Example for the Kitchen title (x -0.5, y 1.6): pose 0 at (-0.5, 7.6), pose 1 at
			// (-0.5, 1.6), pose 2 at (-0.5, 2.0), pose 3 at (-0.3, 3.1).
			Transform[] kitchenPos = Poses("titleKitchenPos", poses, -0.5f, 1.6f);
			Transform[] carnagePos = Poses("titleCarnagePos", poses, 0.5f, 1.2f);
			Transform[] splatPos = Poses("titleSplatPos", poses, 0, 1.4f);

			// The parade: seven tagged fruit resting off screen, each its own button for its voice.
			GameObject fruitParent = Go("fruitParent");
			// These two arrays run parallel to Fruit, so slot i of each belongs to the same fruit.
			GameObject[] parade = new GameObject[Fruit.Length];
			UIButton[] fruitButtons = new UIButton[Fruit.Length];
			// Made before the loop so that every fruit button can target it. The buttons keep only
			// the GameObject, which is why mgr_Menu itself is added further down.
			GameObject menuGo = Go("mgr_Menu");
			for (int i = 0; i < Fruit.Length; i++)
			{
				// All seven fruit start at the same local spot (4, -2.2, 1), one on top of
				// another. m.paradeStartPos is set separately to (3, -2.2, 1).
				GameObject fruit = parade[i] = Go(Fruit[i], fruitParent, 4f, -2.2f, 1);
				fruit.tag = Fruit[i];
				Add<AudioSource>(fruit);
				ParadeFruit pf = Add<ParadeFruit>(fruit);
				// Two voice names per fruit, such as "vo_Menu_Apple_1" and "vo_Menu_Apple_2".
				pf.voMyTalk = new[] { "vo_Menu_" + Fruit[i] + "_1", "vo_Menu_" + Fruit[i] + "_2" };
				pf.mySprite = Sprite(fruit, "idle", "talk");
				// The button sits on the fruit object itself, so tapping Banana sends
				// "PlayBananaVO" to mgr_Menu.
				fruitButtons[i] = Add<UIButton>(fruit);
				fruitButtons[i].target = menuGo;
				fruitButtons[i].method = "Play" + Fruit[i] + "VO";
			}

			MenuOrange menuOrange = Orange("menuOrange", 0, -1.5f);
			// Built the same way as menuOrange but placed at (2.5, -3.5, 1).
			MenuOrange loadingOrange = Orange("loadingOrange", 2.5f, -3.5f);

			// The interface: splash panel, and the panel manager with its panels and buttons.
			GameObject pnlSplash = Go("pnlSplash");
			GameObject pnlMenu = Go("pnlMenu");
			// The panel manager sits on pnlMenu, and the seven panels are its children. pnlSplash
			// stays outside it.
			UIPanelManager panels = Add<UIPanelManager>(pnlMenu);
			GameObject main = Go("pnl_MainMenu", pnlMenu), whatsNew = Go("pnl_WhatsNew", pnlMenu), options = Go("pnl_Options", pnlMenu),
				about = Go("pnl_About", pnlMenu), modes = Go("pnl_ModeSelect", pnlMenu), tutorial = Go("pnl_Tutorial", pnlMenu),
				reset = Go("pnl_Reset", pnlMenu);
			// For example, this makes btn_LoadModeSelectMenu under pnl_MainMenu, which sends
			// "LoadModeSelectMenu" to menuGo.
			Buttons(main, menuGo, "LoadModeSelectMenu", "LoadOptionsMenu", "LoadAboutMenu", "OpenFeint", "LaunchYouTube", "LoadMainMenu");
			Buttons(whatsNew, menuGo, "NewOptionVoteOne", "NewOptionVoteTwo", "NewOptionVoteThree");
			Buttons(modes, menuGo, "PlayClassic", "PlayBalloonPop", "BackFromModeSelect");
			Buttons(about, menuGo, "AboutAOFacebook", "AboutAOTwitter", "AboutAOWeb", "AboutAOYouTube", "AboutThrusterFacebook",
				"AboutThrusterTwitter", "AboutThrusterWeb", "AboutThrusterYouTube", "BackFromAbout");
			Buttons(options, menuGo, "LoadTutorialMenu", "LoadResetMenu");
			Buttons(reset, menuGo, "ClearPrefs");
			// This button sits on the main panel but sends "GCAuthenticate" to the Game Center
			// object, not to menuGo.
			Buttons(main, gameCenter, "GCAuthenticate");
			UIButton whatsNewBack = Button<UIButton>("whatsNewToMainMenuButton", whatsNew, menuGo, "MainMenuFromNew");
			gc.GCAliasTxt = Text("GCAliasTxt", main);

			GameObject splats = Go("menuScoreSplats", main);
			mgr_Menu m = Add<mgr_Menu>(menuGo);
			Add<AudioSource>(menuGo);
			m.spawnInterval = 5f;
			m.mainMenu = panels;
			m.blackScreen = black;
			m.fruitParent = fruitParent;
			m.fruitParade = parade;
			m.paradeStartPos = new Vector3(3f, -2.2f, 1);
			// These assignments follow the index order of Fruit.
			m.appleButton = fruitButtons[0];
			m.bananaButton = fruitButtons[1];
			m.tomatoButton = fruitButtons[2];
			m.cantaloupeButton = fruitButtons[3];
			m.pineappleButton = fruitButtons[4];
			m.strawberryButton = fruitButtons[5];
			m.figglecornButton = fruitButtons[6];
			m.whatsNewToMainMenuButton = whatsNewBack;
			m.menuOrange = menuOrange.gameObject;
			m.loadingOrange = loadingOrange.gameObject;
			m.titlePresents = presents;
			m.titleKitchen = kitchen;
			m.titleCarnage = carnage;
			m.titleSplat = splat;
			m.presentsPos = presentsPos;
			m.titleKitchenPos = kitchenPos;
			m.titleCarnagePos = carnagePos;
			m.titleSplatPos = splatPos;
			m.sfx_Swish = Clip("sfx_Swish");
			m.sfx_Knife = Clip("sfx_Knife");
			// These five buttons are UIStateToggleBtn rather than UIButton. Each sends its own
			// Toggle method to menuGo.
			m.sfxButton = Button<UIStateToggleBtn>("sfxButton", options, menuGo, "ToggleSFX");
			m.musButton = Button<UIStateToggleBtn>("musButton", options, menuGo, "ToggleMUS");
			m.fvoiceButton = Button<UIStateToggleBtn>("fvoiceButton", options, menuGo, "ToggleFV");
			m.specialButton = Button<UIStateToggleBtn>("specialButton", options, menuGo, "ToggleSpecial");
			m.vibrationButton = Button<UIStateToggleBtn>("vibrationButton", options, menuGo, "ToggleVibration");
			// The path only matches because Buttons(options, ...) above has already made
			// btn_LoadTutorialMenu under pnl_Options.
			m.menuTutBtnGO = Engine.Find("pnl_Options/btn_LoadTutorialMenu");
			m.menuScoreSplats = splats;
			m.menuScoreTxt = Text("menuScoreTxt", splats);
			m.menuLvlTxt = Text("menuLvlTxt", splats);
			m.pnlSplash = pnlSplash;
			m.resetConfirmTxt = Text("resetConfirmTxt", reset);
		}

		/// <summary>The four poses of a title: distinct positions, rotations and scales.</summary>
		static Transform[] Poses(string name, GameObject parent, float x, float y)
		{
			// Pose 0 is 6 units above rest, pose 1 is the rest spot, and pose 2 is 0.4 higher.
			// Pose 3 pulls x toward the centre by a factor of 0.6 and lifts the title by 1.5.
			Vector3[] at = { new Vector3(x, y + 6f, 0), new Vector3(x, y, 0), new Vector3(x, y + 0.4f, 0), new Vector3(x * 0.6f, y + 1.5f, 0) };
			// The pose at index i takes angle[i] and scale[i], for example pose 0 with 30 degrees
			// and half size.
			float[] angle = { 30f, 0f, 5f, -5f }, scale = { 0.5f, 1.2f, 1f, 0.6f };
			Transform[] poses = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				// Named by index, for example titleSplatPos_0 through titleSplatPos_3.
				Transform t = poses[i] = Go(name + "_" + i, parent, at[i].x, at[i].y, at[i].z).transform;
				// Only the z angle is set, so each pose turns within the screen plane.
				t.eulerAngles = new Vector3(0, 0, angle[i]);
				t.localScale = Vector3.one * scale[i];
			}
			return poses;
		}

		/// <summary>An orange that talks with one clip per platform (0 other, 1 iPod touch, 2 iPhone, 3 iPad) and rolls.</summary>
		static MenuOrange Orange(string name, float x, float y)
		{
			GameObject go = Go(name, null, x, y, 1);
			Add<AudioSource>(go);
			MenuOrange orange = Add<MenuOrange>(go);
			// Four names, one for each platform slot in the summary order, so the order must not
			// change.
			orange.voMyTalk = new[] { "vo_Menu_Orange_Android", "vo_Menu_Orange_iPod", "vo_Menu_Orange_iPhone", "vo_Menu_Orange_iPad" };
			orange.mySprite = Sprite(go, "idle", "talk");
			return orange;
		}

		/// <summary>A plain button per method, named btn_METHOD, sending it to the target.</summary>
		static void Buttons(GameObject panel, GameObject target, params string[] methods)
		{
			// One UIButton per name, each sending exactly its own name as the method.
			foreach (string method in methods) Button<UIButton>("btn_" + method, panel, target, method);
		}
	}
}
