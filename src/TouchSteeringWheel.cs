using UnityEngine;

// The on-screen steering wheel: dragged while pressed, it springs back to the centre when let go.
public class TouchSteeringWheel : MonoBehaviour
{
	public GameObject wheel ;
	public float max_angle = 90f ;
	[HideInInspector] public float steer ;	// -1 left .. 1 right
	private bool held ;

	public bool visible
	{
		get { return wheel.activeSelf ; }
		set { wheel.SetActive (value) ; }
	}

	void OnPress (bool down)
	{
		held = down ;
	}

	// delta: degrees the finger turned the wheel
	void OnDrag (float delta)
	{
		if (held)
		{
			steer = Mathf.Clamp (steer + delta / max_angle, -1f, 1f) ;
		}
	}

	void Update ()
	{
		if (!held)
		{
			steer = Mathf.Lerp (steer, 0f, Time.deltaTime * 5f) ;
		}
		wheel.transform.localEulerAngles = new Vector3 (0f, 0f, -steer * max_angle) ;
	}
}
