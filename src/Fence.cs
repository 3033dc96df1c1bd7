/*
 * Turns this object into a heavy physics body after a hard enough hit.
 */
using UnityEngine;

public class Fence : MonoBehaviour {

	public float MinImpactForce = 1;
	private float force;
	public float MassOfFinalObject = 200;
	private Rigidbody body;

	private void OnCollisionEnter(Collision collision) {


		// Speed times the other body's mass: 3 m/s at mass 1 gives 3, above the default 1.
		force = collision.relativeVelocity.magnitude * collision.gameObject.GetComponent<Rigidbody>().mass;

		if(force > MinImpactForce) {
			body = gameObject.AddComponent<Rigidbody>();
			body.mass = MassOfFinalObject;

			Destroy(this);
		}
	}


}
