/*
 * Drives a pool of cars along the children of one waypoint object, in child order, and Go must run
 * first to fill the points and spawn the cars. Each frame Update moves the active cars and sends
 * back through Place any hidden car, any car beyond max from the truck and any car at the end of
 * an open path.
 */
using UnityEngine;

// Cars driving along one waypoint path, kept between min and max distance of the driven vehicle.
public class AI_Traffic : MonoBehaviour
{
	[HideInInspector] public MainGameplay main ;
	[HideInInspector] public GameObject truck ;
	private Transform [] points ;
	private Transform [] cars ;
	private int [] next ;
	private float min, max, speed ;
	private bool closed ;
	/// <summary>
	/// Ring cursor shared by all cars: each Place search starts just after the point last used, so
	/// cars spread along the path; with 5 points and last 3 it tries 4, 0, 1, 2, 3.
	/// </summary>
	private int last ;

	public void Go (GameObject waypoints, GameObject truck, float min, float max, bool closed, bool highway, int max_cars, bool trucks, bool trial)
	{
		this.truck = truck ;
		this.min = min ;
		this.max = max ;
		this.closed = closed ;
		speed = highway ? 20f : 12f ;
		points = new Transform[waypoints.transform.childCount] ;
		for (int i = 0 ; i < points.Length ; i++)
		{
			points[i] = waypoints.transform.GetChild (i) ;
		}
		cars = new Transform[max_cars] ;
		next = new int[max_cars] ;
		for (int i = 0 ; i < max_cars ; i++)
		{
			cars[i] = ((GameObject)Instantiate (Resources.Load ("Traffic/car" + i % 3), Vector3.zero, Quaternion.identity)).transform ;
			Place (i) ;
		}
	}

	void Update ()
	{
		for (int i = 0 ; i < cars.Length ; i++)
		{
			Transform c = cars[i] ;
			if (!c.gameObject.activeSelf || Vector3.Distance (c.position, truck.transform.position) > max)
			{
				Place (i) ;
				continue ;
			}
			Vector3 p = points[next[i]].position ;
			c.position = Vector3.MoveTowards (c.position, p, speed * Time.deltaTime) ;
			// MoveTowards returns the target exactly once it is within one step, so this equality
			// holds on arrival.
			if (c.position == p)
			{
				if (next[i] < points.Length - 1 || closed)
				{
					next[i] = (next[i] + 1) % points.Length ;
					c.LookAt (points[next[i]].position, Vector3.up) ;
				}
				else
				{
					Place (i) ;	// end of an open road
				}
			}
		}
	}

	// Puts car i on a point between min and max from the truck, or hides it until there is one.
	void Place (int i)
	{
		for (int k = 1 ; k <= points.Length ; k++)
		{
			int j = (last + k) % points.Length ;
			float d = Vector3.Distance (points[j].position, truck.transform.position) ;
			// An open path's final point has no point after it, so it is never used as a spawn.
			if (d >= min && d <= max && (closed || j < points.Length - 1))
			{
				last = j ;
				next[i] = (j + 1) % points.Length ;
				cars[i].position = points[j].position ;
				cars[i].LookAt (points[next[i]].position, Vector3.up) ;
				cars[i].gameObject.SetActive (true) ;
				return ;
			}
		}
		cars[i].gameObject.SetActive (false) ;
	}
}
