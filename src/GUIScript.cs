/*
 * Draws the heads-up display each GUI event from state read off the Game and Player objects found
 * in Start. State 1 shows the active player's start prompt, and state 3 shows the winner's
 * laughing head, win banner and logo. Every state shows the vignette, both player frames and both
 * power bars. The pause menu appears while the game is paused, and the swap notice appears while
 * showSwap's timed chain keeps it on.
 */
using UnityEngine;

public class GUIScript : MonoBehaviour {
	public Texture2D powerBarEmptyLeft;
	public Texture2D powerBarEmptyRight;
	public Texture2D powerBarFull;
	public Texture2D powerBarGain;
	public Texture2D powerBarLoss;
	public Texture2D gui_player1;
	public Texture2D gui_player2;
	public Texture2D gui_start1;
	public Texture2D gui_start2;
	public Texture2D gui_win1;
	public Texture2D gui_win2;
	public Texture2D human_aerobics_logo;
	public Texture2D[] head_laughing;

	public Texture2D vignette;
	
	public Texture2D pause;
	public Texture2D continueTex;
	public Texture2D mainmenu;
	public Texture2D swap;

	/// <summary>
	/// Margin between the screen edges and the HUD, set to a tenth of the screen height once in
	/// Start.
	/// </summary>
	int BORDER;
	Game gameScript;
	/// <summary>
	/// Displayed fill fractions of the two power bars, eased toward score/100 rather than jumping
	/// to it.
	/// </summary>
	float player1 = 0.0f;
	float player2 = 0.0f;
	/// <summary>
	/// Index into head_laughing, toggled between 0 and 1, so the array needs at least two frames.
	/// </summary>
	int laughing_frame = 1;
	float scale;
	Player playerScript;
	float menuBounce = 0;
	
	bool showSwapOn = false;
	
	/// <summary>
	/// Each update keeps 98% of the displayed fill and moves 2% toward the target.
	/// </summary>
	static float SCORE_GUI_EASE = 0.98f;

	// Use this for initialization
	void Start () {
		BORDER = Screen.height/10;
		gameScript = GameObject.Find("Game").GetComponent<Game>();
		playerScript = GameObject.Find("player").GetComponent<Player>();
		laughing_frame = 1;
		// Sizes are authored for a 1200-pixel-wide screen, so a 1280-wide screen gives a scale of
		// about 1.067 for every texture size and offset.
		scale = Screen.width/1200.0f;
	}
	
