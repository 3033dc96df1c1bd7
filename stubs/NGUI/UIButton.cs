// Stand-in for NGUI: a button; taps reach its object's scripts as OnClick messages.
using UnityEngine;

public class UIButton : MonoBehaviour { }
