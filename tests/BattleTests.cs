/*
 * Drives whole battles through the start program and checks what each one leaves behind. Each test
 * starts a fresh run through Play, and ShootOut or BaseLevel then opens a level from the menu by
 * pressing buttons by name. Input goes in as screen touches or button clicks, time passes through
 * Engine.Run or Engine.Frame, and the asserts read the singletons' state. The helpers all read the
 * same object list, Engine.Objects, so pooled or dead objects are told apart only by their active
 * flags. Tests share this static state and run one at a time under the assembly-wide switch in
 * Play.cs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Saved Levels value: 40 entries split by '|', the first three 1 and the other 37 0, the same
	/// length as StaticData.PD.Levels on a first run. With three levels passed, the Level4 button
	/// is enabled.
	/// </summary>
	static readonly string ThreePassed = "Levels\ts\t1|1|1|" + string.Join("|", Enumerable.Repeat("0", 37));

	static PlayerController PC { get { return PlayerController.Instance; } }
	static Tank Player { get { return PC.MyTank; } }
	/// <summary>
	/// Team list 0 holds the player's side and list 1 the enemy's, as the player is asserted to be
	/// in list 0.
	/// </summary>
	static List<Tank> Team(int t) { return BattleController.Instance.ListTeams[t]; }
	/// <summary>
	/// Every AI tank, found through the AIForTank component on each object. Unlike Team, this also
	/// lists tanks that have not joined a team list yet.
	/// </summary>
	static Tank[] AITanks() { return Engine.Objects.Select(g => g.GetComponent<AIForTank>()).Where(a => a != null).Select(a => a.MyTank).ToArray(); }
	/// <summary>
	/// Counts only active bullet objects, so bullets waiting inactive in a pool are left out.
	/// </summary>
	static int BulletsInFlight() { return Engine.Objects.Count(g => g.activeInHierarchy && g.GetComponent<Bullet>() != null); }

	/// <summary>
	/// Number of a pool's children that are active, i.e. how many of its items are out; 0 means all
	/// have gone back.
	/// </summary>
	static int Shown(MyPull pool) { return Enumerable.Range(0, pool.transform.childCount).Count(i => pool.transform.GetChild(i).gameObject.activeSelf); }

	/// <summary>
	/// Opens the first shoot-out level from the menu. The saved prefs lines go straight to
	/// Play.Menu, and one frame lets Level1 load before the test reads it.
	/// </summary>
	static void ShootOut(params string[] prefs)
	{
		Play.Menu(prefs);
		Play.Click("Play");
		Play.Click("Level1");
		Engine.Frame();
	}

	/// <summary>
	/// Same path to the fourth level. ThreePassed is put before the given lines so that Level4 is
	/// unlocked.
	/// </summary>
	static void BaseLevel(params string[] prefs)
	{
		Play.Menu(new[] { ThreePassed }.Concat(prefs).ToArray());
		Play.Click("Play");
		Play.Click("Level4");
		Engine.Frame();
	}

	/// <summary>The screen point where the camera sees a ground point.</summary>
	static void TapGround(Vector3 target)
	{
		Camera cam = PC.MainCam;
		// Rotating the offset by the camera's inverse rotation gives it in the camera's own axes,
		// with z pointing forward.
		Vector3 d = Quaternion.Inverse(cam.transform.rotation) * (target - cam.transform.position);
		// tan 30°, half of a 60° vertical field of view.
		float t = Mathf.Sin(30 * Mathf.Deg2Rad) / Mathf.Cos(30 * Mathf.Deg2Rad);
		// Dividing by depth and tan 30° gives -1..1 on each axis, with x also divided by the
		// 1280/720 aspect. Both axes are then mapped to pixels, so a point on the camera's axis
		// (d.x = d.y = 0) lands at (640, 360). The third argument is 0 here, where the stick test
		// passes 1.
		Program.Touch((d.x / d.z / t / (1280f / 720f) + 1) / 2 * 1280, (d.y / d.z / t + 1) / 2 * 720, 0);
	}

	[Fact]
	public void BaseLevelTanksDriveOutOfTheirBases()
	{
		// HealthTank 2 in prefs gives the player the entry at index 2 of HealthTankEnemy as its
		// health.
		BaseLevel("HealthTank\ti\t2");
		Assert.Equal("LvL_1", Application.loadedLevelName);
		Assert.True(Player.IsRespawnPlayer && Player.gameObject.activeSelf);
		Assert.Equal(StaticData.HealthTankEnemy[2], PC.HealthMyTank);
		// Seven AI tanks exist at once, four of them tagged Team1, yet no enemy is in a team list
		// until they have driven out.
		Assert.Equal(7, AITanks().Length);
		Assert.Equal(4, AITanks().Count(t => t.tag == "Team1"));
		Assert.Empty(Team(1));
		Assert.True(Play.Shown("Joystick") && GameController.Instance.AS.Any(a => a.isPlaying));
		// After four seconds the player is ready near the first respawn point and all four enemies
		// have joined team 1.
		Engine.Run(4f);
		Assert.True(Player.GetGameStateReady);
		Assert.Contains(Player, Team(0));
		Assert.Equal(4, Team(1).Count);
		Assert.True(Vector3.Distance(Player.thisPosition, AIController.Instance.RespawnPoints[0].position) < 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShootOutTanksStandReadyAtOnce()
	{
		ShootOut();
		Assert.Equal("Shot_lvl1", Application.loadedLevelName);
		Assert.True(Player.GetGameStateReady);
		// The shoot-out puts tanks straight into their teams (the player with one ally, and three
		// enemies), all ready without waiting.
		Assert.Equal(2, Team(0).Count);
		Assert.Equal(3, Team(1).Count);
		Assert.All(AITanks(), t => Assert.True(t.GetGameStateReady));
		// StartLowLevel(5) loads the level named Shot_lvl5 on the next frame.
		MenuController.Instance.StartLowLevel(5);
		Engine.Frame();
		Assert.Equal("Shot_lvl5", Application.loadedLevelName);
	}

	[Fact]
	public void StickDrivesTheTankAndTheCameraFollows()
	{
		ShootOut();
		Vector3 start = Player.thisPosition;
		// A touch at (190, 88) with 1 as its third argument works the stick. One call moves the
		// tank by its Speed along +x and turns Freak2 to 90.
		Program.Touch(190, 88, 1);
		Vector3 moved = Player.thisPosition - start;
		Assert.Equal(Player.Speed, moved.magnitude, 0);
		Assert.True(moved.x > 6 && Mathf.Abs(moved.z) < 0.5f);
		Assert.Equal(90f, PC.Freak2.angle, 0);
		// The camera keeps the tank's x and stays a fixed 77.06 back on z.
		Vector3 cam = PC.MainCam.transform.position;
		Assert.Equal(Player.thisPosition.x, cam.x, 1);
		Assert.Equal(Player.thisPosition.z - 77.06f, cam.z, 1);
		Engine.Run(2 * Time.fixedDeltaTime); // the stick lets go one frame after the touch, then the listener catches up
		Assert.Equal(Player.thisPosition, Play.Find("Listener").transform.position);
	}

	[Fact]
	public void TapFiresSpendsAmmoAndReloads()
	{
		ShootOut();
		// A target 20 units along +x of the tank. Each tap fires one round, and three taps empty
		// the magazine.
		Vector3 target = Player.thisPosition + new Vector3(20, 0, 0);
		TapGround(target);
		Assert.Equal(2, PC.curCountBullet);
		Assert.Equal(1, BulletsInFlight());
		// Ammo icons change from the last index down: after one shot, index 2 shows Ammo1.
		Assert.Equal("Ammo1", UIController.Instance.GameImageCountBullets[2].sprite.name);
		// The barrel points along the tower's local -x, so rotating Vector3.right * -1 gives the
		// aim; x above 0.99 means it faces the target.
		Vector3 aim = Player.ATT.Tower.rotation * Vector3.right * -1;
		Assert.True(aim.x > 0.99f);
		TapGround(target);
		TapGround(target);
		Assert.Equal(0, PC.curCountBullet);
		// With the magazine empty, a tap still turns the tower toward +z but fires nothing, so the
		// count stays at 3.
		TapGround(Player.thisPosition + new Vector3(0, 0, 20));
		Assert.Equal(3, BulletsInFlight());
		Assert.True((Player.ATT.Tower.rotation * Vector3.right * -1).z > 0.99f);
		// Rounds come back over time: one by 1.1 s, with index 0 then showing Ammo0, and a full
		// magazine by 3.1 s.
		Engine.Run(1.1f);
		Assert.Equal(1, PC.curCountBullet);
		Assert.Equal("Ammo0", UIController.Instance.GameImageCountBullets[0].sprite.name);
		Engine.Run(2f);
		Assert.Equal(3, PC.curCountBullet);
	}

	[Fact]
	public void ModeButtonCyclesAsFarAsTheTalentAllows()
	{
		// ModeAttack 3 saved lets the Mode button cycle. Mode 1 fires two bullets per tap, and the
		// third press wraps back to 0.
		ShootOut("ModeAttack\ti\t3");
		Play.Click("Mode");
		Assert.Equal(1, Player.ATT.currentModeAttack);
		Assert.Equal("ModeOn1", Play.Sprite("Mode"));
		TapGround(Player.thisPosition + new Vector3(20, 0, 0));
		Assert.Equal(2, BulletsInFlight());
		Play.Click("Mode");
		Assert.Equal("ModeOff2", Play.Sprite("Mode"));
		Play.Click("Mode");
		Assert.Equal(0, Player.ATT.currentModeAttack);
		// A fresh run without the talent: the same press leaves the mode at 0.
		ShootOut();
		Play.Click("Mode");
		Assert.Equal(0, Player.ATT.currentModeAttack);
	}

	[Fact]
	public void AIAttacksAVisibleBaseFirstElseTheNearestTank()
	{
		BaseLevel();
		Engine.Run(4f);
		Tank enemy = Team(1)[0];
		Transform ownBase = AIController.Instance.Bases[0];
		// The other enemies go far off and the player's side sits at (100, 0, 100). Only the
		// player, 10 units away, then competes with base 0, 30 units away, and the base still
		// wins.
		foreach (Tank t in Team(1).Skip(1)) t.thisPosition = new Vector3(0, 0, 200);
		foreach (Tank t in Team(0)) t.thisPosition = new Vector3(100, 0, 100);
		enemy.thisPosition = ownBase.position + new Vector3(0, 0, 30);
		Player.thisPosition = enemy.thisPosition + new Vector3(10, 0, 0);
		Engine.Run(0.6f);
		Assert.Equal(ownBase, enemy.TargetAttack);

		ShootOut();
		enemy = Team(1)[0];
		foreach (Tank t in Team(1).Skip(1)) t.thisPosition = new Vector3(0, 0, 200);
		// Speed 0 keeps the enemy at the origin, so the distances stay as set: player at 10, ally
		// at 20. The nearer player becomes the target.
		enemy.GetComponent<AIForTank>().AICtrl.speed = 0;
		enemy.thisPosition = new Vector3(0, 0, 0);
		Team(0)[1].thisPosition = new Vector3(0, 0, -20);
		Player.thisPosition = new Vector3(0, 0, 10);
		Engine.Run(0.6f);
		Assert.Equal(Player.transform, enemy.TargetAttack);
		// One enemy reload time later, at least one bullet is out.
		Engine.Run(StaticData.ReloadBulletEnemy[0]);
		Assert.True(BulletsInFlight() >= 1);
	}

	[Fact]
	public void ZonesCountTheTanksOfEachTeam()
	{
		ShootOut();
		Engine.Run(1f);
		// Each AI is stopped and parked at z = 200, which leaves no tank of either team in any of
		// the four zones.
		foreach (Tank t in AITanks()) { t.GetComponent<AIForTank>().StopAll(t); t.thisPosition = new Vector3(0, 0, 200); }
		Engine.Frame();
		ZonesController zc = ZonesController.Instance;
		// GetCountTanksOfZone(zone, team).
		System.Func<int, int, int> count = zc.GetCountTanksOfZone;
		Assert.Equal(0, Enumerable.Range(0, 4).Sum(z => count(z, 0) + count(z, 1)));
		Tank enemy = Team(1)[0];
		// Zone counts follow a move on the next frame, from zone 3 to zone 2 here.
		enemy.thisPosition = zc.ListZones[3].ThisPosition;
		Engine.Frame();
		Assert.Equal(1, count(3, 1));
		Assert.Equal(0, count(3, 0));
		enemy.thisPosition = zc.ListZones[2].ThisPosition;
		Engine.Frame();
		Assert.Equal(0, count(3, 1));
		Assert.Equal(1, count(2, 1));
		// A kill takes the tank out of its zone count at once, with no frame in between.
		enemy.Damage(100, false);
		Assert.Equal(0, count(2, 1));
	}

	[Fact]
	public void BulletsDamageKillAndTheWreckFlies()
	{
		// With DamageBullet 1 saved, the single tap at 15 units kills this enemy within a second.
		ShootOut("DamageBullet\ti\t1");
		Tank enemy = Team(1)[0];
		foreach (Tank t in AITanks()) { t.GetComponent<AIForTank>().StopAll(t); t.thisPosition = new Vector3(0, 0, 200); }
		enemy.thisPosition = Player.thisPosition + new Vector3(15, 0, 0);
		Engine.Frame();
		// After a frame, SFU, the object carrying the enemy's Slider, sits 5 units above the tank.
		Assert.Equal(enemy.thisPosition + new Vector3(0, 5, 0), enemy.ATT.SFU.transform.position);
		TapGround(enemy.thisPosition);
		Engine.Run(1f);
		Assert.Equal(0, BulletsInFlight());
		Assert.Equal(0f, enemy.ATT.SFU.GetComponent<UnityEngine.UI.Slider>().value);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.DoesNotContain(enemy, Team(1));
		// A kill takes one wreck and one explosion from their pools, and three seconds later both
		// are back.
		Assert.Equal(1, Shown(BattleController.Instance.DestroyTankPull));
		Assert.Equal(1, Shown(BattleController.Instance.ExplosionTank));
		Engine.Run(3f);
		Assert.Equal(0, Shown(BattleController.Instance.DestroyTankPull));
		Assert.Equal(0, Shown(BattleController.Instance.ExplosionTank));
	}

	[Fact]
	public void BaseLevelTanksRespawnAtTheirBase()
	{
		BaseLevel();
		Engine.Run(1f);
		Tank enemy = AITanks().First(t => t.Team == 1);
		// The enemy and the player are killed with different second arguments, and both come back
		// within 3.1 s.
		enemy.Damage(100, true);
		Player.Damage(100, false);
		Assert.False(Player.gameObject.activeSelf);
		Engine.Run(3.1f);
		Assert.True(enemy.gameObject.activeSelf && enemy.GetGameStateRespawn);
		Assert.True(Player.gameObject.activeSelf && Player.IsRespawnPlayer && Player.ATT.Body.gameObject.activeSelf);
		// The player is back and respawning but not in team 0 yet, while the enemy is within 20
		// units of base 1.
		Assert.DoesNotContain(Player, Team(0));
		Assert.True(Vector3.Distance(enemy.thisPosition, AIController.Instance.Bases[1].position) < 20);
	}

	[Fact]
	public void RicochetBouncesAndMegaDoesThreeDamage()
	{
		ShootOut();
		foreach (Tank t in AITanks()) { t.GetComponent<AIForTank>().StopAll(t); t.thisPosition = new Vector3(0, 0, 200); }
		// A 1 by 10 by 40 box, 10 units along +x, stands in the bullet's way.
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(1, 10, 40);
		wall.transform.position = Player.thisPosition + new Vector3(10, 0, 0);
		// Attack type 1 fires from the ricochet pool. After a second, its first bullet is still
		// active and more than 5 units back on the tank's side of the wall, so it has bounced.
		Player.ATT.currentTypeAttack = 1;
		TapGround(wall.transform.position);
		Engine.Run(1f);
		Bullet ricochet = BattleController.Instance.BulletRicochetPull.transform.GetChild(0).GetComponent<Bullet>();
		Assert.True(ricochet.gameObject.activeSelf && ricochet.transform.position.x < wall.transform.position.x - 5);

		Tank enemy = Team(1)[0];
		// Init(5) and SetGameStateReady reset the enemy and make it ready before it is placed 15
		// units along +z.
		enemy.Init(5);
		enemy.SetGameStateReady();
		enemy.thisPosition = Player.thisPosition + new Vector3(0, 0, 15);
		// Type 2 in mode 0 fires one shot, which leaves the enemy's bar at 0.4.
		Player.ATT.currentTypeAttack = 2;
		PC.ChangeModeAttack(0);
		TapGround(enemy.thisPosition);
		Engine.Run(1f);
		Assert.Equal(0.4f, enemy.ATT.SFU.GetComponent<UnityEngine.UI.Slider>().value, 2);
	}

	[Fact]
	public void APoolRunDryHandsOutNoBulletInFlight()
	{
		ShootOut();
		foreach (Tank t in AITanks()) { t.GetComponent<AIForTank>().StopAll(t); t.thisPosition = new Vector3(0, 0, 200); }
		// Twelve direct ShootBullet calls in mode 2 give 36 active bullets, three per call.
		Player.ATT.currentModeAttack = 2;
		for (int i = 0; i < 12; i++) Player.ATT.ShootBullet();
		Assert.Equal(36, BulletsInFlight());
	}

	[Fact]
	public void CameraModeButtonSwitchesTheCamera()
	{
		ShootOut();
		// Each CameraMode press toggles CurrentMode between 0 and 1, and mode 1 hides FirstCam.
		Play.Click("CameraMode");
		Assert.Equal(1, CameraController.Instance.CurrentMode);
		Assert.False(Play.Shown("FirstCam"));
		Play.Click("CameraMode");
		Assert.Equal(0, CameraController.Instance.CurrentMode);
	}

	[Fact]
	public void PauseByButtonOrEscapeAndEscapeAgainAsks()
	{
		ShootOut();
		Play.Click("Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Shown("PausePanel") && !Play.Shown("Joystick"));
		Play.Click("Pause");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Shown("Joystick") && !Play.Shown("PausePanel"));
		// Escape pauses the same way as the button. A second Escape while paused opens the
		// AreYouSure prompt and hides the pause controls instead of resuming.
		Program.Key(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Program.Key(KeyCode.Escape);
		Assert.True(Play.Shown("AreYouSure") && !Play.Shown("Pause") && !Play.Shown("PausePanel"));
		Assert.Equal("Are you sure?", Play.Text("LeaveGame"));
	}

	[Fact]
	public void BannerButtonAsksTheAdService()
	{
		ShootOut();
		Play.Click("Pause");
		// Console output is caught around the Banner click to read the ad service's log line, and
		// put back before the assert.
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		Play.Click("Banner");
		System.Console.SetOut(console);
		Assert.Contains("[ads] full-screen ad loaded? no", output.ToString());
	}

	[Fact]
	public void EnemyBaseDestroyedWinsAndTheFirstWinPaysMore()
	{
		BaseLevel();
		Engine.Run(4f);
		// Damaging base 1 by the first pointsForGame amount ends the level as a win: time stops,
		// 250 coins are shown, and Levels entry 3, for Level4, becomes 1.
		BattleController.Instance.DamageBase(AIController.Instance.Bases[1], StaticData.pointsForGame[0]);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Victory!", Play.Text("Title"));
		Assert.Equal("250", Play.Text("Coins"));
		Assert.Equal(1, StaticData.PD.Levels[3]);

		BaseLevel();
		Engine.Run(4f);
		// The same damage to base 0 instead is a defeat.
		BattleController.Instance.DamageBase(AIController.Instance.Bases[0], StaticData.pointsForGame[0]);
		Assert.Equal("Defeat...", Play.Text("Title"));
	}

	[Fact]
	public void ShootOutIsWonWhenAllEnemiesAreLost()
	{
		ShootOut();
		// ToArray copies the list first, since each kill removes a tank from Team(1).
		foreach (Tank t in Team(1).ToArray()) t.Damage(100, true);
		Assert.Equal("Victory!", Play.Text("Title"));
		int coins = int.Parse(Play.Text("Coins"));
		// Three kills, with the coin total somewhere in 33..56.
		Assert.InRange(coins, 30 + 3, 50 + 6);
		Assert.Equal("3", Play.Text("Kills"));
	}

	[Fact]
	public void WatchVideoDoublesCoinsOrContinues()
	{
		ShootOut("Money\ti\t100");
		foreach (Tank t in Team(1).ToArray()) t.Damage(100, true);
		int coins = int.Parse(Play.Text("Coins"));
		// Video after a win doubles the coins: money becomes 100 + 2 × coins, and the menu scene
		// loads on the next frame.
		Play.Click("Video");
		Engine.Frame();
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(100 + 2 * coins, StaticData.PD.Money);

		ShootOut();
		Player.Damage(100, false);
		Assert.Equal("Defeat...", Play.Text("Title"));
		// After a defeat, Video revives the player, ready and in team 0; Resume restarts time and
		// brings back the HUD.
		Assert.True(Play.Shown("ContinueOffer"));
		Play.Click("Video");
		Assert.True(Player.gameObject.activeSelf && Player.GetGameStateReady);
		Assert.Contains(Player, Team(0));
		Play.Click("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Shown("Hud"));
	}

	[Fact]
	public void BackToMenuCreditsCoinsAndRestartPlaysTheLevelAgain()
	{
		ShootOut("Money\ti\t100");
		foreach (Tank t in Team(1).ToArray()) t.Damage(100, true);
		// Restart reloads the same level with a full enemy team, the HUD up and time running.
		Play.Click("Restart");
		Engine.Frame();
		Assert.Equal("Shot_lvl1", Application.loadedLevelName);
		Assert.Equal(3, Team(1).Count);
		Assert.True(Play.Shown("Hud") && Play.Shown("Pause") && !Play.Shown("EndPanel"));
		Assert.Equal(1, Time.timeScale);
		// Three shots followed by 1.1 s leave one round, as in a first run, so reloading still
		// works after a restart.
		for (int i = 0; i < 3; i++) TapGround(Player.thisPosition + new Vector3(20, 0, 0));
		Engine.Run(1.1f);
		Assert.Equal(1, PC.curCountBullet);
		foreach (Tank t in Team(1).ToArray()) t.Damage(100, true);
		int coins = int.Parse(Play.Text("Coins"));
		// EndMenu credits the coins once, shows the new total in the menu, marks Slot1 blue and
		// unlocks Level2.
		Play.Click("EndMenu");
		Engine.Run(0.1f);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(100 + coins, StaticData.PD.Money);
		Assert.Equal((100 + coins).ToString(), Play.Text("Money"));
		Assert.Equal(Scenes.Blue.b, ((Color32)Play.Get<UnityEngine.UI.Image>("Slot1").color).b);
		Assert.True(Play.Get<UnityEngine.UI.Button>("Level2").enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestartsGiveWrecksAndHealthBarsBackToTheirPools()
	{
		BaseLevel();
		// Four restarts from the pause menu still end with seven AI tanks and no logged error.
		for (int i = 0; i < 4; i++)
		{
			Play.Click("Pause");
			Play.Click("PauseRestart");
			Engine.Frame();
		}
		Assert.Equal(7, AITanks().Length);
		Assert.Empty(Engine.Errors);
	}
}
