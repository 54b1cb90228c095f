using UnityEngine;

public class loading : MonoBehaviour {
	private float rotationSpeed;

	public Texture2D loadingTex;   

	// Use this for initialization
	void Start () {
		rotationSpeed = 1.0f;
     // after the level loading fully, we can load the main level
     	ApplicationManager appManager = GameObject.Find("applicationManager").GetComponent<ApplicationManager>();
          
     	Debug.Log("Level to load: " + ApplicationManager.levelToLoad);
     	// The scene index comes from a static on ApplicationManager, so it must be set before this
     	// scene starts; the loading texture stays up until the async load replaces the scene.
     	Application.LoadLevelAsync( ApplicationManager.levelToLoad );
	}
	
     void OnGUI(){
    	GUI.DrawTexture( Camera.main.pixelRect, loadingTex);
     }
}
