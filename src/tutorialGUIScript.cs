/*
 * Draws the in-game HUD from the Game and Player components found in Start: a start or win banner
 * by gameState, a full-screen vignette, a power bar per player easing toward score over 100, and a
 * pause menu while paused. The eased bar levels, head frame and bounce phase change on each OnGUI
 * call, not only on repaints.
 */
using UnityEngine;

public class tutorialGUIScript : MonoBehaviour {
	public Texture2D powerBarEmpty;
	public Texture2D powerBarFull;
	public Texture2D powerBarGain;
	public Texture2D powerBarLoss;
	
	public Texture2D gui_player1;
	public Texture2D gui_player2;
	public Texture2D gui_start1;
	public Texture2D gui_start2;
	public Texture2D gui_win1;
	public Texture2D gui_win2;
	
	public Texture2D[] head_laughing;
	
	public Texture2D vignette;
	
	public Texture2D pause;
	
	public Texture2D continueTex;
	public Texture2D mainmenu;
	
	/// <summary>
	/// A tenth of the screen height, the inset for player frames and bars; 108 on a 1080-pixel
	/// screen.
	/// </summary>
	private int BORDER;
	private Game gameScript;
	
	/// <summary>
	/// Shown fill of each bar, 0 to 1 for scores 0 to 100, lagging behind the score.
	/// </summary>
	private float player1;
	private float player2;
	
	private int laughing_frame;

	private float scale;
	
	private Player playerScript;
	
	static float SCORE_GUI_EASE = 0.98f;
	
	private float menuBounce;
	
