/*
 * Plays whole game sessions through the test host. Each test starts a game with NewGame, then
 * calls MainGameplay methods, delivers Unity messages such as OnTriggerEnter or OnPress through
 * Host.Send, runs frames and checks the resulting state. The helpers share the main field, which
 * NewGame and the continue tests set from the object named main. They also share V, which always
 * reads the vehicle being driven and so changes after SwitchActiveVehicle. Hitch, Enter and Press
 * deliver the trigger and touch messages that driving would cause, and every send is asserted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The gameplay after a new game: vehicles 0 tractor, 1 combine; implements 0 grain head, 1 plough, 2 seeder, 3 trailer, 4 corn head.
public class GameplayTests : TestHost {
	MainGameplay main;
	/// <summary>
	/// Evaluated on every use, so it follows curr_driving_vehicle; tests that need one vehicle
	/// across a switch copy it into a local first.
	/// </summary>
	Vehicle V => main.vehicles[main.curr_driving_vehicle];

	/// <summary>
	/// The driving mode is stored before the game starts. The default of 70 frames runs past the 63
	/// frames after which the load test sees the vehicles' rigidbodies unfrozen.
	/// </summary>
	void NewGame(int map = 0, int mode = 0, int frames = 70) {
		Scenes.RegisterAll();
		MainGameplay.paused = false;
		Level.SetDrivingMode(mode);
		MainMenu.StartNewGame(map);
		// Must be looked up again after MainMenu.ContinueGame, as the continue tests do.
		main = GameObject.Find("main").GetComponent<MainGameplay>();
		Host.RunFrames(frames);
	}

	/// <summary>
	/// Fails, naming the message, whenever Host.Send returns false.
	/// </summary>
	static void Send(Component to, string message, object arg = null) {
		Assert.True(Host.Send(to.gameObject, message, arg), message);
	}

	static Collider Col(string path) { return GameObject.Find(path).GetComponent<Collider>(); }
	/// <summary>
	/// Hitching is an OnTriggerEnter on the vehicle with the implement's trailer_attach collider; m
	/// indexes main.machineries.
	/// </summary>
	void Hitch(Vehicle v, int m) { Send(v, "OnTriggerEnter", main.machineries[m].trailer_attach.GetComponent<Collider>()); }
	/// <summary>
	/// point names a child of the map object: point_gas becomes the map's name plus "/point_gas".
	/// </summary>
	void Enter(string point) { Send(V, "OnTriggerEnter", Col(main.map.name + "/" + point)); }
	void Press(string button, bool down) { Assert.True(Host.Send(GameObject.Find(button), "OnPress", down)); }
	/// <summary>
	/// Horizontal distance that ignores height: (0,5,0) to (3,9,4) gives 5.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) { return new Vector2(a.x - b.x, a.z - b.z).magnitude; }

	[Theory, InlineData(0), InlineData(2)]
	public void LoadPlacesTheWorldAndReleasesTheVehiclesAfterASecond(int map) {
		NewGame(map, 0, 1);
		Map m = main.map;
		// These are the ids a new game marks as owned in MenuTests.
		Assert.Equal(new[] { 0, 5 }, main.vehicles.Select(v => v.main_id));
		Assert.Equal(new[] { 8, 10, 13, 16, 18 }, main.machineries.Select(t => t.main_id));
		// Placement runs vehicles first, then implements. So the plough (placed index 3) sits on
		// spawn point 4, the seeder on 5, the trailer on 6 and the corn head on 3.
		int[] spawn = { 0, 1, 2, 4, 5, 6, 3 };
		Transform[] placed = main.vehicles.Select(v => v.transform).Concat(main.machineries.Select(t => t.transform)).ToArray();
		for (int i = 0; i < 7; i++) Assert.Equal(m.spawnpoints_by_id[spawn[i]].position, placed[i].position);
		Assert.Equal(3, main.farms.Length);
		Assert.Equal(new Vector3(712, 0, 612), main.farms[2].transform.position);
		// The vehicles are frozen one frame in; after 62 more frames their constraints are
		// cleared.
		Assert.All(main.vehicles, v => Assert.Equal(RigidbodyConstraints.FreezeAll, v.GetComponent<Rigidbody>().constraints));
		Host.RunFrames(62);
		Assert.All(main.vehicles, v => Assert.Equal(RigidbodyConstraints.None, v.GetComponent<Rigidbody>().constraints));
		// Map 2 has no AI_Traffic components and no scene objects named car*; the other maps have
		// 2 and 6.
		Assert.Equal(map == 2 ? 0 : 2, main.GetComponents<AI_Traffic>().Length);
		Assert.Equal(map == 2 ? 0 : 6, Host.SceneObjects.Count(g => g.name.StartsWith("car")));
		Assert.Equal(10f, main.sky_script.Cycle.Hour);
		Assert.Same(main.vehicles[0].cameras, main.main_camera.veh_cameras);
		// Two vehicles plus five implements.
		Assert.Equal(7, main.minimap.vehicles.Count);
		// Farm 2 is unowned after a new game, so its lock stays shown. States 4 and 0 are the
		// levels MenuTests expects for farms 1 and 0.
		Assert.Equal(new[] { true, true, false }, main.minimap.minimap_farms.Select(f => !f.lock_sprite.activeSelf));
		Assert.True(main.minimap.minimap_farms[1].states[4].activeSelf);
		Assert.True(main.minimap.minimap_farms[0].states[0].activeSelf);
		Assert.True(main.Panel_choose_drivingmode.activeSelf);
	}

	[Fact]
	public void DrivingModeSetRefreshesSteeringAndStartsTheTutorial() {
		NewGame();
		Level.SetDrivingMode(1);
		main.DrivingModeSet();
		// DrivingModeSet records that the popup was answered and begins tutorial step 0. The guide
		// line's far end is placed over the first trigger at height 110.
		Assert.Equal(1, PlayerPrefs.GetInt("driving_popup"));
		Assert.False(main.Panel_choose_drivingmode.activeSelf);
		Assert.True(main.tutorial.tutorial_containers[0].activeSelf);
		Assert.True(main.map.tutorial_triggers[0].activeSelf);
		Vector3 t = main.map.tutorial_triggers[0].transform.position;
		Assert.Equal(new Vector3(t.x, 110, t.z), main.line_renderer.GetPosition(1));
		// With the panels hidden, one frame of held steer-right in button mode gives the full
		// steer input of 1.
		main.HideMainPanels(true);
		Press("btn_steer_right", true);
		Host.RunFrames(1);
		Assert.Equal(1f, V.vController.steerInput);
	}

	/// <summary>
	/// Modes 0, 1 and 2 steer by tilt, buttons and wheel, matching the TILT, BUTTONS and STEERING
	/// WHEEL labels in MenuTests.
	/// </summary>
	[Theory, InlineData(0), InlineData(1), InlineData(2)]
	public void GasMovesAndSteersOnlyTheDrivenVehicleAndBrakeSlowsIt(int mode) {
		NewGame(0, mode);
		main.HideMainPanels(true);
		Vector3 start = V.transform.position, other = main.vehicles[1].transform.position;
		Press("btn_gas", true);
		// Tilt mode reads Input.acceleration; a y of -0.5 must steer past the 0.3 check.
		if (mode == 0) Input.acceleration = new Vector3(0, -0.5f, 0);
		else if (mode == 1) Press("btn_steer_right", true);
		else { Press("steering_wheel", true); Send(main.steering_wheel, "OnDrag", 45f); }
		Host.RunFrames(90);
		Assert.True(V.vController.steerInput > 0.3f);
		// A yaw from 1 to 180 degrees means a right turn, and the second vehicle must not move at
		// all.
		Assert.InRange(V.transform.eulerAngles.y, 1f, 180f);
		Assert.True(Flat(V.transform.position, start) > 3);
		Assert.Equal(other, main.vehicles[1].transform.position);
		// The speed label shows the integer part, so 23.8 reads as 23.
		Assert.Equal(((int)V.vController.vehicleSpeed).ToString(), main.val_speed.text);
		Assert.True(V.vController.vehicleSpeed > 20);
		float fast = V.vController.vehicleSpeed;
		Press("btn_gas", false);
		// Tilt mode brakes with btn_brake_left; 30 frames must take off more than 10 speed units.
		Press(mode == 0 ? "btn_brake_left" : "btn_brake", true);
		Host.RunFrames(30);
		Assert.True(V.vController.vehicleSpeed < fast - 10);
	}

	[Fact]
	public void SpeedCapsHoldAloneWithAnImplementWorkingAndInReverse() {
		NewGame();
		main.HideMainPanels(true);
		Rigidbody body = V.GetComponent<Rigidbody>();
		Press("btn_gas", true);
		Host.RunFrames(300);
		// Held gas settles on a solo cap of 13.7 in body speed, checked to three decimals.
		Assert.Equal(13.7f, body.velocity.magnitude, 3);
		// Hitching the plough lowers the cap to 8.4 within two frames, and working it inside farm
		// 0 lowers it to 4.35. The farm entry is sent before Work(true), as in every working test.
		Hitch(V, 1);
		Host.RunFrames(2);
		Assert.Equal(8.4f, body.velocity.magnitude, 3);
		Send(V, "OnTriggerEnter", main.farms[0].GetComponent<Collider>());
		V.Work(true);
		Host.RunFrames(2);
		Assert.Equal(4.35f, body.velocity.magnitude, 3);
		// AutoGearSwitch toggles. The first call selects reverse, shows gear_reverse and the rear
		// lights and gives drivetrain gear 0, and reverse caps at 3.4 with the plough working. The
		// second call goes back to drive.
		main.AutoGearSwitch();
		Assert.True(main.gear_reverse.activeSelf && !main.gear_drive.activeSelf);
		Assert.True(V.rear_lights[0].gameObject.activeSelf);
		Host.RunFrames(300);
		Assert.Equal(0, V.vController.drivetrain.gear);
		Assert.Equal(3.4f, body.velocity.magnitude, 3);
		main.AutoGearSwitch();
		Assert.True(main.gear_drive.activeSelf && !V.rear_lights[0].gameObject.activeSelf);
	}

	[Fact]
	public void SwitchingCyclesVehiclesAndTheCameraAndTrafficFollow() {
		NewGame();
		// Buying id 1 adds a third vehicle and the combine takes the grain head, so the loop
		// visits indices 1, 2, 0 as i % 3.
		main.SpawnVehicle(1);
		Hitch(main.vehicles[1], 0);
		Transform cam = main.main_camera.transform;
		for (int i = 1; i <= 3; i++) {
			Vehicle left = V;
			main.SwitchActiveVehicle();
			Assert.Equal(i % 3, main.curr_driving_vehicle);
			// The vehicle left behind gets full handbrake and the new one none. The camera and
			// every AI_Traffic truck move to the new one.
			Assert.Equal(1f, left.vController.handbrakeValue);
			Assert.Equal(0f, V.vController.handbrakeValue);
			Assert.Same(V.cameras, main.main_camera.veh_cameras);
			Assert.All(main.GetComponents<AI_Traffic>(), t => Assert.Same(V.gameObject, t.truck));
			Host.RunFrames(300);
			// After 300 frames the camera rests 33.54 from the look-at point for the combine and
			// 22.36 for the other two, to one decimal.
			float far = (cam.position - V.cameras.CameraLookAtPoint.position).magnitude;
			Assert.Equal(i == 1 ? 33.54f : 22.36f, far, 1);
		}
	}

	[Fact]
	public void EngineStopsWithItsLightsAndWorkAndStartsOnlyWithFuel() {
		NewGame();
		Vehicle v = V;
		for (int p = 1; p <= 4; p++) {
			// HeadlightSwitch's result goes to HeadlightsPhase, and the phase runs 1, 2, 0, 1.
			// Phase 0 shows only sprite_lights_off, phase 1 low beam, and phase 2 low and high
			// beam together.
			main.HeadlightsPhase(v.HeadlightSwitch());
			Assert.Equal(p % 3, v.headlight_phase);
			Assert.Equal(new[] { p % 3 == 0, p % 3 == 1, p % 3 == 2 }, new[] { main.sprite_lights_off, main.sprite_low_beam, main.sprite_high_beam }.Select(s => s.activeSelf));
			Assert.Equal(p % 3 != 0, v.low_beam[0].gameObject.activeSelf);
			Assert.Equal(p % 3 == 2, v.high_beam[0].gameObject.activeSelf);
		}
		// Working and auto driving are switched on before the stop, so the stop is seen to cancel
		// both and turn the lights off.
		Hitch(v, 1);
		Send(v, "OnTriggerEnter", main.farms[0].GetComponent<Collider>());
		v.Work(true);
		v.AutoDrive();
		float fuel = v.current_fuel_left;
		v.StartStopEngine(false);
		Host.RunFrames(120);
		// With the engine off, no fuel burns in 120 frames.
		Assert.Equal(fuel, v.current_fuel_left);
		Assert.False(v.sound_controller.playsounds);
		Assert.Equal(1f, v.vController.handbrakeValue);
		Assert.False(v.working || v.auto_driving);
		Assert.True(main.sprite_lights_off.activeSelf);
		// Starting on an empty tank leaves the handbrake on; with 10 fuel it releases and plays
		// start_engine.
		v.current_fuel_left = 0;
		v.StartStopEngine(true);
		Assert.Equal(1f, v.vController.handbrakeValue);
		v.current_fuel_left = 10;
		v.StartStopEngine(true);
		Assert.Equal(0f, v.vController.handbrakeValue);
		Assert.True(v.start_engine.isPlaying);
	}

	[Fact]
	public void FuelBurnsRunsOutOnceAndIsRefilledAtTheGasPoint() {
		NewGame();
		// 670 frames in all burn about 9 to 12 fuel from 1000, and only for the driven tractor;
		// the parked combine keeps 1000.
		Host.RunFrames(600);
		Assert.InRange(V.current_fuel_left, 988, 991);
		Assert.Equal(1000f, main.vehicles[1].current_fuel_left);
		// Fuel 1 runs dry within 70 frames and shows the out-of-fuel message. Once closed, it
		// stays closed through 70 more frames at empty.
		V.current_fuel_left = 1;
		Host.RunFrames(70);
		Assert.True(main.msg_out_of_fuel.activeSelf);
		main.CloseMsgPanel();
		Host.RunFrames(70);
		Assert.False(main.msg_out_of_fuel.activeSelf);
		// At the gas point the marker hides and a full refill from 0 is priced 300. 299 is refused
		// with no fuel added; 1000 leaves 700 and a full tank of 1000.
		Enter("point_gas");
		Assert.False(main.map.transform.Find("point_gas/marker").gameObject.activeSelf);
		Assert.Equal("300", main.val_total_fuel_cost.text);
		main.money = 299;
		main.Refill();
		Assert.True(main.msg_not_enough.activeSelf);
		Assert.Equal(0f, V.current_fuel_left);
		main.money = 1000;
		main.Refill();
		Assert.Equal(700, main.money);
		Assert.Equal(1000f, V.current_fuel_left);
		Assert.True(main.ding.isPlaying);
	}

	[Fact]
	public void RescueMovesToTheFirstFreePointForFiveHundred() {
		NewGame();
		Hitch(V, 1);
		// With the combine on rescue point 0, point 1 is the first free one.
		main.vehicles[1].transform.position = main.map.rescue_points[0].position;
		V.current_fuel_left = 0;
		Host.RunFrames(70);
		main.Pause(true);
		// Rescue from pause moves the tractor there and brings the plough to its attach point. It
		// charges 500 (1,000,000 to 999,500), refills to 1000 and unpauses with time scale 1.
		main.Rescue();
		Assert.Equal(main.map.rescue_points[1].position, V.transform.position);
		Assert.Equal(V.trailer_attach.transform.position, V.trailer.transform.position);
		Assert.Equal(999500, main.money);
		Assert.Equal(1000f, V.current_fuel_left);
		Assert.False(MainGameplay.paused);
		Assert.Equal(1f, Time.timeScale);
		Host.RunFrames(70);
		// Fuel keeps burning after the rescue.
		Assert.InRange(V.current_fuel_left, 997, 999);
		// With 499 the rescue is refused and no money is taken. Unpaused it shows msg_not_enough;
		// paused it shows pause menu panel 2.
		main.money = 499;
		main.Rescue();
		Assert.True(main.msg_not_enough.activeSelf);
		main.Pause(true);
		main.Rescue();
		Assert.True(main.pause_menu.panels[2].activeSelf);
		Assert.Equal(499, main.money);
	}

	[Fact]
	public void EscapePausesAndResumes() {
		NewGame();
		// DrivingModeSet first, so tutorial step 0 is showing and the pause can be seen hiding it.
		main.DrivingModeSet();
		Input.PressKey(KeyCode.Escape);
		Host.RunFrames(1);
		Assert.True(MainGameplay.paused);
		// Pausing zeroes time scale and listener volume, shows pause panel 3 and formats money
		// with thousands separators.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(main.Panel_Pause.activeSelf && main.pause_menu.panels[3].activeSelf);
		Assert.Equal("1,000,000", main.pause_menu.val_money.text);
		Assert.False(main.tutorial.tutorial_containers[0].activeSelf);
		Vector3 at = V.transform.position;
		// Sixty paused frames leave the vehicle exactly where it was.
		Host.RunFrames(60);
		Assert.Equal(at, V.transform.position);
		Input.PressKey(KeyCode.Escape);
		Host.RunFrames(1);
		Assert.False(MainGameplay.paused || main.Panel_Pause.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// The second Escape brings back the tutorial step and the dashboard.
		Assert.True(main.tutorial.tutorial_containers[0].activeSelf && main.Panel_Dashboard.activeSelf);
	}

	[Fact]
	public void SaveGameIsWhatContinueRestores() {
		NewGame();
		// The auto-save button appears after 300 * 60 = 18,000 frames, and SaveGame hides it
		// again.
		Assert.False(main.btn_auto_save.activeSelf);
		Host.RunFrames(300 * 60);
		Assert.True(main.btn_auto_save.activeSelf);
		// Each field gets a value unlike a new game's, so the round trip through SaveGame and
		// ContinueGame is visible.
		main.money = 12345;
		V.transform.position = new Vector3(100, 0, 200);
		V.transform.eulerAngles = new Vector3(0, 90, 0);
		V.current_fuel_left = 500;
		main.vehicles[1].combine_harvest_progress = 50;
		main.vehicles[1].harvested_plant_type = 1;
		main.machineries[3].percent_loaded = 30;
		main.machineries[1].transform.position = new Vector3(7, 0, 8);
		main.sky_script.Cycle.Hour = 15;
		main.tutorial.curr_tut = 4;
		main.animals.milk = 7;
		main.animals.egs = 8;
		main.animals.cheese = 9;
		main.wood.wood = 20;
		main.SaveGame();
		Assert.False(main.btn_auto_save.activeSelf);
		// ContinueGame builds a new scene, so main is fetched again. Fuel is restored before any
		// frame runs; the rest is checked after one.
		MainMenu.ContinueGame();
		main = GameObject.Find("main").GetComponent<MainGameplay>();
		Assert.Equal(500f, main.vehicles[0].current_fuel_left);
		Host.RunFrames(1);
		Assert.Equal(12345, main.money);
		Assert.Equal(new Vector3(100, 0, 200), main.vehicles[0].transform.position);
		Assert.Equal(90f, main.vehicles[0].transform.eulerAngles.y, 3);
		Assert.Equal(50f, main.vehicles[1].combine_harvest_progress);
		Assert.Equal(1, main.vehicles[1].harvested_plant_type);
		Assert.Equal(30f, main.machineries[3].percent_loaded);
		// A trailer 30 percent loaded shows its remorca_grau object.
		Assert.True(main.machineries[3].remorca_grau.activeSelf);
		Assert.Equal(new Vector3(7, 0, 8), main.machineries[1].transform.position);
		Assert.Equal(15f, main.sky_script.Cycle.Hour);
		// Saved at tutorial step 4, the game resumes one step earlier, at 3, with that step shown.
		Assert.Equal(3, main.tutorial.curr_tut);
		Assert.True(main.tutorial.tutorial_containers[3].activeSelf);
		Assert.Equal(new[] { 7, 8, 9, 20 }, new[] { main.animals.milk, main.animals.egs, main.animals.cheese, main.wood.wood });
		// A continued game skips the driving mode choice.
		Assert.False(main.Panel_choose_drivingmode.activeSelf);
	}

	[Fact]
	public void ContinueAfterSavingAtTheFirstTutorialStepShowsIt() {
		NewGame();
		main.DrivingModeSet();
		main.SaveGame();
		MainMenu.ContinueGame();
		main = GameObject.Find("main").GetComponent<MainGameplay>();
		// After 200 frames step 0 is shown again and the transition object is off.
		Host.RunFrames(200);
		Assert.True(main.tutorial.tutorial_containers[0].activeSelf);
		Assert.False(main.transition.gameObject.activeSelf);
	}

	[Fact]
	public void MinimapZoomShowsTheWholeMapAndBack() {
		NewGame(1);
		Camera cam = main.Minimap_camera.GetComponent<Camera>();
		// On map 1, the first call renders to the big texture at orthographic size 650, centred at
		// x 765. It swaps the dashboard for the big map and scales vehicle icons to 2 and other
		// icons to 4.5. The second call restores all of this and puts the camera back over the
		// driven vehicle.
		main.MinimapZoom();
		Host.RunFrames(1);
		Assert.Same(main.minimap_big_texture, cam.targetTexture);
		Assert.Equal(650f, cam.orthographicSize);
		Assert.Equal(765f, main.Minimap_camera.position.x);
		Assert.True(main.minimap_big.activeSelf && !main.Panel_Dashboard.activeSelf);
		Assert.Equal(2f, main.minimap.vehicles[0].localScale.x);
		Assert.Equal(4.5f, main.minimap.other_icons[0].localScale.x);
		main.MinimapZoom();
		Host.RunFrames(1);
		Assert.Same(main.minimap_small_texture, cam.targetTexture);
		Assert.Equal(85f, cam.orthographicSize);
		Assert.Equal(V.transform.position.x, main.Minimap_camera.position.x);
		Assert.True(!main.minimap_big.activeSelf && main.Panel_Dashboard.activeSelf);
		Assert.Equal(1f, main.minimap.vehicles[0].localScale.x);
	}

	[Fact]
	public void AFieldForSaleIsBoughtForFiftyThousand() {
		NewGame();
		Hitch(V, 1);
		// Farm 2 is unowned, so entering it offers the purchase and does not count as entering the
		// farm.
		Send(V, "OnTriggerEnter", main.farms[2].GetComponent<Collider>());
		Assert.True(main.msg_purchase_field.activeSelf);
		Assert.False(V.entered_farm);
		// After leaving, PurchaseField does nothing and money stays 1,000,000, so buying needs the
		// vehicle inside.
		Send(V, "OnTriggerExit", main.farms[2].GetComponent<Collider>());
		main.PurchaseField();
		Assert.Equal(1000000, main.money);
		Send(V, "OnTriggerEnter", main.farms[2].GetComponent<Collider>());
		// The price is 50,000. 49,999 is refused and the farm stays unowned; 50,000 leaves 0,
		// unlocks its minimap icon, and counts as entering the farm with the work button shown.
		main.money = 49999;
		main.PurchaseField();
		Assert.True(main.msg_not_enough.activeSelf);
		Assert.Equal(0, Level.GetOwnedFarm(2));
		main.money = 50000;
		main.PurchaseField();
		Assert.Equal(0, main.money);
		Assert.Equal(1, Level.GetOwnedFarm(2));
		Assert.False(main.minimap.minimap_farms[2].lock_sprite.activeSelf);
		Assert.True(V.entered_farm && main.btn_work.activeSelf);
	}

	[Fact]
	public void AnimalsAndWoodShowTheirStockAndLogsPayAtUnload() {
		NewGame();
		main.animals.milk = 5;
		// Entering point_animals or point_missions opens that panel with the current stock written
		// as text.
		Enter("point_animals");
		Assert.True(main.msg_animals.activeSelf);
		Assert.Equal("5", main.animals.val_milk.text);
		main.wood.wood = 15;
		Enter("point_missions");
		Assert.True(main.msg_wood.activeSelf);
		Assert.Equal("15", main.wood.val_wood.text);
		// Loading wood with no trailer warns. With the trailer it takes 10 logs (15 to 5) and
		// shows them, and a second load while loaded warns again.
		main.LoadWood();
		Assert.True(main.msg_wood_warn.activeSelf);
		Trailer t = main.machineries[3];
		Hitch(V, 3);
		main.LoadWood();
		Assert.Equal(5, main.wood.wood);
		Assert.True(t.wood_loaded && t.Logs.activeSelf);
		main.LoadWood();
		Assert.True(main.msg_wood_warn.activeSelf);
		t.wood_loaded = true;
		// Sending the trailer into point_unload with logs aboard pays 3,500 and hides them.
		Send(t, "OnTriggerEnter", Col(main.map.name + "/point_unload"));
		Assert.Equal(1003500, main.money);
		Assert.False(t.Logs.activeSelf);
	}

	[Fact]
	public void BoughtVehiclesTakeThePurchaseSpawnPointsInTurn() {
		NewGame();
		// Id 11 lands in main.machineries and the rest in main.vehicles. Each takes purchase spawn
		// point i % 3, so the fourth reuses point 0, and each adds its own minimap icon to the
		// starting 7.
		int[] ids = { 1, 11, 20, 2 };
		for (int i = 0; i < ids.Length; i++) {
			main.SpawnVehicle(ids[i]);
			Component c = ids[i] == 11 ? main.machineries.Last() : main.vehicles.Last();
			Assert.Equal(main.map.spawnpoints_new_purchased[i % 3].position, c.transform.position);
			Assert.Equal(8 + i, main.minimap.vehicles.Count);
			Assert.Same(main.minimap.vehicles.Last(), ids[i] == 11 ? main.machineries.Last().minimap_icon : main.vehicles.Last().minimap_icon);
		}
		// Bought vehicles follow the two starting ids in buy order.
		Assert.Equal(new[] { 0, 5, 1, 20, 2 }, main.vehicles.Select(v => v.main_id));
	}

	[Fact]
	public void TutorialStepsMoveOnAndEndAtOneHundred() {
		NewGame();
		main.DrivingModeSet();
		Tutorial t = main.tutorial;
		// A pause and resume must leave step 0 shown.
		main.Pause(true);
		main.Pause(false);
		Assert.True(t.tutorial_containers[0].activeSelf);
		// CloseCurrent advances to step 1. Hitching the plough then shows step 1 and its trigger,
		// which hides once the vehicle enters it.
		t.CloseCurrent();
		Assert.Equal(1, t.curr_tut);
		Assert.False(t.tutorial_containers[0].activeSelf);
		Hitch(V, 1);
		Assert.True(t.tutorial_containers[1].activeSelf && main.map.tutorial_triggers[1].activeSelf);
		Send(V, "OnTriggerEnter", main.map.tutorial_triggers[1].GetComponent<Collider>());
		Assert.False(main.map.tutorial_triggers[1].activeSelf);
		// With step 4 forced, a vehicle switch shows container 4 and trigger 3.
		t.curr_tut = 4;
		main.SwitchActiveVehicle();
		Assert.True(t.tutorial_containers[4].activeSelf && main.map.tutorial_triggers[3].activeSelf);
		// Closing step 9 ends the tutorial at 100. A pause cycle after that still restores time
		// scale 1.
		t.curr_tut = 9;
		t.CloseCurrent();
		Assert.Equal(100, t.curr_tut);
		main.Pause(true);
		main.Pause(false);
		Assert.Equal(1f, Time.timeScale);
	}
}
