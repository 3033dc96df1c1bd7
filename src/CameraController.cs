/*
 * Moves the camera each frame toward a point behind the current vehicle's look-at point and keeps
 * it aimed at that point.
 */
using UnityEngine;

// Follows the driven vehicle from behind, farther out while it pulls an implement.
public class CameraController : MonoBehaviour
{
	[HideInInspector] public MainGameplay main ;
	[HideInInspector] public VehicleCameras veh_cameras ;
	public float trailer_zoom = 1.5f ;
	public float damping = 4f ;
	private float zoom = 1f ;

	public void ZoomTrailer (bool on)
	{
		zoom = on ? trailer_zoom : 1f ;
	}

	public void VehicleSwitch (VehicleCameras cameras)
	{
		veh_cameras = cameras ;
	}

	void LateUpdate ()
	{
		// VehicleSwitch must have set veh_cameras before the first LateUpdate.
		Vector3 look = veh_cameras.CameraLookAtPoint.position ;
		// Only the vehicle's yaw turns the offset; with zoom 1.5, a view height of 3 and a
		// distance of 8 become 4.5 up and 12 back.
		Vector3 goal = look + Quaternion.Euler (0f, veh_cameras.transform.eulerAngles.y, 0f) * new Vector3 (0f, veh_cameras.viewHeight, -veh_cameras.viewDistance) * zoom ;
		// At 60 frames a second with damping 4, the camera covers about 6.7% of the gap each
		// frame; Lerp clamps its factor, so a frame of 0.25 s or more snaps straight to the goal.
		transform.position = Vector3.Lerp (transform.position, goal, Time.deltaTime * damping) ;
		transform.LookAt (look, Vector3.up) ;
	}
}
