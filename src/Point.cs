using UnityEngine;

// A map marker; its trigger collider stays on while the marker is hidden.
public class Point : MonoBehaviour
{
	public GameObject marker ;

	public void Hide ()
	{
		marker.SetActive (false) ;
	}

	public void Unhide ()
	{
		marker.SetActive (true) ;
	}
}
