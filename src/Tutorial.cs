/*
 * Draws a static sample of the in-game HUD from tutorial step 7 on: both players' portraits and
 * their power bars at a fixed 50%. It also shows the A-button prompt only while the Player script
 * allows advancing.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	private Renderer aButtons;
	public Texture2D pressA;
	private Player playerScript;
	
	private int BORDER;
	private float scale;
	public Texture2D powerBarEmptyLeft;
	public Texture2D powerBarEmptyRight;
	public Texture2D powerBarFull;
	public Texture2D powerBarGain;
	public Texture2D powerBarLoss;
	public Texture2D gui_player1;
	public Texture2D gui_player2;

	void Start()
	{
		playerScript = GameObject.Find("player").GetComponent<Player>();
		aButtons = GameObject.Find("aButtons").renderer;
		// The layout scales against a 1200-pixel width. A 1920×1080 screen gives a scale of 1.6
		// and a BORDER of 108 pixels.
		scale = (float)Screen.width / 1200;	
		BORDER = Screen.height/10;
	}
	
	
	void OnGUI() 
	{		
		if(playerScript.tutorialStep > 6)
		{
			GUI.DrawTexture(new Rect(BORDER - 5*scale, BORDER, gui_player1.width*scale, gui_player1.height*scale), gui_player1, ScaleMode.ScaleToFit, true);
			GUI.DrawTexture(new Rect(BORDER - 36*scale, BORDER + 35*scale, powerBarEmptyLeft.width*scale, 256*scale), powerBarEmptyLeft, ScaleMode.ScaleAndCrop, true);		
		
			GUI.DrawTexture(new Rect(Screen.width - BORDER - (gui_player2.width - 5)*scale, BORDER, gui_player2.width*scale, gui_player2.height*scale), gui_player2, ScaleMode.ScaleToFit, true);
			GUI.DrawTexture(new Rect(Screen.width - BORDER - (powerBarEmptyRight.width-36)*scale, BORDER + 35*scale, powerBarEmptyRight.width*scale, 256*scale), powerBarEmptyRight, ScaleMode.ScaleAndCrop, true);		
		
			float percentage = 0.5f;		
			// The bar's height is 254 × percentage × scale, and its top is pushed down by the
			// unfilled part so it fills from the bottom. At 0.5 and scale 1, both are 127.
			GUI.DrawTexture(new Rect(BORDER + (2)*scale, BORDER + 35*scale + (254 - 254*percentage)*scale, 20*scale, 254*percentage*scale), powerBarFull, ScaleMode.StretchToFill, true);
			percentage = 0.5f;
			GUI.DrawTexture(new Rect(Screen.width - BORDER - (22)*scale, BORDER + 35*scale + (254 - 254*percentage)*scale, 20*scale, 254*percentage*scale), powerBarLoss, ScaleMode.ScaleAndCrop, true);		
		}
		
		// The renderer is only written when its state differs from the flag.
		if(playerScript.readyForNextTutorial && !aButtons.enabled)
			aButtons.enabled = true;
		else if(!playerScript.readyForNextTutorial && aButtons.enabled)
			aButtons.enabled = false;		
	}
}
