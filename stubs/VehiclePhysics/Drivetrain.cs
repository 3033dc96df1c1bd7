// Stand-in for the vehicle physics package: the gearbox; gear 0 reverse, 1 neutral, 2 and up forward.
using UnityEngine;

public class Drivetrain : MonoBehaviour {
	public int gear = 1;
	public int forwardGears = 5;
}
