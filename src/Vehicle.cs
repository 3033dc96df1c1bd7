/*
 * Runs one player vehicle, tractor or combine. Each LateUpdate it parks the vehicle when another
 * one is driven, burns fuel, picks a speed cap, steps the steering, unload-pipe and implement
 * animations, moves the minimap icon and starts field painting while working. Trigger callbacks
 * attach compatible trailers, track the current farm, count harvested plants and open the gas,
 * sell, animals and missions panels on the shared MainGameplay object. Work, LowerMachinery,
 * AttachTrailer and Detach share the trailer, trailer_joint, working and lower_parts state. A
 * trailer must be attached through AttachTrailer before Work or LowerMachinery touch its joint.
 */
using System;
using UnityEngine;
using DG.Tweening;

using Mode = UnityEngine.ParticleSystemRenderMode;

public class Vehicle : MonoBehaviour
{
	/// <summary>
	/// Values below 20 are treated as tractors by the speed cap and by trailer compatibility;
	/// tractors with 20 or more can only tow trailer id 3.
	/// </summary>
	public int  				main_id ;	// identifier for main vehicle id ex tractor or combine

	// reference to game script
	public MainGameplay  		main ;

	public VehicleController  	vController ;

	// sunete auto
	public SoundController 		sound_controller ;

	public VehicleCameras 		cameras ;

	public AutoDrive 			auto_drive_script ;
	/// <summary>
	/// Compared with main.curr_driving_vehicle to tell whether the player is driving this vehicle;
	/// also passed to the painting coroutine.
	/// </summary>
	[HideInInspector]public int runtime_id ;	// identifier in game script for this vehicle

	private float 				speed_limit = 50f ;

	// 0 e tractor , 1 e combina
	public int tractor_or_combine  ;		

	/// <summary>
	/// Rewritten every LateUpdate from gear, trailer and working state, then used to clamp
	/// rigidbody velocity for vehicles with main_id below 20.
	/// </summary>
	[HideInInspector] public float maxSpeed = 50f;


	// pt script de paint
	public Material 			color_material ;

	private float 			last_update ;
	public float 			distance;

	// pt blinkere
	private float 			last_update_blinkers ;
	public bool 			leftBlinkers ;
	public bool 			rightBlinkers ;



	// -------- lights --------
	// pentru faruri
	public GameObject  			projection_light ;
	/// <summary>
	/// Written only by Headlights and cycled by HeadlightSwitch.
	/// </summary>
	public int  				headlight_phase = 0 ;
	public VehicleLight [] 		stops ;						
	public VehicleLight [] 		blinkers_left ;
	public VehicleLight [] 		blinkers_right;
	public VehicleLight [] 		low_beam;
	public VehicleLight [] 		high_beam;
	public VehicleLight [] 		rear_lights;


	/// <summary>
	/// Time of the last fuel tick; LateUpdate consumes fuel at most once per second measured from
	/// it.
	/// </summary>
	private float last_update_fuel ;

	public float fuel_tank_capacity = 1000f ;
	public float current_fuel_left = 1000f ;
	/// <summary>
	/// Fraction of the tank, current_fuel_left / fuel_tank_capacity; it is not updated once fuel
	/// goes negative.
	/// </summary>
	public  float fuel_percent =1 ;

	public  ParticleSystem  	smoke_system ;		// pentru fum la tractor

	public  GameObject  		crash_particles ;	// pentru crash, pe hood

	public VehicleController 	vehicleController ;
	public Vector3 				prevPosition ;

	[HideInInspector]
	public bool 				working ;
	[HideInInspector]
	public int 					working_phase ;
	[HideInInspector]
	public int 					current_farm = -1 ;
	[HideInInspector]
	public bool 				entered_farm ;
	/// <summary>
	/// Implement animation direction read by LateUpdate: -1 lowering, 1 raising, 0 idle; reset to 0
	/// once the pivots snap to their end angle.
	/// </summary>
	private int 				lower_parts ;


	[HideInInspector]public bool auto_driving ;

	private Point  				current_point ;
	[HideInInspector]public Transform minimap_icon ;

	private int 				currentColor ;//0 arado 1 semanat 2 grau 3 porumb

	
	// combine capacity
	public float 				combine_capacity = 200f ;

	public AudioSource 			start_engine ;
	public AudioSource 			stop_engine ;

	private bool 				trailer_attached ;	//false nothing attached, true something attached -> not trailer since remorca will be a trailer too


	public Trailer 				trailer ;				// for rider to know what trailer he bought
	/// <summary>
	/// Joint added to this vehicle by AttachTrailer; LowerMachinery rewrites its twist limits, so
	/// it must exist whenever that runs with a trailer set.
	/// </summary>
	private CharacterJoint 		trailer_joint ;
	public  GameObject 			trailer_attach ;		// to give some offset when attaching (la remorca)

	public BoxCollider 			harvest_collider ;
	/// <summary>
	/// Incremented once per harvested plant; LateUpdate stops work when it reaches
	/// combine_capacity.
	/// </summary>
	public  float 				combine_harvest_progress ;
	public Transform 			combine_unload_pivot ;
	private int 				unload_combine_anim = 0 ;	// 0 false , 1 for true, -1 for having to unload too

