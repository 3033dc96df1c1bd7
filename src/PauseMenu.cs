/*
 * Fills the pause menu's money and play time labels and switches between its panels.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	public MainGameplay main ;
	public GameObject [] panels ;	// 2 not enough money, 3 main
	public UILabel val_money ;
	public UILabel val_playtime ;

	public void RefreshStats ()
	{
		// #,##0 adds group separators, so 1000000 shows as 1,000,000 in an English culture.
		val_money.text = main.money.ToString ("#,##0") ;
		// Integer division gives whole hours, so 5399 s shows as 1 HOURS.
		val_playtime.text = (Level.GetTotalTime () / 3600).ToString ("#,##0") + " HOURS" ;
	}

	public void SetPanel (int p)
	{
		for (int i = 0 ; i < panels.Length ; i++)
		{
			// Any index outside the array hides every panel.
			panels[i].SetActive (i == p) ;
		}
	}
}
