/*
 * At start, each minimap farm icon takes its state from the saved farm level of the same index.
 * Zoom rescales the other icons and the vehicle markers.
 */
using UnityEngine; 
using System.Collections.Generic;


public class Minimap : MonoBehaviour {
	public MinimapFarm[] minimap_farms; 
	public Transform[] other_icons; 
	public Transform vehicles_parent;
	public List<Transform> vehicles;
	
	void Start () {
		for(int i=0; i<minimap_farms.Length;i++) {
			minimap_farms[i].ChangeState(Level.GetFarmLevel(i)); 
		}
	}
	/// <summary>
	/// A z of 0 gives the smaller scales (icons 2, vehicles 1). Any other value gives 4.5 and 2.
	/// </summary>
	public void Zoom(int z) {
		if(z==0) {
			for(int i=0; i<other_icons.Length;i++) {
				other_icons[i].localScale = new Vector3(1*2,1*2,1*2); 
			}
			for(int i=0; i<vehicles.Count;i++) {
				vehicles[i].localScale = new Vector3(1f,1f,1f); 
			}
		} else {
			for(int i=0; i<other_icons.Length;i++) {
				other_icons[i].localScale = new Vector3(1*4.5f,1*4.5f,1*4.5f); 
			}
			for(int i=0; i<vehicles.Count;i++) {
				vehicles[i].localScale = new Vector3(2f,2f,2f); 
			}
		}
	}
}
