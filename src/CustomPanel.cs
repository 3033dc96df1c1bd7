/*
 * Shows or hides the panel's own object; Initiate just hides it.
 */
using UnityEngine;

public class CustomPanel : MonoBehaviour {
	public void Initiate() {
		Close();
	}

	public void Open() {
		gameObject.SetActive(true);
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
