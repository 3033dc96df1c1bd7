/*
 * Plays the field cycle through the game's own scenes: each test starts a new game on map 0, finds
 * MainGameplay, drives vehicles by sending the trigger and control messages that driving would
 * cause, and then checks field levels, plant models, messages shown and money. As these tests move
 * them, harvesting leaves a field at level 5, ploughing brings it to 1, sowing to 2, and growth to
 * 3 and then 4. Level's static calls let a test set a field's state ahead of the first frame.
 */
using System;
using UnityEngine;
using Xunit;

// Field work after a new game on map 0: vehicles 0 tractor, 1 combine; implements 0 grain head, 1 plough, 2 seeder, 3 trailer, 4 corn head.
public class FieldWorkTests : TestHost {
	MainGameplay main;

	/// <summary>
	/// before runs after StartNewGame but ahead of the 70 frames, so any Level values it sets are
	/// in place from the first frame; main is looked up only after those frames.
	/// </summary>
	void NewGame(Action before = null) {
		Scenes.RegisterAll();
		MainMenu.StartNewGame(0);
		before?.Invoke();
		Host.RunFrames(70);
		main = GameObject.Find("main").GetComponent<MainGameplay>();
	}

	Vehicle V(int i) { return main.vehicles[i]; }
	Trailer M(int i) { return main.machineries[i]; }

	/// <summary>
	/// Fails the test, naming the message, when Host.Send returns false.
	/// </summary>
	static void Send(Component to, string message, object arg = null) {
		Assert.True(Host.Send(to.gameObject, message, arg), message);
	}

	/// <summary>
	/// Hitch stands for an implement's attach collider entering the vehicle's trigger, and Enter
	/// for the vehicle entering a farm's collider.
	/// </summary>
	void Hitch(int v, int m) { Send(V(v), "OnTriggerEnter", M(m).trailer_attach.GetComponent<Collider>()); }
	void Enter(int v, int farm) { Send(V(v), "OnTriggerEnter", main.farms[farm].GetComponent<Collider>()); }

	// Tractor 0 lifts and unhitches the plough and drives off it, then hitches the seeder with seed type seed.
	void SwapPloughForSeeder(int seed) {
		Send(V(0), "Work", false);
		Send(V(0), "Detach");
		Send(V(0), "OnTriggerExit", M(1).trailer_attach.GetComponent<Collider>());
		Hitch(0, 2);
		main.SetSeederSeedType(seed);
	}

	static Plant[] Plants(Farm f) { return f.GetComponentsInChildren<Plant>(true); }

	// Moves the implement's working spot over the whole field, one frame a step, until the level changes.
	void Sweep(int farm, Trailer t) {
		Farm f = main.farms[farm];
		int level = Level.GetFarmLevel(farm);
		// Steps of 2 from −28 to 28 give 29 positions each way, so a sweep takes at most 29 × 29 =
		// 841 frames; both loops stop at the first frame on which the level differs from its
		// start.
		for (int x = -28; x <= 28 && Level.GetFarmLevel(farm) == level; x += 2)
			for (int z = -28; z <= 28 && Level.GetFarmLevel(farm) == level; z += 2) {
				t.center_of_action.position = f.transform.position + new Vector3(x, 0, z);
				Host.RunFrames(1);
			}
	}

