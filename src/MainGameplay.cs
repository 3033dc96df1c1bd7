/*
 * Runs the main gameplay scene. Awake loads the selected map prefab and spawns every owned vehicle
 * and machine, either at fixed spawn points on a first start or at transforms stored in Level,
 * then adds AI traffic and points the camera at the driven vehicle. OnEnable builds the minimap
 * and its icons and sets up the steering controls, and LateUpdate refreshes the dashboard every
 * frame for the vehicle at index curr_driving_vehicle. The vehicles and machineries lists are
 * shared state: their positions act as runtime ids and minimap icon slots, and many handlers
 * assume vehicles is not empty. Money is kept in memory; UI handlers such as Refill, Rescue and
 * PurchaseField spend it, and SaveGame writes it back to Level along with vehicles, farms and
 * produce.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGameplay : MonoBehaviour 
{
    [HideInInspector]
    public Farm farm;
    [HideInInspector]
    public int money = 1000000;
    public PauseMenu pause_menu;
    public Animals animals;
    public Wood wood;

    //*****************************************envirement
    [HideInInspector]
    public Map map;
    public Tutorial tutorial;
    public LineRenderer line_renderer;
    private GameObject grau_mic;
    private GameObject grau_mare;
    //********************************************************controllers
    public CameraController main_camera;
    public BasicPainting basic_painting;
    //************************************atmospheric effects
    public Transform sky_transform;
    public TOD_Sky sky_script;
    public TOD_Weather weather_script;
    public Light sun_light;
    //***********************************************************
    public static bool paused = false;
    private AI_Traffic[] traffic_scripts;
    [HideInInspector]
    public bool go = false;
    [HideInInspector]
    public int curr_driving_vehicle = 0;
    /// <summary>
    /// List position equals each Vehicle's runtime_id, because Awake and SpawnVehicle both assign
    /// the index at which the vehicle was appended.
    /// </summary>
    public List <Vehicle>vehicles;
    public List <Trailer>machineries;
    [HideInInspector]
    public Farm[] farms;
    public float currentTime;
    
    //****************************************************Panels
    //******************************************************dashboard
    public GameObject Panel_Dashboard;
    public GameObject Panel_Left;
    public GameObject Panel_Right;
    public GameObject Panel_Pause;
    public GameObject Panel_choose_drivingmode;
    public GameObject Panel_Saving;
    //*******************************************Messages
    public GameObject msg_plow,msg_seed,msg_cut,msg_no_head,msg_wrong_head,msg_choose_seed,msg_growing,
    msg_refill,msg_not_enough,msg_sell_harvest,msg_animals,msg_purchase_field,msg_out_of_fuel,msg_harvest,msg_sold_harvest,msg_wood,
    msg_wood_warn;
    public AudioSource ding;
    public GameObject btn_auto_save,btn_work,btn_autodrive,btn_detach,btn_brake,btn_brake_left,btn_shop,pause_btn_purchase;
    public GameObject sprite_work_plowing,sprite_work_seeding,sprite_work_harvest,sprite_work_unload,sprite_work_ledon,sprite_work_ledoff;
    public GameObject sprite_autodrive_ledon,sprite_autodrive_ledoff;
    //*********************************************steering buttons
    public GameObject btn_steer_left,btn_steer_right;
    public TouchSteeringWheel steering_wheel;
    public GameObject gear_drive,gear_reverse;
    public GameObject sprite_lights_off, sprite_low_beam,sprite_high_beam;
    //****************************************************************gui labels
    public UILabel val_speed,val_money,val_money_shop,val_get,val_percent,val_progress;

    //********************************************************
    public UIWidget transition;
    public UILabel val_total_fuel_cost;
    private bool fade_to_transparent = false;

    //*********************************************************
    public UIProgressBar fuel_bar;
    //***************************************************************minimap
    public Transform Minimap_camera,Minimap_parent;
    /// <summary>
    /// Slot in minimap.vehicles that the next icon will fill. AddVehicleToMinimap increments it at
    /// the end of every call, so it stays equal to the list count only while each call adds exactly
    /// one icon.
    /// </summary>
    private int minimap_veh_count = 0;

    [HideInInspector]
    public Minimap minimap;
    /// <summary>
    /// 0 means the small minimap that follows the vehicle, 1 means the enlarged full-map view;
    /// MinimapZoom toggles it.
    /// </summary>
    private int minimap_zoom=0;
    public GameObject minimap_small,minimap_big;
    public GameObject minimap_tractor,minimap_combine,minimap_capcombina0,minimap_capcombina1,minimap_plow,minimap_seed,minimap_remorca;
    public RenderTexture minimap_small_texture,minimap_big_texture;

    //******************************************farm sound
    public AudioSource farm_ambient_sound;
    /// <summary>
    /// Round-robin index into map.spawnpoints_new_purchased; with three points, successive
    /// purchases use points 0, 1, 2, 0.
    /// </summary>
    private int new_spawn_vehicles_count = 0;

    /// <summary>
    /// Remembers the last value passed to BluePointsCombine, so LateUpdate turns the unload markers
    /// on only once rather than every frame.
    /// </summary>
    private bool blue_points_active = false;
    private bool doneOnce_buttonsactivation = false;
    private Trailer trailer;

    /// <summary>
    /// Replaces the in-memory balance with the stored one, so any change not yet saved with
    /// SaveGame is lost.
    /// </summary>
    public void UpdateMoney()
    {
        money = Level.GetMoney();
    }

    void Awake()
    {

        money = Level.GetMoney();

        // The prefab path comes from the stored map index; for example map 1 loads "Maps/map1".
        // The map must exist before anything else, because the farms, spawn points, waypoints and
        // rescue points all come from it.
        GameObject m = Instantiate(Resources.Load("Maps/map" + Level.GetMap()), Vector3.zero, Quaternion.identity) as GameObject; 
        map = m.GetComponent<Map>();
        // Farms and traffic reach back to this controller through the main references set here and
        // below.
        map.main = this;
        
        farms = map.farms;

        Debug.Log("this.farms====" + farms);
        for (int i = 0; i < farms.Length; i++)
        {
            farms[i].main = this;
        }
      
        // Applies the quality tier early so the culling, fog and shadow settings hold from the
        // first rendered frame.
        DeviceRange();
        //***************first start
        if (Level.GetFirstStart() == 0)
        {
            int count_vehicles = 0;
            int count_machineries = 0;
            curr_driving_vehicle = 0;
            // First start: walks catalog ids 0 to 18 and spawns only the owned ones. Ids below 8
            // become driveable vehicles and 8 to 18 become machinery, matching the prefab ranges
            // in GetVehicleByID.
            for (int i = 0; i < 19; i++)
            {
                if (Level.GetOwnedVehicle(i) == 1)
                {
                    if (i < 8)//vehicle
                    {
                        
                        // Id 0 spawns at spawn point 0 and every other owned vehicle id at point
                        // 1, so two owned ids other than 0 would share a point.
                        int pos = (i == 0) ? 0 : 1;//first tractor in the 0 index, combine in index 1
                        GameObject v = Instantiate(Resources.Load("Vehicles/" + GetVehicleByID(i)), map.spawnpoints_by_id[pos].position, map.spawnpoints_by_id[pos].rotation) as GameObject;
                        vehicles.Add(v.GetComponent<Vehicle>());
                        vehicles[count_vehicles].main = this;
                        vehicles[count_vehicles].vController.main = this;
                        // Each vehicle starts with full handbrake, no gas, a forward gear and a
                        // fully frozen rigidbody. LateUpdate releases them about one second after
                        // OnEnable, which keeps them from moving while the scene settles.
                        vehicles[count_vehicles].vController.handbrakeValue = 1.0f;
                        vehicles[count_vehicles].vController.gas = 0.0f;
                        vehicles[count_vehicles].vController.GearForward();
                        vehicles[count_vehicles].runtime_id = count_vehicles;
                        vehicles[count_vehicles].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                        count_vehicles++;
                    }
                    else//trailers
                    {
                        int pos;
                        // Maps machinery ids to spawn point indices: id 8 to point 2, 10 to 4, 13
                        // to 5, 16 to 6 and 18 to 3. Any other owned machinery id, for example 9,
                        // falls back to point 0.
                        switch (i)
                        {
                            case 8:
                                pos = 2; break;// cap combina 
                            case 10:
                                pos = 4; break;// plug
                            case 13:
                                pos = 5; break;// seeder
                            case 16:
                                pos = 6; break;// trailer
                            case 18:
                                pos = 3; break;//  cap combina 2
                            default:
                                pos = 0; break;
                        }

                        GameObject m1 = Instantiate(Resources.Load("Vehicles/" + GetVehicleByID(i)), map.spawnpoints_by_id[pos].position, map.spawnpoints_by_id[pos].rotation) as GameObject;
                        machineries.Add(m1.GetComponent<Trailer>());
                        machineries[count_machineries].main = this;
                        count_machineries++;
                    }
                }
            }
        }
           
        //*******************************load vehicles from saved game
        else
        {
            int count_pv = 0;
            for (int i = 0; i < 8; i++)
            {
                if(Level.GetOwnedVehicle(i)==1)count_pv++;
            }
            int count_n = 0;
            for (int i = 8; i < 19; i++)
            {
                if (Level.GetOwnedVehicle(i) == 1) count_n++;
            }
            
            int count_vehicles = 0;
            int count_machineries = 0;
            // The stored value is an index into the list being rebuilt. It lines up with the saved
            // vehicle only if spawning happens in the same id order, which this ascending loop
            // provides.
            curr_driving_vehicle= Level.GetLastDrivingVehicle();
            // The saved-game loop runs through id 21 inclusive. Ids 20 and 21 are also treated as
            // driveable vehicles ("truck0" and "truck1" from GetVehicleByID), and ids 8 to 19 as
            // machinery.
            for (int i = 0; i <= 21; i++)
            {
                if (Level.GetOwnedVehicle(i) == 1)
                {
                    if (i < 8||i>=20)//vehicle
                    {
                        // The position and the Euler rotation are read per catalog id, the same
                        // main_id keys that SaveGame writes, then rebuilt with Quaternion.Euler.
                        GameObject v = Instantiate(Resources.Load("Vehicles/" + GetVehicleByID(i)), new Vector3(Level.GetVehiclePosX(i), Level.GetVehiclePosY(i), Level.GetVehiclePosZ(i)), Quaternion.Euler (new Vector3 (Level.GetVehicleRotX(i), Level.GetVehicleRotY(i), Level.GetVehicleRotZ(i)))) as GameObject;
                       

                        vehicles.Add(v.GetComponent<Vehicle>());
                        vehicles[count_vehicles].main = this;
                        vehicles[count_vehicles].vController.main = this;
                        vehicles[count_vehicles].vController.handbrakeValue = 1.0f;
                        vehicles[count_vehicles].vController.gas = 0.0f;
                        vehicles[count_vehicles].vController.GearForward();
                        vehicles[count_vehicles].runtime_id = count_vehicles;
                        vehicles[count_vehicles].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                        // Restores the fuel saved as an int. Combine content comes back only for
                        // vehicles flagged as combines (tractor_or_combine == 1), matching what
                        // SaveGame stores.
                        vehicles[count_vehicles].current_fuel_left = Level.GetVehicleFuel(i);
                        if (vehicles[count_vehicles].tractor_or_combine == 1)
                        {
                            vehicles[count_vehicles].harvested_plant_type = Level.GetPlantCombine(i);
                            vehicles[count_vehicles].combine_harvest_progress =Level.GetProgressCombine(i);
                        }
                        count_vehicles++;
                       
                    }
                    else//trailers
                    {
                        GameObject m1 = Instantiate(Resources.Load("Vehicles/" + GetVehicleByID(i)), new Vector3(Level.GetVehiclePosX(i), Level.GetVehiclePosY(i), Level.GetVehiclePosZ(i)), Quaternion.Euler(new Vector3(Level.GetVehicleRotX(i), Level.GetVehicleRotY(i), Level.GetVehicleRotZ(i)))) as GameObject;
                        
                        machineries.Add(m1.GetComponent<Trailer>());
                        machineries[count_machineries].main = this;
                        count_machineries++;
                    }
                }
            }
        }

        // Map 2 gets no traffic and traffic_scripts stays null there, which is why
        // SwitchActiveVehicle checks the map again before touching the array.
        if (Level.GetMap() != 2)//no traffic in city
        {
            traffic_scripts = new AI_Traffic[map.waypoints.Length];
            for (int i = 0; i < map.waypoints.Length; i++)
            {
                bool trial = false;
                if (Level.free_ride == 0) trial = false;
                // Adds one AI_Traffic component per waypoint to this same GameObject and hands
                // each one the driven vehicle as a target. SwitchActiveVehicle later retargets
                // them through their truck field.
                traffic_scripts[i] = gameObject.AddComponent<AI_Traffic>();
                traffic_scripts[i].main = this;
                traffic_scripts[i].Go(map.waypoints[i].gameObject, vehicles[curr_driving_vehicle].gameObject, 150f, 250f, map.waypoints[i].closed, map.waypoints[i].Highway, map.waypoints[i].max_cars, false, trial);

            }
        }
        // Restores the saved time of day, which also decides in LateUpdate whether the farm
        // ambience plays.
        sky_script.Cycle.Hour = Level.GetCurrentTime();
        main_camera.main = this;
        // The camera needs the driven vehicle's camera set before the first frame; switching
        // vehicles later goes through VehicleSwitch instead.
        main_camera.veh_cameras = vehicles[curr_driving_vehicle].cameras;
        go = true;
        // The transition overlay starts visible; LateUpdate starts its fade-out once OnEnable has
        // requested it.
        transition.gameObject.SetActive(true);
    }


    void OnEnable()
    {
        // Pause sets the time scale to 0, so it is reset here to make sure the scene is never
        // entered frozen.
        Time.timeScale = 1.0f;
        steering_wheel.visible = false;//so it doesn't appear at first launch of MainGameplay scene
        // SetGUISteering lays out the brake and steering buttons for the stored driving mode, but
        // it may turn the wheel on. The next two lines hide and disable the wheel again until
        // HideMainPanels(true) or Pause(false) re-applies the mode.
        SetGUISteering();
        steering_wheel.visible = false;
        steering_wheel.enabled = false;
        btn_work.SetActive(false);
        btn_autodrive.SetActive(false);
        btn_detach.SetActive(false);

        // The minimap prefab follows the map index, for example "Minimaps/map_1". Because Awake
        // has already run, the vehicles and machineries exist and get icons in list order,
        // vehicles first.
        GameObject m = Instantiate(Resources.Load("Minimaps/map_" + Level.GetMap()), Vector3.zero, Quaternion.identity) as GameObject; 
        minimap = m.GetComponent<Minimap>();
        minimap.transform.parent = Minimap_parent;
        for (int i = 0; i < vehicles.Count; i++) AddVehicleToMinimap(i, 0);
        for (int i = 0; i < machineries.Count; i++) AddVehicleToMinimap(i, 1);
        // Farm unlock state is read by position, so minimap_farms[i] must correspond to owned-farm
        // index i, the same index PurchaseField records.
        for (int i = 0; i < minimap.minimap_farms.Length; i++) if (Level.GetOwnedFarm(i) == 1)minimap.minimap_farms[i].Unlock();
        minimap.Zoom(0);
        //*************** first play
        if (Level.GetFirstStart() == 0)
        {
            HideMainPanels(false);
            Panel_choose_drivingmode.SetActive(true);
            Level.SetFirstStart(1);
            Level.SetNewGame(1);//display fullscreen ad second time

        }
        else
        {
            // Resumes the tutorial from the stored step. Only stored values below 9 show a step; 9
            // or more leaves the tutorial hidden.
            tutorial.curr_tut = Level.GetLastTutorial();
            if (Level.GetLastTutorial() < 9)
            {
                tutorial.ShowNext();
            }

        }
      
        BluePointsCombine(false);
        InputController.RestartPressed();
        // Starts the one-second timer that LateUpdate uses to release the frozen vehicles.
        initial_last_update = Time.time;
        fade_to_transparent = true;
        go = true;

    }

  float initial_last_update;
  
    /// <summary>
    /// The ad module is cached and the reward handler subscribed only when ads have not been
    /// removed, so onMediaFinished never fires otherwise.
    /// </summary>
    void Start()
    {
        if (Level.GetRemoveAds() == 0)
        {

             AppTrackerAndroid.loadModuleToCache("inapp");
            AppTrackerAndroid.onMediaFinishedEvent += onMediaFinished;
        }
    }

    /// <summary>
    /// Ends with Level.showads at 0 when ads have not been removed and at 1 when they have; the
    /// argument is not read.
    /// </summary>
    public void ShowFullScreenAd(bool video)
    {

        Level.showads = 1;
        if (Level.GetRemoveAds() == 0)
        {
            Level.showads = 0;
        }

    }

    /// <summary>
    /// Grants 1000 to the stored balance only for a fully watched video, then copies the stored
    /// balance into money.
    /// </summary>
    void onMediaFinished(bool viewCompleted)
    {
        if (viewCompleted)
        {
            Level.SetMoney(Level.GetMoney()+1000);
            money = Level.GetMoney();
        }

    }



bool doneOnce=false;
   
    float playtime_last_update;
    int playtime_seconds = 0;

    bool disable_fog = false;
    
    //*************************************************
    float moneyfromsell;
    /// <summary>
    /// Starts at 0, so the first save prompt appears once Time.time passes 300 seconds.
    /// </summary>
    float last_update_autosave;
    /// <summary>
    /// Set by Fuel and read by Refill, so Refill charges whatever the last Fuel call computed.
    /// </summary>
    int fuel_cost=0;
    /// <summary>
    /// All per-frame dashboard work runs here, after the vehicles have moved in Update and physics,
    /// and only once Awake or OnEnable has set go.
    /// </summary>
    void LateUpdate()
    {
        if (go)
        {

            if (!doneOnce_buttonsactivation)
            {
                // Runs once, on the first gameplay frame, so the buttons match the driven
                // vehicle's trailer, gear and lights state before any event refreshes them.
                SetGUIButtons();
                doneOnce_buttonsactivation = true;
            }
            //*********************************gui info
            int sp = (int)vehicles[curr_driving_vehicle].vController.vehicleSpeed;
            val_speed.text = sp.ToString();
            if (vehicles[curr_driving_vehicle].fuel_percent != 0)
                fuel_bar.value = vehicles[curr_driving_vehicle].fuel_percent;
            else
                fuel_bar.value = 0;
            // The "#,####" and "#,##0" formats group thousands. "#,####" prints an empty string
            // for 0.
            val_get.text = Trailer.getCoin.ToString("#,####");
            // "#,##0" always prints at least one digit, so a zero balance shows "0"; 1234567 shows
            // as "1,234,567", with the separator taken from the current culture.
            val_money.text = money.ToString("#,##0");
            val_money_shop.text = money.ToString("#,##0");
            //************************************************

            if (fade_to_transparent)
            {
                // The flag is cleared straight away, so only one fade coroutine is started for
                // each OnEnable.
                StartCoroutine(FadeOut(transition, 2.5f));
                fade_to_transparent = false;
            }

            // The overlay is switched off as soon as its alpha drops to 0.1, before the 2.5 second
            // fade reaches 0, so it stops covering the scene a little early.
            if (transition.gameObject.activeSelf)
                if (transition.color.a <= 0.1f)
                {
                    transition.gameObject.SetActive(false);
                }
   
            //*****************Start just after loading
            if (Time.time - initial_last_update>1f && !doneOnce )
            {
                doneOnce = true;
                AudioListener.volume = 1;
                vehicles[curr_driving_vehicle].vController.handbrakeValue = 0.0f;

                for (int i = 0; i < vehicles.Count; i++)
                {
                  vehicles[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                  vehicles[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
                   

                }
                
            }
            //************************************************play time
            if (Time.time - playtime_last_update > 1f)
            {
                playtime_seconds++;
                playtime_last_update = Time.time;
            }
            //********************************minimap
            if (minimap_zoom == 0)//small
            {
                Minimap_camera.position = new Vector3(vehicles[curr_driving_vehicle].transform.position.x, Minimap_camera.position.y, vehicles[curr_driving_vehicle].transform.position.z);
            }
            else//zoom minimap
            {
                if (Level.GetMap() == 0)
                    Minimap_camera.position = new Vector3(512, Minimap_camera.position.y, 512);
                else if (Level.GetMap() == 1)
                    Minimap_camera.position = new Vector3(765, Minimap_camera.position.y, 765);
                else if (Level.GetMap() == 2)
                    Minimap_camera.position = new Vector3(512, Minimap_camera.position.y, 512);
            }
            //*****************************************tutorial waypoint
            if (map.is_tutorial_active)
            {
                // Draws a line at a fixed height of 100.5 from the driven vehicle to the active
                // tutorial trigger, map.tutorial_triggers[map.last_tut].
                line_renderer.SetPosition(0, new Vector3(vehicles[curr_driving_vehicle].transform.position.x, 100.5f, vehicles[curr_driving_vehicle].transform.position.z));
                line_renderer.SetPosition(1, new Vector3(map.tutorial_triggers[map.last_tut].transform.position.x, 100.5f, map.tutorial_triggers[map.last_tut].transform.position.z));
            }
            //***********************************************save timer
            if (Time.time - last_update_autosave > 300)
            {
                btn_auto_save.SetActive(true);
                last_update_autosave = Time.time;
            }

            //****************************farm ambient sound
            if ((sky_script.Cycle.Hour >0 && sky_script.Cycle.Hour <7) || sky_script.Cycle.Hour>19)
            {
                if (farm_ambient_sound.isPlaying)
                {
                  farm_ambient_sound.Stop();
                }
            }
            else
            {
                if (!farm_ambient_sound.isPlaying)
                {
                  
                    farm_ambient_sound.Play();

                }

            }


            //***************************************************

            if (vehicles[curr_driving_vehicle].tractor_or_combine == 0)//tractor
            {
                if (vehicles[curr_driving_vehicle].trailer!=null)
                {   //*******************work progress bar if not tractor           
                    if (vehicles[curr_driving_vehicle].trailer.id == 3)//trailer
                    {
                        if (!val_progress.gameObject.activeSelf)
                        {
                            val_progress.gameObject.SetActive(true);

                        }
                        val_progress.text = ((int)(vehicles[curr_driving_vehicle].trailer.percent_loaded / vehicles[curr_driving_vehicle].trailer.trailer_load_capacity * 100f)).ToString() + " %";
                    }
                    else
                    {
                        if (vehicles[curr_driving_vehicle].working)
                        {
                            
                            if (!val_progress.gameObject.activeSelf) val_progress.gameObject.SetActive(true);
                            // current_farm is -1 outside a farm; then the label stays visible but
                            // keeps its last text.
                            if (vehicles[curr_driving_vehicle].current_farm != -1)
                            {
                                val_progress.text = farms[vehicles[curr_driving_vehicle].current_farm].GetProgressBar().ToString() + " %";

                            }

                        }
                        else
                        {
                            if (val_progress.gameObject.activeSelf) val_progress.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (val_progress.gameObject.activeSelf) val_progress.gameObject.SetActive(false);
                }
            }
            else//combine
            {
                if (!val_progress.gameObject.activeSelf)
                {
                    
                    val_progress.gameObject.SetActive(true);

                }
                // A combine always shows its fill, for example 450 of a 1500 capacity gives "30
                // %". The cast truncates, so 29.9 shows as 29.
                int progress = (int)((vehicles[curr_driving_vehicle].combine_harvest_progress / vehicles[curr_driving_vehicle].combine_capacity) * 100f);
                val_progress.text = progress.ToString() + " %";
            }
    //**************************************************blue indicator points for completing trailers
            if (vehicles[curr_driving_vehicle].tractor_or_combine == 0)//tractor
            {
                if (vehicles[curr_driving_vehicle].trailer != null)
                {
                    if (vehicles[curr_driving_vehicle].trailer.id == 3)//trailer
                    {
                        if (!blue_points_active) BluePointsCombine(true);
                    }
                    else
                    {
                        //*********************************
                        BluePointsCombine(false);
                    }
                }
                else
                {

                    BluePointsCombine(false);
                }
            }
            else
            {
                //********************************************
                BluePointsCombine(false);
            }
    //**************************************sky sphere follow player

        sky_transform.position = vehicles[curr_driving_vehicle].transform.position;
               
        
    //*************************************************
        }
    }

    /// <summary>
    /// Stores the whole session through Level. Vehicles and machinery are keyed by main_id, their
    /// catalog id, rather than list index, which is what lets Awake find them again with its id
    /// loop.
    /// </summary>
    public void SaveGame()
    {
        // Resets the autosave timer and hides its button, so manual and prompted saves share one
        // 300 second interval.
        last_update_autosave = Time.time;
        btn_auto_save.SetActive(false);
        //********************************save vehicle,trailer transforms,fuel
        for (int i = 0; i < vehicles.Count; i++)
        {
            Level.SetVehiclePosX(vehicles[i].main_id, vehicles[i].transform.position.x);
            Level.SetVehiclePosY(vehicles[i].main_id, vehicles[i].transform.position.y);
            Level.SetVehiclePosZ(vehicles[i].main_id, vehicles[i].transform.position.z);
            Level.SetVehicleRotX(vehicles[i].main_id, vehicles[i].transform.eulerAngles.x);//local better here
            Level.SetVehicleRotY(vehicles[i].main_id, vehicles[i].transform.eulerAngles.y);
            Level.SetVehicleRotZ(vehicles[i].main_id, vehicles[i].transform.eulerAngles.z);
            // Fuel is stored truncated to an int, for example 37.9 becomes 37.
            Level.SetVehicleFuel(vehicles[i].main_id, (int)vehicles[i].current_fuel_left);
        }

        for (int i = 0; i < machineries.Count; i++)
        {
            Level.SetVehiclePosX(machineries[i].main_id, machineries[i].transform.position.x);
            Level.SetVehiclePosY(machineries[i].main_id, machineries[i].transform.position.y);
            Level.SetVehiclePosZ(machineries[i].main_id, machineries[i].transform.position.z);
            Level.SetVehicleRotX(machineries[i].main_id, machineries[i].transform.eulerAngles.x);//local better here
            Level.SetVehicleRotY(machineries[i].main_id, machineries[i].transform.eulerAngles.y);
            Level.SetVehicleRotZ(machineries[i].main_id, machineries[i].transform.eulerAngles.z);
        }
         //*********************************************************total time played from start of campaign
        Level.SetTotalTime(Level.GetTotalTime()+playtime_seconds);
        playtime_seconds = 0;
        // curr_tut points at the next step to show, so the one before it is stored and clamped at
        // 0: a curr_tut of 5 saves 4, and 0 saves 0. OnEnable then calls ShowNext from that value.
        Level.SetLastTutorial(Mathf.Max(tutorial.curr_tut-1, 0));//curr_tut nexr to show
        Level.SetMoney(money);
        Level.SetCurrentTime(sky_script.Cycle.Hour);
        Level.SetMilk(animals.milk);
        Level.SetEggs(animals.egs);
        Level.SetCheese(animals.cheese);
        Level.SetWood(wood.wood);
        //****************************
        for (int i = 0; i < farms.Length; i++)
        {
            farms[i].SaveControlTexture();
            // Both the small and the big grow progress are written from the same grow_plants_time
            // value.
            Level.SetSmallPlantGrowProgress(farms[i].id, farms[i].grow_plants_time);
            Level.SetBigPlantGrowProgress(farms[i].id, farms[i].grow_plants_time);
            Level.SetFarmPaintedPixels(farms[i].id, farms[i].paintedPixels);
            // Only farms at level 4 store their cut-plant count and cut-plant data.
            if (Level.GetFarmLevel(farms[i].id)==4)//needs truck for cutting plants
            {
                Level.SetFarmTotCutPlants(farms[i].id, farms[i].tot_cu_plants);
                farms[i].SaveCutPlants();
            }
        }
        //**************************save combine content
        for (int i=0;i<vehicles.Count;i++)
        {
            if (vehicles[i].tractor_or_combine == 1)
            {
                Level.SetPlantCombine(vehicles[i].main_id, vehicles[i].harvested_plant_type);
                Level.SetProgressCombine(vehicles[i].main_id, (int)vehicles[i].combine_harvest_progress);
            }
        }
        //**********************************save trailer content//wheat, corn
        for (int i=0;i<machineries.Count;i++)
        {
            // Only machinery id 3 carries content, so only its plant type, the truncated load, and
            // whether logs are on board (as 1 or 0) are stored.
            if (machineries[i].id == 3)
            {
                Level.SetPlantTrailer(machineries[i].main_id, machineries[i].plant_type);
                Level.SetProgressTrailer(machineries[i].main_id, (int)machineries[i].percent_loaded);
                if (machineries[i].wood_loaded)
                    Level.SetWoodInTrailer(machineries[i].main_id, 1);
                else
                    Level.SetWoodInTrailer(machineries[i].main_id, 0);
            }
        }

        // Marks that at least one save exists, then hides the saving panel that was shown while
        // this ran.
        Level.SetSavedOnce(1);
        Panel_Saving.SetActive(false);
    }

    void Update()
    {

        //***************************************pause/back
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles the pause state; on Android the back button also arrives as Escape.
            paused = !paused;
            Pause(paused);

        }

    }

    /// <summary>
    /// Pausing sets the time scale to 0, which stops physics and every deltaTime-driven fade, and
    /// mutes all audio. Resuming rebuilds the panels and steering before time and sound come back.
    /// </summary>
    public void Pause(bool on)
    {

        paused = on;
        if (on)
        {
            Time.timeScale = 0;
            AudioListener.volume = 0;
            steering_wheel.visible = false;
            HideMainPanels(false);
            CloseMsgPanel();
            Panel_Pause.SetActive(true);
            pause_menu.RefreshStats();
            pause_menu.SetPanel(3);
            tutorial.HidePause();
        }
        else
        {
            HideMainPanels(true);
            SetGUISteering();
            Panel_Pause.SetActive(false);
            tutorial.ShowPause();
            Time.timeScale = 1;
            AudioListener.volume = 1;
        }
    }

    /// <summary>
    /// A true argument shows the dashboard and side panels and re-applies the steering layout;
    /// false hides the panels but leaves the steering widgets as they are.
    /// </summary>
    public void HideMainPanels(bool on)
    {
        
        Panel_Dashboard.SetActive(on);
        Panel_Left.SetActive(on);
        Panel_Right.SetActive(on);
        if (on)
        {
            SetGUISteering();
        }
    }

//***************************************************
    public void SpawnVehicle(int v_id)
    {

        if (v_id < 8 || v_id >= 20)//vehicle
        {
            GameObject v = Instantiate(Resources.Load("Vehicles/" + GetVehicleByID(v_id)), map.spawnpoints_new_purchased[new_spawn_vehicles_count].position, map.spawnpoints_new_purchased[new_spawn_vehicles_count].rotation) as GameObject;
            vehicles.Add(v.GetComponent<Vehicle>());
            vehicles[vehicles.Count - 1].main = this;
            vehicles[vehicles.Count - 1].vController.main = this;
            vehicles[vehicles.Count - 1].vController.handbrakeValue = 1.0f;
            vehicles[vehicles.Count - 1].vController.GearForward();
            // The runtime id is the new last index, which keeps list position and runtime_id
            // equal.
            vehicles[vehicles.Count - 1].runtime_id = vehicles.Count-1;
            AddVehicleToMinimap(vehicles.Count - 1, 0);
        }
        else//trailers
        {
            GameObject m1 = Instantiate(Resources.Load("Vehicles/" + GetVehicleByID(v_id)), map.spawnpoints_new_purchased[new_spawn_vehicles_count].position, map.spawnpoints_new_purchased[new_spawn_vehicles_count].rotation) as GameObject;
            machineries.Add(m1.GetComponent<Trailer>());
            machineries[machineries.Count - 1].main = this;
            AddVehicleToMinimap(machineries.Count - 1, 1);
        }
        // The modulo wraps the spawn index, so purchases beyond the number of points reuse them in
        // order.
        new_spawn_vehicles_count = (new_spawn_vehicles_count + 1) % map.spawnpoints_new_purchased.Length;

    }

    /// <summary>
    /// Creates the icon for vehicles[v_id] (type 0) or machineries[v_id] (type 1). Each icon type
    /// is placed at its own height, from 101 to 107. The new icon is read back at
    /// minimap_veh_count, which assumes that count equals the icon list length before the add.
    /// Machinery ids outside 0 to 4 get no icon, but the counter still advances.
    /// </summary>
    private void AddVehicleToMinimap(int v_id,int vehicle_or_machinery)
    {
        if (vehicle_or_machinery == 0)//vehicle
        {
            if (vehicles[v_id].tractor_or_combine == 0)//tractor
            {
                GameObject v1 = Instantiate(minimap_tractor, new Vector3(0, 106, 0), Quaternion.identity) as GameObject;
                minimap.vehicles.Add(v1.transform);
                minimap.vehicles[minimap_veh_count].parent = minimap.vehicles_parent;
                vehicles[v_id].minimap_icon = minimap.vehicles[minimap_veh_count];

            }
            else
            {
                GameObject v1 = Instantiate(minimap_combine, new Vector3(0, 107, 0), Quaternion.identity) as GameObject;
                minimap.vehicles.Add(v1.transform);
                minimap.vehicles[minimap_veh_count].parent = minimap.vehicles_parent;
                vehicles[v_id].minimap_icon = minimap.vehicles[minimap_veh_count];
            }
        }
        else//machinery
        {
            if (machineries[v_id].id == 0)//cap combina
            {
                GameObject m1 = Instantiate(minimap_capcombina0, new Vector3(0, 101, 0), Quaternion.identity) as GameObject;
                minimap.vehicles.Add(m1.transform);
                minimap.vehicles[minimap_veh_count].parent = minimap.vehicles_parent;
                machineries[v_id].minimap_icon = minimap.vehicles[minimap_veh_count];
            }
            else if (machineries[v_id].id == 1)//plug
            {
                GameObject m1 = Instantiate(minimap_plow, new Vector3(0, 102, 0), Quaternion.identity) as GameObject;
                minimap.vehicles.Add(m1.transform);
                minimap.vehicles[minimap_veh_count].parent = minimap.vehicles_parent;
                machineries[v_id].minimap_icon = minimap.vehicles[minimap_veh_count];
            }
            else if (machineries[v_id].id == 2)//seeder
            {
                GameObject m1 = Instantiate(minimap_seed, new Vector3(0, 103, 0), Quaternion.identity) as GameObject;
                minimap.vehicles.Add(m1.transform);
                minimap.vehicles[minimap_veh_count].parent = minimap.vehicles_parent;
                machineries[v_id].minimap_icon = minimap.vehicles[minimap_veh_count];
            }
            else if (machineries[v_id].id == 3)//trailer
            {
                GameObject m1 = Instantiate(minimap_remorca, new Vector3(0, 104, 0), Quaternion.identity) as GameObject;
                minimap.vehicles.Add(m1.transform);
                minimap.vehicles[minimap_veh_count].parent = minimap.vehicles_parent;
                machineries[v_id].minimap_icon = minimap.vehicles[minimap_veh_count];
            }
            else if (machineries[v_id].id == 4)//cap combina 2
            {
                GameObject m1 = Instantiate(minimap_capcombina1, new Vector3(0, 105, 0), Quaternion.identity) as GameObject;
                minimap.vehicles.Add(m1.transform);
                minimap.vehicles[minimap_veh_count].parent = minimap.vehicles_parent;
                machineries[v_id].minimap_icon = minimap.vehicles[minimap_veh_count];
            }
        }

        minimap_veh_count++;
  
    }

    /// <summary>
    /// Completes the first-start flow: records that the driving popup was answered, lets every
    /// vehicle pick up the chosen steering mode, then starts the tutorial at trigger 0.
    /// </summary>
    public void DrivingModeSet()
    {
        Level.SetSetDrivingPopup(1);
        Panel_choose_drivingmode.SetActive(false);
        for (int i = 0; i < vehicles.Count; i++) vehicles[i].vController.RefreshSteeringMode();
        tutorial.ShowTutorial();
        map.SetTutorialTrigger(0);
    }


    /// <summary>
    /// Recomputes the buttons first and then overrides them: detach is hidden while autodriving,
    /// and when the driven vehicle has no trailer joint, detach, work and autodrive are all hidden.
    /// </summary>
    public void EnteredFarm(bool on)
    {
        SetGUIButtons();
        if (vehicles[curr_driving_vehicle].auto_driving)//if autodrive, don't remove attach button
        {

            btn_detach.SetActive(false);
        }
        if (vehicles[curr_driving_vehicle].Gettrailer_joint() == null)
        {
            btn_detach.SetActive(false);
            btn_work.SetActive(false);
            btn_autodrive.SetActive(false);
        }

    }

    /// <summary>
    /// Picks the work icon for the attached machinery: ids 0 and 4 show harvest, 1 plowing, 2
    /// seeding with the LED on. Other ids change nothing. It needs a non-null trailer;
    /// SetGUIButtons calls it only in that case and never for id 3.
    /// </summary>
    private void SetWorkSprite()
    {

        if (vehicles[curr_driving_vehicle].trailer.id == 0 || vehicles[curr_driving_vehicle].trailer.id==4)
        {
            sprite_work_harvest.SetActive(true);
            sprite_work_plowing.SetActive(false);
            sprite_work_seeding.SetActive(false);
            sprite_work_unload.SetActive(false);
        }
        else if (vehicles[curr_driving_vehicle].trailer.id == 1)
        {
            sprite_work_harvest.SetActive(false);
            sprite_work_plowing.SetActive(true);
            sprite_work_seeding.SetActive(false);
            sprite_work_unload.SetActive(false);
        }
        else if (vehicles[curr_driving_vehicle].trailer.id == 2)
        {
            sprite_work_harvest.SetActive(false);
            sprite_work_plowing.SetActive(false);
            sprite_work_seeding.SetActive(true);
            sprite_work_ledon.SetActive(true);
            sprite_work_ledoff.SetActive(false);
            sprite_work_unload.SetActive(false);
        }
      
    }


    /// <summary>
    /// Closes every message, then shows the hint that fits the current farm's level: 1 plow, 2 or 3
    /// seed, 4 harvest, 5 or 0 cut. Other levels leave no message. The driven vehicle must be
    /// inside a farm, since current_farm is used directly as an index.
    /// </summary>
    public void SetFarmWarning()
    {
        CloseMsgPanel();
        if (Level.GetFarmLevel(farms[vehicles[curr_driving_vehicle].current_farm].id)==1)
        {
            msg_plow.SetActive(true);
        }
        else if (Level.GetFarmLevel(farms[vehicles[curr_driving_vehicle].current_farm].id)==2 ||
            Level.GetFarmLevel(farms[vehicles[curr_driving_vehicle].current_farm].id) == 3)
        {
            msg_seed.SetActive(true);
        }
        else if (Level.GetFarmLevel(farms[vehicles[curr_driving_vehicle].current_farm].id) == 4)
        {
            msg_harvest.SetActive(true);
        }
        else if (Level.GetFarmLevel(farms[vehicles[curr_driving_vehicle].current_farm].id)==5||
            Level.GetFarmLevel(farms[vehicles[curr_driving_vehicle].current_farm].id) == 0)
        {
            msg_cut.SetActive(true);
        }
    }

  
    /// <summary>
    /// A gear below 1 switches to forward with the rear lights off; any other gear switches to
    /// reverse with them on. The drive and reverse icons are updated along with it.
    /// </summary>
    public void AutoGearSwitch()
    {
        if (vehicles[curr_driving_vehicle].vController.drivetrain.gear < 1)
        {
            gear_drive.gameObject.SetActive(true);
            gear_reverse.gameObject.SetActive(false);
            vehicles[curr_driving_vehicle].vController.GearForward();
            vehicles[curr_driving_vehicle].RearLights(false);
        }
        else
        {
            gear_drive.gameObject.SetActive(false);
            gear_reverse.gameObject.SetActive(true);
            vehicles[curr_driving_vehicle].vController.GearReverse();
            vehicles[curr_driving_vehicle].RearLights(true);

        }
    }

    /// <summary>
    /// Phases 0, 1 and 2 show off, low beam and high beam; any other value leaves the icons
    /// unchanged. SetGUIButtons applies the same mapping from the vehicle's own headlight_phase.
    /// </summary>
    public void HeadlightsPhase(int p)
    {
        if (p == 0)
        {
            sprite_lights_off.SetActive(true);
            sprite_low_beam.SetActive(false);
            sprite_high_beam.SetActive(false);
        }

        else if (p == 1)
        {
            sprite_lights_off.SetActive(false);
            sprite_low_beam.SetActive(true);
            sprite_high_beam.SetActive(false);
        }
        else if (p == 2)
        {
            sprite_lights_off.SetActive(false);
            sprite_low_beam.SetActive(false);
            sprite_high_beam.SetActive(true);
        }
    }

    /// <summary>
    /// Driving mode 0 shows only the left brake; mode 1 shows the right brake and the steer
    /// buttons; mode 2 shows the right brake and the touch wheel. Other modes leave everything as
    /// it is.
    /// </summary>
    private void SetGUISteering()
    {
        if (Level.GetDrivingMode() == 0)
        {
            btn_brake_left.SetActive(true);
            btn_brake.SetActive(false);
            btn_steer_left.SetActive(false);
            btn_steer_right.SetActive(false);
            steering_wheel.visible = false;
            steering_wheel.enabled = false;
        }
        else if (Level.GetDrivingMode() == 1)
        {
            btn_brake_left.SetActive(false);
            btn_brake.SetActive(true);
            btn_steer_left.SetActive(true);
            btn_steer_right.SetActive(true);
            steering_wheel.visible = false;
            steering_wheel.enabled = false;
        }
        else if (Level.GetDrivingMode() == 2)
        {
            btn_brake_left.SetActive(false);
            btn_brake.SetActive(true);
            steering_wheel.enabled = true;
            btn_steer_left.SetActive(false);
            btn_steer_right.SetActive(false);
            steering_wheel.visible = true;
        }
    }

    /// <summary>
    /// The price is 0.3 per missing unit of fuel, truncated: a 200 tank with 50 left gives
    /// (int)(150 × 0.3) = 45. It is kept in fuel_cost for Refill, so Fuel must run first for Refill
    /// to charge the right amount.
    /// </summary>
    public void Fuel()
    {
        fuel_cost = (int)((vehicles[curr_driving_vehicle].fuel_tank_capacity - vehicles[curr_driving_vehicle].current_fuel_left) * 0.3f);
        val_total_fuel_cost.text = fuel_cost.ToString();
        CloseMsgPanel();
        msg_refill.SetActive(true);
    }

    public void Refill()
    {
        // With enough money the tank is filled completely and the fuel_cost computed by the last
        // Fuel call is deducted; otherwise the not-enough message replaces the refill dialog.
        if (money >= fuel_cost)
        {
            money -= fuel_cost;
            vehicles[curr_driving_vehicle].current_fuel_left = vehicles[curr_driving_vehicle].fuel_tank_capacity;
            CloseMsgPanel();
            ding.Play();
            ShowFullScreenAd(true);
        }
        else
        {
            CloseMsgPanel();
            msg_not_enough.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles between the small texture that follows the vehicle and the big full-map view. The
    /// big view hides the main panels and uses a per-map orthographic size (505, 650 or 470 for
    /// maps 0, 1 and 2); the small view goes back to size 85.
    /// </summary>
    public void MinimapZoom()
    {
        if (minimap_zoom==0)
        {
            Minimap_camera.GetComponent<Camera>().targetTexture= minimap_big_texture;
            minimap_zoom = 1;
            minimap_big.SetActive(true);
            HideMainPanels(false);
            minimap.Zoom(1);
            if (Level.GetMap() == 0)
            {
                Minimap_camera.GetComponent<Camera>().orthographicSize = 505;
            }
            else if (Level.GetMap() == 1)
            {
                Minimap_camera.GetComponent<Camera>().orthographicSize = 650;

            }
            else if (Level.GetMap() == 2)
            {
                Minimap_camera.GetComponent<Camera>().orthographicSize = 470;
            }
        }
        else
        {
            Minimap_camera.GetComponent<Camera>().targetTexture = minimap_small_texture;
            
            minimap_zoom = 0;
            minimap_big.SetActive(false);
            HideMainPanels(true);
            minimap.Zoom(0);
            Minimap_camera.GetComponent<Camera>().orthographicSize = 85;
        }
    }

    /// <summary>
    /// Most handlers call this first, so only one message panel is open at a time.
    /// </summary>
    public void CloseMsgPanel()
    {


        msg_plow.SetActive(false);
        msg_seed.SetActive(false);
        msg_cut.SetActive(false);
        msg_no_head.SetActive(false);
        msg_wrong_head.SetActive(false);
        msg_choose_seed.SetActive(false);
        msg_growing.SetActive(false);
        msg_refill.SetActive(false);
        msg_not_enough.SetActive(false);
        msg_sell_harvest.SetActive(false);
        msg_wood.SetActive(false);
        msg_wood_warn.SetActive(false);
        // The animals panel is checked before it is hidden, so the ad call runs only when that
        // panel was actually open.
        if (msg_animals.activeInHierarchy)
        {
            msg_animals.SetActive(false);
            ShowFullScreenAd(true);
        }
        msg_purchase_field.SetActive(false);
        msg_out_of_fuel.SetActive(false);
        msg_sold_harvest.SetActive(false);
        msg_harvest.SetActive(false);

    }

    /// <summary>
    /// Cycles the driven vehicle by list position, for example with 3 vehicles index 2 goes to 0.
    /// The vehicle being left keeps its handbrake off only while autodriving, and its gas is always
    /// cut.
    /// </summary>
    public void SwitchActiveVehicle()
    {
        //**********************switching between vehicles
        //at the beginning  we have only tractor and combina driving, so index 0 and 1 will always be tractor or combine
        Debug.Log("!@#$%^ " + curr_driving_vehicle);
        if (!vehicles[curr_driving_vehicle].auto_driving)
        {
            vehicles[curr_driving_vehicle].vController.handbrakeValue = 1.0f;
         
        }
        vehicles[curr_driving_vehicle].vController.gas = 0.0f;
        curr_driving_vehicle = (curr_driving_vehicle+1) % vehicles.Count;

        //*******************************change camera target
        main_camera.VehicleSwitch(vehicles[curr_driving_vehicle].cameras);
       
        // The newly driven vehicle gets its handbrake released, and the camera zooms out when a
        // trailer is attached.
        vehicles[curr_driving_vehicle].vController.handbrakeValue = 0.0f;
        //************zoom camera when vehicle with trailer
        if (vehicles[curr_driving_vehicle].trailer != null)
        {
            main_camera.ZoomTrailer(true);
        }
        else
        {
            main_camera.ZoomTrailer(false);
        }
        //*******************************for city traffic
        if (Level.GetMap() != 2)//no traffic in city
        {
            // Retargets every traffic script at the new vehicle; skipped on map 2, where Awake
            // created no scripts.
            for (int i = 0; i < traffic_scripts.Length; i++)
                traffic_scripts[i].truck = vehicles[curr_driving_vehicle].gameObject;
        }
        //*****************tutorial
        if (tutorial.curr_tut == 4 && curr_driving_vehicle==1)
        {
            tutorial.ShowNext();
            map.SetTutorialTrigger(3);
        }
        SetGUIButtons();
        //*************************************if switching vehicle, reset buttons autodrive,detach
        if (curr_driving_vehicle == 0 || curr_driving_vehicle == 1)
        {
            if (InputController.IsAutoDrive)
            {
                btn_detach.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the dashboard buttons from the driven vehicle's state. With a trailer, detach shows
    /// only while not working; machinery id 3 never offers work or autodrive; other machinery
    /// offers them only once the vehicle has entered a farm. The gear and headlight icons are
    /// refreshed in every case.
    /// </summary>
    public void SetGUIButtons()
    {

       
        //*******************work button
        if (vehicles [curr_driving_vehicle].trailer != null)
        {

            //*************************************detach button
            if (!vehicles[curr_driving_vehicle].working)
            {
                btn_detach.SetActive(true);
            }
            else
            {
                btn_detach.SetActive(false);
            }

            if (vehicles[curr_driving_vehicle].trailer.id == 3)//trailer
            {
                btn_work.SetActive(false);
                btn_autodrive.SetActive(false);
            }
            else
            {
                if (vehicles[curr_driving_vehicle].entered_farm)
                {
                    btn_work.SetActive(true);
                    btn_autodrive.SetActive (true);SetWorkSprite();


                }
                else
                {
                    btn_work.SetActive(false);
                    btn_autodrive.SetActive(false);
                }

                if (vehicles[curr_driving_vehicle].working)
                {
                    sprite_work_ledon.SetActive(true);
                    sprite_work_ledoff.SetActive(false);
                }
                else
                {
                    sprite_work_ledon.SetActive(false);
                    sprite_work_ledoff.SetActive(true);

                }



                if (vehicles[curr_driving_vehicle].auto_driving)
                {

                    sprite_autodrive_ledon.SetActive(true);
                    sprite_autodrive_ledoff.SetActive(false);

                }
                else
                {
                    sprite_autodrive_ledon.SetActive(false);
                    sprite_autodrive_ledoff.SetActive(true);

                }

            }
        }
        else//tractor doesn't have trailer attached
        {
            btn_work.SetActive(false);
            btn_autodrive.SetActive(false);
            btn_detach.SetActive(false);
        }


            //**********************************gear
        if (vehicles[curr_driving_vehicle].vController.drivetrain.gear == 0)
        {
            gear_drive.gameObject.SetActive(false);
            gear_reverse.gameObject.SetActive(true);
        }
        else
        {
            gear_drive.gameObject.SetActive(true);
            gear_reverse.gameObject.SetActive(false);
        }
            //******************************headlights
            if (vehicles[curr_driving_vehicle].headlight_phase == 0)
            {
                sprite_lights_off.SetActive(true);
                sprite_low_beam.SetActive(false);
                sprite_high_beam.SetActive(false);
            }

            else if (vehicles[curr_driving_vehicle].headlight_phase == 1)
            {
                sprite_lights_off.SetActive(false);
                sprite_low_beam.SetActive(true);
                sprite_high_beam.SetActive(false);
            }
            else if (vehicles[curr_driving_vehicle].headlight_phase == 2)
            {
                sprite_lights_off.SetActive(false);
                sprite_low_beam.SetActive(false);
                sprite_high_beam.SetActive(true);
            }
        //****************************
        

}

    /// <summary>
    /// Logs are loaded only onto an empty trailer (percent_loaded exactly 0) towed by a tractor,
    /// and only while at least 10 wood is in stock; Wood.LoadWood takes care of the stock. Every
    /// failing case shows the same wood warning.
    /// </summary>
    public void LoadWood()
    {
        if (vehicles[curr_driving_vehicle].tractor_or_combine == 0)//tractor
        {
            if (vehicles[curr_driving_vehicle].trailer != null)
            {

                if (vehicles[curr_driving_vehicle].trailer.percent_loaded == 0f)
                {
                    if (wood.wood >= 10)
                    {
                        wood.LoadWood();
                        vehicles[curr_driving_vehicle].trailer.Logs.SetActive(true);
                        vehicles[curr_driving_vehicle].trailer.wood_loaded = true;
                        CloseMsgPanel();
                    }
                    else
                    {
                        CloseMsgPanel();
                        msg_wood_warn.SetActive(true);
                    }
                }
                else
                {
                    CloseMsgPanel();
                    msg_wood_warn.SetActive(true);
                }
            }
            else
            {
                CloseMsgPanel();
                msg_wood_warn.SetActive(true);
            }
        }
        else
        {
            CloseMsgPanel();
            msg_wood_warn.SetActive(true);
        }
        
    }

    /// <summary>
    /// A field costs 50000. With enough money but no current farm (-1), nothing is spent and only
    /// the message panel closes. The owned flag and the minimap unlock use current_farm as the
    /// index, which matches the loop in OnEnable.
    /// </summary>
    public void PurchaseField()
    {
        if (money >= 50000)
        {
            CloseMsgPanel();
            //******************now we can work in field
            if (vehicles[curr_driving_vehicle].current_farm != -1)
            {
                money -= 50000;
                //***************record so that minimap unlocks field
                Level.SetOwnedFarm(vehicles[curr_driving_vehicle].current_farm, 1);
                minimap.minimap_farms[vehicles[curr_driving_vehicle].current_farm].Unlock();

                //**********now we have access to wor button
                vehicles[curr_driving_vehicle].entered_farm = true;
            }
            SetGUIButtons();
        }
        else
        {
            CloseMsgPanel();
            msg_not_enough.SetActive(true);
        }
    }
    
    /// <summary>
    /// Raises alpha linearly from 0 to 1 over the given time and then forces exactly 1. It uses
    /// scaled deltaTime, so the fade stops while the game is paused.
    /// </summary>
    IEnumerator FadeIn(UIWidget w, float durationInSeconds)
    {
        float currentTime = 0f;
        while (currentTime < durationInSeconds)
        {
            w.alpha = Mathf.Lerp(0, 1, currentTime / durationInSeconds);
            currentTime += Time.deltaTime;
            yield return null;
        }
        w.alpha = 1;
        yield break;
    }


    /// <summary>
    /// Lowers alpha linearly from its current value to 0; with a 2.5 second duration a start of 1
    /// reaches about 0.5 after 1.25 seconds. The final line forces exactly 0, because the last
    /// frame's step usually stops short.
    /// </summary>
    IEnumerator FadeOut(UIWidget w, float durationInSeconds)
    {
        float startA = w.alpha;
        float currentTime = 0f;
        while (currentTime < durationInSeconds)
        {
            w.alpha = Mathf.Lerp(startA, 0, currentTime / durationInSeconds);
            currentTime += Time.deltaTime;
            yield return null;
        }
        w.alpha = 0;
        yield break;
    }

    
    //************************************returns prefab name for instantiate
    public string GetVehicleByID(int id)
    {
        string temp = string.Empty;
        if (id < 5)
        {
            temp = "tractor" + id.ToString();
        }
        else if (id >= 5 && id < 8)
        {
            temp = "combina" + (id - 5).ToString();
        }
        else if (id >= 8 && id < 10)
        {
            temp = "cap_combina_grau" + (id - 8).ToString();
        }
        else if (id >= 10 && id < 13)
        {
            temp = "plug" + (id - 10).ToString();
        }
        else if (id >= 13 && id < 16)
        {
            temp = "semanatoare" + (id - 13).ToString();
        }
        else if (id >= 16 && id < 18)
        {
            temp = "remorca" + (id - 16).ToString();
        }
        else if (id >= 18 && id < 20)
        {
            temp = "cap_combina_porumb" + (id - 18).ToString();
        }
        else if (id >= 20)
        {
            temp = "truck" + (id-20).ToString();
        }

        return temp;
    }

    /// <summary>
    /// Stores the chosen seed only when the driven vehicle tows machinery id 2; the message panel
    /// is closed either way.
    /// </summary>
    public void SetSeederSeedType(int s)
    {
        if (vehicles[curr_driving_vehicle].trailer != null)
        {
            if (vehicles[curr_driving_vehicle].trailer.id == 2)
            {
                vehicles[curr_driving_vehicle].trailer.semanatoare_tip_seed = s;//id of plant which he has selected
            }
        }
        CloseMsgPanel();
    }

    //**************************************rescue button
    public void Rescue()
    {

        if (money >= 500)
        {
            money -= 500;
            Transform t = GetRescuePoint();
            vehicles[curr_driving_vehicle].GetComponent<Rigidbody>().velocity = Vector3.zero;
            vehicles[curr_driving_vehicle].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

            vehicles[curr_driving_vehicle].transform.position = new Vector3(t.position.x, t.position.y, t.position.z);
            vehicles[curr_driving_vehicle].transform.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z);
            vehicles[curr_driving_vehicle].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            if (vehicles[curr_driving_vehicle].trailer != null)
            {
                vehicles[curr_driving_vehicle].trailer.GetComponent<Rigidbody>().velocity = Vector3.zero;
                vehicles[curr_driving_vehicle].trailer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

                vehicles[curr_driving_vehicle].trailer.transform.position = new Vector3(vehicles[curr_driving_vehicle].trailer_attach.transform.position.x, vehicles[curr_driving_vehicle].trailer_attach.transform.position.y, vehicles[curr_driving_vehicle].trailer_attach.transform.position.z);
                vehicles[curr_driving_vehicle].trailer.transform.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z);
                vehicles[curr_driving_vehicle].trailer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            }

            if (vehicles[curr_driving_vehicle].auto_driving)
            {
                // Calling AutoDrive while it is active turns it off on the vehicle side; the flag
                // is then cleared in any case.
                vehicles[curr_driving_vehicle].AutoDrive();
            }
            vehicles[curr_driving_vehicle].auto_driving = false;
            vehicles[curr_driving_vehicle].vController.handbrakeValue = 0f;
            vehicles[curr_driving_vehicle].vController.gas = 0f;
            vehicles[curr_driving_vehicle].vController.brakeValue = 0f;
            vehicles[curr_driving_vehicle].Work(false);
            // A rescue also refills the tank, starts the engine and unpauses the game.
            vehicles[curr_driving_vehicle].current_fuel_left = vehicles[curr_driving_vehicle].fuel_tank_capacity;
            vehicles[curr_driving_vehicle].StartStopEngine(true);
            CloseMsgPanel();
            // Always resumes the game, since a rescue can be started from the pause menu.
            Pause(false);
        }
        else
        {

            // Without enough money, the pause menu switches to its panel 2 if the game is paused;
            // otherwise the not-enough message is shown.
            if (paused)
            {
                pause_menu.SetPanel(2);
            }
            else
            {

                CloseMsgPanel();
                msg_not_enough.SetActive(true);
            }
        }
        
    }

    /// <summary>
    /// Returns the first rescue point, other than the last, that has no "Vehicle"-tagged collider
    /// within 10 units; the last point is the fallback and is never checked. With three points
    /// where 0 is blocked and 1 is free, point 1 is returned; if both are blocked, point 2. An
    /// empty array returns null.
    /// </summary>
    private Transform GetRescuePoint()
    {
        Transform t = null;
        bool found = false;
        for (int i=0;i< map.rescue_points.Length && !found;i++)
        {
            if (i != map.rescue_points.Length - 1)
            {

                if (!CheckSomethingNear(map.rescue_points[i]))
                {
                    t = map.rescue_points[i];
                    found = true;
                }
            }
            else
            {
                t= map.rescue_points[map.rescue_points.Length - 1];
            }
        }
        return t;
    }

    /// <summary>
    /// Scans a 10-unit sphere and reports true if any collider there is tagged "Vehicle", including
    /// the driven vehicle itself.
    /// </summary>
    private bool CheckSomethingNear(Transform w)
    {
        bool found=false;
        Collider[] hitColliders = Physics.OverlapSphere(w.position, 10f);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].tag == "Vehicle")
            {
                found = true;
            }
        }
        return found;
    }
    /// <summary>
    /// Shows or hides the unload marker on every combine in the list and records the new state for
    /// LateUpdate.
    /// </summary>
    public  void BluePointsCombine(bool a)
    {
        for (int i=0;i<vehicles.Count;i++)
        {
            if(vehicles[i].tractor_or_combine==1)
            vehicles[i].combine_unload_point.SetActive(a);
        }

        blue_points_active = a;
    }
    //*********************************************Camera distances culling
    private void CameraCullDistances(float normal, float t, float s)
    {
        Camera cam = main_camera.gameObject.GetComponent<Camera>();
        cam.farClipPlane = normal;

        float[] distances = new float[32];

        distances[13] = 200f;
        distances[9] = 150f;
        distances[16] = t;
        distances[10] = t;
        distances[14] = s;
        distances[12] = 100f;
        // Finally, assign the layer distances to the cam's distances.
        cam.layerCullDistances = distances;
    }
    /// <summary>
    /// Applies the stored quality tier: 0 uses shorter culling, no fog and no shadows; 1 and 2 turn
    /// on fog and hard shadows and use longer draw distances and a larger sky sphere. Any other
    /// value leaves the scene's own settings.
    /// </summary>
    private void DeviceRange()
    {
        if (Level.GetDeviceRange() == 0)//slowest
        {
            CameraCullDistances(205f, 150, 150);
            RenderSettings.fog = false;
            sky_transform.localScale = new Vector3(185f, 185f, 185f);
            sun_light.shadows = LightShadows.None;
            

        }
        else if (Level.GetDeviceRange() == 1)//medium
        {
            CameraCullDistances(225, 170f, 150);
            RenderSettings.fog = true;
            sky_transform.localScale = new Vector3(205f, 205f, 205f);
            sun_light.shadows = LightShadows.Hard;

        }
        else if (Level.GetDeviceRange() == 2)//fast
        {
            CameraCullDistances(235, 170f, 150);
            RenderSettings.fog = true;
            sky_transform.localScale = new Vector3(215f, 215f, 215f);
            sun_light.shadows = LightShadows.Hard;
        }

    }

}
