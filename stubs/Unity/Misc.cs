// Stand-in for Unity's PlayerPrefs, Resources, Debug, Handheld, audio, renderers, assets, Camera
// and the Android bridge (AndroidJavaClass). Not Unity: a plain replacement written for this
// project; there is no renderer, sound device or Java side here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Kept in memory; Save writes the file that the next start reads.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string path = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt";

		/// <summary>A setting: the file the prefs live in (the GAME_PREFS variable by default).</summary>
		public static string Path { get { return path; } set { path = value; values = null; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						values[p[0]] = p[1] == "i" ? (object)int.Parse(p[2]) : p[1] == "f" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
					}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
				+ (p.Value is float ? ((float)p.Value).ToString(CultureInfo.InvariantCulture) : p.Value.ToString())));
		}
	}

	/// <summary>What the start program registered under a path, as the Resources folder would hold it.</summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Register(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Handheld
	{
		public static int Vibrations;
		/// <summary>
		/// Counts the call in Vibrations and prints a line instead of vibrating a device as Unity
		/// does.
		/// </summary>
		public static void Vibrate() { Vibrations++; Console.WriteLine("[device] vibrate"); }
	}

	/// <summary>
	/// The header text is dropped in this stub, unlike Unity, which keeps it in the attribute's
	/// header field.
	/// </summary>
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public class Texture : Object { public Texture(string name) { this.name = name; } }
	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class Material : Object
	{
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public static class AudioListener { public static bool pause; }

	public class AudioSource : Behaviour
	{
		public bool mute;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Only sets a flag: no clip plays, and isPlaying stays true until Stop, unlike Unity,
		/// where it turns false when the clip ends.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class Animator : Behaviour
	{
		public void Stop() { }
	}

	/// <summary>A perspective camera looking along its transform's forward.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		Vector3 Direction(Vector3 screen)
		{
			float t = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
			float x = (screen.x / Screen.width * 2 - 1) * t * Screen.width / Screen.height, y = (screen.y / Screen.height * 2 - 1) * t;
			return transform.rotation * new Vector3(x, y, 1);
		}

		/// <summary>
		/// The ray starts at the camera's position, unlike Unity, whose ray starts on the near clip
		/// plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 screen) { return new Ray(transform.position, Direction(screen)); }
		public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + Direction(screen) * screen.z; }
	}

	/// <summary>The Unity-to-Java bridge. There is no Java side here: a static call is printed.</summary>
	public class AndroidJavaClass : IDisposable
	{
		public static List<string> Calls = new List<string>();
		string className;
		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			string line = "[android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(Spell)) + ")";
			Calls.Add(line);
			Console.WriteLine(line);
		}

		static string Spell(object a)
		{
			Array arr = a as Array;
			return arr == null ? Convert.ToString(a, CultureInfo.InvariantCulture) : "[" + string.Join(", ", arr.Cast<object>().Select(Spell)) + "]";
		}

		public void Dispose() { }
	}
}
