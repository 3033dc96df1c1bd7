// Stand-in for Time of Day: the sky's cycle, its hour 0..24.
[System.Serializable]
public class TOD_CycleParameters {
	public float Hour = 12;
}
