/*
 * Holds scene references for a vehicle's views: interior, exterior and driver meshes with flags
 * for swapping or hiding them, five camera anchors, a look-at point, and view distance and height
 * settings.
 */
using UnityEngine;

public class VehicleCameras : MonoBehaviour {

	
	public bool needs_interior_change ;
	public bool needs_human_hide ;
	
	// meshes
	public  GameObject 						interiorMesh;
	public  GameObject 						exteriorMesh ;
	public  GameObject 						human_mesh;

	
	//LOOK-AT-POINT:
	
	public  Transform 						interiorCamera;
	public  Transform 						topCamera;
	public  Transform 						leftCamera;
	public  Transform 						rightCamera;
	public  Transform 						upCamera;
	
	public 	Transform 						CameraLookAtPoint;
	public  float 							viewDistance = 10.0f;
	public  float	 						viewHeight = 20.0f;
	public  float 							viewMinDistance = 3.8f;
}
