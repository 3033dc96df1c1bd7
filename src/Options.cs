/*
 * Cycles the speed unit and steering mode stored in Level and shows their names from
 * LocalizationText.
 */
using UnityEngine;

public class Options : MonoBehaviour {
	public UILabel val_metrics;
	public UILabel val_steering;

	void Start() {
		Refresh();
	}

	public void ChangeMetrics(bool next) {
		Level.SetMetrics(Step(Level.GetMetrics(), next, 2));
		Refresh();
	}

	public void ChangeSteering(bool next) {
		Level.SetDrivingMode(Step(Level.GetDrivingMode(), next, 3));
		Refresh();
	}

	int Step(int v, bool next, int count) {
		// Going backward adds count - 1 instead of subtracting one, which keeps the result
		// non-negative: with 3 modes, 0 backward gives 2 and 2 forward gives 0.
		return (v + (next ? 1 : count - 1)) % count;
	}

	void Refresh() {
		val_metrics.text = LocalizationText.texts["metrics" + Level.GetMetrics()];
		val_steering.text = LocalizationText.texts["steering" + Level.GetDrivingMode()];
	}
}