	[Fact]
	public void HitchingTakesOnlyFittingImplements() {
		NewGame();
		Hitch(0, 1);
		Assert.Same(M(1), V(0).trailer);
		// A fitting hitch makes a joint with a swing limit of 30 that holds the plough's own body.
		Assert.Equal(30f, V(0).Gettrailer_joint().swing1Limit.limit);
		Assert.Same(M(1).GetComponent<Rigidbody>(), V(0).Gettrailer_joint().connectedBody);
		Assert.True(main.btn_detach.activeSelf);
		Hitch(1, 2);
		// The combine refuses the seeder, so no joint is made.
		Assert.Null(V(1).Gettrailer_joint());
		Send(V(1), "OnTriggerExit", M(2).trailer_attach.GetComponent<Collider>());
		Hitch(1, 4);
		Assert.Same(V(1), M(4).attached_to_vehicle);
		main.SpawnVehicle(20);
		main.SpawnVehicle(13);
		Vehicle truck = main.vehicles[2];
		// After the two spawns, the vehicle at index 2 also refuses the implement at index 5.
		Send(truck, "OnTriggerEnter", main.machineries[5].trailer_attach.GetComponent<Collider>());
		Assert.Null(truck.Gettrailer_joint());
		Send(V(0), "Detach");
		// == rather than Assert.Null, so a destroyed joint counts as gone.
		Assert.True(V(0).Gettrailer_joint() == null);
		Assert.False(main.btn_detach.activeSelf);
		Send(V(0), "OnTriggerExit", M(1).trailer_attach.GetComponent<Collider>());
		Hitch(0, 2);
		// Hitching a seeder asks for a seed type, and SetSeederSeedType stores the choice on the
		// seeder.
		Assert.True(main.msg_choose_seed.activeSelf);
		main.SetSeederSeedType(1);
		Assert.Equal(1, M(2).semanatoare_tip_seed);
	}

	[Fact]
	public void WorkLowersOnlyAtTheLevelItsImplementNeeds() {
		NewGame();
		Hitch(0, 1);
		// Farm 1 starts ready for harvest, so the plough stays up there and the harvest message
		// shows; on farm 0 it lowers, in work phase 1.
		Enter(0, 1);
		Send(V(0), "Work", true);
		Assert.False(V(0).working);
		Assert.True(main.msg_harvest.activeSelf);
		Send(V(0), "OnTriggerExit", main.farms[1].GetComponent<Collider>());
		Enter(0, 0);
		Send(V(0), "Work", true);
		Assert.True(V(0).working);
		Assert.Equal(1, V(0).working_phase);
		Send(V(0), "Work", false);
		Assert.False(V(0).working);
		Hitch(1, 4);
		Enter(1, 1);
		Send(V(1), "Work", true);
		Assert.False(V(1).working);
		// The corn head on farm 1's crop gives the wrong-head message; once farm 1 is forced to
		// level 2, the growing message shows instead.
		Assert.True(main.msg_wrong_head.activeSelf);
		Level.SetFarmLevel(1, 2);
		Send(V(1), "Work", true);
		Assert.True(main.msg_growing.activeSelf);
	}

	[Fact]
	public void PloughingAndSowingPaintTheFieldAndMoveItOn() {
		// Level 5 with seed type 0 makes farm 0 start harvested, with its plants showing wheat
		// model 2.
		NewGame(() => { Level.SetFarmLevel(0, 5); Level.SetSeedType(0, 0); });
		Farm f = main.farms[0];
		Plant first = Plants(f)[0];
		Assert.True(first.wheat[2].activeSelf);
		Hitch(0, 1);
		Enter(0, 0);
		Send(V(0), "Work", true);
		// The plough's own trigger touching that model hides it at once.
		Send(M(1), "OnTriggerEnter", first.wheat[2].GetComponent<Collider>());
		Assert.False(first.wheat[2].activeSelf);
		Host.RunFrames(1);
		Assert.Equal("0 %", main.val_progress.text);
		Sweep(0, M(1));
		Assert.Equal(1, Level.GetFarmLevel(0));
		Assert.True(main.minimap.minimap_farms[0].states[1].activeSelf);
		// The painted pixel count restarts at 0 when the level changes, and the minimap shows the
		// new level's state.
		Assert.Equal(0, f.paintedPixels);
		SwapPloughForSeeder(1);
		Send(V(0), "Work", true);
		M(2).center_of_action.position = f.transform.position;
		Host.RunFrames(1);
		// One frame with the seeder's working spot at the farm centre paints 81 pixels.
		Assert.Equal(81, f.paintedPixels);
		Sweep(0, M(2));
		Assert.Equal(2, Level.GetFarmLevel(0));
		// With seed type 1, every plant shows corn model 0 once the field is sown.
		foreach (Plant p in Plants(f)) Assert.True(p.corn[0].activeSelf);
		Assert.True(main.minimap.minimap_farms[0].states[2].activeSelf);
	}

