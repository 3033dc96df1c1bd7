/*
 * Moves this object to where the mouse ray hits the scene, in one of three modes: easing toward
 * the hit, jumping there on click, or tracking it every frame.
 */
using UnityEngine;

[System.Serializable]
public class ExampleMove : MonoBehaviour
{
	Transform myTransform;
	RaycastHit hit;
	Ray ray;
	Vector3 lastHitLocation = Vector3.zero;
	public bool clickPaint;
	public bool alwaysUpdatePos;
	public virtual void  Start (){
		myTransform = transform;
	}
	public virtual void  Update (){
		if (!clickPaint){
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit )){
				lastHitLocation = hit.point;
			}
			// Closes a deltaTime fraction of the gap each frame; at 0.02 s it moves 2% of the
			// remaining distance.
			myTransform.position = myTransform.position - (myTransform.position-lastHitLocation)*Time.deltaTime;
		}
		if (clickPaint){
			if (Input.GetMouseButtonDown(0)){
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit )){
					lastHitLocation = hit.point;
				}
				myTransform.position = lastHitLocation;
			}
			else{
				//Move our paint actor somewhere that won't do anything
				myTransform.position = new Vector3(0,100,0);
			}
		}
		// Runs after both modes, so it overrides their position, including the parked spot.
		if (alwaysUpdatePos){
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit )){
				lastHitLocation = hit.point;
			}
			myTransform.position = lastHitLocation;
		}
	}
	public virtual void Main (){}
}
