/*
 * Runs a towed trailer whose behaviour depends on `id`. Awake freezes the rigidbody and, for `id`
 * 3, restores the saved grain level or wood load from `Level` by `main_id`. Trigger contacts set
 * the shared flags `unload_from_combine`, `unload_harvest` and `unloading_harvest_anim`.
 * LateUpdate then acts on those flags on a 0.1-second timer: it pulls units from a combine, or
 * sells them at 25 each while easing the load mesh and tipping the bed. Each frame it also spins
 * the wheels, turns the attach text toward the camera and moves the minimap icon.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {
	/// <summary>
	/// Key used to read and write this trailer's saved load in `Level`.
	/// </summary>
	public int main_id;
	public MainGameplay main;

	/// <summary>
	/// Selects behaviour: 1 clears cut plants while the towing vehicle works; 3 carries harvest or
	/// wood.
	/// </summary>
	public int id;

	[HideInInspector]
	public int runtime_id;

	public Vehicle attached_to_vehicle;
	[HideInInspector]
	public Transform minimap_icon;

	public Transform[] rotable_wheels_L;
	public Transform[] rotable_wheels_R;

	public Transform center_of_action;

	public GameObject trailer_attach;
	public BoxCollider coll;

	[HideInInspector]

	public bool can_be_attached = true;

	public GameObject Logs;
	public bool wood_loaded;

	public float swing_limit1;
	public float swing_limit2;
	public float high_twist;
	public float low_twist;

	public ParticleEmitter particles;

	public Transform plow_pivot0;
	public Transform plow_pivot1;
	
	/// <summary>
	/// Both default to -5; nothing in this class reads them.
	/// </summary>
	public float lower_limit = -5f;
	public float higher_limit = -5f;
	public int plow_paint_pixels = 4;

	public Transform rotable_text;
	public RotateHead rotate_head;

	/// <summary>
	/// Set while the load amount changes, so LateUpdate eases the load mesh toward its new height.
	/// </summary>
	bool move_load;

	public int trailer_id;
	[HideInInspector]
	public int plant_type;
	public GameObject remorca_grau;
	public GameObject remorca_porumb;

	/// <summary>
	/// Load mesh height is `percent_loaded / trailer_load_capacity * height_multiplier`; for
	/// example, 50 of 100 with a multiplier of 1 gives a local y of 0.5.
	/// </summary>
	public float height_multiplier = 1f;
	public float load_max_height = 1f;
	[HideInInspector]
	public float percent_loaded;
	public float trailer_load_capacity = 100f;
	public float lowering_degree = 90f;
	/// <summary>
	/// The combine currently unloading into this trailer; null when no transfer is running.
	/// </summary>
	Vehicle combine;
	bool unload_from_combine;
	/// <summary>
	/// One timestamp shared by combine transfer and selling, so each moves at most one unit per 0.1
	/// s.
	/// </summary>
	float last_update_unload;
	bool unload_harvest;
	/// <summary>
	/// Bed animation state: -1 tips the bed up, 1 lowers it back, and 0 is idle.
	/// </summary>
	int unloading_harvest_anim;
	public Transform remorca_pivot_bena;
	public Transform remorca_pivot_usa;

	/// <summary>
	/// Empty-load position of the grain meshes, restored once the trailer is sold empty.
	/// </summary>
	Vector3 init_pos_plants;

	public ParticleEmitter remorca_particles;

	Point current_point;

	public int cap_combina_tip;
	public int semanatoare_tip_seed;

	public Transform left_part;
	public Transform right_part;
	public VehicleLight [] blinkersL;
	public VehicleLight [] blinkersR;
	public VehicleLight [] stops;
	public VehicleLight [] reverse;

	void Awake () {
		// The trailer starts fully frozen, and nothing in this class lifts the freeze.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

		if (id == 3) {
			init_pos_plants = remorca_grau.transform.localPosition;
			percent_loaded = Level.GetProgressTrailer(main_id);
			// Saved harvest takes precedence; wood is restored only when no harvest is saved, so
			// the two loads never coexist.
			if(percent_loaded > 0) {
				plant_type = Level.GetPlantTrailer(main_id);
				if(plant_type == 0) {
					remorca_grau.SetActive(true);
				} else {
					remorca_porumb.SetActive(true);
				}

				if(plant_type == 0) {
					// Sets the height directly rather than easing, so a loaded game shows the load
					// at once.
					remorca_grau.transform.localPosition = new Vector3(remorca_grau.transform.localPosition.x, percent_loaded / trailer_load_capacity * height_multiplier, remorca_grau.transform.localPosition.z);
				} else {
					remorca_porumb.transform.localPosition = new Vector3(remorca_porumb.transform.localPosition.x, percent_loaded / trailer_load_capacity * height_multiplier, remorca_porumb.transform.localPosition.z);
				}
			} else {
				bool wood_in_trailer = Level.GetWoodInTrailer(main_id) == 1 ? true:false;
				if(wood_in_trailer) {
					Logs.SetActive(true);
					wood_loaded = true;
				}
			}
		}
	}

	void OnTriggerEnter (Collider col) {
		// Plants are cleared only while the trailer is attached and its vehicle is working; the
		// `Plant` component sits on the trigger's parent.
		if(col.tag == "cut_plant" && attached_to_vehicle != null) {
			if(id == 1) {
				if(attached_to_vehicle.working) {
					col.transform.parent.gameObject.GetComponent<Plant>().SetActivePlant(-1);
				}
			}
		}

		if(id == 3) {
			if(col.tag == "unload_combine") {
				// Accepts harvest only with no wood aboard and space left.
				if(!wood_loaded && percent_loaded / trailer_load_capacity < 1) {
					// The `Vehicle` is two transforms above the trigger collider.
					combine = col.transform.parent.transform.parent.gameObject.GetComponent<Vehicle>();
					main.BluePointsCombine(false);

					// A transfer starts only if the combine holds something; the type of the
					// trailer's load is taken from the combine.
					if(combine.combine_harvest_progress > 0) {
						unload_from_combine = true;

						plant_type = combine.harvested_plant_type;

						if(plant_type == 0) {
							remorca_grau.SetActive(true);
						} else {
							remorca_porumb.SetActive(true);
						}
					
						combine.UnloadCombine(true);
					}
				}
			}
		}

		if(id == 3) {
			if(col.tag == "point_unload") {
				// The point is hidden until the trailer leaves. A grain load starts tipping, and
				// starts the sale only if particles are assigned. A wood load is sold at once for
				// 3500, and the new total is saved.
				current_point = col.gameObject.GetComponent<Point>();
				current_point.Hide();
				if(!wood_loaded) {
					if(percent_loaded > 0) {
						unloading_harvest_anim = -1;

						if(remorca_particles != null) {
							unload_harvest = true;
						}

						if(attached_to_vehicle != null)
							attached_to_vehicle.vController.handbrakeValue = 1;
					}
				} else {
					wood_loaded = false;
					Logs.SetActive(false);
					main.money += 3500;
					Level.SetMoney(main.money);
				}
			}
		}
	}

	void OnTriggerExit(Collider col) {
		// Leaving lowers the bed and stops selling. Resetting `count` makes the next sale record
		// `getCoin` again.
		if(col.tag == "point_unload") {
			if(current_point != null) {
				current_point.Unhide();
			}
			unloading_harvest_anim = 1;

			if(remorca_particles != null) {
				unload_harvest = false;
			}
			count = 0;

			// Releases the handbrake of the vehicle `main` reports as driven, not
			// `attached_to_vehicle`.
			main.vehicles[main.curr_driving_vehicle].vController.handbrakeValue = 0;
		} else if(col.tag == "unload_combine") {
			// Leaving the combine area ends any transfer and releases the combine, whether or not
			// it finished.
			main.BluePointsCombine(true);
			unload_from_combine = false;
			if(combine!=null)
			{
				combine.UnloadCombine(false);
				combine = null;
			}

			move_load = false;
		}
	}

	public int count;
	public static float getCoin;

	void LateUpdate () {
		// Each wheel turns by speed × 4.5 degrees per frame, with opposite signs for the two
		// sides.
		if(rotable_wheels_L.Length > 0) {
			for (int i = 0; i < rotable_wheels_L.Length; i++) {
				rotable_wheels_L[i].Rotate (new Vector3((GetComponent<Rigidbody>().velocity.magnitude * -4.5f), 0f, 0f));
			}
		}

		if(rotable_wheels_R.Length > 0) {
			for (int i = 0; i < rotable_wheels_R.Length; i++) {
				rotable_wheels_R[i].Rotate (new Vector3((GetComponent<Rigidbody>().velocity.magnitude * 4.5f), 0f, 0f));
			}
		}

		// The text shows only while the trailer can be attached, and it is toggled only when its
		// state changes.
		if(rotable_text!=null)
		{
			if(can_be_attached)
			{
				if(!rotable_text.gameObject.activeSelf)
				{
					rotable_text.gameObject.SetActive(true);
				}
				rotable_text.LookAt(Camera.main.transform.position, Vector3.up);
			}
			else
			{
				if(rotable_text.gameObject.activeSelf)
				{
					rotable_text.gameObject.SetActive(false);
				}

			}

		}

		if(id == 3) {
			// Eases the active load mesh's y toward the height for the current amount at a rate of
			// `deltaTime` × 2.
			if(move_load) {
				if(plant_type == 0) {
					remorca_grau.transform.localPosition = new Vector3(remorca_grau.transform.localPosition.x, Mathf.Lerp(remorca_grau.transform.localPosition.y, percent_loaded / trailer_load_capacity * height_multiplier, Time.deltaTime * 2), remorca_grau.transform.localPosition.z);
				} else {
					remorca_porumb.transform.localPosition = new Vector3(remorca_porumb.transform.localPosition.x, Mathf.Lerp(remorca_porumb.transform.localPosition.y, percent_loaded / trailer_load_capacity * height_multiplier, Time.deltaTime * 2), remorca_porumb.transform.localPosition.z);
				}
			}

			// Moves one unit per 0.1 s from combine to trailer. With capacity 100, an empty
			// trailer fills in about 10 s. The transfer stops when the trailer is full or the
			// combine is empty.
			if(combine != null && unload_from_combine) {
				if(Time.time - last_update_unload > 0.1f) {
					combine.combine_harvest_progress -= 1;

					percent_loaded += 1;
					move_load = true;
					if(percent_loaded / trailer_load_capacity == 1) {
						unload_from_combine = false;
						combine.UnloadCombine(false);
						combine = null;
						move_load = false;
					} else if(combine.combine_harvest_progress == 0) {
						unload_from_combine = false;
						combine.UnloadCombine(false);
						combine = null;
						move_load = false;
					}

					last_update_unload = Time.time;
				}
			} else if(unload_harvest) {
				if(Time.time - last_update_unload > 0.1f) {
					if(percent_loaded > 0) {
						// getCoin records the total payout at the first sold unit, e.g. 40 units
						// gives 1000; count resets when the trailer empties or leaves.
						if (count == 0)
						{
							getCoin = percent_loaded * 25;
						}
						percent_loaded -= 1;
						main.money += 25;
						count++;
						move_load = true;

						// An empty trailer resets the meshes and handbrake, hides both loads,
						// shows the sold message and an ad, and advances the tutorial if it is at
						// step 9.
						if(percent_loaded == 0) {
							count = 0;
							remorca_grau.transform.localPosition = init_pos_plants;
							remorca_porumb.transform.localPosition = init_pos_plants;

							if(remorca_particles != null) {
								unloading_harvest_anim = 1;
							}

							unload_harvest = false;
							
							if(attached_to_vehicle != null)
								attached_to_vehicle.vController.handbrakeValue = 0;

							remorca_grau.SetActive(false);
							remorca_porumb.SetActive(false);
							move_load = false;

							main.CloseMsgPanel();
							main.msg_sold_harvest.SetActive(true);

							main.ShowFullScreenAd(true);

							if (main.tutorial.curr_tut == 9)
							{
								main.tutorial.ShowNext();

							}
							else if (main.tutorial.curr_tut > 9)
							{
								main.CloseMsgPanel();
								main.msg_sold_harvest.SetActive(true);
							}
						}
					}

					last_update_unload = Time.time;
				}
			}

			if(unloading_harvest_anim == -1) {
				// Trailers with `trailer_id` 0 tilt about x; other trailers tilt about z. The bed
				// goes to -30 degrees and the door to +30.
				if(trailer_id == 0) {
					remorca_pivot_bena.localEulerAngles = new Vector3(Mathf.LerpAngle(remorca_pivot_bena.localEulerAngles.x, -30, Time.deltaTime * 1), remorca_pivot_bena.localEulerAngles.y, remorca_pivot_bena.localEulerAngles.z);
					remorca_pivot_usa.localEulerAngles = new Vector3(Mathf.LerpAngle(remorca_pivot_usa.localEulerAngles.x, 30, Time.deltaTime * 1), remorca_pivot_usa.localEulerAngles.y, remorca_pivot_usa.localEulerAngles.z);

					// After LerpAngle, localEulerAngles reads back in 0..360, so -30 reads as 330;
					// DeltaAngle turns it back into -30.
					if(Mathf.DeltaAngle(0, remorca_pivot_bena.localEulerAngles.x) < -29) {
						remorca_pivot_bena.localEulerAngles = new Vector3(-30, remorca_pivot_bena.localEulerAngles.y, remorca_pivot_bena.localEulerAngles.z);
						unloading_harvest_anim = 0;
					}
				} else {
					remorca_pivot_bena.localEulerAngles = new Vector3(remorca_pivot_bena.localEulerAngles.x, remorca_pivot_bena.localEulerAngles.y, Mathf.LerpAngle(remorca_pivot_bena.localEulerAngles.z, -30, Time.deltaTime * 1));
					remorca_pivot_usa.localEulerAngles = new Vector3(remorca_pivot_usa.localEulerAngles.x, remorca_pivot_usa.localEulerAngles.y, Mathf.LerpAngle(remorca_pivot_usa.localEulerAngles.z, 30, Time.deltaTime * 1));

					if(Mathf.DeltaAngle(0, remorca_pivot_bena.localEulerAngles.z) < -29) {
						remorca_pivot_bena.localEulerAngles = new Vector3(remorca_pivot_bena.localEulerAngles.x, remorca_pivot_bena.localEulerAngles.y, -30);
						unloading_harvest_anim = 0;
					}
				}
			} else if(unloading_harvest_anim == 1) {
				if(trailer_id == 0) {
					remorca_pivot_bena.localEulerAngles = new Vector3(Mathf.LerpAngle(remorca_pivot_bena.localEulerAngles.x, 0, Time.deltaTime * 1), remorca_pivot_bena.localEulerAngles.y, remorca_pivot_bena.localEulerAngles.z);
					remorca_pivot_usa.localEulerAngles = new Vector3(Mathf.LerpAngle(remorca_pivot_usa.localEulerAngles.x, 0, Time.deltaTime * 1), remorca_pivot_usa.localEulerAngles.y, remorca_pivot_usa.localEulerAngles.z);

					// When easing toward 0 from below, the angle reads just under 360, for example
					// -0.5 reads as 359.5. Past 359 both pivots snap to exactly 0.
					if(remorca_pivot_bena.localEulerAngles.x > 359) {
						remorca_pivot_bena.localEulerAngles = new Vector3(0, remorca_pivot_bena.localEulerAngles.y, remorca_pivot_bena.localEulerAngles.z);
						remorca_pivot_usa.localEulerAngles = new Vector3(0, remorca_pivot_usa.localEulerAngles.y, remorca_pivot_usa.localEulerAngles.z);
						unloading_harvest_anim = 0;
					}
				} else {
					remorca_pivot_bena.localEulerAngles = new Vector3(remorca_pivot_bena.localEulerAngles.x, remorca_pivot_bena.localEulerAngles.y, Mathf.LerpAngle(remorca_pivot_bena.localEulerAngles.z, 0, Time.deltaTime * 1));
					remorca_pivot_usa.localEulerAngles = new Vector3(remorca_pivot_usa.localEulerAngles.x, remorca_pivot_usa.localEulerAngles.y, Mathf.LerpAngle(remorca_pivot_usa.localEulerAngles.z, 0, Time.deltaTime * 1));

					if(remorca_pivot_bena.localEulerAngles.z > 359) {
						remorca_pivot_bena.localEulerAngles = new Vector3(remorca_pivot_bena.localEulerAngles.x, remorca_pivot_bena.localEulerAngles.y, 0);
						remorca_pivot_usa.localEulerAngles = new Vector3(remorca_pivot_usa.localEulerAngles.x, remorca_pivot_usa.localEulerAngles.y, 0);
						unloading_harvest_anim = 0;
					}
				}
			}
		}

		if(minimap_icon!=null) {
			// Follows the trailer on x and z, keeping the icon's own height.
			minimap_icon.position = new Vector3(transform.position.x, minimap_icon.position.y, transform.position.z);
		}
	}
}