	[Fact]
	public void SownFieldGrowsWithTime() {
		NewGame(() => { Level.SetFarmLevel(0, 2); Level.SetSeedType(0, 1); });
		Farm f = main.farms[0];
		Plant p = Plants(f)[4];
		Assert.True(p.corn[0].activeSelf);
		// Growth is timed: small_grow_time × 60 frames take the field to 3, and big_grow_time × 60
		// frames more, plus one, take it to 4 with the grown model tagged Corn.
		Host.RunFrames((int)(f.small_grow_time * 60));
		Assert.Equal(3, Level.GetFarmLevel(0));
		Assert.True(p.corn[1].activeSelf && !p.corn[0].activeSelf);
		Host.RunFrames((int)(f.big_grow_time * 60) + 1);
		Assert.Equal(4, Level.GetFarmLevel(0));
		Assert.True(p.corn[3].activeSelf);
		Assert.Equal("Corn", p.corn[3].tag);
		Assert.True(main.minimap.minimap_farms[0].states[4].activeSelf);
	}

	[Fact]
	public void CombineCutsEveryPlantAndStopsWhenFull() {
		NewGame();
		Plant[] plants = Plants(main.farms[1]);
		// A capacity equal to the plant count leaves the combine exactly full after the last cut.
		V(1).combine_capacity = plants.Length;
		Hitch(1, 0);
		Enter(1, 1);
		Send(V(1), "Work", true);
		Assert.True(V(1).working);
		// Each mature model, wheat[3], is sent into the combine's trigger; a cut plant falls back
		// to wheat[2].
		foreach (Plant p in plants) Send(V(1), "OnTriggerEnter", p.wheat[3].GetComponent<Collider>());
		Assert.Equal(plants.Length, (int)V(1).combine_harvest_progress);
		Assert.True(plants[0].wheat[2].activeSelf && !plants[0].wheat[3].activeSelf);
		Assert.Equal(5, Level.GetFarmLevel(1));
		Assert.True(main.minimap.minimap_farms[1].states[5].activeSelf);
		Host.RunFrames(1);
		// A full combine stops working on the next frame.
		Assert.False(V(1).working);
	}

	[Fact]
	public void AutoDriveFollowsTheFarmWaypointsUntilSwitchedOff() {
		NewGame();
		Hitch(0, 1);
		Enter(0, 0);
		Vector3 target = main.farms[0].auto_drive_waypoints[0].position;
		float before = Vector3.Distance(V(0).transform.position, target);
		Send(V(0), "AutoDrive");
		// AutoDrive takes control from vController, and 120 frames must bring the tractor more
		// than 4 units closer to the farm's first waypoint.
		Assert.False(V(0).vController.enabled);
		Host.RunFrames(120);
		Assert.True(Vector3.Distance(V(0).transform.position, target) < before - 4f);
		Send(V(0), "AutoDrive");
		Assert.True(V(0).vController.enabled);
		Vector3 at = V(0).transform.position;
		Host.RunFrames(30);
		// Assert.Equal uses Vector3.Equals, which compares exactly, so any drift after auto drive
		// is switched off fails.
		Assert.Equal(at, V(0).transform.position);
	}

	[Fact]
	public void AutoDrivePloughsThenSowsTheWholeField() {
		NewGame();
		Hitch(0, 1);
		Enter(0, 0);
		Send(V(0), "Work", true);
		Send(V(0), "AutoDrive");
		// Each pass gets 26000 frames; ploughing must reach level 1 and sowing level 2 within
		// them.
		Host.RunFrames(26000);
		Assert.Equal(1, Level.GetFarmLevel(0));
		Send(V(0), "AutoDrive");
		SwapPloughForSeeder(0);
		Send(V(0), "Work", true);
		Send(V(0), "AutoDrive");
		Host.RunFrames(26000);
		Assert.Equal(2, Level.GetFarmLevel(0));
	}

