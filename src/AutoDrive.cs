/*
 * Steers a Rigidbody round a loop of waypoints on the ground plane while driving is on.
 */
using UnityEngine;

public class AutoDrive : MonoBehaviour {
	public float speed = 4f;
	public float turn_speed = 60f;
	public float reach_distance = 3f;
	Transform[] waypoints;
	int current;

	public void Drive (bool on, Transform[] w) {
		// Turning off clears the list, and every call restarts at waypoint 0.
		waypoints = on ? w : null;
		current = 0;
	}

	void FixedUpdate () {
		if(waypoints == null || waypoints.Length == 0) return;
		Vector3 d = waypoints[current].position - transform.position;
		// Height is ignored, so only horizontal distance counts.
		d.y = 0;
		if(d.magnitude < reach_distance) {
			// Past the last waypoint it wraps to the first.
			current = (current + 1) % waypoints.Length;
			return;
		}
		// Time.deltaTime in FixedUpdate is the fixed step, so at 60 degrees a second and a 0.02 s
		// step the vehicle turns at most 1.2 degrees per step.
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(d), turn_speed * Time.deltaTime);
		GetComponent<Rigidbody>().velocity = transform.forward * speed;
	}
}
