// Stand-in for the Time of Day sky: holds the hour of the day it shows.
using UnityEngine;

public class TOD_Sky : MonoBehaviour {
	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}
