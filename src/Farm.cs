/*
 * Moves one field through its levels, stored in Level under the farm's id. Ploughing and sowing
 * finish when enough pixels are painted, growth advances on a timer, and harvesting finishes once
 * every plant is cut. Each change goes through SetLevel, which saves the level, updates the
 * minimap icon and shows the matching plants. The painted texture and the list of cut plants are
 * saved to files named by id.
 */
using UnityEngine;
using System.IO;

public class Farm : MonoBehaviour {
	public int id;
	[HideInInspector]
	public MainGameplay main;
	public Transform[] auto_drive_waypoints;
	// Seconds at level 2 and at level 3 before the plants grow on.
	public float small_grow_time = 60f;
	public float big_grow_time = 60f;
	// Painted pixels of the 256x256 work texture that finish ploughing or sowing.
	public int needed_pixels = 55000;
	[HideInInspector]
	public float grow_plants_time;
	[HideInInspector]
	public int paintedPixels;
	[HideInInspector]
	public int tot_cu_plants;
	[HideInInspector]
	public Texture2D control_texture;
	Plant[] plants;

	void Awake () {
		control_texture = new Texture2D(256, 256);
		// Includes inactive plants; their order is also the order of the cut plants file.
		plants = GetComponentsInChildren<Plant>(true);
	}

	void Start () {
		int l = Level.GetFarmLevel(id);
		paintedPixels = Level.GetFarmPaintedPixels(id);
		// Level 2 resumes the small growth progress; any other level resumes the big one.
		grow_plants_time = l == 2 ? Level.GetSmallPlantGrowProgress(id) : Level.GetBigPlantGrowProgress(id);
		tot_cu_plants = Level.GetFarmTotCutPlants(id);
		if(File.Exists(FilePath("texture"))) {
			// The file holds the raw bytes written by SaveControlTexture, so it only loads into a
			// texture of the same size and format.
			control_texture.LoadRawTextureData(File.ReadAllBytes(FilePath("texture")));
			control_texture.Apply();
		}
		ShowPlants(l);
		// Cut plants are restored only at level 4, and the loop stops at the shorter of the plant
		// list and the file.
		if(l == 4 && File.Exists(FilePath("plants"))) {
			byte[] cut = File.ReadAllBytes(FilePath("plants"));
			for(int i=0;i<plants.Length && i<cut.Length;i++)
				if(cut[i] == 1) plants[i].SetActivePlant(2);
		}
	}

	void Update () {
		int l = Level.GetFarmLevel(id);
		if(l == 2 || l == 3) {
			grow_plants_time += Time.deltaTime;
			// With both times at 60, a sown field reaches level 3 after 60 s and level 4 after
			// another 60 s.
			if(grow_plants_time >= (l == 2 ? small_grow_time : big_grow_time)) {
				grow_plants_time = 0;
				SetLevel(l + 1);
			}
		}
	}

	public int GetProgressBar () {
		// An integer percent capped at 100: 27500 painted pixels give 50.
		return Mathf.Min(100, paintedPixels * 100 / needed_pixels);
	}

	// Ploughing done moves the field to 1, sowing done to 2.
	public void CheckFinishedWork () {
		if(GetProgressBar() < 100) return;
		// The counters are cleared so the next stage starts from zero.
		paintedPixels = 0;
		tot_cu_plants = 0;
		grow_plants_time = 0;
		SetLevel(Level.GetFarmLevel(id) == 1 ? 2 : 1);
	}

	public void CheckFinishedState_grau () {
		tot_cu_plants++;
		// Each call counts one plant, so a plant reported twice counts twice; on the standard farm
		// the ninth cut sets level 5.
		if(tot_cu_plants >= plants.Length) SetLevel(5);
	}

	public void CheckFinishedState_porumb () {
		// Counts exactly as CheckFinishedState_grau does.
		CheckFinishedState_grau();
	}

	public void SaveControlTexture () {
		File.WriteAllBytes(FilePath("texture"), control_texture.GetRawTextureData());
	}

	public void SaveCutPlants () {
		byte[] cut = new byte[plants.Length];
		for(int i=0;i<plants.Length;i++) cut[i] = (byte)(plants[i].state == 2 ? 1 : 0);
		File.WriteAllBytes(FilePath("plants"), cut);
	}

	void SetLevel (int l) {
		Level.SetFarmLevel(id, l);
		// main must be set, and id must index minimap_farms, which holds three entries in the
		// built minimap.
		main.minimap.minimap_farms[id].ChangeState(l);
		ShowPlants(l);
	}

	// Levels 0 and 1 show no plants, 2 small, 3 big, 4 grown, 5 cut.
	void ShowPlants (int l) {
		int s = Level.GetSeedType(id);
		for(int i=0;i<plants.Length;i++) {
			plants[i].plant_type = s;
			// Level 2 asks for stage 0, level 3 for stage 1, level 4 for stage 3, level 5 for
			// stage 2, and lower levels for -1.
			plants[i].SetActivePlant(l < 2 ? -1 : l == 4 ? 3 : l == 5 ? 2 : l - 2);
		}
	}

	string FilePath (string what) {
		// For farm 1, the texture file is farm1_texture.
		return Application.persistentDataPath + "/farm" + id + "_" + what;
	}
}
