// Stand-in for NGUI: a widget's tint; alpha is the tint's alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}
