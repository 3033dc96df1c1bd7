// Stand-in for the texture paint package: an actor whose colour painted surfaces take up around it.
using UnityEngine;

public class TexturePaintInfluenceActor : MonoBehaviour {
	public colorInfluenceClass colorDetails = new colorInfluenceClass();

	void Awake() {
		colorDetails.myTransform = transform;
	}
}
