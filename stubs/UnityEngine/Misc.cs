// Stand-in for the Unity engine: Application, Debug, Screen, PlayerPrefs, Resources, attributes and flags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.data); return Host.data; } }
		public static void LoadLevel(string name) { if (Host.inFrame) Host.level = name; else Host.Load(name); }
		public static void Quit() => Host.quit = true;
		/// <summary>
		/// OpenURL only logs the address in this stub; Unity opens it with the system's default
		/// handler.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		/// <summary>
		/// LogError prints exactly like Log here; Unity marks the message as an error.
		/// </summary>
		public static void LogError(object message) => Log(message);
		/// <summary>
		/// Break is empty in this stub; in Unity's editor it pauses play mode.
		/// </summary>
		public static void Break() { }
	}

	public static class Screen
	{
		public static int width = 800, height = 600, sleepTimeout;
	}

	public static class PlayerPrefs
	{
		static string file = Path.Combine(Path.GetDirectoryName(Host.data), "prefs");
		static Dictionary<string, object> d;

		internal static void Use(string path) { file = path; d = null; }
		static Dictionary<string, object> D
		{
			get
			{
				if (d != null) return d;
				d = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (var l in File.ReadAllLines(file))
					{
						var p = l.Split('\t');
						var v = Uri.UnescapeDataString(p[2]);
						d[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return d;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, D.Select(p => (p.Value is int ? "i\t" : p.Value is float ? "f\t" : "s\t") + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}
		/// <summary>
		/// Every set writes the whole file at once in this stub; Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { D[key] = value; Save(); }
		static T Get<T>(string key, T value) => D.TryGetValue(key, out var v) && v is T t ? t : value;

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static void DeleteAll() { D.Clear(); Save(); }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			if (Host.resources.TryGetValue(path, out var o)) return o;
			var f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(f + ".txt")) return new TextAsset(File.ReadAllText(f + ".txt")) { name = Path.GetFileName(path) };
			if (!File.Exists(f + ".png")) return null;
			var b = File.ReadAllBytes(f + ".png");
			// Only the PNG header's width and height are read, so the texture's pixels are left at
			// their default, unlike Unity, which loads the image itself.
			return new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) { name = Path.GetFileName(path) };
		}
		static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
	}

	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public enum HideFlags { DontSave = 52 }
	public enum SendMessageOptions { RequireReceiver }
	public enum Space { Self }
}
