using UnityEngine;

[System.Serializable]
public class colorInfluenceClass {
	public bool addColor = true;			//Does this actor add or subtract from the texture color?
	public bool useColorMaskTexture = false; 	//Does this actor use a texture to modify the shape of the color?
	public Texture2D colorMaskTexture;	//texture used to define shape of object.
	public Color colorValue = Color.white;		//Color value of this actor.
	public float colorSize = 0.5f;		//Size of the hit area of this actor
	public float colorFalloff = 0.5f;		//Fade Effect distance for actor.
	public Transform myTransform;
	public Vector3 lastFramePosition;
	public float lastFrameTime;
	public int actorPriority = 3;
	public bool multiplySizeByScale;
}
