/*
 * On Awake, replaces the shared static waypoints array with this object's direct children, in
 * order.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour {
	public static Transform[] waypoints = new Transform[0];

	void Awake () {
		waypoints = new Transform[transform.childCount];
		for (int i = 0; i < waypoints.Length; i++)
			waypoints[i] = transform.GetChild(i);
	}
}