	/// <summary>
	/// 0 after harvesting wheat, 1 after corn, -1 before any harvest.
	/// </summary>
	[HideInInspector]public int 	harvested_plant_type = -1 ;
	public ParticleEmitter 		unload_particles ;
	public GameObject 			combine_unload_point ;

	public Animation 			driver_anim ;					// the driver in cabin at steering wheel
	public float steer_anim = 0.1f ;

	/// <summary>
	/// Set by StartStopEngine(true); one second after engine_last_update, LateUpdate clears it and
	/// turns the engine sounds back on.
	/// </summary>
	private bool 				ignited_engine ;
	private float 				engine_last_update ;

	/// <summary>
	/// Cleared by StartStopEngine(false); fuel is burned only while this is true, and an empty tank
	/// forces it off.
	/// </summary>
	private bool engine_on = true ;





	// Use this for initialization
	void Start ()
	{
		// The steer clip gets zero speed and full weight so it never plays by itself; LateUpdate
		// scrubs it by setting normalizedTime.
		if (driver_anim != null)
		{
			driver_anim["steer"].speed = 0f ;
			driver_anim["steer"].enabled = true ;
			driver_anim["steer"].weight = 1f ;
		}

		// Smoke starts off; LateUpdate plays it only within a speed band.
		smoke_system.Stop ();

		// sound
		sound_controller.playsounds = true ;


		if (unload_particles != null)
		{
		}


		// TURN OFF LIGHTS
		Headlights (0) ;	// only projection light
		RearLights (false) ;
		StopLights (false) ;
	}
	

