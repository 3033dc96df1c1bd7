/*
 * Registers the two scenes and all named resources with Host, and holds the builders they share.
 * MainMenu is built by BuildMainMenu; LoadGameplay creates a MainLoader with an empty prefab list
 * and then runs BuildGameplay. Obj creates every object in both scene builders and in the prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Both partial methods are implemented in GameplayScene.cs and GameplayPrefabs.cs.
	/// </summary>
	static partial void BuildGameplay();
	static partial void RegisterGameplayPrefabs();

	public static void RegisterAll() {
		Host.RegisterScene("MainMenu", BuildMainMenu);
		Host.RegisterScene("LoadGameplay", () => {
			Obj("MainLoader", null, typeof(MainLoader)).GetComponent<MainLoader>().prefabs = new List<GameObject>();
			BuildGameplay();
		});
		RegisterGameplayPrefabs();
		// Each map's text asset lists object names separated by commas, and every non-empty name
		// becomes an empty prefab under Prefabs/, which skips the empty entry a trailing comma
		// leaves. A missing asset makes the cast give null, and the .text access then throws.
		for (int i = 0; i < 3; i++)
			foreach (string n in ((TextAsset)Resources.Load("MapsTXT/map" + i)).text.Split(','))
				if (n != "") Host.RegisterResource("Prefabs/" + n, Host.Prefab(() => new GameObject(n)));
	}

	/// <summary>
	/// Creates an object under parent, or at the scene root when parent is null, and adds the
	/// components in the given order.
	/// </summary>
	internal static GameObject Obj(string name, Transform parent, params Type[] comps) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	static void BuildMainMenu() {
		MainMenu menu = Obj("MainMenu", null, typeof(MainMenu)).GetComponent<MainMenu>();
		Options options = Obj("Options", null, typeof(Options)).GetComponent<Options>();
		// Panel, Label and Arrow each create a child under the menu or a panel; Arrow also links
		// its ChangeMap to the menu and sets its direction.
		CustomPanel Panel(string name) { return Obj(name, menu.transform, typeof(CustomPanel)).GetComponent<CustomPanel>(); }
		UILabel Label(string name, CustomPanel p) { return Obj(name, p.transform, typeof(UILabel)).GetComponent<UILabel>(); }
		ChangeMap Arrow(string name, CustomPanel p, bool next) {
			ChangeMap c = Obj(name, p.transform, typeof(UIButton), typeof(ChangeMap)).GetComponent<ChangeMap>();
			c.main_menu = menu;
			c.next = next;
			return c;
		}
		List<MainMenu_Buttons> buttons = new List<MainMenu_Buttons>();
		// Each flag names a public bool of MainMenu_Buttons, which is set true on a new button
		// object of the same name; this is how the buttons tell their roles apart. All buttons are
		// collected for the wiring at the end.
		void Buttons(CustomPanel p, params string[] flags) {
			foreach (string f in flags) {
				MainMenu_Buttons b = Obj(f, p.transform, typeof(UIButton), typeof(MainMenu_Buttons)).GetComponent<MainMenu_Buttons>();
				typeof(MainMenu_Buttons).GetField(f).SetValue(b, true);
				buttons.Add(b);
			}
		}
		menu.transition = Obj("transition", menu.transform, typeof(UISprite)).GetComponent<UISprite>();
		menu.transition.color = Color.black;
		menu.Panel_Main = Panel("Panel_Main");
		menu.val_money = Label("val_money", menu.Panel_Main);
		menu.val_playtime = Label("val_playtime", menu.Panel_Main);
		Buttons(menu.Panel_Main, "continue_game", "new_game", "settings", "gameQuit");
		Buttons(menu.Panel_Left = Panel("Panel_Left"), "about", "leaderboards", "submit_scores");
		Buttons(menu.Panel_Right = Panel("Panel_Right"), "rate", "tweet");
		menu.val_price = Label("val_price", menu.panel_bottom = Panel("panel_bottom"));
		Buttons(menu.Panel_Settings = Panel("Panel_Settings"), "back", "settings_metrics_left", "settings_metrics_right");
		options.val_metrics = Label("val_metrics", menu.Panel_Settings);
		Buttons(menu.Panel_Settings, "settings_steeringmode_left", "settings_steeringmode_right");
		options.val_steering = Label("val_steering", menu.Panel_Settings);
		Buttons(menu.Panel_NewGame = Panel("Panel_NewGame"), "back", "start_game_usa", "start_game_europe", "start_game_asia");
		Arrow("map_prev", menu.Panel_NewGame, false);
		ChangeMap next = Arrow("map_next", menu.Panel_NewGame, true);
		Buttons(menu.Panel_NewGame, "btn_next");
		// This must come directly after the btn_next call, because it takes the last button added.
		menu.btn_next = buttons[buttons.Count - 1].gameObject.GetComponent<UIButton>();
		Buttons(menu.Panel_NewGamePopup = Panel("Panel_NewGamePopup"), "new_game_confirm", "back");
		Buttons(menu.Panel_GameQuit = Panel("Panel_GameQuit"), "quit", "back");
		// Only the quit panel starts hidden.
		menu.Panel_GameQuit.gameObject.SetActive(false);
		foreach (MainMenu_Buttons b in buttons) {
			b.mainMenu = menu;
			b.options = options;
			// Every button gets the next arrow's ChangeMap, not the previous one.
			b.changemap = next;
		}
	}
}
