/*
 * Drives menu navigation: ShowScreen toggles the menu objects for the requested screen, appends it
 * to a history list, forwards the same screen to Manager and throttles interstitial ads. Start
 * initialises ads and then opens the start screen. Escape returns to the start screen when the
 * history holds more than one entry and otherwise quits. Opening the share screen captures a
 * square screenshot into a texture, which Share later sends along with the played time. Only the
 * first instance to wake becomes the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.CubeRube.Core;

public class MainController : MonoBehaviour {

	public GameObject mainMenu;
	public GameObject chooseMenu;
	public GameObject shareMenu; 
	public GameObject gameScreen; 
	public GameObject gameMenu; 
	public GameObject tutorMenu; 
    public GameObject ads; 
	[HideInInspector]
	public bool Cub_hitted = false;
	[HideInInspector]
	public bool moveCamera = false;
	public Enums.ScreenState currentScreen;

	[HideInInspector]
	public List<Enums.ScreenState> screens = new List<Enums.ScreenState> ();

    bool firstStart = true; 
    int countGames = 0; 

	public static MainController instance = null;
	public static MainController GetInstance()
	{
		return MainController.instance;
	}
	void Awake () {
		if (MainController.GetInstance() == null) {
			instance = this;
		} 
	}

	void Start()
	{
        ads.GetComponent<AdmobController>().Init(true); 
        ShowScreen (Enums.ScreenState.StartScreen);
	}
 
	void Update()
	{		
		if(Input.GetKeyUp(KeyCode.Escape)){
			// Every StartScreen call clears the history and then adds itself, so a count of 1
			// means the start screen is showing and Escape quits.
			if(screens.Count>1){
				ShowScreen (Enums.ScreenState.StartScreen);
			}else{
				Application.Quit ();
			}		
		}
	}

	public void ShowScreen(Enums.ScreenState currentScreen) {
		switch (currentScreen)
		{
		case Enums.ScreenState.StartScreen: 
			screens.Clear(); 
			mainMenu.SetActive(true); 

			if(chooseMenu != null)
				chooseMenu.SetActive(true); 
			if(shareMenu != null)
				shareMenu.SetActive(false); 
			// firstStart is cleared after the first ShowScreen call, so only the launch's opening
			// start screen skips the ad.
			if(!firstStart) { 
                ShowAd(); 
			} 
			break;
		case Enums.ScreenState.ChooseScreen: 
			mainMenu.SetActive(false); 
            ShowAd(); 
			break; 
		case Enums.ScreenState.GameScreen: 
			if(chooseMenu != null)
				chooseMenu.SetActive(false); 
            ShowAd(); 
			break;  
		case Enums.ScreenState.ShareMenu: 
            StartCoroutine(CreateTexture()); 
		    break; 
		} 

		screens.Add (currentScreen); 
		firstStart = false; 

        Manager.GetInstance().ShowScreen(currentScreen);  

		this.currentScreen = currentScreen; 
	}

	public void StartGame() { 
        StopAllCoroutines(); 
        ShowScreen (Enums.ScreenState.ChooseScreen); 
    }
	
	public void Back() { 
        ShowScreen (Enums.ScreenState.StartScreen); 
	}
	
	public void More() {
        StopAllCoroutines(); 
		Application.OpenURL("market://search?q=pub:SelteMex");
	}

    public void ShowAd() { 
        // The ad shows on even counts, so the first, third and fifth requests show one and the
        // second and fourth are skipped.
        if(countGames % 2 == 0)
            ads.GetComponent<AdmobController>().Show(0f); 

        countGames++; 
    }


    private Texture2D tex = null; 
    public void Share() { 
		string app_url = "#seltemex https://share.example/cube";

        // Milliseconds since startup with the decimal point removed: at 12.3456 s the value
        // 12345.6 becomes img_123456.
        string imgName = "img_" + (Time.time * 1000).ToString().Replace(".", string.Empty);

		string shareMess = LanguageController.GetString("share") +  Cube.GetPlayedTime () + LanguageController.GetString("app_name") + app_url;

        GetComponent<Share>().OnShareTextWithImage(shareMess, tex, imgName);
    }

    //создание текстуры
    IEnumerator CreateTexture()
    {
        // ReadPixels reads from the rendered frame, so the capture waits until rendering has
        // finished.
        yield return new WaitForEndOfFrame();
        shareMenu.SetActive(false);

        // The region is a square as tall as the screen, centred horizontally; on a 1920x1080
        // screen it starts at x = (1920 - 1080) / 2 = 420.
        float shareWidth = Screen.height, shareHeight = Screen.height;


        // The last screenshot is released before the next one takes its place.
        if (tex != null)
            Destroy(tex);
        tex = new Texture2D((int)shareWidth, (int)shareHeight, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect((Screen.width - shareWidth) / 2, 0, shareWidth, shareHeight), 0, 0);
        tex.Apply();

        shareMenu.SetActive(true);
    }
}
