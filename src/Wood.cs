using UnityEngine;

// The wood stock: it grows with time, and a trailer load takes 10.
public class Wood : MonoBehaviour
{
	public UILabel val_wood ;
	public float produce_time = 10f ;
	[HideInInspector] public int wood ;

	void Start ()
	{
		wood = Level.GetWood () ;
		InvokeRepeating ("Produce", produce_time, produce_time) ;
	}

	void Produce ()
	{
		wood ++ ;
		Refresh () ;
	}

	public void Refresh ()
	{
		val_wood.text = wood.ToString () ;
	}

	public void LoadWood ()
	{
		wood -= 10 ;
		Refresh () ;
	}
}
