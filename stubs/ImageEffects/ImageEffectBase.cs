// Stand-in for Unity's standard image effects: a camera effect and its material.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Material material;
}
