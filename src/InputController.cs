using UnityEngine;

// An on-screen driving button: NGUI sends it OnPress while held.
public class InputController : MonoBehaviour
{
	public static bool IsAutoDrive ;
	public static bool [] pressed = new bool[4] ;	// 0 gas, 1 brake, 2 left, 3 right

	public int button ;

	void OnPress (bool down)
	{
		pressed[button] = down ;
	}

	public static void RestartPressed ()
	{
		System.Array.Clear (pressed, 0, pressed.Length) ;
	}
}
