/*
 * Stores the saved game state in PlayerPrefs through typed getters and setters, one key per value.
 * Values kept per vehicle or per farm append the id to the key, so farm 2's level is stored under
 * farm_level2. Unset keys read as 0, except money, which reads as 1000000, and seed type, which
 * reads as -1. The three public static fields live only in memory and are never saved.
 */
using UnityEngine;

public static class Level {
	public static int showads, loadGame, free_ride;

	/// <summary>
	/// d is returned when the key has never been set.
	/// </summary>
	static int I(string k, int d = 0) { return PlayerPrefs.GetInt(k, d); }
	static float F(string k) { return PlayerPrefs.GetFloat(k, 0f); }
	static void S(string k, int v) { PlayerPrefs.SetInt(k, v); }
	static void S(string k, float v) { PlayerPrefs.SetFloat(k, v); }

	/// <summary>
	/// Launch and prompt flags; several of them have only a setter or only a getter here.
	/// </summary>
	public static int GetFirstTime() { return I("first_time"); }
	public static void SetFirstTime(int v) { S("first_time", v); }
	public static int GetFirstStart() { return I("first_start"); }
	public static void SetFirstStart(int v) { S("first_start", v); }
	public static int GetNewGame() { return I("new_game"); }
	public static void SetNewGame(int v) { S("new_game", v); }
	public static int GetSavedOnce() { return I("saved_once"); }
	public static void SetSavedOnce(int v) { S("saved_once", v); }
	public static int GetPlayTimes() { return I("play_times"); }
	public static void SetPlayTimes(int v) { S("play_times", v); }
	public static void SetGameRated(int v) { S("game_rated", v); }
	public static int GetRemoveAds() { return I("remove_ads"); }
	public static void SetSetDrivingPopup(int v) { S("driving_popup", v); }
	public static void SetAutoStartEngine(int v) { S("auto_start_engine", v); }

	/// <summary>
	/// Settings: Options cycles metrics through 0 to 1 and driving mode through 0 to 2, and those
	/// numbers pick the LocalizationText keys. Sensitivity reads 0 until it is set.
	/// </summary>
	public static int GetDrivingMode() { return I("driving_mode"); }
	public static void SetDrivingMode(int v) { S("driving_mode", v); }
	public static float GetSensitivity() { return F("sensitivity"); }
	public static void SetSensitivity(float v) { S("sensitivity", v); }
	public static int GetDeviceRange() { return I("device_range"); }
	public static void SetDeviceRange(int v) { S("device_range", v); }
	public static int GetMetrics() { return I("metrics"); }
	public static void SetMetrics(int v) { S("metrics", v); }

	public static int GetMap() { return I("map"); }
	public static void SetMap(int v) { S("map", v); }
	/// <summary>
	/// A fresh save starts with 1000000 money.
	/// </summary>
	public static int GetMoney() { return I("money", 1000000); }
	public static void SetMoney(int v) { S("money", v); }
	/// <summary>
	/// Total time is in seconds, since PauseMenu divides it by 3600 to show hours.
	/// </summary>
	public static int GetTotalTime() { return I("total_time"); }
	public static void SetTotalTime(int v) { S("total_time", v); }
	public static float GetCurrentTime() { return F("current_time"); }
	public static void SetCurrentTime(float v) { S("current_time", v); }
	public static int GetLastTutorial() { return I("last_tutorial"); }
	public static void SetLastTutorial(int v) { S("last_tutorial", v); }
	public static int GetLastDrivingVehicle() { return I("last_driving_vehicle"); }
	/// <summary>
	/// Animals reads these counts at start.
	/// </summary>
	public static int GetMilk() { return I("milk"); }
	public static void SetMilk(int v) { S("milk", v); }
	public static int GetEggs() { return I("eggs"); }
	public static void SetEggs(int v) { S("eggs", v); }
	public static int GetCheese() { return I("cheese"); }
	public static void SetCheese(int v) { S("cheese", v); }
	public static int GetWood() { return I("wood"); }
	public static void SetWood(int v) { S("wood", v); }