	// --------------------------------------------------------------------------------
	// trigger via vehicle
	// --------------------------------------------------------------------------------
	void OnTriggerEnter(Collider col)
	{
		// trailer attached
		if(col.tag == "Trailer_Attach" && trailer == null )			// so it doesn't overlap
		{
			// The trailer is stored before the compatibility checks, so an incompatible trailer
			// stays referenced until OnTriggerExit clears it; while it is set, the trailer == null
			// test blocks any other attach.
			trailer = col.transform.parent.gameObject.GetComponent<Trailer>() ;

			if (trailer.can_be_attached)
			{
				// Tractors with main_id below 20 take trailer ids 1, 2 or 3, other tractors only
				// id 3, and combines take ids 0 or 4.
				if (tractor_or_combine == 0 )
				{
					if (main_id < 20){
						if (trailer.id == 1 || trailer.id == 2 || trailer.id == 3 )
						{
							AttachTrailer() ;
						}
					}
					else
					{
						if (trailer.id == 3 )
						{
							AttachTrailer() ;
						}
					}
				}


				if ( tractor_or_combine == 1 )
				{
					if (trailer.id == 0 || trailer.id == 4)
					{
						AttachTrailer() ;
					}
				}
			}
		}


		if (col.tag == "farm")
		{
			// The Farm id is used directly as an index into main.farms, so Farm ids must match
			// that list's order; current_farm is set even for farms the player doesn't own.
			current_farm = col.gameObject.GetComponent<Farm>().id ;
			main.farm = main.farms[current_farm] ;

			// Only an owned farm, where GetOwnedFarm returns 1, counts as entered; otherwise the
			// purchase prompt is shown.
			if(Level.GetOwnedFarm(col.gameObject.GetComponent<Farm>().id) == 1)
			{
				entered_farm = true ;
				main.EnteredFarm (true) ;
			}
			else
			{
				main.CloseMsgPanel () ;
				main.msg_purchase_field.SetActive(true) ;
			}
	}
	else if (col.tag == "Wheat")
		{
			// combina in grau
			if (trailer != null)
			{
				// Wheat is cut only by head id 0 and only while working: each plant is set to
				// plant state 2, bumps the harvest counter and lets the farm recheck whether the
				// field is done.
				if (trailer.id == 0 )
				{
					if (working)
					{
						col.transform.parent.gameObject.GetComponent<Plant>().SetActivePlant(2);
						harvested_plant_type = 0 ;
						main.farms[current_farm].CheckFinishedState_grau();

						SetHarvestProgressBar () ;
					}
				}
			}
			else
			{
				// Driving into crops with no head shows the no-head message; a wrong head, or a
				// right head while not working, does nothing.
				main.CloseMsgPanel () ;
				main.msg_no_head.SetActive(true);
			}
		}
		else if (col.tag == "Corn")
		{
			if (trailer != null)
			{
				// Corn mirrors the wheat branch with head id 4 and harvested_plant_type 1.
				if (trailer.id == 4 )
				{
					if (working)
					{
						col.transform.parent.gameObject.GetComponent<Plant>().SetActivePlant(2);
						harvested_plant_type = 1 ;
						main.farms[current_farm].CheckFinishedState_porumb();

						SetHarvestProgressBar () ;
					}
				}
			}
			else
			{
				main.CloseMsgPanel () ;
				main.msg_no_head.SetActive(true);
			}
		}
		else if (col.tag == "point_gas")
		{
			// Only the last entered point is remembered; it stays hidden while the vehicle is
			// inside and is shown again by OnTriggerExit.
			current_point = col.gameObject.GetComponent<Point>() ;
			current_point.Hide() ;

			main.Fuel () ;
		}
		else if (col.tag == "point_sell")
		{
			current_point = col.gameObject.GetComponent<Point>() ;
			current_point.Hide() ;

			main.CloseMsgPanel () ;
			main.msg_sell_harvest.SetActive (true) ;
		}
		else if (col.tag == "point_animals")
		{
			current_point = col.gameObject.GetComponent<Point>() ;
			current_point.Hide() ;

			main.CloseMsgPanel () ;
			main.msg_animals.SetActive (true) ;
			main.animals.RefreshAnimals () ;
		}
		else if (col.tag == "point_missions")
		{
			current_point = col.gameObject.GetComponent<Point>() ;
			current_point.Hide() ;

			main.CloseMsgPanel () ;
			main.msg_wood.SetActive (true) ;
			main.wood.Refresh () ;

		}
		else if (col.tag == "tutorial_trigger")
		{
			main.map.DisableTutorialTrigger () ;

			// Zeroing both endpoints collapses the guide line.
			main.line_renderer.SetPosition (0, Vector3.zero);
			main.line_renderer.SetPosition (1, Vector3.zero);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if (col.tag == "farm")
		{
			if (entered_farm)
			{
				entered_farm = false ;
				current_farm = -1 ;
				main.EnteredFarm (false) ;
			}

			// current_farm is reset on leaving any farm trigger, owned or not, so Work and
			// AutoDrive must not index main.farms after this.
			current_farm = -1 ;
		}
		else if(col.tag == "Trailer_Attach")
		{
			// for case entered with vehicle , then exited same time
			if (trailer != null && !trailer_attached)	
			{
				// A trailer still hitched to another vehicle stays unattachable.
				if (trailer.attached_to_vehicle == this)
					trailer.can_be_attached = true ;
				// Clearing the reference reopens the trailer == null gate in OnTriggerEnter; after
				// Detach, trailer_attached is false, so this is also what drops a detached
				// trailer.
				trailer = null ;
			}
		}

		else if (col.tag == "point_gas" || col.tag == "point_animals" || col.tag == "point_sell" || col.tag == "point_missions")
		{
			if (current_point != null)
			{
				current_point.Unhide() ;
			}
		}
	}



	public void SetHarvestProgressBar()
	{
		try
		{
			// Each call adds one plant; with the default combine_capacity of 200, the combine is
			// full after 200 plants.
			combine_harvest_progress ++ ;
		}
		catch (Exception)
		{
			Debug.Break();
		}
	}

	/// <summary>
	/// Runs in a fixed order: parking, painting, engine sound, steering, fuel, speed cap,
	/// combine-full check, unload pipe, tutorial, smoke, minimap, implement animation, and last the
	/// velocity clamp, which uses the maxSpeed chosen earlier in the same frame.
	/// </summary>
	void LateUpdate()
	{
		// daca nu conducem , opreste-te
		if ( main.curr_driving_vehicle != runtime_id && !auto_driving)
		{
			// A vehicle that is neither driven nor auto-driving has its velocity zeroed every
			// frame, so it stays parked.
			GetComponent<Rigidbody>().velocity = Vector3.zero ;
		}

		if (working && current_farm != -1)
		{
			if (working_phase == 1 || working_phase == 2)
			{
				// A new painting coroutine is started every frame while plowing (phase 1) or
				// seeding (phase 2) on a farm; combines keep working_phase 0, so they never paint.
				StartCoroutine (main.basic_painting.PaintTexture (main.farms[current_farm], 256, trailer.center_of_action, currentColor,runtime_id,trailer.plow_paint_pixels));
			}
		}
		
		// pt sunet de motor , dupa 1 seconda trece la sunet normal
		if ( ignited_engine && Time.time - engine_last_update > 1f )
		{
			ignited_engine = false ;

			sound_controller.playsounds = true ;
		}

		if(driver_anim != null)
		{
			// Maps steerInput -1..1 to normalizedTime 0..1 (-1 gives 0, 0 gives 0.5, 1 gives 1)
			// and eases toward it; at 60 fps each step covers about 4/60, or 0.067, of the
			// remaining gap.
			driver_anim ["steer"].normalizedTime = Mathf.Lerp (driver_anim ["steer"].normalizedTime, (vController.steerInput / 2f + 0.5f), Time.deltaTime * 4f);

		}



		// Fuel ticks at most once per second, and only while the engine is on and the vehicle is
		// driven or working; a full 1000 tank lasts 1000 ticks, and after the first tick
		// fuel_percent is 999/1000 = 0.999.
		if (current_fuel_left > 0)
		{
			if (Time.time - last_update_fuel > 1)
			{
				// The same gate switches the engine sound, so idle vehicles fall silent.
				if ( engine_on && ((main.curr_driving_vehicle == runtime_id )|| working))
				{
					if (!sound_controller.playsounds)
					{
						sound_controller.playsounds = true ;
					}

					// consuma combustibil
					current_fuel_left -- ;
					// Fuel can drop below zero when it was fractional (0.5 becomes -0.5); the
					// percent then keeps its last non-negative value.
					if (current_fuel_left >= 0)
					{
						fuel_percent = current_fuel_left/fuel_tank_capacity ;
					}

				}
				else
				{
					if (sound_controller.playsounds)
					{
						sound_controller.playsounds = false ;
					}
				}

				last_update_fuel = Time.time ;
			}
		}
		else
		{
			// An empty tank stops the driven vehicle's engine once: engine_on becomes false, so
			// the out-of-fuel message isn't reopened each frame, and StartStopEngine(true) refuses
			// to start while fuel is not positive.
			if (main.curr_driving_vehicle == runtime_id && engine_on)
			{
				
				StartStopEngine (false) ;

				main.CloseMsgPanel () ;
				main.msg_out_of_fuel.SetActive (true) ;
			}
		}		


		// For a tractor in gear 1 or higher, the cap is 4.35 while working with an implement, 8.4
		// while towing without working and 13.7 with nothing attached; any vehicle in a lower gear
		// gets 3.4, and main_id 20 or more keeps its previous cap in forward gears.
		if (vController.drivetrain.gear >= 1)
		{
			if (main_id < 20)	// tractor
			{
				if(trailer != null)
				{
					// nu cred ca e buna ideea
					if(working)
					{
						maxSpeed = 4.35f ;	// jumate

						if(vController.vehicleSpeed > 1){
						}
					}
					else
					{
						maxSpeed = 8.4f ;

						if(trailer.particles != null)
						{
						}

					}
				}
				else
				{
					maxSpeed = 13.7f ;
				}


			}

		}
		else
		{
			maxSpeed = 3.4f ;
		}
		




		// When the count reaches capacity (200/200 = 1), tutorial step 6 advances, work stops, and
		// AutoDrive, which toggles, is called to switch auto-drive off.
		if(tractor_or_combine == 1 && combine_harvest_progress / combine_capacity >= 1f)
		{
			// turn off working
			if(working){
				if(main.tutorial.curr_tut == 6){
					main.tutorial.ShowNext () ;
				}
				Work (false) ;
			}
			// deactivam auto drive
			if(auto_driving){
				this.AutoDrive();
			}
		}

		if(unload_combine_anim == 1)
		{
			// Eases the pipe's yaw toward 90 degrees at rate deltaTime*3 and snaps it to exactly
			// 90 past 89, since the lerp alone never arrives.
			combine_unload_pivot.localEulerAngles = new Vector3(combine_unload_pivot.localEulerAngles.x, Mathf.Lerp (combine_unload_pivot.localEulerAngles.y, 90f, Time.deltaTime*3f), combine_unload_pivot.localEulerAngles.z) ;
			

			if(combine_unload_pivot.localEulerAngles.y > 89f)
			{
				combine_unload_pivot.localEulerAngles = new Vector3(combine_unload_pivot.localEulerAngles.x, 90f, combine_unload_pivot.localEulerAngles.z) ;
				unload_combine_anim = 0 ;
			}
		}
		else if(unload_combine_anim == -1)
		{
			// Swings the pipe back toward 0 and snaps it below 1 degree; localEulerAngles reads
			// 0..360, so the check relies on approaching 0 from above.
			combine_unload_pivot.localEulerAngles = new Vector3(combine_unload_pivot.localEulerAngles.x, Mathf.Lerp (combine_unload_pivot.localEulerAngles.y, 0f, Time.deltaTime*3f), combine_unload_pivot.localEulerAngles.z) ;
			
			if(combine_unload_pivot.localEulerAngles.y < 1f)
			{
				combine_unload_pivot.localEulerAngles = new Vector3(combine_unload_pivot.localEulerAngles.x, 0f, combine_unload_pivot.localEulerAngles.z) ;
				unload_combine_anim = 0 ;	
			}
		}



		// TUTORIAL CONDITION
		if(main.tutorial.curr_tut == 8 && trailer != null && trailer.id == 3)
		{
			// Fires when trailer id 3 is exactly full during tutorial step 8, advancing the
			// tutorial and setting map trigger 4.
			if(trailer.percent_loaded / trailer.trailer_load_capacity == 1)
				{
				main.tutorial.ShowNext() ;

				main.map.SetTutorialTrigger (4) ;
			}
		}


		// pt particule fum tractor
		if(vController.vehicleSpeed > 8f && vController.vehicleSpeed < 20f)
		{
			// Smoke plays only while vehicleSpeed is strictly between 8 and 20; the isPlaying
			// checks avoid restarting the system every frame.
			if (!smoke_system.isPlaying )
			{
				smoke_system.Play () ;
			}

			
		}
		else
		{
			if (smoke_system.isPlaying )
			{
				smoke_system.Stop () ;
			}

		}

		// pt minimap icon
		if (minimap_icon != null)
		{
			// Setam icon pozitia vehicle
			minimap_icon.position = new Vector3(this.transform.position.x , minimap_icon.position.y , this.transform.position.z )  ;			// only on 2 axes


			// pt rotatie
			minimap_icon.eulerAngles = new Vector3(0,this.transform.eulerAngles.y,0)  ;
		}


		// LOWER PARTS MECHANICS
		if(trailer != null && lower_parts != 0)
		{
			// Implements with left and right wings are animated by their z angles; otherwise a
			// plow with pivots is animated.
			if (trailer.left_part != null)
			{
				if (lower_parts == -1)
				{
					// The right wing uses LerpAngle because its target is negative while
					// localEulerAngles reads back in 0..360 (-20 reads as 340); only the left wing
					// is tested for the end, and both are snapped together.
					trailer.left_part.localEulerAngles = new Vector3(trailer.left_part.localEulerAngles.x, trailer.left_part.localEulerAngles.y, Mathf.Lerp (trailer.left_part.localEulerAngles.z, trailer.lowering_degree , Time.deltaTime * 1f));
					trailer.right_part.localEulerAngles = new Vector3(trailer.right_part.localEulerAngles.x, trailer.right_part.localEulerAngles.y, Mathf.LerpAngle (trailer.right_part.localEulerAngles.z, -trailer.lowering_degree , Time.deltaTime * 1f));
				
					if(trailer.left_part.localEulerAngles.z >= trailer.lowering_degree - 1f)
					{
						trailer.left_part.localEulerAngles = new Vector3(trailer.left_part.localEulerAngles.x, trailer.left_part.localEulerAngles.y, trailer.lowering_degree);
						trailer.right_part.localEulerAngles = new Vector3(trailer.right_part.localEulerAngles.x, trailer.right_part.localEulerAngles.y, -trailer.lowering_degree);
						lower_parts = 0 ;
					}
				}
				else if (lower_parts == 1)
				{
					trailer.left_part.localEulerAngles = new Vector3(trailer.left_part.localEulerAngles.x, trailer.left_part.localEulerAngles.y, Mathf.Lerp (trailer.left_part.localEulerAngles.z, 0 , Time.deltaTime * 1f));
					trailer.right_part.localEulerAngles = new Vector3(trailer.right_part.localEulerAngles.x, trailer.right_part.localEulerAngles.y, Mathf.LerpAngle (trailer.right_part.localEulerAngles.z, 0 , Time.deltaTime * 1f));
					
					if(trailer.left_part.localEulerAngles.z <= 1f)
					{
						trailer.left_part.localEulerAngles = new Vector3(trailer.left_part.localEulerAngles.x, trailer.left_part.localEulerAngles.y, 0);
						trailer.right_part.localEulerAngles = new Vector3(trailer.right_part.localEulerAngles.x, trailer.right_part.localEulerAngles.y, 0);
						lower_parts = 0 ;
					}
				}
			}
			else if (trailer.plow_pivot0 != null)
			{
				if (lower_parts == -1)
				{
					// Lowering turns pivot0 to 30 degrees yaw and pivot1 to 90 degrees roll at
					// rate deltaTime*2; both snap when pivot0 passes 29.
					trailer.plow_pivot0.localEulerAngles = new Vector3(trailer.plow_pivot0.localEulerAngles.x, Mathf.Lerp(trailer.plow_pivot0.localEulerAngles.y, 30f , Time.deltaTime * 2f), trailer.plow_pivot0.localEulerAngles.z);

					trailer.plow_pivot1.localEulerAngles = new Vector3(trailer.plow_pivot1.localEulerAngles.x, trailer.plow_pivot1.localEulerAngles.y, Mathf.Lerp(trailer.plow_pivot1.localEulerAngles.z, 90f , Time.deltaTime * 2f));

					if(trailer.plow_pivot0.localEulerAngles.y >= 29f)
					{
						trailer.plow_pivot0.localEulerAngles = new Vector3(trailer.plow_pivot0.localEulerAngles.x, 30f , trailer.plow_pivot0.localEulerAngles.z );

						trailer.plow_pivot1.localEulerAngles = new Vector3(trailer.plow_pivot1.localEulerAngles.x, trailer.plow_pivot1.localEulerAngles.y ,90f);

						lower_parts = 0 ;
					}
				}
				else if (lower_parts == 1)
				{
					// Raising returns both pivots to 0 and snaps them once pivot0 reaches 1 degree
					// or less.
					trailer.plow_pivot0.localEulerAngles = new Vector3(trailer.plow_pivot0.localEulerAngles.x, Mathf.Lerp(trailer.plow_pivot0.localEulerAngles.y, 0 , Time.deltaTime * 2f), trailer.plow_pivot0.localEulerAngles.z);

					trailer.plow_pivot1.localEulerAngles = new Vector3(trailer.plow_pivot1.localEulerAngles.x, trailer.plow_pivot1.localEulerAngles.y, Mathf.Lerp(trailer.plow_pivot1.localEulerAngles.z, 0 , Time.deltaTime * 2f));

					if(trailer.plow_pivot0.localEulerAngles.y <= 1f)
					{
						trailer.plow_pivot0.localEulerAngles = new Vector3(trailer.plow_pivot0.localEulerAngles.x, 0 , trailer.plow_pivot0.localEulerAngles.z );
						
						trailer.plow_pivot1.localEulerAngles = new Vector3(trailer.plow_pivot1.localEulerAngles.x, trailer.plow_pivot1.localEulerAngles.y , 0);
						
						lower_parts = 0 ;
					}
				}
			}
		}


		// limit speed
		if (main_id < 20)		// tractor
		{
			// The clamp keeps the direction and scales the length down to maxSpeed: velocity
			// (6,0,8), length 10, with cap 8.4 becomes (5.04,0,6.72).
			if (GetComponent<Rigidbody>().velocity.magnitude>=maxSpeed) {

				Vector3 st = GetComponent<Rigidbody>().velocity.normalized;
				st *=maxSpeed;
				GetComponent<Rigidbody>().velocity = st;
			}
		}


	}


	/// <summary>
	/// Work(true) needs current_farm to be a valid farm index and reads farm levels through Level:
	/// 2 or 3 blocks work, the plow needs 0 or 5, the seeder 1, and the combine 4 plus a head
	/// matching the field's seed type. Work(false) turns off the LED, raises the implement and
	/// resets working and working_phase.
	/// </summary>
	public void Work(bool w)
	{
		if (w)
		{
			// growing plowed very, return
			if(Level.GetFarmLevel(main.farms[current_farm].id) == 2 || Level.GetFarmLevel(main.farms[current_farm].id) == 3){
				main.CloseMsgPanel () ;
				main.msg_growing.SetActive (true) ;
			}
			else if(!working)
			{
				if(tractor_or_combine == 0)	// tractor
				{
					if(trailer == null)
					{
						// A tractor with nothing attached can't work, and the call returns
						// silently.
						return ;
					}


					if(trailer.id == 1)	// plow , arado
					{
						if(Level.GetFarmLevel(main.farms[current_farm].id) == 0 || Level.GetFarmLevel(main.farms[current_farm].id) == 5)	// during 5 plowed fully
						{
							main.sprite_work_ledoff.SetActive(false);
							main.sprite_work_ledon.SetActive(true);

							currentColor = 0 ;

							LowerMachinery (true, -5f) ;
							
							working = true ;
							
							working_phase = 1 ;	// arat
						}
						else
						{
							main.SetFarmWarning () ;
						}
					}
					else if(trailer.id == 2)	// Seeder or mechhead , aratul
					{
						// state 1 means plowed farm
						if(Level.GetFarmLevel(main.farms[current_farm].id) == 1)
						{
							currentColor = 1 ;
							
							// LowerMachinery(true) sets working here; working_phase 2 is written
							// on the vehicles entry for main.curr_driving_vehicle.
							LowerMachinery (true, -5f) ;
							// The seed type is stored per farm so the combine branch can later
							// compare it with its head.
							Level.SetSeedType(main.farms[current_farm].id, trailer.semanatoare_tip_seed);
							
							main.vehicles[main.curr_driving_vehicle].working_phase = 2 ;	// semanam 
						}
						else
						{
							main.SetFarmWarning () ;
						}
					}
				}
				else if(tractor_or_combine == 1)	// combina
				{
					Debug.Log (Level.GetFarmLevel(main.farms[current_farm].id));

					if(Level.GetFarmLevel(main.farms[current_farm].id) == 4 )
					{
						// The combine head must match the seed type stored by the seeder;
						// working_phase stays 0, so harvesting doesn't paint.
						if(trailer.cap_combina_tip == Level.GetSeedType(main.farms[current_farm].id))
						{
							main.sprite_work_ledoff.SetActive(false);
							main.sprite_work_ledon.SetActive(true);

							LowerMachinery (true, -5f) ;
						}
						else
						{
							main.CloseMsgPanel () ;
							main.msg_wrong_head.SetActive (true) ;
						}
						
					}
					else
					{
						main.SetFarmWarning () ;
					}
				}
			}
		}
		else
		{
			main.sprite_work_ledoff.SetActive(true);
			main.sprite_work_ledon.SetActive(false);

			LowerMachinery (false , 0f) ;	// for both
			
			working = false;
			working_phase = 0 ;
		}
	}
	
	
	/// <summary>
	/// Starting needs positive fuel and releases the handbrake; the one-second ignited_engine
	/// window plays the start clip before LateUpdate turns the engine sounds on. Stopping sets gas
	/// to 0 and full handbrake, turns the headlights off (and the HUD too if this vehicle is
	/// driven), and ends work and auto-drive.
	/// </summary>
	public void StartStopEngine(bool start)
	{
		if(start)
		{

			if (current_fuel_left > 0f)
			{
				ignited_engine = true ;
				
				engine_on = true ;

				start_engine.Play();
				engine_last_update = Time.time ;

				vController.handbrakeValue = 0f ;

			}
		}
		else
		{
			engine_on = false ;
			sound_controller.playsounds = false ;

			stop_engine.Play();	// stop engine sound

			vController.gas = 0;

			vController.handbrakeValue = 1f ;

			Headlights (0) ;

			if(runtime_id == main.curr_driving_vehicle)
			{
				main.HeadlightsPhase (0) ;
			}

			if(working)
			{
				Work (false) ;
			}

			// deactivam auto drive
			if(auto_driving){
				this.AutoDrive();
			}
		}
	}

	/// <summary>
	/// Toggles auto-drive. Switching it on needs a valid current_farm for its waypoints, hands
	/// control from VehicleController to the AutoDrive script, levels pitch and roll while keeping
	/// yaw, and freezes X and Z rotation so the vehicle can't tip. Switching it off restores manual
	/// control, clears all constraints and zeroes velocity.
	/// </summary>
	public void AutoDrive()
	{
		if(!auto_driving)
		{
			InputController.IsAutoDrive = true;
			gameObject.GetComponent<VehicleController>().enabled = false ;

			auto_drive_script.Drive (true,main.farms[current_farm].auto_drive_waypoints) ;

			transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0) ;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ ;
			// Assigning and then OR-ing leaves both X and Z rotation frozen.
			GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX ;

			main.sprite_autodrive_ledoff.SetActive(false);
			main.sprite_autodrive_ledon.SetActive(true);
			
			auto_driving = true;

			// Detach stays hidden while auto-driving; LowerMachinery(false) won't show it then
			// either.
			main.btn_detach.SetActive(false);
		}
		else
		{
			InputController.IsAutoDrive = false;
			auto_drive_script.Drive (false,null) ;
			gameObject.GetComponent<VehicleController>().enabled = true ;

			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None ;

			main.sprite_autodrive_ledoff.SetActive(true);
			main.sprite_autodrive_ledon.SetActive(false);
			
			auto_driving = false;

			main.btn_detach.SetActive(true);
			
			GetComponent<Rigidbody>().velocity = Vector3.zero ;
		}
	}


