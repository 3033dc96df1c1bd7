/*
 * Sends ForceColorUpdate to this GameObject's scripts on each frame the left button goes down.
 */
using UnityEngine;

[System.Serializable]
public class ExampleUpdateOnClick : MonoBehaviour {
	public virtual void  Update (){
		if (Input.GetMouseButtonDown(0)){
			gameObject.SendMessage("ForceColorUpdate");
		}
	}
	public virtual void Main (){}
}
