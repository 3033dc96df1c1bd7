/*
 * Works the main menu scene through its buttons. Open reloads it and runs one frame, and Click
 * sends OnClick to a named object. Assertions read PlayerPrefs through Level, label texts, and
 * which panels GameObject.Find can see. The constructor runs before every test and resets
 * Level.loadGame to 0, so starting or continuing a game can be seen setting it to 1. Loaded reads
 * the prefab list MainLoader gets for the chosen map, whose second entry differs per map.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : TestHost {
	public MenuTests() {
		Scenes.RegisterAll();
		Level.loadGame = 0;
	}

	static void Open() {
		Application.LoadLevel("MainMenu");
		Host.RunFrames(1);
	}

	static void Click(string path) {
		Assert.True(Host.Send(GameObject.Find(path), "OnClick", null), path);
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this tells whether the panel is showing.
	/// </summary>
	static bool Shown(string path) {
		return GameObject.Find(path) != null;
	}

	static string Text(string path) {
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	static void Press(int frames) {
		Input.PressKey(KeyCode.Escape);
		Host.RunFrames(frames);
	}

	static List<GameObject> Loaded() {
		return GameObject.Find("MainLoader").GetComponent<MainLoader>().prefabs;
	}

	[Fact]
	public void MenuOpensWithFiguresFadeAndPlayCount() {
		// A stored total time of 7300 shows as "2 HOURS". The transition fades to about half after
		// 44 frames and to 0 by 91.
		Level.SetTotalTime(7300);
		Level.SetMoney(1234567);
		Open();
		// Opening the menu sets sensitivity 1 and auto_start_engine 1; reopening keeps a changed
		// sensitivity and counts two plays.
		Assert.Equal(1f, Level.GetSensitivity());
		Assert.Equal(1, PlayerPrefs.GetInt("auto_start_engine", 0));
		Assert.Equal("1,234,567", Text("val_money"));
		Assert.Equal("2 HOURS", Text("val_playtime"));
		UISprite transition = GameObject.Find("transition").GetComponent<UISprite>();
		Host.RunFrames(44);
		Assert.InRange(transition.alpha, 0.4f, 0.6f);
		Host.RunFrames(47);
		Assert.Equal(0f, transition.alpha);
		Level.SetSensitivity(0.5f);
		Open();
		Assert.Equal(0.5f, Level.GetSensitivity());
		Assert.Equal(2, Level.GetPlayTimes());
	}

	[Fact]
	public void ButtonsOpenTheirPanelsAndBackReturns() {
		Open();
		Click("settings");
		Assert.True(Shown("Panel_Settings"));
		Assert.False(Shown("Panel_Main"));
		Click("back");
		foreach (string p in new[] { "Panel_Main", "Panel_Left", "Panel_Right", "panel_bottom" }) Assert.True(Shown(p));
		Assert.False(Shown("Panel_Settings"));
		Click("new_game");
		Assert.True(Shown("Panel_NewGame"));
		Click("back");
		// Once SetNewGame(1) is stored, new_game first asks for confirmation in
		// Panel_NewGamePopup.
		Level.SetNewGame(1);
		Click("new_game");
		Assert.True(Shown("Panel_NewGamePopup"));
		Assert.False(Shown("Panel_NewGame"));
		Click("new_game_confirm");
		Assert.True(Shown("Panel_NewGame"));
		Assert.False(Shown("Panel_NewGamePopup"));
		Click("back");
		Click("gameQuit");
		Assert.True(Shown("Panel_GameQuit"));
		Assert.False(Shown("Panel_Main"));
		Click("back");
		Click("about");
		Assert.False(Shown("Panel_Main"));
		Assert.False(Shown("Panel_GameQuit"));
		// The about screen is left by sending Back to MainMenu directly.
		Host.Send(GameObject.Find("MainMenu"), "Back", null);
		Click("leaderboards");
		Assert.False(Shown("Panel_Left"));
	}

	[Fact]
	public void SettingsArrowsCycleBothWaysOnTheirLabels() {
		// Driving mode 2 reads STEERING WHEEL. Right wraps it to 0 (TILT) and two lefts reach 1
		// (BUTTONS); metrics 0 and 1 read KM/H and MPH.
		Level.SetDrivingMode(2);
		Open();
		Click("settings");
		Assert.Equal("KM/H", Text("val_metrics"));
		Assert.Equal("STEERING WHEEL", Text("val_steering"));
		Click("settings_metrics_right");
		Assert.Equal("MPH", Text("val_metrics"));
		Assert.Equal(1, Level.GetMetrics());
		Click("settings_metrics_left");
		Assert.Equal("KM/H", Text("val_metrics"));
		Click("settings_steeringmode_right");
		Assert.Equal("TILT", Text("val_steering"));
		Assert.Equal(0, Level.GetDrivingMode());
		Click("settings_steeringmode_left");
		Click("settings_steeringmode_left");
		Assert.Equal("BUTTONS", Text("val_steering"));
		Assert.Equal(1, Level.GetDrivingMode());
	}

	[Fact]
	public void MapArrowsCycleAndNextStartsOnThatMap() {
		Open();
		Click("new_game");
		MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
		// texture_loaded is private, so reflection reads it to check the map picture was loaded.
		FieldInfo picture = typeof(MainMenu).GetField("texture_loaded", BindingFlags.NonPublic | BindingFlags.Instance);
		// From map 0, next visits 1, 2, 0, and prev then wraps back to 2.
		foreach (int map in new[] { 1, 2, 0 }) {
			Click("map_next");
			Assert.Equal(map, ChangeMap.mapId);
			Assert.Equal(map, menu.current_map);
		}
		Click("map_prev");
		Assert.Equal(2, ChangeMap.mapId);
		Assert.NotNull(picture.GetValue(menu));
		Click("btn_next");
		Assert.Equal(2, Level.GetMap());
		Assert.Equal("pagoda", Loaded()[1].name);
	}

	[Theory]
	[InlineData("start_game_usa", 0, "silo")]
	[InlineData("start_game_europe", 1, "haystack")]
	[InlineData("start_game_asia", 2, "pagoda")]
	public void NewGameWipesTheSaveAndStartsTheMap(string button, int map, string prefab) {
		// Every setting is changed first, to show which ones a new game resets and which it keeps.
		// It resets money, the saved-once flag and the farm0 save file, and keeps driving mode,
		// sensitivity and device range.
		Level.SetFirstTime(1);
		Level.SetDrivingMode(2);
		Level.SetSensitivity(0.5f);
		Level.SetDeviceRange(1);
		Level.SetMoney(5);
		Level.SetSavedOnce(1);
		string file = Path.Combine(Application.persistentDataPath, "farm0");
		File.WriteAllText(file, "");
		Open();
		Click("new_game");
		Click(button);
		Assert.False(File.Exists(file));
		Assert.Equal(1000000, Level.GetMoney());
		Assert.Equal(0, Level.GetSavedOnce());
		Assert.Equal(2, Level.GetDrivingMode());
		Assert.Equal(0.5f, Level.GetSensitivity());
		Assert.Equal(1, Level.GetDeviceRange());
		Assert.Equal(map, Level.GetMap());
		// Of vehicle ids 0 to 21, only 0, 5, 8, 10, 13, 16 and 18 are owned.
		for (int i = 0; i < 22; i++) Assert.Equal(System.Array.IndexOf(new[] { 0, 5, 8, 10, 13, 16, 18 }, i) >= 0 ? 1 : 0, Level.GetOwnedVehicle(i));
		Assert.Equal(new[] { 1, 1, 0 }, new[] { Level.GetOwnedFarm(0), Level.GetOwnedFarm(1), Level.GetOwnedFarm(2) });
		Assert.Equal(new[] { 0, 4, 0 }, new[] { Level.GetFarmLevel(0), Level.GetFarmLevel(1), Level.GetFarmLevel(2) });
		Assert.Equal(new[] { -1, 0, -1 }, new[] { Level.GetSeedType(0), Level.GetSeedType(1), Level.GetSeedType(2) });
		Assert.Equal(10f, Level.GetCurrentTime());
		Assert.Equal(1, Level.loadGame);
		Assert.Equal(3, Loaded().Count);
		Assert.Equal(prefab, Loaded()[1].name);
	}

	[Fact]
	public void ContinueLoadsTheSaveOrStartsANewGame() {
		Open();
		// With nothing saved, continue starts a new game on map 0. Once a save is marked, it loads
		// that save's money and its map's prefabs.
		Click("continue_game");
		Assert.Equal(1, Level.GetOwnedVehicle(0));
		Assert.Equal(0, Level.GetMap());
		Level.SetMap(1);
		Level.SetMoney(5);
		Level.SetSavedOnce(1);
		Level.loadGame = 0;
		Open();
		Click("continue_game");
		Assert.Equal(1, Level.loadGame);
		Assert.Equal(5, Level.GetMoney());
		Assert.Equal("haystack", Loaded()[1].name);
	}

	[Fact]
	public void EscapeGoesBackThenQuitsOnlyOnTwoPressesWithinTwoSeconds() {
		Open();
		Click("settings");
		Press(1);
		Assert.True(Shown("Panel_Main"));
		Assert.False(Shown("Panel_Settings"));
		// The first Escape on the main panel is followed by 150 frames, so the next press does not
		// quit. A press one frame after that does, as seen 60 frames later.
		Press(150);
		Press(1);
		Assert.False(Host.quit);
		Press(60);
		Assert.True(Host.quit);
	}

	[Fact]
	public void RateScoresTweetAndQuit() {
		Level.SetTotalTime(7300);
		Open();
		Click("rate");
		Assert.Equal(1, PlayerPrefs.GetInt("game_rated", 0));
		Assert.True(Shown("Panel_Main"));
		// Console output is captured while scores are submitted and the tweet is sent, then
		// restored before the log is checked.
		StringWriter log = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		Click("submit_scores");
		Click("tweet");
		System.Console.SetOut(console);
		Assert.Contains("money: 1000000", log.ToString());
		Assert.Contains("PLAYTIME: 2", log.ToString());
		Assert.Contains("OpenURL: ", log.ToString());
		Click("gameQuit");
		Click("quit");
		Assert.True(Host.quit);
	}
}
