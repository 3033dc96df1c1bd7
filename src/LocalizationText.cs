/*
 * Holds display strings by key, filled once by InitText; later calls keep the existing dictionary.
 */
using System.Collections.Generic;

public static class LocalizationText {
	/// <summary>
	/// Null until InitText runs, so InitText must be called before Options.Refresh.
	/// </summary>
	public static Dictionary<string, string> texts;

	public static void InitText() {
		if (texts != null) return;
		texts = new Dictionary<string, string> {
			{ "metrics0", "KM/H" }, { "metrics1", "MPH" },
			{ "steering0", "TILT" }, { "steering1", "BUTTONS" }, { "steering2", "STEERING WHEEL" }
		};
	}
}