	/// <summary>
	/// Per vehicle, keyed by vehicle id: ownership, saved position and rotation with one float per
	/// axis, fuel, and the load of a combine or trailer.
	/// </summary>
	public static int GetOwnedVehicle(int id) { return I("vehicle_owned" + id); }
	public static void SetOwnedVehicle(int id, int v) { S("vehicle_owned" + id, v); }
	public static float GetVehiclePosX(int id) { return F("vehicle_px" + id); }
	public static void SetVehiclePosX(int id, float v) { S("vehicle_px" + id, v); }
	public static float GetVehiclePosY(int id) { return F("vehicle_py" + id); }
	public static void SetVehiclePosY(int id, float v) { S("vehicle_py" + id, v); }
	public static float GetVehiclePosZ(int id) { return F("vehicle_pz" + id); }
	public static void SetVehiclePosZ(int id, float v) { S("vehicle_pz" + id, v); }
	public static float GetVehicleRotX(int id) { return F("vehicle_rx" + id); }
	public static void SetVehicleRotX(int id, float v) { S("vehicle_rx" + id, v); }
	public static float GetVehicleRotY(int id) { return F("vehicle_ry" + id); }
	public static void SetVehicleRotY(int id, float v) { S("vehicle_ry" + id, v); }
	public static float GetVehicleRotZ(int id) { return F("vehicle_rz" + id); }
	public static void SetVehicleRotZ(int id, float v) { S("vehicle_rz" + id, v); }
	public static int GetVehicleFuel(int id) { return I("vehicle_fuel" + id); }
	public static void SetVehicleFuel(int id, int v) { S("vehicle_fuel" + id, v); }
	public static int GetPlantCombine(int id) { return I("combine_plant" + id); }
	public static void SetPlantCombine(int id, int v) { S("combine_plant" + id, v); }
	public static int GetProgressCombine(int id) { return I("combine_progress" + id); }
	public static void SetProgressCombine(int id, int v) { S("combine_progress" + id, v); }
	public static int GetPlantTrailer(int id) { return I("trailer_plant" + id); }
	public static void SetPlantTrailer(int id, int v) { S("trailer_plant" + id, v); }
	public static int GetProgressTrailer(int id) { return I("trailer_progress" + id); }
	public static void SetProgressTrailer(int id, int v) { S("trailer_progress" + id, v); }
	public static int GetWoodInTrailer(int id) { return I("trailer_wood" + id); }
	public static void SetWoodInTrailer(int id, int v) { S("trailer_wood" + id, v); }

	/// <summary>
	/// Per farm, keyed by the farm's id, and read and written by Farm.
	/// </summary>
	public static int GetOwnedFarm(int id) { return I("farm_owned" + id); }
	public static void SetOwnedFarm(int id, int v) { S("farm_owned" + id, v); }
	public static int GetFarmLevel(int id) { return I("farm_level" + id); }
	public static void SetFarmLevel(int id, int v) { S("farm_level" + id, v); }
	/// <summary>
	/// Reads -1 when no seed has been chosen; Farm.ShowPlants passes it to every plant as
	/// plant_type.
	/// </summary>
	public static int GetSeedType(int id) { return I("farm_seed" + id, -1); }
	public static void SetSeedType(int id, int v) { S("farm_seed" + id, v); }
	public static int GetFarmPaintedPixels(int id) { return I("farm_pixels" + id); }
	public static void SetFarmPaintedPixels(int id, int v) { S("farm_pixels" + id, v); }
	/// <summary>
	/// Farm resumes the small progress at level 2 and the big progress at any other level.
	/// </summary>
	public static float GetSmallPlantGrowProgress(int id) { return F("farm_grow_small" + id); }
	public static void SetSmallPlantGrowProgress(int id, float v) { S("farm_grow_small" + id, v); }
	public static float GetBigPlantGrowProgress(int id) { return F("farm_grow_big" + id); }
	public static void SetBigPlantGrowProgress(int id, float v) { S("farm_grow_big" + id, v); }
	public static int GetFarmTotCutPlants(int id) { return I("farm_cut_plants" + id); }
	public static void SetFarmTotCutPlants(int id, int v) { S("farm_cut_plants" + id, v); }
}
