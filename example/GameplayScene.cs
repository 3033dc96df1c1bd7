/*
 * Builds the gameplay scene around a single MainGameplay, creating and wiring the camera, sky,
 * minimap camera and textures, HUD panels, buttons, messages, tutorial and pause menu through Obj
 * and Fill. Each Fill that parents under a field, such as Panel_Dashboard or btn_work, needs that
 * field filled by an earlier call, so the order of the calls matters. Objects filled with false,
 * such as the pause panel and the messages, start hidden along with everything under them.
 */
using System.Collections.Generic;
using UnityEngine;

// The LoadGameplay scene's gameplay objects: `main` (MainGameplay) and everything it reaches.
public static partial class Scenes {
	static partial void BuildGameplay() {
		MainGameplay m = Obj("main", null, typeof(MainGameplay)).GetComponent<MainGameplay>();
		m.vehicles = new List<Vehicle>();
		m.machineries = new List<Trailer>();
		GameObject cam = Obj("camera", null, typeof(Camera), typeof(AudioListener), typeof(CameraController));
		cam.tag = "MainCamera";
		m.main_camera = cam.GetComponent<CameraController>();
		GameObject sky = Obj("sky", null, typeof(TOD_Sky), typeof(TOD_Weather));
		m.sky_transform = sky.transform;
		m.sky_script = sky.GetComponent<TOD_Sky>();
		m.weather_script = sky.GetComponent<TOD_Weather>();
		m.Minimap_camera = At(Obj("minimap_camera", null, typeof(Camera)), 0, 300, 0).transform;
		m.minimap_small_texture = new RenderTexture(256, 256, 16);
		m.minimap_big_texture = new RenderTexture(1024, 1024, 16);
		// The minimap camera starts out rendering into the 256 x 256 texture; the 1024 x 1024
		// texture is only created here.
		m.Minimap_camera.GetComponent<Camera>().targetTexture = m.minimap_small_texture;
		Fill(m, null, "sun_light line_renderer ding farm_ambient_sound basic_painting Minimap_parent");
		// Each minimap icon field gets its own prefab through Host.Prefab; the foreach variable is
		// fresh on each pass, so each lambda names its own object.
		foreach (string n in "minimap_tractor minimap_combine minimap_capcombina0 minimap_capcombina1 minimap_plow minimap_seed minimap_remorca".Split(' '))
			typeof(MainGameplay).GetField(n).SetValue(m, Host.Prefab(() => new GameObject(n)));

		Transform ui = Obj("ui", null).transform;
		Fill(m, ui, "transition Panel_Dashboard Panel_Left Panel_Right minimap_small");
		m.transition.color = Color.black;
		Fill(m, ui, "Panel_Pause Panel_choose_drivingmode Panel_Saving minimap_big", false);
		Transform dash = m.Panel_Dashboard.transform, left = m.Panel_Left.transform, right = m.Panel_Right.transform;
		Fill(m, dash, "val_speed fuel_bar val_money val_get val_percent val_progress gear_drive gear_reverse sprite_lights_off sprite_low_beam sprite_high_beam");
		Fill(m, left, "btn_brake_left btn_steer_left btn_steer_right steering_wheel");
		Fill(m.steering_wheel, m.steering_wheel.transform, "wheel");
		Fill(m, right, "btn_brake btn_work btn_autodrive btn_detach btn_shop");
		Fill(m, right, "btn_auto_save", false);
		Fill(m, m.btn_work.transform, "sprite_work_plowing sprite_work_seeding sprite_work_harvest sprite_work_unload sprite_work_ledon sprite_work_ledoff");
		Fill(m, m.btn_autodrive.transform, "sprite_autodrive_ledon sprite_autodrive_ledoff");
		// btn_gas exists only here, as a child of Panel_Right; it has no MainGameplay field.
		GameObject[] pedals = { Obj("btn_gas", right), m.btn_brake, m.btn_brake_left, m.btn_steer_left, m.btn_steer_right };
		// Button codes by position: gas 0, both brakes 1, steer left 2, steer right 3.
		int[] button = { 0, 1, 1, 2, 3 };
		for (int i = 0; i < pedals.Length; i++) pedals[i].AddComponent<InputController>().button = button[i];

		Transform msgs = Obj("messages", ui).transform;
		Fill(m, msgs, "msg_plow msg_seed msg_cut msg_no_head msg_wrong_head msg_choose_seed msg_growing msg_refill msg_not_enough msg_sell_harvest msg_animals msg_purchase_field msg_out_of_fuel msg_harvest msg_sold_harvest msg_wood msg_wood_warn", false);
		Fill(m, m.msg_refill.transform, "val_total_fuel_cost");
		Fill(m, ui, "tutorial");
		// animals and wood sit at the scene root, while their labels go under msg_animals and
		// msg_wood, which must already exist.
		Fill(m, null, "animals wood");
		Fill(m.animals, m.msg_animals.transform, "val_milk val_eggs val_cheese");
		Fill(m.wood, m.msg_wood.transform, "val_wood");
		m.tutorial.tutorial_containers = new GameObject[10];
		// Ten tutorial steps, all starting hidden.
		for (int i = 0; i < 10; i++) (m.tutorial.tutorial_containers[i] = Obj("step" + i, m.tutorial.transform)).SetActive(false);

		Transform pause = m.Panel_Pause.transform;
		Fill(m, pause, "pause_menu val_money_shop pause_btn_purchase");
		// pause_menu needs main so RefreshStats can read the money.
		m.pause_menu.main = m;
		Fill(m.pause_menu, pause, "val_money val_playtime");
		m.pause_menu.panels = new GameObject[4];
		// Four panels, which PauseMenu.SetPanel shows one at a time.
		for (int i = 0; i < 4; i++) m.pause_menu.panels[i] = Obj("panel" + i, pause);
	}
}
