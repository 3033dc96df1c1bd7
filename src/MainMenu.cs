using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using System.IO;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class MainMenu : MonoBehaviour {


	
	
	private int currentPanel; 
	private int lastPanel;
	
	public CustomPanel Panel_Main;
	public CustomPanel Panel_Left;
	public CustomPanel Panel_Right;
	public CustomPanel panel_bottom;
	public CustomPanel Panel_Settings;
	public CustomPanel Panel_NewGame;
	public CustomPanel Panel_NewGamePopup;
	public CustomPanel Panel_GameQuit;
	public UISprite transition; 
	private bool fade_to_transparent; 
	private bool fade_to_black; 
	
	public UILabel val_money;
	public UILabel val_price;
	public UILabel val_playtime;
	
	public UIButton btn_next;
	
	
	
	private bool clicked_once = false;
	private float last_update; 
	 

	private int total_maps=3; 
	private bool ad_loaded = false; 
	private bool failed_once = false; 
	public int current_map = 0;
	private int curr_maptxt = 0; 
	

	Texture2D texture_loaded; 

	
	bool isNotShown=true; 
	
	void Awake () {
		LocalizationText.InitText();
		Application.targetFrameRate=60;
			if(Level.GetFirstTime()==0) {
			SetFirstTimeThings();
			}    
		
	    Screen.sleepTimeout = -1;
		
		Panel_Settings.Initiate();
		Panel_NewGame.Initiate();
		Panel_NewGamePopup.Initiate(); 
		
		val_money.text = Level.GetMoney().ToString("#,##0");
		val_playtime.text = (Level.GetTotalTime()/3600).ToString("#,##0")+" HOURS";
		
		this.transition.gameObject.SetActive(true);
		fade_to_transparent = true; 
	}
	void Start () {
		StartCoroutine(FadeOut(transition, 1.5f));
		Time.timeScale = 1;
		AudioListener.volume = 1; 
		Level.SetPlayTimes(Level.GetPlayTimes()+1);
		
	}
	
	
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (currentPanel!=0) { 
				Back();
			} else {
				if(!clicked_once) {
			clicked_once = true; 
			last_update = Time.time; 
			} else {
				if(Time.time < (last_update + 2f)) {
				#if UNITY_EDITOR
					EditorApplication.isPlaying = false;
					#else 
				Debug.Log("quit");
					Application.Quit(); 
					#endif
					
				} else {
					clicked_once = true; 
					last_update = Time.time; 
				}
			}
			}
		}
		
		val_price.text = Level.GetMoney().ToString("#,###");
		
		
		 
	}
	
	void onModuleFailed(string placement, string error, bool cached) { 
		if (Level.GetRemoveAds() == 0) {
			if(!failed_once && Level.showads == 1) {
			AppTrackerAndroid.loadModule("inapp");
			}
			failed_once = true; 
			
		} 
		
	}
	void onMediaFinished(bool viewCompleted )
	{
		if(viewCompleted ) {
			Level.SetMoney (Level.GetMoney() + 1000 );
		} 
	}
	
	#region Panel functions
	
	public void Back() {
		SetPanel(0);
		
	}
	
	public void SetPanel(int p) {
		this.lastPanel = this.currentPanel; 
		this.currentPanel = p; 
		
		if (p==0) {
			this.Panel_Left.Open();
			this.Panel_Right.Open();
			this.panel_bottom.Open();
			this.Panel_Main.Open();
		} else if (p==1) {
		} else if (p==2) {
		} else if (p==3) {
			this.Panel_Settings.Open();
		} else if (p==4) {
			this.Panel_NewGame.Open();
		} else if (p==5) {
			this.Panel_NewGamePopup.Open();
		} else if (p==6) {
		} else if (p==7) {
		} else if (p==8) {
			this.Panel_GameQuit.Open();
		}
		
		this.CloseOthers(this.currentPanel);
	}
	
	public void CloseOthers(int p) {
		if (p!=0) {
			this.Panel_Left.Close();
			this.Panel_Right.Close();
			this.panel_bottom.Close();
			this.Panel_Main.Close();
		}
		if (p!=1) {
		}
		if (p!=2) {
		}
		if (p!=3) {
			this.Panel_Settings.Close();
		}
		if (p!=4) {
			this.Panel_NewGame.Close();
		}
		if (p!=5) {
			this.Panel_NewGamePopup.Close();
		}
		if (p!=6) {
		}
		if (p!=7) {
		}
		if (p!=8) {
			this.Panel_GameQuit.Close();
		}
	} 
	
	#endregion	
	
	private int mod(int x, int m) {
		return (x%m + m)%m;
	}
	
	
	
	public static void ContinueGame() {
		
		
		if(Level.GetSavedOnce() > 0) {
			AudioListener.volume =0;
			Level.loadGame = 1; 
			Application.LoadLevel("LoadGameplay"); 
			
		} else  {
			StartNewGame(0); 
		} 
	}
	
	public void ChangeMap(bool next) {
		if(next) {
		current_map = (current_map+1)%total_maps; 
		} else {
			current_map = mod (current_map-1,total_maps); 
		}
		if(current_map==0) {
			curr_maptxt = 0; 
		} else if(current_map==1) {
			curr_maptxt = 1; 
		} else if(current_map==2) {
			curr_maptxt = 2; 
		}
		
		ChangemapTexture(); 
	}
	
	
	void ChangemapTexture() {
		 string maptxt = string.Empty;  
		switch(current_map) {
			case 0: 
			maptxt = "map0"; 
			break; 
			case 1: 
			maptxt = "map1"; 
			break; 
			case 2: 
			maptxt = "map2";  
			break; 
			default : 
			maptxt = "map0"; 
			break; 
		}
		texture_loaded = (Texture2D)Resources.Load("mappictures/"+maptxt);
	}
	
	public static void StartNewGame(int map) { 
		int mode = Level.GetDrivingMode();
		float sens = Level.GetSensitivity();
		int range = Level.GetDeviceRange();
		PlayerPrefs.DeleteAll();
		DirectoryInfo directory = new DirectoryInfo(Application.persistentDataPath);
		directory.Delete(true);
		Level.SetDrivingMode(mode);
		Level.SetSensitivity(sens);
		Level.SetDeviceRange(range);
		Level.SetMap(map);
		for(int i=0;i<100;i++)
			Level.SetOwnedVehicle(i,0);
		Level.SetOwnedVehicle(0,1);
		Level.SetOwnedVehicle(5,1);
		Level.SetOwnedVehicle(8,1);
		Level.SetOwnedVehicle(10,1);
		Level.SetOwnedVehicle(13,1);
		Level.SetOwnedVehicle(16,1);
		Level.SetOwnedVehicle(18,1);

		for(int i=0;i<10;i++){
			Level.SetOwnedFarm(i,0);
			Level.SetFarmLevel(i,0);
			Level.SetSeedType(i,-1);
		}
		Level.SetOwnedFarm(0,1);
		Level.SetOwnedFarm(1,1);

		for(int i=0;i<10;i++)
			Level.SetFarmLevel(i,0);
		Level.SetFarmLevel(1,4);
		Level.SetSeedType(1,0);
		Level.SetFirstStart(0);
		Level.SetCurrentTime(10);
		
		AudioListener.volume = 0;
	    Level.loadGame = 1; 
		Application.LoadLevel("LoadGameplay"); 
	}

	void LateUpdate() {
		if(fade_to_black) {
			StartCoroutine(FadeIn(transition, 0.4f));
			fade_to_black = false; 
		}
	}
	
	#region FADE 
	
	
	public IEnumerator FadeIn(UIWidget w, float durationInSeconds)
	{
		float currentTime = 0f;
		
		while(currentTime < durationInSeconds)
		{
			w.alpha = Mathf.Lerp(0f, 1f, currentTime / durationInSeconds);
			
			currentTime += Time.deltaTime;
			
			yield return 0;
		}
		w.alpha = 1f;
	}

    private IEnumerator FadeOut(UIWidget w, float durationInSeconds)
    {
        float startA = w.alpha;
        float currentTime = 0f;

        while (currentTime < durationInSeconds)
        {
            w.alpha = Mathf.Lerp(startA, 0f, currentTime / durationInSeconds);

            currentTime += Time.deltaTime;

            yield return 0;
        }
        w.alpha = 0f;
    }
	
	
	
	#endregion
	
	#region FIRSTTIME
	private void SetFirstTimeThings()  {
		
		Level.SetFirstTime(1); 
		Level.SetSensitivity(1);
		Level.SetAutoStartEngine(1); 
		
		
	}
	
	#endregion
	
	
	
}
