using UnityEngine;

[System.Serializable]
public class CarCamAround : MonoBehaviour
{
	public Transform target;
	float distance = 5.0f;
	float heightDamping = 2.0f;
	float rotationDamping = 3.0f;
	Vector3 lastPos = Vector3.zero;
	Vector3 currentVelocity = Vector3.zero;
	float wantedRotationAngle;
	public float rot;
	public virtual void  LateUpdate (){
		if (target)
		{
			// Get current velocity
			Vector3 vel = (target.position - lastPos) / Time.deltaTime;
			vel.y = 0;
			lastPos = target.position;


			rot += Time.deltaTime;
			// rot grows one unit per second, so the camera orbits at 30 degrees per second from
			// -45; after 2 s the yaw is -105.
			wantedRotationAngle = -45-rot*30;
		
			// Calculate the current rotation angles
			float wantedHeight = 1.25f;
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			currentRotationAngle = wantedRotationAngle;

			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			Vector3 camPos = target.position;
			// Puts the camera 5 m back from the target along the orbit direction.
			camPos -= currentRotation * Vector3.forward * distance;

			// Set the height of the camera
			camPos.y = currentHeight;
			
			transform.position = Vector3.Lerp(transform.position,camPos,Time.deltaTime * 10);
			

			// Always look at the target
			Vector3 point = target.position;
			// Aims at the ground-level point under the target, not at the target's centre.
			point.y = 0f;
			transform.LookAt (point);
		}
	}
	public virtual void  Main (){}
}
