/*
 * Runs the game from standard input. It first resets Host with a save folder under local app data,
 * registers the scenes and loads MainMenu, then reads one command per line until end of input or
 * Host.quit. A number runs that many frames, show lists the active objects, and key presses a
 * KeyCode by name; anything else is sent as a message to an object found by path.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program {
	static void Main() {
		Host.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "farm-game"));
		Scenes.RegisterAll();
		Application.LoadLevel("MainMenu");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (int.TryParse(w[0], out int n)) Host.RunFrames(n);
			else if (w[0] == "show") Show();
			else if (w[0] == "key") {
				// Enum.TryParse accepts a case-sensitive KeyCode name or a number.
				if (w.Length > 1 && Enum.TryParse(w[1], out KeyCode k)) Input.PressKey(k);
				else Console.WriteLine("unknown key: " + line);
			} else Send(w);
		}
	}

	static void Send(string[] w) {
		GameObject go = Find(w[0]);
		object arg = null;
		// w[0] is the object path, w[1] the message and an optional w[2] the argument; a missing
		// message, or false from Host.Send, is reported as no message.
		if (go == null) Console.WriteLine("no object " + w[0]);
		else if (w.Length > 2 && !Arg(w[2], out arg)) Console.WriteLine("no object " + w[2]);
		else if (w.Length < 2 || !Host.Send(go, w[1], arg)) Console.WriteLine("no message " + string.Join(" ", w, 1, w.Length - 1) + " on " + w[0]);
	}

	/// <summary>
	/// Tries int before float, so 3 stays an int while 2.5 becomes a float; true and false become
	/// bool. Any other word is treated as an object path and its Collider is passed, or null if it
	/// has none; this fails only when no object is found.
	/// </summary>
	static bool Arg(string s, out object arg) {
		if (int.TryParse(s, out int i)) arg = i;
		else if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) arg = f;
		else if (bool.TryParse(s, out bool b)) arg = b;
		else {
			GameObject o = Find(s);
			arg = o == null ? null : o.GetComponent<Collider>();
			return o != null;
		}
		return true;
	}

	// "path#N": the Nth active object at that path (several farms share one name)
	static GameObject Find(string path) {
		int at = path.LastIndexOf('#');
		// Without a #N suffix, the whole string goes to GameObject.Find.
		if (at < 0 || !int.TryParse(path.Substring(at + 1), out int n)) return GameObject.Find(path);
		// n is counted down only when the path matches, so #0 is the first active match in
		// Host.SceneObjects order and ferma_standard#1 is the second.
		foreach (GameObject go in Host.SceneObjects)
			if (go.activeInHierarchy && PathOf(go.transform) == path.Substring(0, at) && n-- == 0) return go;
		return null;
	}

	static void Show() {
		foreach (GameObject go in Host.SceneObjects) {
			if (!go.activeInHierarchy) continue;
			UILabel label = go.GetComponent<UILabel>();
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			// Label text is printed in quotes, and progress bar values use the invariant culture.
			Console.WriteLine(PathOf(go.transform) + (label != null ? "  \"" + label.text + "\"" : "") + (bar != null ? "  " + bar.value.ToString(CultureInfo.InvariantCulture) : ""));
		}
	}

	static string PathOf(Transform t) {
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
