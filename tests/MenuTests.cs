/*
 * Checks the main menu and the prefs behind it: first-run defaults, level buttons, skins, talents,
 * sound, vibration, saving and the reminder call made on load. Most tests open the menu through
 * Play.Menu with saved prefs lines, press buttons by name, then read StaticData.PD, PlayerPrefs,
 * the prefs file or which objects are shown.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Image colour as Color32, so single byte channels compare exactly with the colours in Scenes.
	/// </summary>
	static Color32 Color(string name) { return Play.Get<Image>(name).color; }

	[Fact]
	public void FirstRunWritesTheVersionAndLoadsDefaults()
	{
		// No saved lines means no prefs file, so this is a first run.
		Play.Menu();
		Assert.Equal("110", PlayerPrefs.GetString("VersionGame"));
		Assert.Equal(0, StaticData.PD.Money);
		Assert.Equal(1f, StaticData.PD.Sound);
		Assert.Equal(1, StaticData.PD.Vibration);
		Assert.Equal(40, StaticData.PD.Levels.Length);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartShowsMoneyAndColoursTheLevelButtons()
	{
		// Levels 1 and 2 passed: Slot2 is blue and Slot3, the next level, is green; Level3 can be
		// played, Level4 cannot.
		Play.Menu("Money\ti\t1234", "Levels\ts\t1|1|" + string.Join("|", Enumerable.Repeat("0", 38)));
		Assert.Equal("1234", Play.Text("Money"));
		Assert.Equal("1234", Play.Text("TalentsMoney"));
		Assert.Equal(Scenes.Blue.b, Color("Slot2").b);
		Assert.Equal(Scenes.Green.b, Color("Slot3").b);
		Assert.True(Play.Get<Button>("Level3").enabled);
		Assert.False(Play.Get<Button>("Level4").enabled);
	}

	[Fact]
	public void AnOlderVersionsSaveIsWiped()
	{
		Play.Start();
		// The save is written after Play.Start, which made none, and the path is set again so the
		// load started by Skip reads it. Version 100 differs from 110, so the 900 money is
		// dropped.
		File.WriteAllLines(Play.Prefs, new[] { "VersionGame\ts\t100", "Money\ti\t900" });
		PlayerPrefs.Path = Play.Prefs;
		Play.Click("Skip");
		Engine.Run(0.5f);
		Assert.Equal(0, StaticData.PD.Money);
		Assert.Equal("110", PlayerPrefs.GetString("VersionGame"));
	}

	[Fact]
	public void SkinArrowsBrowseAndFlashThePrice()
	{
		Play.Menu("Money\ti\t1500");
		Assert.False(Play.Shown("Left"));
		// On the first skin Left is hidden. Right moves to a locked skin priced 1000 and hides
		// Play.
		Play.Click("Right");
		Assert.True(Play.Shown("Lock") && Play.Shown("Left") && !Play.Shown("Play"));
		Assert.Equal("1000", Play.Text("SkinPrice"));
		Assert.Equal("t1", MenuController.Instance.MaterialTank.mainTexture.name);
		// After 0.5 s the price shows green over red with 1500 money, and red over green on the
		// next skin.
		Engine.Run(0.5f);
		Color32 c = Play.Get<Text>("SkinPrice").color;
		Assert.True(c.g > c.r);
		Play.Click("Right");
		Engine.Run(0.5f);
		c = Play.Get<Text>("SkinPrice").color;
		Assert.True(c.r > c.g);
		// Six Right presses in all reach the last skin, where Right hides; six Left presses return
		// to the first.
		for (int i = 0; i < 4; i++) Play.Click("Right");
		Assert.False(Play.Shown("Right"));
		for (int i = 0; i < 6; i++) Play.Click("Left");
		Assert.True(Play.Shown("Play") && !Play.Shown("Left"));
	}

	[Fact]
	public void BuyingASkinTakesTheMoneyOnlyWhenThereIsEnough()
	{
		Play.Menu("Money\ti\t1500");
		Play.Click("Right");
		// Buy takes 1000 of the 1500 and sets StateModels1 to 1. The next skin is not bought with
		// 500 left.
		Play.Click("Buy");
		Assert.Equal(500, StaticData.PD.Money);
		Assert.Equal(1, PlayerPrefs.GetInt("StateModels1"));
		Assert.True(Play.Shown("Play"));
		Play.Click("Right");
		Play.Click("Buy");
		Assert.Equal(500, StaticData.PD.Money);
		Assert.Equal(0, PlayerPrefs.GetInt("StateModels2"));
	}

	[Fact]
	public void TalentPanelShowsTextsPriceAndDimsALockedLevel()
	{
		Play.Menu("Money\ti\t100");
		Play.Click("Upgrade");
		// Accept stays enabled for level 1 even with 100 money against a price of 500. Level 2 is
		// disabled and dimmed to alpha 0.5.
		Play.Click("DamageBullet1");
		Assert.True(Play.Shown("BuyTalent"));
		Assert.Equal("Damage from bullets (L.1)", Play.Text("TalentTitle"));
		Assert.Equal("500", Play.Text("TalentPrice"));
		Assert.Equal("Talent0", Play.Sprite("TalentImage"));
		Assert.True(Play.Get<Button>("Accept").enabled);
		Play.Click("DamageBullet2");
		Assert.False(Play.Get<Button>("Accept").enabled);
		Assert.Equal(0.5f, Play.Get<Image>("Accept").color.a);
		// ModeAttack level 1 is already owned on a first run, so Bought shows in place of Accept.
		Play.Click("ModeAttack1");
		Assert.True(Play.Shown("Bought") && !Play.Shown("Accept"));
		// The language takes effect at the next pick, which shows the Russian title.
		Application.systemLanguage = SystemLanguage.Russian;
		Play.Click("ModeAttack2");
		Assert.Equal("Двойной снаряд", Play.Text("TalentTitle"));
	}

	[Fact]
	public void BuyingATalentLevelSavesItAndTheTankCarriesIt()
	{
		Play.Menu("Money\ti\t600");
		Play.Click("Upgrade");
		Play.Click("DamageBullet1");
		// Level 1 costs 500 of the 600; level 2 is not bought with 100 left.
		Play.Click("Accept");
		Assert.Equal(100, StaticData.PD.Money);
		Assert.Equal(1, PlayerPrefs.GetInt("DamageBullet"));
		Assert.True(Play.Shown("Bought"));
		Play.Click("DamageBullet2");
		Play.Click("Accept");
		Assert.Equal(100, StaticData.PD.Money);
		// The bought level carries into battle: the tank's DamageBullet matches entry 1 of
		// DamageBulletEnemy.
		MenuController.Instance.StartLowLevel(0);
		Engine.Run(0.1f);
		Assert.Equal(StaticData.DamageBulletEnemy[1], PlayerController.Instance.MyTank.ATT.DamageBullet);
	}

	[Fact]
	public void BranchButtonSwapsTheBranches()
	{
		Play.Menu();
		Play.Click("Upgrade");
		Play.Click("Branch");
		Assert.True(Play.Shown("TankBranch") && !Play.Shown("AmmoBranch"));
		Play.Click("Branch");
		Assert.True(Play.Shown("AmmoBranch") && !Play.Shown("TankBranch"));
	}

	[Fact]
	public void SoundAndMusicSwitchAndAreAppliedAtTheNextStart()
	{
		Play.Menu();
		Play.Click("Sound");
		Play.Click("Music");
		Assert.Equal("Sound1", Play.Sprite("Sound"));
		Assert.Equal("Music1", Play.Sprite("Music"));
		// Muting reaches the menu and every game audio source; the tank's own source is checked
		// once it is active.
		Assert.True(MenuController.Instance.AS.mute && GameController.Instance.AS.All(a => a.mute));
		PlayerController.Instance.MyTank.gameObject.SetActive(true);
		Assert.True(PlayerController.Instance.MyTank.ATT.AS[0].mute);
		StaticData.PD.SaveOnDisk();
		string prefs = Play.Prefs;
		// Restarts by hand, because Play.Start would delete this prefs file and make a new one.
		Scenes.Boot();
		StaticData.isInit = false;
		PlayerPrefs.Path = prefs;
		Program.Click("Skip");
		Engine.Run(0.5f);
		Assert.Equal("Sound1", Play.Sprite("Sound"));
		Assert.True(MenuController.Instance.AS.mute);
		// Pressing Sound again unmutes the tank's source too.
		Play.Click("Sound");
		Assert.Equal("Sound0", Play.Sprite("Sound"));
		Assert.False(PlayerController.Instance.MyTank.ATT.AS[0].mute);
	}

	[Fact]
	public void VibrationSwitchDecidesWhetherAHitVibrates()
	{
		Play.Menu();
		Play.Click("Vibration");
		Assert.Equal("Vibration0", Play.Sprite("Vibration"));
		Assert.Equal(0, PlayerPrefs.GetInt("Vibration"));
		MenuController.Instance.StartLowLevel(0);
		Engine.Run(0.1f);
		// With vibration off a hit adds no vibration; once it is switched back on in battle, the
		// next hit adds one.
		int before = Handheld.Vibrations;
		PlayerController.Instance.MyTank.Damage(1, false);
		Assert.Equal(before, Handheld.Vibrations);
		UIController.Instance.SwitchVibration();
		PlayerController.Instance.MyTank.Damage(1, false);
		Assert.Equal(before + 1, Handheld.Vibrations);
	}

	[Fact]
	public void ChangesReachDiskWithinThreeSecondsAndEscapeSavesAndQuits()
	{
		Play.Menu();
		Engine.Run(3f);
		Play.Click("Vibration");
		// The change is not on disk right after the click, but it is three seconds later.
		Assert.DoesNotContain("Vibration\ti\t0", File.ReadAllLines(Play.Prefs));
		Engine.Run(3f);
		Assert.Contains("Vibration\ti\t0", File.ReadAllLines(Play.Prefs));
		StaticData.PD.Levels[0] = 1;
		// Escape in the menu saves, including the Levels entry set by hand, and quits.
		Program.Key(KeyCode.Escape);
		Assert.True(Engine.Quit);
		Assert.Contains(File.ReadAllLines(Play.Prefs), l => l.StartsWith("Levels\ts\t1|0"));
	}

	[Fact]
	public void RemindersAreHandedToAndroidInTheSystemLanguage()
	{
		Play.Start();
		Application.systemLanguage = SystemLanguage.Russian;
		// Calls are cleared so that only the call made while Game loads is counted; it must be the
		// only one, with its texts in Russian.
		AndroidJavaClass.Calls.Clear();
		Play.Click("Skip");
		Engine.Run(0.5f);
		Assert.Equal("[android] com.aottanks.localnotifications.LocalNotificationReceiver.ShowNotification([Танки ждут!, Возвращайтесь в бой, Go to play!], 43200, 0, True)", Assert.Single(AndroidJavaClass.Calls));
	}
}