	[Fact]
	public void TrailerTakesGrainFromTheCombine() {
		NewGame();
		// The combine holds 30 of plant type 0 and the trailer takes 20; tutorial step 8 is set so
		// the end can check tutorial container 8.
		V(1).combine_harvest_progress = 30;
		V(1).harvested_plant_type = 0;
		M(3).trailer_load_capacity = 20;
		main.tutorial.curr_tut = 8;
		Hitch(0, 3);
		Send(M(3), "OnTriggerEnter", V(1).combine_unload_point.GetComponent<Collider>());
		Assert.True(M(3).remorca_grau.activeSelf);
		Host.RunFrames(60);
		Assert.InRange(M(3).percent_loaded, 8f, 10f);
		// Grain moves rather than copies, so the two loads always add up to 30; at about 9 per 60
		// frames, the trailer reaches 20 before frame 150 and leaves 10 in the combine.
		Assert.Equal(30f, V(1).combine_harvest_progress + M(3).percent_loaded);
		Host.RunFrames(90);
		Assert.Equal(20f, M(3).percent_loaded);
		Assert.Equal(10f, V(1).combine_harvest_progress);
		Assert.True(main.tutorial.tutorial_containers[8].activeSelf);
		Assert.True(main.map.tutorial_triggers[4].activeSelf);
	}

	[Fact]
	public void LoadedTrailerSellsAtTheUnloadPoint() {
		NewGame();
		Hitch(0, 3);
		M(3).percent_loaded = 10;
		M(3).remorca_grau.SetActive(true);
		int money = main.money;
		Send(M(3), "OnTriggerEnter", GameObject.Find("point_unload").GetComponent<Collider>());
		Host.RunFrames(150);
		Assert.Equal(0f, M(3).percent_loaded);
		// Selling the 10 loaded pays 250, empties the trailer and hides its grain model.
		Assert.Equal(money + 250, main.money);
		Assert.True(main.msg_sold_harvest.activeSelf);
		Assert.False(M(3).remorca_grau.activeSelf);
	}

	[Fact]
	public void SavedFieldsComeBackOnContinue() {
		// Farm 2 starts sown, so it grows while the test runs and grow_plants_time has a value
		// worth saving.
		NewGame(() => Level.SetFarmLevel(2, 2));
		Hitch(1, 0);
		Enter(1, 1);
		Send(V(1), "Work", true);
		Plant[] plants = Plants(main.farms[1]);
		for (int i = 0; i < 3; i++) Send(V(1), "OnTriggerEnter", plants[i].wheat[3].GetComponent<Collider>());
		Send(V(1), "OnTriggerExit", main.farms[1].GetComponent<Collider>());
		Hitch(0, 1);
		Enter(0, 0);
		Send(V(0), "Work", true);
		Sweep(0, M(1));
		Farm f = main.farms[0];
		// One pixel and the pixel count are set by hand, so the load has distinct values to
		// restore.
		f.control_texture.SetPixel(7, 9, Color.blue);
		f.paintedPixels = 1234;
		float grown = main.farms[2].grow_plants_time;
		main.SaveGame();
		MainMenu.ContinueGame();
		// After ContinueGame and one frame, main and the farm are fetched afresh for the checks.
		Host.RunFrames(1);
		main = GameObject.Find("main").GetComponent<MainGameplay>();
		f = main.farms[0];
		Assert.Equal(1, Level.GetFarmLevel(0));
		Assert.Equal(1234, f.paintedPixels);
		Assert.Equal(Color.blue, f.control_texture.GetPixel(7, 9));
		Assert.Equal(Color.red, f.control_texture.GetPixel(128, 128));
		// grown > 1 gives the next check meaning: a timer reset to 0 on load would fail it.
		Assert.True(grown > 1f);
		Assert.True(main.farms[2].grow_plants_time >= grown);
		// Three plants were cut before saving, so the count comes back as 3, plant 2 shows the cut
		// model and plant 3 stays mature.
		Assert.Equal(3, main.farms[1].tot_cu_plants);
		plants = Plants(main.farms[1]);
		Assert.True(plants[2].wheat[2].activeSelf && plants[3].wheat[3].activeSelf);
	}
}
