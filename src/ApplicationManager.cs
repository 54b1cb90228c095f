using UnityEngine;

public class ApplicationManager : MonoBehaviour {
	
	public static int levelToLoad = 1; //this script will load level 1 to start with
	public static bool controllersUsed = false;
	
	int maxWidth = 1280; // the maximum horizontal width for the game screen

	void Awake(){
		Debug.Log("Application Manager started.");
		
		// resize to keep the drawing sharp:
		if (Screen.currentResolution.width > maxWidth) {
			// Height follows a 16:9 ratio, so 1280/16*9 gives 720. Displays 1280 px wide or less
			// keep their resolution.
			Screen.SetResolution(maxWidth, (int)(maxWidth/16f*9f), Screen.fullScreen);// limit the horizontal width to 1280 px or what is set
		}
		
		DontDestroyOnLoad (gameObject); //this object will stay visible  through all levels we load
		}
}
