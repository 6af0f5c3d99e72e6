/*
 * Receives screen changes from MainController and sets Cube's active flag to match, and turns a
 * menu choice into a new cube before asking MainController for the game screen, which calls back
 * into ShowScreen here. Only the first instance to wake becomes the static instance.
 */
using UnityEngine;
using Assets.CubeRube.Core;

public class Manager : MonoBehaviour {

    public GameObject gameBg;

    bool mainScreen = true; 

    public static Manager instance = null;
    public static Manager GetInstance()
    {
        return Manager.instance;
    }
    void Awake()
    {
        if (Manager.GetInstance() == null)
        {
            instance = this;
        }
    }

	void Start ()
    {
	
	}

	void Update ()
    {
        if (!mainScreen)
        {

       }
	}

    public void SetChoose(int ch)
    {
        // The cube stays inactive while NewCube runs. Choices 1, 2 and 3 pass 2, 3 and 4; any
        // other value builds nothing but still reactivates the cube and opens the game screen.
        Cube.IsActive = false; 
        switch (ch)
        {
            case 1:
                Cube.NewCube(2, -1);
                break;
            case 2:
                Cube.NewCube(3, -1);
                break;
            case 3:
                Cube.NewCube(4, -1);
                break;
        }
        Cube.IsActive = true; 

        MainController.GetInstance().ShowScreen(Enums.ScreenState.GameScreen); 
    }

    public void ShowScreen(Enums.ScreenState currentScreen)
    {
        switch (currentScreen)
        {
            case Enums.ScreenState.StartScreen:
                mainScreen = true; 
                Cube.IsActive = false;
                break;
            case Enums.ScreenState.GameScreen:
                // This is reached through MainController after SetChoose, so any running
                // coroutines on this object are stopped when the game begins.
                StopAllCoroutines(); 
                mainScreen = false; 
                break; 
            case Enums.ScreenState.ShareMenu:
                mainScreen = true; 
                Cube.IsActive = false;
                break;
        }
    }
}
