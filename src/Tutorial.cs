/*
 * Tracks the current tutorial step, loaded from `Level`, and shows or hides that step's panel.
 * `CloseCurrent` advances the step; step 10 becomes 100, which puts later steps outside the bounds
 * checks of `ShowNext` and `HidePause`. `HidePause` remembers whether the panel was visible so
 * that `ShowPause` can restore it.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public GameObject[] tutorial_containers;
	[HideInInspector]
	public int curr_tut;
	bool was_active;

	void Start () {
		curr_tut = Level.GetLastTutorial();
	}

	public void ShowTutorial () {
		tutorial_containers[curr_tut].SetActive(true);
	}

	public void CloseCurrent () {
		tutorial_containers[curr_tut].SetActive(false);
		curr_tut++;
		if(curr_tut == 10)
		{
			curr_tut = 100;
		}
	}

	public void ShowNext () {
		if(curr_tut < tutorial_containers.Length) {
			tutorial_containers[curr_tut].SetActive(true);
		}
	}

	public void HidePause() {
		was_active = false;
		if(curr_tut < tutorial_containers.Length) {
			was_active = tutorial_containers[curr_tut].activeSelf;
			tutorial_containers[curr_tut].SetActive(false);
		}
	}

	public void ShowPause() {
		if(was_active) {
			tutorial_containers[curr_tut].SetActive(true);
		}
	}
}
