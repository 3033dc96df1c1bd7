/*
 * Keeps the menu's current map in a static mapId shared by both arrows, updated on Awake and after
 * each step.
 */
using UnityEngine;

public class ChangeMap : MonoBehaviour {
	public static int mapId;
	public MainMenu main_menu;
	public bool next;

	void Awake() {
		mapId = main_menu.current_map;
	}

	void OnClick() {
		main_menu.ChangeMap(next);
		mapId = main_menu.current_map;
	}
}
