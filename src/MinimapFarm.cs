/*
 * Shows the field's level on its minimap icon and removes the icon's lock.
 */
using UnityEngine;

public class MinimapFarm : MonoBehaviour
{
	public GameObject [] states ;	// one icon for each field level 0..5
	public GameObject lock_sprite ;

	public void ChangeState (int level)
	{
		for (int i = 0 ; i < states.Length ; i++)
		{
			// Only the icon at the level's index stays on; a level outside the array, such as -1,
			// hides them all.
			states[i].SetActive (i == level) ;
		}
	}

	public void Unlock ()
	{
		lock_sprite.SetActive (false) ;
	}
}
