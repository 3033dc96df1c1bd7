using UnityEngine;
using System.Collections;

public class BasicPainting : MonoBehaviour {
	// Colour by work: 0 ploughed, 1 sown.
	public Color[] colors = { Color.red, Color.green };

	// Paints the square of radius pixels around center into the farm's work texture, mapped through the farm's trigger box.
	public IEnumerator PaintTexture (Farm farm, int size, Transform center, int color, int vehicle_id, int pixels) {
		int l = Level.GetFarmLevel(farm.id);
		if(color == 0 ? (l == 0 || l == 5) : l == 1) {
			BoxCollider box = farm.GetComponent<BoxCollider>();
			Vector3 p = farm.transform.InverseTransformPoint(center.position) - box.center;
			int x = (int)((p.x / box.size.x + 0.5f) * size);
			int y = (int)((p.z / box.size.z + 0.5f) * size);
			for(int i=Mathf.Max(0, x - pixels);i<=Mathf.Min(size - 1, x + pixels);i++)
				for(int j=Mathf.Max(0, y - pixels);j<=Mathf.Min(size - 1, y + pixels);j++)
					if(farm.control_texture.GetPixel(i, j) != colors[color]) {
						farm.control_texture.SetPixel(i, j, colors[color]);
						farm.paintedPixels++;
					}
			farm.control_texture.Apply();
			farm.CheckFinishedWork();
		}
		yield break;
	}
}
