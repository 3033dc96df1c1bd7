/*
 * Places this object on the surface under the cursor, aligned to its normal, and while the left
 * button is held asks the hit object to repaint in add mode.
 */
using UnityEngine;

[System.Serializable]
public class ExampleUpdateTarget : MonoBehaviour {
	
	Transform myTransform;
	RaycastHit hit;
	Ray ray;
	public TexturePaintInfluenceActor paintScriptObject;
	public virtual void  Start (){
		myTransform = transform;
		if (paintScriptObject == null) paintScriptObject =	(TexturePaintInfluenceActor)GetComponent(typeof(TexturePaintInfluenceActor));
	}
	public virtual void  Update (){
		ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast( ray, out hit )){
			myTransform.position = hit.point;
			myTransform.rotation = Quaternion.FromToRotation( Vector3.up, hit.normal ); 
		}
		// addColor is true only during the synchronous SendMessage call, then reset.
		if (Input.GetMouseButton(0) && hit.transform){
			paintScriptObject.colorDetails.addColor = true;
			hit.transform.gameObject.SendMessage("ForceColorUpdate");
			paintScriptObject.colorDetails.addColor = false;
		}
	}
	public virtual void Main (){}
}
