/*
 * Turns a click into one action, chosen by whichever flag is set on this button. The flags are
 * checked in a fixed order, so only the first true one acts. Actions switch MainMenu panels, start
 * a new game on a fixed or ChangeMap-selected map, or change Options settings.
 */
using UnityEngine;

public class MainMenu_Buttons : MonoBehaviour {
	public MainMenu mainMenu;
	public Options options;
	public ChangeMap changemap; 
	
	
	public bool back;
	public bool rate;
	public bool continue_game;
	public bool new_game;
	public bool new_game_confirm;
	public bool start_game_usa;
	public bool start_game_europe;
	public bool start_game_asia;
	public bool quit ;
	
	public bool share_fb;
	public bool share_google;
	public bool tweet;
	public bool moreGames;
	
	public bool settings; 
	public bool about;
	public bool  achievements;
	public bool leaderboards;
	public bool remove_ads;
	
	public bool settings_metrics_left;
	public bool settings_metrics_right;
	public bool settings_steeringmode_left;
	public bool settings_steeringmode_right;
	
	public bool about_site ;
	public bool  about_forum;
	public bool about_fb;
	public bool about_google;
	public bool about_twitter;
	
	public bool view_scores;
	public bool submit_scores;
	

	
	public bool advertisment; 
	public bool closeAdd; 
	
	public bool gameQuit; 
	public bool btn_next; 
	
	/// <summary>
	/// Only the first true flag in this chain runs, so a button with several flags set behaves as
	/// the earliest one, and flags with empty branches do nothing.
	/// </summary>
	void OnClick () {
		if(back) {
			mainMenu.Back();
		} else if(continue_game) {
			MainMenu.ContinueGame(); 
		} else if(new_game) {
			// GetNewGame of 0 goes straight to the map picker (panel 4). Otherwise the
			// confirmation popup (panel 5) opens first, and its confirm button then leads to panel
			// 4.
			if(Level.GetNewGame()==0) {
				mainMenu.SetPanel(4); 
			} else {
				mainMenu.SetPanel(5); 
			}
		} else if(new_game_confirm) {
			mainMenu.SetPanel(4); 
		} 
		else if(btn_next) {
			// Takes the map index picked on the ChangeMap screen. StartNewGame clears PlayerPrefs
			// and then stores the map itself.
			int map = ChangeMap.mapId;
			Level.SetMap(map);
			MainMenu.StartNewGame(map);
		} else if(start_game_usa) {
			// Each region button passes its own map index: 0 here, 1 for Europe, 2 for Asia.
			Level.SetMap(0);
			MainMenu.StartNewGame(0);
		} else if(start_game_europe) {
			Level.SetMap(1);
			MainMenu.StartNewGame(1);
		} else if(start_game_asia) {
			Level.SetMap(2);
			MainMenu.StartNewGame(2);
		} else if(rate) {
			Level.SetGameRated(1);
			mainMenu.Back();
			 
		}else if(leaderboards) {
			mainMenu.SetPanel(2);
			
		}
		else if(achievements) {

		} else if(settings) {
			CytarenSdk.Instance.ShowInterstitial();
			mainMenu.SetPanel(3);
		} else if(about) {
			mainMenu.SetPanel(1);
		} else if(quit) {
			Application.Quit(); 
		}  else if(remove_ads) {
			
			
		} else if(settings_metrics_left) {
			options.ChangeMetrics(false) ;
			
		}else if(settings_metrics_right) {
			options.ChangeMetrics(true) ;
			
		} else if(settings_steeringmode_left) {
			options.ChangeSteering(false) ;
			
		}else if(settings_steeringmode_right) {
			options.ChangeSteering(true) ;
			
		} 
		else if(about_site) {
		}else if(about_forum) {
		} 
		else if(about_fb) {
		} 
		else if(about_google) {
		} 
		else if(about_twitter) {
		}
		else if(view_scores) {
		}
		else if(submit_scores) {
			long money = Level.GetMoney();
			// Dividing total time by 3600 gives hours, matching the HOURS label in MainMenu; both
			// values are only logged here.
			long playtime = System.Convert.ToInt64(Level.GetTotalTime() /3600);
			Debug.Log("money: "+money);
			Debug.Log("PLAYTIME: "+playtime);

		}
		
		

		
		
		else if(share_fb) {
			
		} else if(share_google) {
			
		} else if(tweet) {
			Application.OpenURL("");
		} else if(moreGames) {
			
		} 
		
		
		else if(advertisment) {
			
		} 
		else if(closeAdd) {
			
		}
		else if(gameQuit) { 
			// Panel 8 opens the quit panel, and SetPanel closes every other panel.
			mainMenu.SetPanel(8);	
		}
	}
}
