/*
 * Animates the colour in the paint actor's colour settings and spins this object, on a repeating
 * timer instead of each frame.
 */
using UnityEngine;

[System.Serializable]
public class ExampleRandomChanges : MonoBehaviour
{
	public bool randomColor = true;
	public bool rotateTexture = true;
	colorInfluenceClass tempColorDetails;
	Transform myTransform;
	public float rotateSpeed = 50;
	public virtual void  Start (){
		tempColorDetails = ((TexturePaintInfluenceActor)GetComponent(typeof(TexturePaintInfluenceActor))).colorDetails;
		myTransform = transform;
		// One call every 0.033 s; each turns rotateSpeed*0.033 degrees, so 50 gives 1.65° per
		// call, about 50° a second.
		InvokeRepeating("ChangeColor", 0, 0.033f);
	}
	public virtual void  ChangeColor (){
		if (randomColor) {
			tempColorDetails.colorValue = new Color(Mathf.Abs(Mathf.Sin(Time.time)),Mathf.Abs(Mathf.Sin(Time.time - 0.5f)),Mathf.Abs(Mathf.Sin(Time.time+1)),1);
		}
		if (rotateTexture){
			myTransform.Rotate(new Vector3(0,rotateSpeed*0.033f,0));
		}
	}
	public virtual void Main (){}
}