	//--------- LIGHTS --------
	public void StopLights(bool on)
	{
		// Applies the same state to every stop light; Start switches them all off.
		for (int i = 0 ; i < stops.Length ; i++)
		{
			stops[i].TurnLight (on) ;
		}
	}

	/// <summary>
	/// Cycles 0 to 1 to 2 and back to 0, then returns the new phase; any other phase is returned
	/// unchanged.
	/// </summary>
	public int HeadlightSwitch()
	{
		if (headlight_phase == 0)
		{
			Headlights(1) ;
		}
		else if (headlight_phase == 1)
		{
			Headlights(2) ;
		}
		else if (headlight_phase == 2)
		{
			Headlights(0) ;
		}

		return headlight_phase ;
	}


	// ---- trailer -------

	// attach trailer mechanics
	private void AttachTrailer()
	{
		// set rb position bcs it can pass by main col
		trailer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None ;
		// The trailer's constraints were cleared first because Detach freezes it; it is then
		// snapped to trailer_attach and this vehicle's rotation before the joint is made.
		trailer.transform.position = new Vector3(trailer_attach.transform.position.x ,trailer_attach.transform.position.y,trailer_attach.transform.position.z ) ;
		trailer.transform.rotation = transform.rotation ;
		
		
		// Marks the trailer as taken, so no other vehicle's trigger attaches it.
		trailer.can_be_attached = false ;
		
		// zoom cam
		main.main_camera.ZoomTrailer (true) ;
	

		// attach
		if(gameObject.GetComponent<CharacterJoint>() == null)
		{
			// A joint is added only when none exists, and trailer_joint is assigned only in that
			// case.
			gameObject.AddComponent<CharacterJoint>();
			trailer_joint = gameObject.GetComponent<CharacterJoint>() ;
		}
		
		trailer_joint.anchor = trailer_attach.transform.localPosition;
		trailer_joint.axis = new Vector3(1,0,0);
		trailer_joint.autoConfigureConnectedAnchor = true;
		trailer_joint.swingAxis = new Vector3(0,1,0);
		trailer_joint.connectedBody = trailer.GetComponent<Rigidbody>();



		// SoftJointLimit is a struct, so each limit is copied, edited and assigned back; the
		// trailer supplies its own swing and twist values.
		SoftJointLimit limit1 = trailer_joint.swing1Limit ;
		limit1.limit = trailer.swing_limit1 ;
		trailer_joint.swing1Limit = limit1 ;
		
		SoftJointLimit limit2 = trailer_joint.swing2Limit ;
		limit2.limit = trailer.swing_limit2 ;
		trailer_joint.swing2Limit = limit2 ;
		
		SoftJointLimit hlimit = trailer_joint.highTwistLimit ;
		hlimit.limit = trailer.high_twist ;
		trailer_joint.highTwistLimit = hlimit ;
		
		SoftJointLimit llimit = trailer_joint.lowTwistLimit ;
		llimit.limit = trailer.low_twist ;
		trailer_joint.lowTwistLimit = llimit ;
		
		main.btn_detach.SetActive(true) ;		// detach button
		
		trailer_attached = true ;
		// Lets other vehicles' OnTriggerExit see that this trailer is hitched here.
		trailer.attached_to_vehicle = this ;
		

		// combina
		if(tractor_or_combine == 1)
		{
			// The combine's harvest trigger takes the head's collider size, so the cutting area
			// matches the head.
			harvest_collider.size =  trailer.coll.size ;	// capacitate combina
		}

		// seeder
		if (trailer.id == 2)
		{
			// Attaching a seeder asks for a seed type right away.
			main.CloseMsgPanel () ;
			main.msg_choose_seed.SetActive(true) ;

		}

		// tutorial
		if (main.tutorial.curr_tut == 1)
		{
			// Tutorial steps 1, 5 and 7 advance when trailer ids 1, 0 and 3 are attached, in that
			// order.
			if(trailer.id == 1)
			{
				main.tutorial.ShowNext () ;
				
				main.map.SetTutorialTrigger (1) ;
			}
		}
		else if (main.tutorial.curr_tut == 5)
		{
			if(trailer.id == 0)
			{
				main.tutorial.ShowNext () ;
			}
		}
		else if (main.tutorial.curr_tut == 7)
		{
			if (trailer.id == 3)
			{
				main.tutorial.ShowNext () ;
			}
		}


		main.SetGUIButtons () ;
	}
	
	
	
