// The start program: boots the engine stand-in at scene 0 and reads typed commands, one a line:
// click NAME, touch X Y [SECONDS], key NAME, wait SECONDS, screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input. Main boots scene 0 through Scenes.Boot and hands each line
/// to Run. Click, Touch and Key each feed one input and advance frames through Engine.Frame. Screen
/// prints whatever is currently active.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Boot();
		string line;
		// The loop ends when Engine.Quit becomes true or when ReadLine returns null at the end of
		// input.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			// A failing command prints its exception type and message, and the loop goes on to the
			// next line.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
		}
	}

	public static void Run(string line)
	{
		// Runs of spaces count as one separator, but tabs do not separate words. A blank line
		// gives no words and returns before the echo.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		Console.WriteLine("> " + line.Trim());
		switch (w[0])
		{
			case "click": Click(w.Length > 1 ? w[1] : ""); break;
			// Missing arguments become 0. For example, "touch 10 20" passes seconds 0, which Touch
			// raises to one frame.
			case "touch": Touch(Number(w, 1, 0), Number(w, 2, 0), Number(w, 3, 0)); break;
			// The key name is matched ignoring case, so "key escape" works. A missing name parses
			// as None, and an unknown name throws, which Main reports.
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w.Length > 1 ? w[1] : "None", true)); break;
			case "wait": Engine.Run(Number(w, 1, 0)); break;
			case "screen": Console.Write(Screen()); break;
			default: Console.WriteLine("commands: click NAME, touch X Y [SECONDS], key NAME, wait SECONDS, screen"); break;
		}
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" is accepted and "0,5" throws a FormatException.
	/// A missing word gives the fallback value instead.
	/// </summary>
	static float Number(string[] w, int i, float otherwise)
	{
		return w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : otherwise;
	}

	/// <summary>Presses the active, enabled button of that name, then runs the frame.</summary>
	public static bool Click(string name)
	{
		// Takes the first shown, enabled match in Engine.Objects order. Of the two buttons named
		// "Video", only the first one shown can be pressed.
		Button b = Shown<Button>().FirstOrDefault(x => x.name == name);
		if (b == null) { Console.WriteLine("no button " + name + " to press"); return false; }
		// Listeners run in the order they were added, so the multi-action buttons built in Scenes
		// act in that order.
		b.onClick.Invoke();
		Engine.Frame();
		return true;
	}

	/// <summary>A touch at a screen point: began on the first frame, held for the rest.</summary>
	public static void Touch(float x, float y, float seconds)
	{
		// At least one frame. Math.Round rounds halves to even, so a hold of 2.5 frame times gives
		// 2 frames.
		int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
		for (int i = 0; i < frames && !Engine.Quit; i++)
		{
			// The touch is fed again on every frame: phase Began only when i is 0, and Stationary
			// after that.
			Input.Feed(KeyCode.None, new[] { new UnityEngine.Touch { position = new Vector2(x, y), phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary } });
			Engine.Frame();
		}
	}

	public static void Key(KeyCode key)
	{
		Input.Feed(key, null);
		Engine.Frame();
	}

	/// <summary>
	/// Takes components of T on objects active in the hierarchy, keeping only enabled ones.
	/// </summary>
	static IEnumerable<T> Shown<T>() where T : Behaviour
	{
		return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).Where(c => c.enabled);
	}

	/// <summary>What a player would see: panels, buttons, texts, pictures and the tanks in the world.</summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene " + Application.loadedLevelName + ", time scale " + Time.timeScale);
		// Only objects registered through Scenes.Panel appear here; null entries are skipped.
		s.AppendLine("panels: " + string.Join(", ", Scenes.Panels.Where(p => p != null && p.activeInHierarchy).Select(p => p.name)));
		s.AppendLine("buttons: " + string.Join(", ", Shown<Button>().Select(b => b.name + Look(b.image))));
		// Empty texts are left out, and newlines are flattened so each category stays on one
		// output line.
		s.AppendLine("texts: " + string.Join(", ", Shown<Text>().Where(t => t.text != "").Select(t => t.name + " \"" + t.text.Replace("\n", " ") + "\"" + Look(t))));
		// Images that belong to buttons are excluded, because the buttons line already shows them
		// through Look(b.image).
		s.AppendLine("pictures: " + string.Join(", ", Shown<Image>().Where(i => i.GetComponent<Button>() == null).Select(i => i.name + Look(i))));
		foreach (Slider sl in Shown<Slider>()) s.AppendLine("slider " + sl.name + " " + sl.value.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && (g.GetComponent<Tank>() != null || g.GetComponent<MenuAnimations>() != null || g.GetComponent<BulletMenu>() != null)))
			s.AppendLine("world: " + g.name + " " + g.tag + " at " + g.transform.position);
		return s.ToString();
	}

	/// <summary>
	/// Builds a bracketed suffix from the sprite name, the fill amount when below 1, a colour word,
	/// and alpha when not opaque. It returns "" when none of these apply. Example: sprite "Ammo1",
	/// white, alpha 128 gives " [Ammo1 alpha 0.50]".
	/// </summary>
	static string Look(Graphic g)
	{
		if (g == null) return "";
		List<string> parts = new List<string>();
		Image i = g as Image;
		if (i != null && i.sprite != null) parts.Add(i.sprite.name);
		if (i != null && i.fillAmount < 1) parts.Add("fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		Color32 c = g.color;
		// Only RGB is compared, so a faded blue still reads "blue" and gets its alpha listed
		// separately.
		if (c.r == Scenes.Blue.r && c.g == Scenes.Blue.g && c.b == Scenes.Blue.b) parts.Add("blue");
		else if (c.r == Scenes.Green.r && c.g == Scenes.Green.g && c.b == Scenes.Green.b) parts.Add("green");
		else if (c.r != 255 || c.g != 255 || c.b != 255) parts.Add("rgb " + c.r + "," + c.g + "," + c.b);
		if (c.a < 255) parts.Add("alpha " + (c.a / 255f).ToString("0.00", CultureInfo.InvariantCulture));
		return parts.Count == 0 ? "" : " [" + string.Join(" ", parts) + "]";
	}
}
