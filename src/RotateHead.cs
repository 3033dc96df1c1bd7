/*
 * Spins its object about the local x axis while rotate is set, at speed degrees a second, which is
 * half a turn per second by default.
 */
using UnityEngine;

public class RotateHead : MonoBehaviour
{
	public float speed = 180f ;	// degrees a second
	[HideInInspector] public bool rotate ;

	void Update ()
	{
		if (rotate)
		{
			transform.Rotate (new Vector3 (speed * Time.deltaTime, 0f, 0f)) ;
		}
	}
}