	// detach Trailer
	public void Detach()
	{
		// detach
		trailer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition ;

		// The trailer was frozen in place above so it stays where it is dropped; AttachTrailer
		// clears those constraints again.
		if(trailer_joint != null)
		{
			trailer_joint.connectedBody = null;
		}	
		
		// Destroying the joint makes the next AttachTrailer add a new one. The trailer reference
		// is kept, and OnTriggerExit drops it once the vehicle leaves the hitch trigger.
		Destroy(gameObject.GetComponent<CharacterJoint>());
		
		// deactivam buutoane
		main.btn_detach.SetActive(false) ;
		main.btn_autodrive.SetActive(false) ;
		main.btn_work.SetActive(false) ;

		

		trailer_attached = false ;
		
		
		//Cameras 
		main.main_camera.ZoomTrailer (false) ;
		
		
		// Turns back on the trailer collider that LowerMachinery(true) turns off.
		trailer.coll.gameObject.SetActive(true);
	}
	
	public CharacterJoint Gettrailer_joint()
	{
		return trailer_joint ;
	}


	/// <summary>
	/// Does nothing when trailer is null; otherwise it needs trailer_joint. Lowering turns off the
	/// trailer collider, uses the trailer's higher_limit and lower_limit twist, sets working and
	/// starts the lowering animation and rotating head. Raising restores high_twist and low_twist,
	/// the collider and the raising animation.
	/// </summary>
	public void LowerMachinery (bool on , float lower_pos)
	{
		if (trailer != null )
		{
			if(on)
			{
				trailer.coll.gameObject.SetActive (false);

				SoftJointLimit hlimit = trailer_joint.highTwistLimit ;
				hlimit.limit = trailer.higher_limit ;
				trailer_joint.highTwistLimit = hlimit ;
				
				SoftJointLimit llimit = trailer_joint.lowTwistLimit ;
				llimit.limit = trailer.lower_limit ;
				trailer_joint.lowTwistLimit = llimit ;
				
				
				working = true ;
				
				// lower plow anims
				if ((trailer.left_part != null && trailer.right_part != null) || trailer.plow_pivot0 != null)
				{
					lower_parts = -1 ;
				}

				if (trailer.rotate_head != null)
				{
					trailer.rotate_head.rotate = true ;
				}

				main.btn_detach.SetActive(false);

			}
			else
			{
				SoftJointLimit hlimit = trailer_joint.highTwistLimit ;
				hlimit.limit = trailer.high_twist ;
				trailer_joint.highTwistLimit = hlimit ;
				
				SoftJointLimit llimit = trailer_joint.lowTwistLimit ;
				llimit.limit = trailer.low_twist ;
				trailer_joint.lowTwistLimit = llimit ;
				
				
				trailer.coll.gameObject.SetActive (true);
				
				working = false;

				if (trailer.rotate_head != null)
				{
					trailer.rotate_head.rotate = false ;
				}

				// plows
				if ((trailer.left_part != null && trailer.right_part != null) || trailer.plow_pivot0 != null)
				{
					lower_parts = 1 ;
				}


				if (!auto_driving)
				{
					main.btn_detach.SetActive(true);
				}
			}
		}
	}


