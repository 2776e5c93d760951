// Unity's part: the scenes in build order, the prefabs and blank art that the game loads from
// Resources, and each scene's objects with the fields the scripts read, wired as the editor would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Builds all game content in code. Boot registers a builder for each scene plus the Resources
/// entries. Each builder creates its scene's objects and assigns the public fields that the src
/// scripts read.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Player tanks and zone triggers use these layers. Boot turns off collisions between the two.
	/// </summary>
	public const int PlayerLayer = 8, ZoneLayer = 9;
	/// <summary>
	/// Program.Look compares graphic colours against these RGB values to print "blue" or "green".
	/// </summary>
	public static readonly Color32 Blue = new Color32(147, 232, 254, 255), Green = new Color32(241, 255, 151, 255);
	/// <summary>Objects that `screen` lists as panels.</summary>
	public static HashSet<GameObject> Panels = new HashSet<GameObject>();

	/// <summary>A fresh engine with the build's scenes and assets, at scene 0.</summary>
	public static void Boot()
	{
		// Resetting and clearing first means a repeated Boot starts from nothing.
		Engine.Reset();
		Panels.Clear();
		Physics.IgnoreLayerCollision(PlayerLayer, ZoneLayer);
		// Scenes are added in order: Intro, Game, ten LvL_ arenas with bases, then thirty Shot_lvl
		// arenas without bases.
		Engine.AddScene("Intro", Intro);
		Engine.AddScene("Game", Game);
		// The lambdas ignore i. Every LvL_ scene builds the same arena, and so does every Shot_lvl
		// scene.
		for (int i = 1; i <= 10; i++) Engine.AddScene("LvL_" + i, () => Arena(true));
		for (int i = 1; i <= 30; i++) Engine.AddScene("Shot_lvl" + i, () => Arena(false));
		// The flag is on only while the four prefab objects are built and registered. The seven
		// textures are registered with it off.
		Engine.CreatingAssets = true;
		Resources.Register("Prefabs/Objects/TankAI", AITank());
		Resources.Register("Prefabs/Bullets/Bullet", new GameObject("Bullet"));
		Resources.Register("Prefabs/Explosions/WFX_ExplosiveSmokeGround Big", Effect("ExplosionTank"));
		Resources.Register("Prefabs/Explosions/WFX_Explosion Simple", new GameObject("BulletExplosion"));
		Engine.CreatingAssets = false;
		for (int i = 0; i < 7; i++) Resources.Register("Models/Textures/t" + i, new Texture("t" + i));
		// Runs one frame after loading scene 0, so the intro has started before the first command
		// is read.
		Application.LoadLevel(0);
		Engine.Frame();
	}

	#region Building blocks
	/// <summary>
	/// With worldPositionStays set to false, x, y and z are local to the parent. Active is set
	/// last, so an inactive object is created and then switched off.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static GameObject Panel(string name, Transform parent, bool active = true)
	{
		GameObject go = Go(name, parent, active);
		Panels.Add(go);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(Go(name, parent));
		t.text = text;
		return t;
	}

	/// <summary>
	/// The sprite is named after the object, so screen output can identify the picture.
	/// </summary>
	static Image Picture(string name, Transform parent, bool active = true)
	{
		Image i = Add<Image>(Go(name, parent, active));
		i.sprite = new Sprite(name);
		return i;
	}

	/// <summary>
	/// The button's image gets a sprite named after the button. Listeners are attached in argument
	/// order.
	/// </summary>
	static Button Press(string name, Transform parent, params Action[] onClick)
	{
		GameObject go = Go(name, parent);
		Add<Image>(go).sprite = new Sprite(name);
		Button b = Add<Button>(go);
		foreach (Action a in onClick) b.onClick.AddListener(a);
		return b;
	}

	/// <summary>
	/// Produces count sprites named name plus index. For example, Art("Sound", 2) gives Sound0 and
	/// Sound1.
	/// </summary>
	static Sprite[] Art(string name, int count)
	{
		Sprite[] s = new Sprite[count];
		for (int i = 0; i < count; i++) s[i] = new Sprite(name + i);
		return s;
	}

	/// <summary>
	/// Hides first, then shows.
	/// </summary>
	static Action Show(GameObject hide, GameObject show) { return () => { hide.SetActive(false); show.SetActive(true); }; }

	static AudioSource[] Sounds(GameObject go, int count)
	{
		AudioSource[] a = new AudioSource[count];
		for (int i = 0; i < count; i++) a[i] = Add<AudioSource>(go);
		return a;
	}

	static GameObject Effect(string name)
	{
		GameObject go = new GameObject(name);
		Add<ReturnInPullObject>(go);
		return go;
	}

	/// <summary>Hull with two details, tower with gun and the bullets' spawn point on its -X side.</summary>
	static AdditionToTank TankModel(GameObject root)
	{
		AdditionToTank att = Add<AdditionToTank>(root);
		att.Body = Go("Body", root.transform).transform;
		Add<MeshRenderer>(att.Body.gameObject);
		// The two tracks sit at local x = i*2-1, that is -1 and 1.
		for (int i = 0; i < 2; i++) Add<MeshRenderer>(Go("Track" + i, att.Body, true, i * 2 - 1));
		att.Tower = Go("Tower", root.transform, true, 0, 1.5f).transform;
		Add<MeshRenderer>(att.Tower.gameObject);
		Add<MeshRenderer>(Go("Gun", att.Tower, true, -1.5f));
		// The bullet spawn point sits at -3 on the tower's X axis, beyond the gun at -1.5.
		att.SpawnPointBullet = Go("SpawnPointBullet", att.Tower, true, -3f).transform;
		att.AS = Sounds(root, 1);
		return att;
	}

	/// <summary>
	/// Hull collider 3x3x4 centred 1.5 up, so its bottom rests at y 0. The agent radius matches the
	/// half width.
	/// </summary>
	static GameObject AITank()
	{
		GameObject root = new GameObject("TankAI");
		BoxCollider hull = Add<BoxCollider>(root);
		hull.size = new Vector3(3, 3, 4);
		hull.center = new Vector3(0, 1.5f, 0);
		Tank tank = Add<Tank>(root);
		tank.ATT = TankModel(root);
		NavMeshAgent agent = Add<NavMeshAgent>(root);
		agent.radius = 1.5f;
		AIForTank ai = Add<AIForTank>(root);
		ai.AICtrl = agent;
		ai.MyTank = tank;
		Add<GameClass>(root);
		GameObject detect = Go("Detection", root.transform);
		CapsuleCollider capsule = Add<CapsuleCollider>(detect);
		capsule.isTrigger = true;
		capsule.radius = 30;
		// A trigger capsule of radius 30 on a child object. DetectionEnemy gets a back reference
		// to the AI through Elem.
		ai.DE = Add<DetectionEnemy>(detect);
		ai.DE.Elem = ai;
		return root;
	}

	/// <summary>
	/// Creates count inactive children named name0, name1 and so on, lets make add their
	/// components, and adds MyPull only after the children exist.
	/// </summary>
	static MyPull Pool(string name, Transform parent, int count, Action<GameObject> make)
	{
		GameObject go = Go(name, parent);
		for (int i = 0; i < count; i++) make(Go(name + i, go.transform, false));
		return Add<MyPull>(go);
	}
	#endregion

	#region Scene 0: intro
	static void Intro()
	{
		// The camera starts at (0, 2, -10), the menu tank at z 40 and its waypoint at z 15.
		GameObject cam = Go("Camera", null, true, 0, 2, -10);
		Add<Camera>(cam);
		GameObject tankGo = Go("MenuTank", null, true, 0, 0, 40);
		MenuAnimations ma = Add<MenuAnimations>(tankGo);
		Add<AudioSource>(tankGo);
		Add<Animator>(tankGo);
		ma.Speed = 10;
		ma.WayPoint = Go("WayPoint", null, true, 0, 0, 15).transform;
		ma.Tower = Go("Tower", tankGo.transform, true, 0, 1.5f).transform;
		ma.Turrel = Go("Turret", ma.Tower, true, 0, 0.3f).transform;
		ma.SpawnBullet = Go("SpawnBullet", ma.Turrel, true, 0, 0, 3).transform;
		// PointCAm and cama both point at the intro camera.
		ma.PointCAm = ma.cama = cam.transform;
		// The menu bullet and the shot smoke start inactive.
		ma.Bullet = Go("MenuBullet", null, false);
		ma.Bullet.AddComponent<BulletMenu>().MA = ma;
		ma.PS = Go("ShotSmoke", null, false);
		GameObject canvas = Go("Canvas");
		ma.SpritesMenu = Art("GlassCrack", 6);
		ma.TargetImage = Picture("GlassCracks", canvas.transform, false);
		ma.Logo = Picture("Logo", canvas.transform, false).gameObject;
		ma.GrassAS = Add<AudioSource>(canvas);
		// The load slider and its label start hidden. The Slider component goes on the first of
		// them.
		ma.SliderGO = new[] { Go("LoadSlider", canvas.transform, false), Go("LoadLabel", canvas.transform, false) };
		ma.LoadSlider = Add<Slider>(ma.SliderGO[0]);
		Press("Skip", canvas.transform, ma.SkipAnimMenu);
	}
	#endregion

	#region Scene 1: Game
	static void Game()
	{
		// Root 1: controllers, player, camera and UI; root 2: pools. Both live through level loads.
		GameObject off = Go("OffObject");
		Add<DontDestroy>(off);
		GameObject off2 = Go("OffObject2");
		Add<DontDestroy>(off2);

		// All controllers share one object. GameUI and ShareSkinMaterial find MenuController and
		// BattleController through gc.GetComponent, which depends on this.
		GameObject ctrl = Go("Controllers", off.transform);
		Add<ChangePlayerPrefs>(ctrl);
		AudioController audio = Add<AudioController>(ctrl);
		GameController gc = Add<GameController>(ctrl);
		UIController ui = Add<UIController>(ctrl);
		MenuController menu = Add<MenuController>(ctrl);
		SystemTalents talents = Add<SystemTalents>(ctrl);
		BattleController battle = Add<BattleController>(ctrl);
		gc.OffObject = off;
		gc.OffObject2 = off2;
		gc.AS = Sounds(ctrl, 2);
		menu.AS = Add<AudioSource>(ctrl);
		LocalNotifications notes = Add<LocalNotifications>(Go("Notifications"));
		notes.RusTexts = new[] { "Танки ждут!", "Возвращайтесь в бой" };
		notes.EngTexts = new[] { "The tanks are waiting!", "Come back to the battle" };

		// The canvas hangs under OffObject, together with the controllers.
		GameObject canvas = Go("Canvas", off.transform);
		// Must come before Player, which reads EventSystem and GraphicRaycaster from the canvas.
		ES(canvas);
		MenuUI(canvas.transform, menu, ui, audio, gc);
		// The order matters. MenuUI creates menu.MaterialTank, Player allocates
		// battle.MaterialsForTanks, and GameUI then stores the first into slot 0 of the second.
		PlayerController pc = Player(off.transform, canvas, battle);
		GameUI(canvas.transform, gc, ui, pc);

		Transform pools = off2.transform;
		// Pool sizes: 30 bullets, 10 ricochet, 5 mega, 10 explosions, 20 health sliders, 20
		// wrecks.
		battle.BulletPull = Pool("BulletPull", pools, 30, b => Add<Bullet>(b));
		battle.BulletRicochetPull = Pool("BulletRicochetPull", pools, 10, b => Add<BulletRicochet>(b));
		battle.MegaBulletPull = Pool("MegaBulletPull", pools, 5, b => Add<BulletMega>(b));
		battle.ExplosionTank = Pool("ExplosionTank", pools, 10, e => Add<ReturnInPullObject>(e));
		battle.SliderHPPull = Pool("SliderHPPull", pools, 20, s => { Add<Slider>(s); Add<SliderForUnit>(s); });
		battle.DestroyTankPull = Pool("DestroyTankPull", pools, 20, d =>
		{
			// Each wreck gets four pieces at local x -1.5, -0.5, 0.5 and 1.5, each with a
			// Rigidbody and a renderer.
			for (int i = 0; i < 4; i++) { GameObject piece = Go("Piece" + i, d.transform, true, i - 1.5f); Add<Rigidbody>(piece); Add<MeshRenderer>(piece); }
			Add<FlyDetails>(d);
		});
	}

	static void ES(GameObject canvas) { Add<EventSystem>(canvas); Add<GraphicRaycaster>(canvas); }

	static void MenuUI(Transform canvas, MenuController menu, UIController ui, AudioController audio, GameController gc)
	{
		GameObject main = Panel("Menu", canvas);
		menu.Menu = main;
		Transform m = main.transform;
		menu.PanelMenu = Panel("PanelMenu", m);
		Transform p = menu.PanelMenu.transform;
		Text money = Label("Money", p);
		menu.MaterialTank = new Material("PlayerTank");
		menu.RightSkin = Press("Right", p, menu.ChangeTankSkinRight).gameObject;
		menu.LeftSkin = Press("Left", p, menu.ChangeTankSkinLeft).gameObject;
		menu.Lock = Picture("Lock", p).gameObject;
		menu.BuyPanel = Panel("BuyPanel", p);
		menu.LabelCostModel = Label("SkinPrice", menu.BuyPanel.transform);
		menu.FL = Add<FlashLabel>(menu.LabelCostModel.gameObject);
		Press("Buy", menu.BuyPanel.transform, menu.BuyModel);
		// These are one-element arrays, because AudioController loops over their lengths to set
		// each sprite.
		ui.SoundImage = new[] { Press("Sound", p, audio.SwitchSound).image };
		ui.MusicImage = new[] { Press("Music", p, audio.SwitchMusic).image };
		ui.ImageButtonVibration = Press("Vibration", p, ui.SwitchVibration).image;
		ui.SoundSprites = Art("Sound", 2);
		ui.MusicSprites = Art("Music", 2);
		ui.ButtonVibrationSprites = Art("Vibration", 2);

		// The levels panel starts hidden. Play swaps it in for PanelMenu, and LevelsBack swaps it
		// out again.
		GameObject levels = Panel("Levels", m, false);
		menu.PlayButton = Press("Play", p, Show(menu.PanelMenu, levels)).gameObject;
		Press("LevelsBack", levels.transform, Show(levels, menu.PanelMenu));
		ui.ButtonsLevels = Go("LevelButtons", levels.transform).transform;
		ui.ButtonLevelsSprites = Art("LevelIcon", 3);
		// One slot per StaticData.CountLevels. The slot image and the button start disabled, so
		// screen and click skip them until something enables them.
		for (int i = 0; i < StaticData.CountLevels; i++)
		{
			// Copying the loop variable gives each closure its own level. Without it, every button
			// would see the final i.
			int level = i;
			GameObject slot = Go("Slot" + (i + 1), ui.ButtonsLevels);
			Add<Image>(slot).enabled = false;
			// Hides the main menu, then starts the level. Every fourth index uses StartLevel:
			// index 3 (Level4) calls StartLevel(3), while index 4 (Level5) calls StartLowLevel(4).
			Button b = Press("Level" + (i + 1), slot.transform, () => main.SetActive(false),
				() => { if (level % 4 == 3) menu.StartLevel(level); else menu.StartLowLevel(level); });
			b.enabled = false;
		}

		GameObject upgrade = Panel("Talents", m, false);
		Transform u = upgrade.transform;
		menu.Upgrade = Press("Upgrade", p, Show(menu.PanelMenu, upgrade)).gameObject;
		Press("TalentsBack", u, Show(upgrade, menu.PanelMenu));
		Text money2 = Label("TalentsMoney", u);
		menu.MoneyLabelsForMenu = new[] { money, money2 };
		menu.ButtonsTalentsBranchAmmo = Panel("AmmoBranch", u).transform;
		menu.ButtonsTalentsBranchTank = Panel("TankBranch", u, false).transform;
		menu.Branches = new[] { menu.ButtonsTalentsBranchAmmo.gameObject, menu.ButtonsTalentsBranchTank.gameObject };
		// Three listeners run in order: CurrentBranchActive(false), SwitchBranchActive, then
		// CurrentBranchActive(true).
		Press("Branch", u, () => menu.CurrentBranchActive(false), menu.SwitchBranchActive, () => menu.CurrentBranchActive(true));
		string[] names = { "DamageBullet", "ModeAttack", "CountBullet", "ReloadBullet", "SpeedBullet", "HealthTank", "SpeedTank" };
		for (int t = 0; t < names.Length; t++)
		{
			// The first five talents go under AmmoBranch and the last two under the hidden
			// TankBranch. Each talent gets three buttons, such as DamageBullet1 to DamageBullet3.
			Transform talent = Go(names[t], t < 5 ? menu.ButtonsTalentsBranchAmmo : menu.ButtonsTalentsBranchTank).transform;
			for (int l = 0; l < 3; l++) Press(names[t] + (l + 1), talent);
		}
		// 21 sprites, which is 7 talents times 3 levels.
		menu.SpritesTalentsBranchAmmo = Art("Talent", 21);
		GameObject buy = Panel("BuyTalent", u, false);
		// Every talent level button opens the BuyTalent panel. This walks both branches, so it
		// relies on each talent having exactly three button children.
		foreach (Transform branch in new[] { menu.ButtonsTalentsBranchAmmo, menu.ButtonsTalentsBranchTank })
			for (int t = 0; t < branch.childCount; t++)
				for (int l = 0; l < 3; l++) branch.GetChild(t).GetChild(l).GetComponent<Button>().onClick.AddListener(() => buy.SetActive(true));
		Text price = Label("TalentPrice", buy.transform);
		menu.FL2 = Add<FlashLabel>(price.gameObject);
		menu.BuyTalentPanelTexts = new[] { price, Label("TalentTitle", buy.transform), Label("TalentText", buy.transform) };
		menu.BuyTalentPanelImage = Picture("TalentImage", buy.transform);
		// Accept gets no listener here.
		menu.AcceptBuyTalent = Press("Accept", buy.transform);
		menu.BoughtText = Label("Bought", buy.transform);
		Press("Close", buy.transform, () => buy.SetActive(false));
	}

	static PlayerController Player(Transform parent, GameObject canvas, BattleController battle)
	{
		PlayerController pc = Add<PlayerController>(Go("Player", parent));
		pc.ES = canvas.GetComponent<EventSystem>();
		pc.GR = canvas.GetComponent<GraphicRaycaster>();
		pc.ForPosition = Go("AimPoint", parent).transform;
		// The player tank starts inactive. It is tagged for team 0 and placed on PlayerLayer.
		GameObject tankGo = Go("PlayerTank", parent, false);
		tankGo.tag = StaticData.TagTeamUnit + 0;
		tankGo.layer = PlayerLayer;
		pc.MyTank = Add<Tank>(tankGo);
		pc.MyTank.ATT = TankModel(tankGo);
		pc.CharCtrl = Add<CharacterController>(tankGo);
		pc.CharCtrl.radius = 2;
		pc.CharCtrl.center = new Vector3(0, 1.5f, 0);
		pc.Freak2 = Add<DemoRpgCharaCS>(tankGo);
		// A delegate rather than a copied value, so speeds that BattleController later assigns to
		// MyTank.Speed are read each time.
		pc.Freak2.Speed = () => pc.MyTank.Speed;
		Add<ForAL>(Go("Listener", parent)).Target = tankGo.transform;
		// CountTeams + 1 materials. Slot 0 is the player's and is replaced by ShareSkinMaterial;
		// slot 1 + team is for computer tanks.
		battle.MaterialsForTanks = new Material[StaticData.CountTeams + 1];
		for (int i = 0; i < battle.MaterialsForTanks.Length; i++) battle.MaterialsForTanks[i] = new Material("Tank" + i);

		GameObject rig = Go("CameraRig", parent);
		pc.Freak2.CameraRig = rig;
		GameObject cam = Go("FirstCam", rig.transform);
		// The camera is pitched 29 degrees down around X.
		cam.transform.rotation = Quaternion.Euler(29f, 0, 0);
		pc.MainCam = Add<Camera>(cam);
		CameraController cc = Add<CameraController>(rig);
		cc.FirstCam = pc.MainCam;
		cc.DRCCS = pc.Freak2;
		return pc;
	}

	static void GameUI(Transform canvas, GameController gc, UIController ui, PlayerController pc)
	{
		MenuController menu = gc.GetComponent<MenuController>();
		ShareSkinMaterial(menu, gc);
		GameObject game = Panel("Game", canvas);
		menu.Game = gc.GameMenu = game;
		Transform g = game.transform;
		GameObject hud = Panel("Hud", g);
		GameObject overlay = Panel("Overlay", g, false);
		// The HUD and the overlay are the two objects handed to UIController for pausing.
		ui.ForGamePause = new[] { hud, overlay };
		gc.Joystick = Go("Joystick", hud.transform);
		Add<TouchController>(gc.Joystick);
		Button pause = Press("Pause", g, gc.PauseGame);
		gc.PauseButton = pause.gameObject;
		ui.ImageButtonPause = pause.image;
		ui.SpritesForImageButtonPause = Art("PauseButton", 2);
		ui.ImageButtonChangeBullet = Press("Mode", hud.transform, pc.ChangeModeAttackCircle).image;
		ui.GameSpritesOnChangeBullet = Art("ModeOn", 3);
		ui.GameSpritesOffChangeBullet = Art("ModeOff", 3);
		Press("CameraMode", hud.transform, () => CameraController.Instance.ChangeMode());
		pc.ReloadImage = Picture("Reload", hud.transform);
		ui.GameSpritesCountBullets = Art("Ammo", 2);
		ui.GameImageCountBullets = new Image[6];
		// All six ammo pictures start with sprite index 1.
		for (int i = 0; i < 6; i++) (ui.GameImageCountBullets[i] = Picture("Ammo" + (i + 1), hud.transform)).sprite = ui.GameSpritesCountBullets[1];

		Transform o = overlay.transform;
		Text title = Label("Title", o);
		GameObject pausePanel = Panel("PausePanel", o);
		Press("Resume", pausePanel.transform, gc.PauseGame);
		// PauseGame runs before RestartLevel.
		Press("PauseRestart", pausePanel.transform, gc.PauseGame, gc.RestartLevel);
		Press("PauseMenu", pausePanel.transform, gc.GoBackMenu);
		Press("Banner", pausePanel.transform, gc.FullBanner);
		GameObject end = Panel("EndPanel", o, false);
		gc.EndGamePanel = end;
		ui.GameLabels = new[] { title, Label("X2Offer", end.transform), Label("ContinueOffer", end.transform) };
		ui.GamePanels = new[] { pausePanel, end };
		gc.EndGameMoney = Label("Coins", end.transform);
		gc.EndGameKill = Label("Kills", end.transform);
		gc.EndGameLabel = end.transform;
		Press("EndMenu", end.transform, gc.GoBackMenu);
		// Unpauses, shows the pause button again, and only then restarts.
		Press("Restart", end.transform, ui.UnPauseGame, () => pause.gameObject.SetActive(true), gc.RestartLevel);
		// Both offer panels start hidden inside EndPanel.
		GameObject both = Panel("VideoAndBanner", end.transform, false), video = Panel("VideoOnly", end.transform, false);
		Press("Video", both.transform, gc.WatchVideoReward);
		Press("EndBanner", both.transform, gc.FullBanner);
		// This shares the name "Video" with the button in VideoAndBanner. Click presses whichever
		// one is shown first.
		Press("Video", video.transform, gc.WatchVideoReward);
		ui.IfIsNetwork = new[] { both, video };

		// Placed directly under the canvas, outside the Game panel.
		gc.AreYouSurePanel = Panel("AreYouSure", canvas, false);
		ui.LabelLeaveGame = Label("LeaveGame", gc.AreYouSurePanel.transform);
		Press("Yes", gc.AreYouSurePanel.transform, gc.GoBackMenu);
		// Hides the question, shows the pause panel, and then shows the pause button again.
		Press("No", gc.AreYouSurePanel.transform, Show(gc.AreYouSurePanel, pausePanel), () => pause.gameObject.SetActive(true));
	}

	/// <summary>The menu's preview and the player's tank share one material, so the skin shows in battle.</summary>
	static void ShareSkinMaterial(MenuController menu, GameController gc)
	{
		BattleController battle = gc.GetComponent<BattleController>();
		// Replaces the "Tank0" material that Player created, so the skin chosen in the menu
		// applies to the player's tank.
		battle.MaterialsForTanks[0] = menu.MaterialTank;
	}
	#endregion

	#region Level scenes: one plain arena
	static void Arena(bool bases)
	{
		GameObject ground = Go("Ground");
		ground.tag = "Plane";
		BoxCollider box = Add<BoxCollider>(ground);
		// The ground is 240 by 240, with its top face at y 0 (centre -0.5, height 1).
		box.size = new Vector3(240, 1, 240);
		box.center = new Vector3(0, -0.5f, 0);

		AIController ai = Add<AIController>(Go("AIController"));
		int teams = StaticData.CountTeams;
		// Bases stays empty on shoot-out arenas.
		ai.Bases = new Transform[bases ? teams : 0];
		ai.SpawnPoints = new Transform[teams];
		ai.RespawnPoints = new Transform[teams];
		for (int t = 0; t < teams; t++)
		{
			// Team 0 sits on the negative z side, and every other team on the positive side.
			float side = t == 0 ? -1 : 1;
			if (bases)
			{
				// Bases stand at z ±90. The 12x6x12 wall is centred 3 up, so it rests on the
				// ground.
				GameObject b = Go("Base" + t, null, true, 0, 0, side * 90);
				b.tag = StaticData.TagTeamBase + t;
				BoxCollider wall = Add<BoxCollider>(b);
				wall.size = new Vector3(12, 6, 12);
				wall.center = new Vector3(0, 3, 0);
				ai.Bases[t] = b.transform;
			}
			// Respawn points sit at z ±70, between the base and the middle of the arena.
			ai.RespawnPoints[t] = Go("Respawn" + t, null, true, 0, 0, side * 70).transform;
			ai.SpawnPoints[t] = Go("Spawns" + t).transform;
			// Base arenas give 4 spawns per team. On shoot-outs team 0 gets 2, the player's child
			// 0 plus one ally, and other teams get 3.
			int count = bases ? 4 : t == 0 ? 2 : 3;
			for (int i = 0; i < count; i++)
			{
				// Spawns are centred on x 0 and spaced 12 apart: 4 gives -18, -6, 6, 18; 3 gives
				// -12, 0, 12; 2 gives -6, 6.
				float x = (i - (count - 1) / 2f) * 12;
				Go("Spawn" + t + "_" + i, ai.SpawnPoints[t], true, x, 0, bases ? side * 90 : side * 40);
			}
		}

		ZonesController zones = Add<ZonesController>(Go("Zones"));
		zones.ListZones = new DetectionTanksOfZones[StaticData.CountZones];
		for (int z = 0; z < zones.ListZones.Length; z++)
		{
			// x alternates by parity and z is -40 for indices below 2. Zones 0 to 3 land at
			// (-50,-40), (50,-40), (-50,40) and (50,40).
			GameObject zone = Go("Zone" + z, null, true, (z % 2 == 0 ? -1 : 1) * 50, 0, (z < 2 ? -1 : 1) * 40);
			// On ZoneLayer, so the player tank passes through the trigger because Boot turned off
			// that layer pair.
			zone.layer = ZoneLayer;
			BoxCollider c = Add<BoxCollider>(zone);
			c.isTrigger = true;
			c.size = new Vector3(90, 10, 70);
			zones.ListZones[z] = Add<DetectionTanksOfZones>(zone);
			zones.ListZones[z].CurrectZone = z;
		}
	}
	#endregion
}
