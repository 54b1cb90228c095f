/*
 * While the Game object's state is 2, pulses the material's blue channel with the sine of a
 * running counter and scrolls its texture vertically by that same counter.
 */
using UnityEngine;

public class BackgroundPlasma : MonoBehaviour {
	Material material;
	float count = 0;
	Game gameScript;
	Color clr = new Color();
	
	// Use this for initialization
	void Start () {
		material = renderer.material;
		GameObject game = GameObject.Find ("Game");
		gameScript = game.GetComponent<Game>();
	}
	
	// Update is called once per frame
	void Update () {
		if (gameScript.gameState == 2) {
			clr = new Color(1, 1, Mathf.Sin(count));
			material.SetColor("_Color", clr);
			
			count += gameScript.moveIndicatorEaseSpeed * 1;
			material.mainTextureOffset = new Vector2(0, count);
		}
	}
}
