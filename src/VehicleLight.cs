/*
 * Turns a light on or off by activating or deactivating its own game object.
 */
using UnityEngine;

public class VehicleLight : MonoBehaviour
{
	public void TurnLight (bool on)
	{
		gameObject.SetActive (on) ;
	}
}