	// Use this for initialization
	void Start () {
		
		BORDER = Screen.height/10;
		
		GameObject con = GameObject.Find("Game");
		gameScript = con.GetComponent<Game>();
		
		GameObject conPlayer = GameObject.Find("player");
		playerScript = conPlayer.GetComponent<Player>();
		
		
		laughing_frame = 1;
		
		scale = Screen.width/1200.0f;
	}

	
	void OnGUI(){
		
		// State 1 shows the start banner beside the active player's bar; state 3 shows a win
		// banner and the laughing head, whose frame index flips between 0 and 1.
		if(gameScript.gameState == 1){
			
			if(gameScript.activePlayer == 0){
				GUI.DrawTexture(new Rect(BORDER + 35*scale,BORDER + 30*scale,gui_start1.width*scale,gui_start1.height*scale),gui_start1, ScaleMode.StretchToFill, true);
			}else{
				GUI.DrawTexture(new Rect(Screen.width-BORDER- 35*scale-gui_start2.width*scale,BORDER + 30*scale,gui_start2.width*scale,gui_start2.height*scale),gui_start2, ScaleMode.StretchToFill, true);
			}
			
		}else if(gameScript.gameState == 3){
			// Only a strictly higher first score shows the first player's banner, so a tie shows
			// the second's.
			if(gameScript.scorePlayer[0]> gameScript.scorePlayer[1]){
				GUI.DrawTexture(new Rect(Screen.width/2 - gui_win1.width* scale/2.0f,Screen.height/5,gui_win1.width*scale,gui_win1.height*scale),gui_win1, ScaleMode.StretchToFill, true);
				GUI.DrawTexture(new Rect(Screen.width/2 - head_laughing[laughing_frame].width* scale/2.0f,Screen.height - head_laughing[laughing_frame].height * scale ,head_laughing[laughing_frame].width*scale, head_laughing[laughing_frame].height*scale),head_laughing[laughing_frame], ScaleMode.StretchToFill, true);
			}else{
				GUI.DrawTexture(new Rect(Screen.width/2 - gui_win2.width* scale/2.0f,Screen.height/5,gui_win2.width*scale,gui_win2.height*scale),gui_win2, ScaleMode.StretchToFill, true);
				GUI.DrawTexture(new Rect(Screen.width/2 - head_laughing[laughing_frame].width* scale/2.0f,Screen.height - head_laughing[laughing_frame].height * scale ,head_laughing[laughing_frame].width*scale, head_laughing[laughing_frame].height*scale),head_laughing[laughing_frame], ScaleMode.StretchToFill, true);
			}
		}
		
		
		
		
		// The laughing head frame flips once a frame, on the repaint, though OnGUI can run several
		// times per frame.
		if(Event.current.type == EventType.Repaint)
			laughing_frame = laughing_frame == 0 ? 1 : 0;
		
		// Drawn after the banners and before the frames and bars, so it covers the first and lies
		// under the rest.
		GUI.DrawTexture(new Rect(0, 0,Screen.width,Screen.height),vignette, ScaleMode.StretchToFill, true);

		GUI.DrawTexture(new Rect(BORDER - 5*scale,    BORDER,gui_player1.width*scale,gui_player1.height*scale),gui_player1, ScaleMode.ScaleToFit, true);
		GUI.DrawTexture(new Rect(BORDER, BORDER+35*scale, 24*scale , 256*scale),powerBarEmpty, ScaleMode.ScaleAndCrop, true);

		
		
		
		GUI.DrawTexture(new Rect(Screen.width - BORDER-(gui_player2.width-5)*scale, BORDER,gui_player2.width*scale, gui_player2.height*scale),gui_player2, ScaleMode.ScaleToFit, true);
		GUI.DrawTexture(new Rect(Screen.width - BORDER - 24*scale, BORDER+35*scale, 24*scale, 256*scale),powerBarEmpty, ScaleMode.ScaleAndCrop, true);
		
		float p1 = gameScript.scorePlayer[0]/100.0f;
		if(gameScript.activePlayer == 0){
			// The bar grows up from the bottom of a 254-unit well: at fill 0.5 its top sits 127
			// units down and it is 127 tall, both times scale. The active player's bar uses
			// powerBarFull, the other powerBarLoss.
			GUI.DrawTexture(new Rect(BORDER+ 2*scale, BORDER+35*scale +(254-254*player1)*scale, 20*scale , 254*player1 *scale),powerBarFull, ScaleMode.StretchToFill, true);
		}else{
			GUI.DrawTexture(new Rect(BORDER+ 2*scale, BORDER+35*scale +(254-254*player1)*scale, 20*scale , 254*player1 *scale),powerBarLoss, ScaleMode.StretchToFill, true);
		}
		// Easing runs after the draw, so the bar shows the previous level; from 0 toward a score
		// of 50 the fill goes 0.01, then 0.0198. Within 0.004 of the target it snaps there.
		player1 = SCORE_GUI_EASE * player1 +(1-SCORE_GUI_EASE)*p1;
		if(p1-player1<0.004f && p1-player1 > -0.004f){
			player1 = p1;
		}
		
		
		float p2 = gameScript.scorePlayer[1]/100.0f;
		if(gameScript.activePlayer == 1){
				GUI.DrawTexture(new Rect(Screen.width - BORDER-22*scale, BORDER+35*scale +(254-254*player2)*scale, 20*scale , 254*player2 *scale),powerBarFull, ScaleMode.ScaleAndCrop, true);
		}else{
				GUI.DrawTexture(new Rect(Screen.width - BORDER-22*scale, BORDER+35*scale +(254-254*player2)*scale, 20*scale , 254*player2 *scale),powerBarLoss, ScaleMode.ScaleAndCrop, true);
		}
		player2 = SCORE_GUI_EASE * player2 +(1-SCORE_GUI_EASE)*p2;
		if(p2-player2<0.004f && p2-player2 > -0.004f){
			player2 = p2;
		}
		
		// The selected row is drawn at scale times 0.95 to 1.05, the other at scale; pauseMenuItem
		// 0 selects continue, any other value main menu.
		if(gameScript.gamePaused){
			menuBounce+=0.2f;
			
			float bounce = (1 + Mathf.Sin(menuBounce)*0.05f)*scale;
		
		GUI.DrawTexture(new Rect(Screen.width/2- continueTex.width/2 * scale,Screen.height/24 * 8,continueTex.width*scale,continueTex.height*scale),pause, ScaleMode.ScaleToFit, true);
		if(playerScript.pauseMenuItem == 0){
			GUI.DrawTexture(new Rect(Screen.width/2- continueTex.width/2 * bounce,Screen.height/24 * 11,continueTex.width*bounce,continueTex.height*bounce),continueTex, ScaleMode.ScaleToFit, true);
			GUI.DrawTexture(new Rect(Screen.width/2- continueTex.width/2 * scale,Screen.height/24 * 13,continueTex.width*scale,continueTex.height*scale),mainmenu, ScaleMode.ScaleToFit, true);
		}else{
			GUI.DrawTexture(new Rect(Screen.width/2- continueTex.width/2 * scale,Screen.height/24 * 11,continueTex.width*scale,continueTex.height*scale),continueTex, ScaleMode.ScaleToFit, true);
			GUI.DrawTexture(new Rect(Screen.width/2- continueTex.width/2 * bounce,Screen.height/24 * 13,continueTex.width*bounce,continueTex.height*bounce),mainmenu, ScaleMode.ScaleToFit, true);
		}
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
