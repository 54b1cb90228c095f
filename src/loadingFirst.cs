using UnityEngine;

public class loadingFirst : MonoBehaviour {
	private float rotationSpeed;

	// Use this for initialization
	void Start () {          
		rotationSpeed = 1.0f;
     	// Scene index 1 is loaded in the background while this object keeps spinning.
     	Application.LoadLevelAsync( 1 );
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up, rotationSpeed);
		
		// Spin faster so we don't look crazy waiting for the loading screen
		if(rotationSpeed < 50){
			rotationSpeed*=1.04f;	
		}
		
	}
}
