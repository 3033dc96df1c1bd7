// Stand-in for the Time of Day weather: renders nothing.
using UnityEngine;

public class TOD_Weather : MonoBehaviour {
}
