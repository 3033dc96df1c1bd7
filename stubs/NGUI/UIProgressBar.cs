// Stand-in for NGUI: a progress bar filled from 0 to 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour {
	float fill;
	public float value { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}
