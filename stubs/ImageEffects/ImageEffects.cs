// Stand-in for Unity's standard image effects: sets a distortion's values on its material; draws nothing.
using UnityEngine;

public static class ImageEffects {
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius) {
		material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
	}
}