	// --- combine unload animation ---
	public void UnloadCombine(bool unload)
	{
		if(unload){
			// LateUpdate swings the pipe out to 90 degrees for 1 and back to 0 for -1.
			unload_combine_anim = 1 ;
		}
		else{
			unload_combine_anim = -1 ;
		}
	}



	private void Headlights (int phase )		// 0 faruri off , 1 jos, 2 sus
	{
		// Phase 0 turns off the projector and both beam sets; phase 1 only turns low beams on and
		// phase 2 only high beams, so going from 1 to 2 leaves the low beams lit until phase 0.
		if (phase == 0 )
		{
			projection_light.SetActive(false);
			
			for (int i = 0 ; i < low_beam.Length ; i++)
			{
				low_beam[i].TurnLight(false) ;
			}

			for (int i = 0 ; i < high_beam.Length ; i++)
			{
				high_beam[i].TurnLight(false) ;
			}

		}
		else if (phase == 1)
		{
			projection_light.SetActive(true);
			// Low beam tilts the projector to 10 degrees with a far plane of 15; high beam uses 5
			// degrees and 50.
			projection_light.transform.eulerAngles = new Vector3 (10,projection_light.transform.eulerAngles.y, projection_light.transform.eulerAngles.z) ;
			projection_light.gameObject.GetComponent<Projector>().farClipPlane = 15f ;

			for (int i = 0 ; i < low_beam.Length ; i++)
			{
				low_beam[i].TurnLight(true) ;
			}
		}
		else if (phase == 2)
		{
			projection_light.SetActive(true);
			projection_light.transform.eulerAngles = new Vector3 (5,projection_light.transform.eulerAngles.y, projection_light.transform.eulerAngles.z) ;
			projection_light.gameObject.GetComponent<Projector>().farClipPlane = 50f ;

			for (int i = 0 ; i < high_beam.Length ; i++)
			{
				high_beam[i].TurnLight(true) ;
			}
		}

		// The phase is stored even when it is not 0, 1 or 2.
		headlight_phase = phase ;
	}


	public void RearLights (bool on)
	{

		for (int i = 0 ; i < rear_lights.Length ; i++)
		{
			rear_lights[i].TurnLight(on) ;
		}
	}
}
