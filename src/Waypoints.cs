/*
 * Unity component that only stores three public flags and an integer defaulting to 3.
 */
using UnityEngine;

public class Waypoints : MonoBehaviour
{
    public bool closed;
    public bool Highway;
    public bool AllowTrucks;

    public int max_cars = 3;

}
