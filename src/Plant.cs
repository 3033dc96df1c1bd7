using UnityEngine;

public class Plant : MonoBehaviour {
	// Child objects by state: 0 small, 1 big, 2 cut (collider tagged cut_plant), 3 grown (tagged Wheat or Corn).
	public GameObject[] wheat;
	public GameObject[] corn;
	[HideInInspector]
	public int plant_type;
	[HideInInspector]
	public int state = -1;

	// -1 ploughed under: nothing shown.
	public void SetActivePlant (int s) {
		state = s;
		for(int i=0;i<wheat.Length;i++) {
			wheat[i].SetActive(plant_type == 0 && i == s);
			corn[i].SetActive(plant_type == 1 && i == s);
		}
	}
}
