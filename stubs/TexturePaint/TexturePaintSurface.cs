// Stand-in for the texture paint package: a surface whose texture takes up its actors' colours on ForceColorUpdate.
using UnityEngine;

/// <summary>
/// Adds or subtracts each actor's colour on texels near it, mapped across the box collider's x-z
/// plane, fading out over the falloff.
/// </summary>
public class TexturePaintSurface : MonoBehaviour {
	public Texture2D texture;

	public void ForceColorUpdate() {
		BoxCollider box = GetComponent<BoxCollider>();
		Vector3 s = box.size;
		int w = texture.width, h = texture.height;
		foreach (TexturePaintInfluenceActor a in FindObjectsOfType<TexturePaintInfluenceActor>()) {
			colorInfluenceClass d = a.colorDetails;
			Vector3 p = transform.InverseTransformPoint(d.myTransform.position) - box.center;
			float r = d.colorSize * (d.multiplySizeByScale ? d.myTransform.localScale.x : 1), f = Mathf.Max(d.colorFalloff, 1e-4f);
			float dy = Mathf.Max(0, Mathf.Abs(p.y) - s.y / 2);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) {
					float dx = p.x - ((x + 0.5f) / w - 0.5f) * s.x, dz = p.z - ((y + 0.5f) / h - 0.5f) * s.z;
					float k = Mathf.Clamp01((r + f - Mathf.Sqrt(dx * dx + dy * dy + dz * dz)) / f);
					if (k <= 0) continue;
					Color c = texture.GetPixel(x, y), v = d.colorValue * (d.addColor ? k : -k);
					texture.SetPixel(x, y, new Color(Mathf.Clamp01(c.r + v.r), Mathf.Clamp01(c.g + v.g), Mathf.Clamp01(c.b + v.b), Mathf.Clamp01(c.a + v.a)));
				}
		}
		texture.Apply();
	}
}
