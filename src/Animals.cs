/*
 * Loads milk, egg and cheese counts from Level on start, adds one of each every produce_time
 * seconds, and writes the counts to three labels.
 */
using UnityEngine;

// The animal farm: its produce grows with time and is shown at point_animals.
public class Animals : MonoBehaviour
{
	public UILabel val_milk ;
	public UILabel val_eggs ;
	public UILabel val_cheese ;
	public float produce_time = 30f ;
	[HideInInspector] public int milk ;
	[HideInInspector] public int egs ;
	[HideInInspector] public int cheese ;

	void Start ()
	{
		milk = Level.GetMilk () ;
		egs = Level.GetEggs () ;
		cheese = Level.GetCheese () ;
		// The first tick comes after one full produce_time, so with 30 s there have been three
		// ticks after 95 s.
		InvokeRepeating ("Produce", produce_time, produce_time) ;
	}

	void Produce ()
	{
		milk ++ ;
		egs ++ ;
		cheese ++ ;
		RefreshAnimals () ;
	}

	public void RefreshAnimals ()
	{
		val_milk.text = milk.ToString () ;
		val_eggs.text = egs.ToString () ;
		val_cheese.text = cheese.ToString () ;
	}
}
