/*
 * Flies this object forward continuously while turning it toward the current waypoint from the
 * shared WaypointCam list, moving to the next point once close enough and looping back to the
 * first.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {

	private int currentWaypoint;
	public float rotateSpeed = 1f;
	public float moveSpeed = 10f;
	public float magnitudeMax = 10f;

	 void Update () 
	{
		if(WaypointCam.waypoints.Length > 0) {
			// Measured in local space before this frame's move; with unit scale its length is the
			// distance to the waypoint.
			Vector3 relative = transform.InverseTransformPoint(new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z));

			Vector3 targetPoint = new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z);
		    Quaternion targetRotation = Quaternion.LookRotation( targetPoint - transform.position );
		     transform.rotation = Quaternion.Slerp( transform.rotation, targetRotation, Time.deltaTime * rotateSpeed );
		
		    Vector3 forward = transform.TransformDirection(Vector3.forward);
		    transform.position += forward * moveSpeed * Time.deltaTime;
			
			
			if (relative.magnitude < magnitudeMax)
                 {
				currentWaypoint++;
				// Wraps around: with three waypoints, index 3 becomes 0.
				if(currentWaypoint >= WaypointCam.waypoints.Length) {
					currentWaypoint = 0;
				}
			}


		}
	}
}
