/*
 * Registers the gameplay resource prefabs with Host by name, each produced by a factory handed to
 * Host.Prefab: three maps with their minimaps and traffic cars, the standard farm, and a vehicle
 * or implement for every id from 0 to 21. The builders create bare objects through Obj, place them
 * with At and make tagged trigger volumes with Box. Fill creates a child for each named public
 * field and stores it in that field by reflection. A map and its minimap share the same centre c,
 * so the minimap farm icons sit over the map's farm points.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The prefabs the gameplay scripts load: maps, the farm, minimaps, vehicles and implements, traffic cars.
public static partial class Scenes {
	static partial void RegisterGameplayPrefabs() {
		for (int i = 0; i < 3; i++) {
			// k copies i so each lambda keeps its own index; a for loop has one shared variable,
			// so lambdas capturing i would all see its final value 3 if they ran after the loop.
			int k = i;
			Host.RegisterResource("Maps/map" + k, Host.Prefab(() => MapPrefab(k)));
			Host.RegisterResource("Minimaps/map_" + k, Host.Prefab(() => MinimapPrefab(k)));
			Host.RegisterResource("Traffic/car" + k, Host.Prefab(() => new GameObject("car" + k)));
		}
		Host.RegisterResource("ferma_standard", Host.Prefab(FarmPrefab));
		// This MainGameplay serves only as the source of vehicle names: GetVehicleByID gives the
		// name used both in the resource path and as the prefab's object name.
		MainGameplay names = Host.Prefab(() => Obj("names", null, typeof(MainGameplay))).GetComponent<MainGameplay>();
		for (int i = 0; i <= 21; i++) {
			int id = i;
			string n = names.GetVehicleByID(id);
			// Ids 0 to 7 and 20 to 21 become driveable vehicles and 8 to 19 become implements; for
			// example, id 9 gives an implement and id 20 a vehicle.
			Host.RegisterResource("Vehicles/" + n, Host.Prefab(() => id < 8 || id >= 20 ? VehiclePrefab(id, n) : ImplementPrefab(id, n)));
		}
	}

	// Fills each named field of c with a new object named after it under p (an array gets one), active or not.
	static void Fill(object c, Transform p, string names, bool on = true) {
		foreach (string n in names.Split(' ')) {
			// GetField finds only public fields, so a name with no such field leaves f null and
			// throws on the next line; names must be separated by single spaces, because a double
			// space yields an empty name.
			FieldInfo f = c.GetType().GetField(n);
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			GameObject g = Obj(n, p);
			// The active state is set before the component is added, so with on false the
			// component's Awake waits until the object is activated.
			g.SetActive(on);
			// A GameObject field gets the new object and a Transform field gets its transform; any
			// other field type is added to the object as a component, so it must be a Component
			// type.
			object v = t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : g.AddComponent(t);
			// An array field gets a new one-element array holding the value, which replaces any
			// earlier array.
			if (f.FieldType.IsArray) {
				Array a = Array.CreateInstance(t, 1);
				a.SetValue(v, 0);
				v = a;
			}
			f.SetValue(c, v);
		}
	}

	/// <summary>
	/// Sets the position relative to the parent and returns the same object, so it can wrap an Obj
	/// call.
	/// </summary>
	static GameObject At(GameObject g, float x, float y, float z) {
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// A trigger box tagged tag on g.
	static void Box(GameObject g, string tag, float x, float y, float z) {
		g.tag = tag;
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.isTrigger = true;
		b.size = new Vector3(x, y, z);
	}

	// count points named name0.. under p from (x, z) in steps of (dx, dz).
	static Transform[] Row(string name, Transform p, int count, float x, float z, float dx, float dz) {
		Transform[] r = new Transform[count];
		// Row("spawn", t, 7, 512, 512, 10, 0) places spawn0 at x 512 through spawn6 at x 572, all
		// at z 512.
		for (int i = 0; i < count; i++) r[i] = At(Obj(name + i, p), x + i * dx, 0, z + i * dz).transform;
		return r;
	}

	static GameObject MapPrefab(int k) {
		// c is the centre for every point of the map: 765 on map 1 and 512 on maps 0 and 2.
		float c = k == 1 ? 765 : 512;
		Map map = Obj("map" + k, null, typeof(Map)).GetComponent<Map>();
		Transform t = map.transform;
		map.spawnpoints_by_id = Row("spawn", t, 7, c, c, 10, 0);
		map.spawnpoints_new_purchased = Row("purchase", t, 3, c, c - 30, 10, 0);
		map.rescue_points = Row("rescue", t, 3, c - 40, c, 0, 20);
		map.farms_to_instantiate = Row("farm", t, 3, c, c + 100, 100, 0);
		map.tutorial_triggers = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// Six inactive tutorial triggers run along x from c in 30 m steps, 50 m past the
			// centre in z.
			GameObject g = At(Obj("tutorial_trigger" + i, t), c + 30 * i, 0, c + 50);
			Box(g, "tutorial_trigger", 10, 10, 10);
			g.SetActive(false);
			map.tutorial_triggers[i] = g;
		}
		string[] points = { "gas", "sell", "animals", "missions", "unload" };
		for (int i = 0; i < points.Length; i++) {
			// Each service point sits at x c-100, 40 m apart in z, is tagged point_ plus its name,
			// and gets a marker child in its Point.
			GameObject g = At(Obj("point_" + points[i], t, typeof(Point)), c - 100, 0, c - 100 + 40 * i);
			Box(g, "point_" + points[i], 10, 10, 10);
			Fill(g.GetComponent<Point>(), g.transform, "marker");
		}
		// Map 2 gets no roads; the other maps get a closed ring and an open highway.
		map.waypoints = new Waypoints[k == 2 ? 0 : 2];
		for (int w = 0; w < map.waypoints.Length; w++) {
			Waypoints p = Obj("road" + w, t, typeof(Waypoints)).GetComponent<Waypoints>();
			p.closed = w == 0;
			p.Highway = w == 1;
			// Road 0 places 8 points every 45 degrees on a 200 m circle around (c, c), so point 2
			// is at (c, c+200); road 1 lines them up at z c-200, from x c-350 to c+350, 100 m
			// apart.
			for (int i = 0; i < 8; i++)
				At(Obj("point" + i, p.transform), w == 0 ? c + 200 * Mathf.Cos(i * Mathf.PI / 4) : c - 350 + 100 * i, 0, w == 0 ? c + 200 * Mathf.Sin(i * Mathf.PI / 4) : c - 200);
			map.waypoints[w] = p;
		}
		return map.gameObject;
	}

	// A 60 x 60 field with a grid of 3 x 3 plants. Auto drive goes up and down 25 lanes 2.2 m apart,
	// taking every fourth lane in turn so that each turn is wider than the tractor's turning circle.
	static GameObject FarmPrefab() {
		Farm farm = Obj("ferma_standard", null, typeof(Farm)).GetComponent<Farm>();
		// The trigger covers the whole 60 x 60 field, centred on the farm's origin.
		Box(farm.gameObject, "farm", 60, 10, 60);
		for (int i = 0; i < 9; i++) {
			// Plant i sits at x (i % 3)*20-20 and z (i / 3)*20-20, so plant 5 is at (20, 0).
			Plant p = At(Obj("plant" + i, farm.transform, typeof(Plant)), i % 3 * 20 - 20, 0, i / 3 * 20 - 20).GetComponent<Plant>();
			p.wheat = new GameObject[4];
			p.corn = new GameObject[4];
			for (int s = 0; s < 4; s++) {
				p.wheat[s] = Obj("wheat" + s, p.transform);
				p.corn[s] = Obj("corn" + s, p.transform);
				// Only stages 2 and 3 get trigger boxes. Stage 3 is what Farm.ShowPlants asks for
				// on a grown field and is tagged Wheat or Corn; stage 2 is asked for on a cut
				// field and is tagged cut_plant.
				if (s >= 2) {
					Box(p.wheat[s], s == 2 ? "cut_plant" : "Wheat", 2, 2, 2);
					Box(p.corn[s], s == 2 ? "cut_plant" : "Corn", 2, 2, 2);
				}
				p.wheat[s].SetActive(false);
				p.corn[s].SetActive(false);
			}
		}
		farm.auto_drive_waypoints = new Transform[50];
		// Each pair of points shares lane (i / 2)*4 % 25, at x lane*2.2-26.4, which runs from
		// -26.4 to 26.4; because 4 and 25 share no factor, each of the 25 lanes occurs once. The
		// pair's ends alternate between z -26 and 26, so each lane starts where the last one
		// ended: points 14 and 15 are lane 3 at x -19.8, going from z 26 to -26.
		for (int i = 0; i < 50; i++) farm.auto_drive_waypoints[i] = At(Obj("auto_drive" + i, farm.transform), i / 2 * 4 % 25 * 2.2f - 26.4f, 0, (i / 2 + i % 2) % 2 == 0 ? -26 : 26).transform;
		return farm.gameObject;
	}

	static GameObject MinimapPrefab(int k) {
		// The centre matches MapPrefab, so farm icon i lies 100 m above the map's farm point i at
		// (c+100i, c+100).
		float c = k == 1 ? 765 : 512;
		Minimap m = Obj("map_" + k, null, typeof(Minimap)).GetComponent<Minimap>();
		m.minimap_farms = new MinimapFarm[3];
		for (int i = 0; i < 3; i++) {
			MinimapFarm f = At(Obj("farm" + i, m.transform, typeof(MinimapFarm)), c + 100 * i, 100, c + 100).GetComponent<MinimapFarm>();
			// Six state icons, one for each field level, all placed at the icon's origin because
			// Row gets zero steps.
			f.states = Array.ConvertAll(Row("state", f.transform, 6, 0, 0, 0, 0), s => s.gameObject);
			Fill(f, f.transform, "lock_sprite");
			m.minimap_farms[i] = f;
		}
		Fill(m, m.transform, "other_icons vehicles_parent");
		m.vehicles = new List<Transform>();
		return m.gameObject;
	}

	static GameObject VehiclePrefab(int id, string name) {
		// The Rigidbody is needed by AutoDrive, which sets its velocity.
		GameObject g = Obj(name, null, typeof(Rigidbody), typeof(Drivetrain), typeof(VehicleController), typeof(Vehicle), typeof(SoundController), typeof(AutoDrive));
		Transform t = g.transform;
		g.tag = "Vehicle";
		g.AddComponent<BoxCollider>().size = new Vector3(3, 3, 6);
		Vehicle v = g.GetComponent<Vehicle>();
		v.main_id = id;
		// Ids 5 to 7 get tractor_or_combine 1 and the harvest parts below; all other ids get 0.
		v.tractor_or_combine = id >= 5 && id < 8 ? 1 : 0;
		// Both fields refer to the same VehicleController.
		v.vController = v.vehicleController = g.GetComponent<VehicleController>();
		v.sound_controller = g.GetComponent<SoundController>();
		v.auto_drive_script = g.GetComponent<AutoDrive>();
		Fill(v.sound_controller, t, "engine_sound");
		Fill(v, t, "cameras projection_light stops low_beam high_beam rear_lights smoke_system start_engine stop_engine trailer_attach");
		// Fill put a plain object in projection_light, so the Projector is added here.
		v.projection_light.AddComponent<Projector>();
		Fill(v.cameras, v.cameras.transform, "CameraLookAtPoint");
		// trailer_attach goes 4 m ahead for ids 5 to 7 and 4 m behind for all others.
		At(v.trailer_attach, 0, 0, v.tractor_or_combine == 1 ? 4 : -4);
		if (v.tractor_or_combine == 1) {
			Fill(v, t, "harvest_collider combine_unload_pivot unload_particles");
			v.harvest_collider.isTrigger = true;
			// The unload point sits 5 m along -x from its pivot, inside a 4 m trigger tagged
			// unload_combine.
			v.combine_unload_point = At(Obj("combine_unload_point", v.combine_unload_pivot), -5, 0, 0);
			Box(v.combine_unload_point, "unload_combine", 4, 4, 4);
		}
		return g;
	}

	// Implement id by main id: 0 grain head, 1 plough, 2 seeder, 3 trailer, 4 corn head.
	static GameObject ImplementPrefab(int main_id, string name) {
		Trailer tr = Obj(name, null, typeof(Rigidbody), typeof(Trailer)).GetComponent<Trailer>();
		Transform t = tr.transform;
		tr.main_id = main_id;
		// Main ids map to implement ids by range: 8-9 give 0, 10-12 give 1, 13-15 give 2, 16-17
		// give 3 and 18-19 give 4, so main id 17 gives 3.
		tr.id = main_id < 10 ? 0 : main_id < 13 ? 1 : main_id < 16 ? 2 : main_id < 18 ? 3 : 4;
		tr.swing_limit1 = 30;
		tr.swing_limit2 = 5;
		tr.high_twist = 10;
		tr.low_twist = -10;
		Fill(tr, t, "trailer_attach coll center_of_action rotable_wheels_L rotable_wheels_R");
		// The attach point goes 2 m forward, inside a 2 m trigger tagged Trailer_Attach.
		Box(At(tr.trailer_attach, 0, 0, 2), "Trailer_Attach", 2, 2, 2);
		// Ids 0 and 4 get a collider 6 m wide; the rest get 3 m.
		tr.coll.size = new Vector3(tr.id == 0 || tr.id == 4 ? 6 : 3, 2, 3);
		// Implement id 2 matches no branch and gets no extra parts.
		if (tr.id == 0 || tr.id == 4) {
			tr.cap_combina_tip = tr.id == 0 ? 0 : 1;
			Fill(tr, t, "rotate_head");
		} else if (tr.id == 1) {
			// Main id 11 gets two plough pivots; ids 10 and 12 get a left and a right part.
			Fill(tr, t, main_id == 11 ? "plow_pivot0 plow_pivot1" : "left_part right_part");
		} else if (tr.id == 3) {
			// trailer_id is 0 for main id 16 and 1 for main id 17.
			tr.trailer_id = main_id - 16;
			Fill(tr, t, "remorca_pivot_bena remorca_pivot_usa remorca_particles");
			// The three load objects start inactive under the pivot.
			Fill(tr, tr.remorca_pivot_bena, "remorca_grau remorca_porumb Logs", false);
		}
		return tr.gameObject;
	}
}
