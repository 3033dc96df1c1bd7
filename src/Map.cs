/*
 * Replaces each placeholder transform in farms_to_instantiate with a ferma_standard copy at the
 * same position and rotation. The resulting Farm components are kept in farms by index. It also
 * toggles tutorial trigger objects and aims MainGameplay's line renderer from the driven vehicle
 * to the active trigger.
 */
using UnityEngine;

public class Map : MonoBehaviour {
	public MainGameplay main;
	public Waypoints[] waypoints; 
	public Transform[] spawnpoints_by_id;
	public Transform[] spawnpoints_new_purchased;
	public Transform[] rescue_points; 
	[HideInInspector]
	public Farm [] farms;
	public Transform[] farms_to_instantiate;
	public GameObject[] tutorial_triggers; 
	[HideInInspector]
	public int last_tut; 
	[HideInInspector]
	public bool is_tutorial_active;

	

	void Awake () {
		GameObject ferma_standard =(GameObject) Resources.Load("ferma_standard");

		
		Debug.Log("this.farms_to_instantiate.Length=========="+this.farms_to_instantiate.Length);
		// There is one slot per placeholder, and each Farm's id is set to its index, so
		// farms[i].id equals i.
		farms = new Farm[this.farms_to_instantiate.Length];
		for(int i=0;i<this.farms_to_instantiate.Length;i++)
		{
			GameObject farm_object=(GameObject)Instantiate(ferma_standard,this.farms_to_instantiate[i].position,this.farms_to_instantiate[i].rotation);
			// The copy becomes a sibling of this map object, not a child.
			farm_object.transform.parent=this.gameObject.transform.parent;
			farm_object.name="ferma_standard";
			farms[i] = farm_object.GetComponent<Farm>();
			farms[i].id=i;
			Debug.Log("i=========="+i+",,this.farms[i]======="+farms[i]);
			// The placeholder is removed at once, after its pose has been copied.
			DestroyImmediate(this.farms_to_instantiate[i].gameObject);
		}
		
		
	}
	
	/// <summary>
	/// Hides the trigger that SetTutorialTrigger last enabled, tracked in last_tut.
	/// </summary>
	public void DisableTutorialTrigger(){
		this.tutorial_triggers[last_tut].SetActive(false);
		this.is_tutorial_active = false;
	}
	public void SetTutorialTrigger(int c) {
		this.tutorial_triggers[c].SetActive(true);
		last_tut = c;
		this.is_tutorial_active = true;
		// Both points sit at height 110, with x and z taken from the current vehicle and from the
		// trigger.
		this.main.line_renderer.SetPosition(0,new Vector3(this.main.vehicles[main.curr_driving_vehicle].transform.position.x,110,this.main.vehicles[main.curr_driving_vehicle].transform.position.z));
		this.main.line_renderer.SetPosition(1,new Vector3(this.tutorial_triggers[c].transform.position.x,110,this.tutorial_triggers[c].transform.position.z));
	}


}