	void OnGUI() {
		// we are in the startmenu
		if (gameScript.gameState == 1) {
			// player1 start
			if (gameScript.activePlayer == 0) {
				// The start prompt sits on the active player's side, with the right-hand one inset
				// by its own scaled width.
				GUI.DrawTexture(new Rect(BORDER+35*scale, BORDER+30*scale, gui_start1.width*scale, gui_start1.height*scale), gui_start1);
			} else {
				GUI.DrawTexture(new Rect(Screen.width-BORDER-35*scale-gui_start2.width*scale, BORDER+30*scale, gui_start2.width*scale, gui_start2.height*scale), gui_start2);
			}
		}
		else if (gameScript.gameState == 3) {
			//win
			if (gameScript.scorePlayer[0] > gameScript.scorePlayer[1]) {
				// player 1
				GUI.DrawTexture(new Rect(Screen.width/4-head_laughing[laughing_frame].width*scale/2, Screen.height-head_laughing[laughing_frame].height*scale, head_laughing[laughing_frame].width*scale, head_laughing[laughing_frame].height*scale), head_laughing[laughing_frame]);
				GUI.DrawTexture(new Rect(Screen.width/4-gui_win1.width*scale/2, Screen.height/8*5, gui_win1.width*scale, gui_win1.height*scale), gui_win1);
				
			} else {
				// player 2
				GUI.DrawTexture(new Rect(Screen.width/4*3-head_laughing[laughing_frame].width*scale/2, Screen.height-head_laughing[laughing_frame].height*scale, head_laughing[laughing_frame].width*scale, head_laughing[laughing_frame].height*scale), head_laughing[laughing_frame]);
				// This else branch also handles a tied score.
				GUI.DrawTexture(new Rect(Screen.width/4*3-gui_win2.width*scale/2, Screen.height/8*5, gui_win2.width*scale, gui_win2.height*scale), gui_win2);
			}
			// The logo's top is a fixed 50 pixels, not scaled.
			GUI.DrawTexture(new Rect(Screen.width/2-human_aerobics_logo.width*scale/2, 50, human_aerobics_logo.width*scale, human_aerobics_logo.height*scale), human_aerobics_logo);
			
		}
		// laughing, once a frame: OnGUI runs for the layout too
		if(Event.current.type == EventType.Repaint)
			laughing_frame = laughing_frame == 0 ? 1 : 0;
		
		// vignette
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), vignette);
		// player 1
		
		GUI.DrawTexture(new Rect(BORDER-5*scale, BORDER, gui_player1.width*scale, gui_player1.height*scale), gui_player1, ScaleMode.ScaleToFit, true);
		// full bar
		GUI.DrawTexture(new Rect(BORDER-36*scale, BORDER+35*scale, powerBarEmptyLeft.width * scale, 256*scale), powerBarEmptyLeft, ScaleMode.ScaleAndCrop, true);
		
		// player 2
		GUI.DrawTexture(new Rect(Screen.width-BORDER-(gui_player2.width-5)*scale, BORDER, gui_player2.width*scale, gui_player2.height*scale), gui_player2, ScaleMode.ScaleToFit, true);
		GUI.DrawTexture(new Rect(Screen.width-BORDER-(powerBarEmptyRight.width-36)*scale, BORDER+35*scale, powerBarEmptyRight.width*scale, 256*scale), powerBarEmptyRight, ScaleMode.ScaleAndCrop, true);
		
		// power bars
		float s_score = gameScript.scorePlayer[0]/100.0f;
		
		// The bar grows up from the bottom: a fill of 0.5 moves its top down by 127*scale and
		// gives it a height of 127*scale. The active player gets the full texture, and the other
		// player gets the loss texture.
		if (gameScript.activePlayer == 0) {
			GUI.DrawTexture(new Rect(BORDER+2*scale, BORDER+35*scale+(254*1-254*player1)*scale, 20*scale, 254*player1*scale), powerBarFull);
		} else {
			GUI.DrawTexture(new Rect(BORDER+2*scale, BORDER+35*scale+(254*1-254*player1)*scale, 20*scale, 254*player1*scale), powerBarLoss);
		}
		// The bar is drawn before this update, so it shows the previous value. Going from 0 toward
		// a score of 50 (target 0.5), one call reaches 0.01.
		player1 = SCORE_GUI_EASE*player1+(1-SCORE_GUI_EASE)*s_score;
		// Exponential easing never lands exactly, so it snaps once within 0.004.
		if (s_score-player1 < 0.004f && s_score-player1 > -0.004f) {
			player1=s_score;
		}
		
		// A score of 100 fills the whole 254-unit bar, and nothing clamps larger scores.
		float s_score_2 = gameScript.scorePlayer[1]/100.0f;
		if (gameScript.activePlayer == 1) {
			GUI.DrawTexture(new Rect(Screen.width-BORDER-22*scale, BORDER+35*scale+(254*1-254*player2)*scale, 20*scale, 254*player2*scale), powerBarFull, ScaleMode.ScaleAndCrop, true);
		} else {
			GUI.DrawTexture(new Rect(Screen.width-BORDER-22*scale, BORDER+35*scale+(254*1-254*player2)*scale, 20*scale, 254*player2*scale), powerBarLoss, ScaleMode.ScaleAndCrop, true);
		}
		player2 = SCORE_GUI_EASE*player2+(1-SCORE_GUI_EASE)*s_score_2;
		if (s_score_2-player2 < 0.004f && s_score_2-player2 > -0.004f) {
			player2=s_score_2;
		}
		
		// pause menu
		if (gameScript.gamePaused) {
			// Advances on every OnGUI call, including layout events, not once per frame.
			menuBounce+=0.04f;
			// Pulses the selected item's scale by up to 5% either way.
			float continueBounce = (1+Mathf.Sin(menuBounce)*0.05f)*scale;
			GUI.DrawTexture(new Rect(Screen.width/2-continueTex.width/2*scale, Screen.height/24*8, continueTex.width*scale, continueTex.height*scale), pause, ScaleMode.ScaleToFit, true);
			// The item chosen by pauseMenuItem bounces, and subtracting half its bounced width
			// keeps it centred.
			if (playerScript.pauseMenuItem == 0) {
				GUI.DrawTexture(new Rect(Screen.width/2-continueTex.width/2*continueBounce, Screen.height/24*11, continueTex.width*continueBounce, continueTex.height*continueBounce), continueTex, ScaleMode.ScaleToFit, true);
				GUI.DrawTexture(new Rect(Screen.width/2-continueTex.width/2*scale, Screen.height/24*13, continueTex.width*scale, continueTex.height*scale), mainmenu, ScaleMode.ScaleToFit, true);
			} else {
				GUI.DrawTexture(new Rect(Screen.width/2-continueTex.width/2*scale, Screen.height/24*11, continueTex.width*scale, continueTex.height*scale), continueTex, ScaleMode.ScaleToFit, true);
				GUI.DrawTexture(new Rect(Screen.width/2-continueTex.width/2*continueBounce, Screen.height/24*13, continueTex.width*continueBounce, continueTex.height*continueBounce), mainmenu, ScaleMode.ScaleToFit, true);
			}
		}
		
		// show swap
		if (showSwapOn) {
			// Centred horizontally, a third of the way down the screen.
			GUI.DrawTexture(new Rect(Screen.width/2-swap.width*scale/2, Screen.height/3-swap.height*scale/2, swap.width*scale, swap.height*scale), swap);
		}
	}
	
	void Update() {
		
	}
	
	/// <summary>
	/// The notice appears 2 seconds after this call and hides 3 seconds after that. A repeated call
	/// schedules a further pair without cancelling pending ones.
	/// </summary>
	public void showSwap() {
		Invoke ("showSwapNow", 2.0f);
	}
	
	void showSwapNow() {
		showSwapOn = true;
		Invoke ("hideSwap", 3.0f);
	}
	
	void hideSwap() {
		showSwapOn = false;
	}
}
