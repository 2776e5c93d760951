/*
 * Gives each test its own run, booted through Scenes.Boot on a fresh prefs file, and finds
 * objects, texts and sprites by name. Start must come first: it resets the prefs path, the system
 * language and StaticData.isInit, which tests change. Menu adds the Skip press and the wait for
 * the Game scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the start program's scenes, on a fresh prefs file.</summary>
static class Play
{
	/// <summary>
	/// Path of the current run's prefs file; each Start deletes the last one and picks a new name.
	/// </summary>
	public static string Prefs;

	/// <summary>A first run, or a run on the given saved prefs lines ("key\ti|f|s\tvalue").</summary>
	public static void Start(params string[] savedPrefs)
	{
		if (Prefs != null) File.Delete(Prefs);
		Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
		// VersionGame 110 goes first so the save matches the current version and is kept. With no
		// lines, no file is written, which makes a first run.
		if (savedPrefs.Length > 0) File.WriteAllLines(Prefs, new[] { "VersionGame\ts\t110" }.Concat(savedPrefs));
		PlayerPrefs.Path = Prefs;
		// Tests change the language, so each run starts back on English.
		Application.systemLanguage = SystemLanguage.English;
		// Cleared so that state from an earlier run does not count as set up.
		StaticData.isInit = false;
		Scenes.Boot();
	}

	public static void Menu(params string[] savedPrefs)
	{
		Start(savedPrefs);
		Program.Click("Skip");
		// Half a second must be enough for the Game scene to load, or the assert fails.
		Engine.Run(0.5f);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	/// <summary>
	/// Fails the test, naming the button, when Program.Click finds none.
	/// </summary>
	public static void Click(string name) { Assert.True(Program.Click(name), "no button " + name); }

	/// <summary>
	/// The first object with that name; First throws when none exists.
	/// </summary>
	public static GameObject Find(string name) { return Engine.Objects.First(g => g.name == name); }
	public static T Get<T>(string name) where T : class { return Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<Text>(name).text; }
	public static string Sprite(string name) { return Get<Image>(name).sprite.name; }
	/// <summary>
	/// True when any object with that name is active in the hierarchy.
	/// </summary>
	public static bool Shown(string name) { return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy); }
}
