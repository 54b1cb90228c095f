/*
 * Drives the main menu scene: each physics step it swings the object named vhsPile along a looping
 * path and slides the two player labels down once MenuControls reports a selection for them. OnGUI
 * reads the same MenuControls flags to choose between the logo view and a four-slot input picker.
 * Start must run first, because it looks up vhsPile and MenuControls and seeds the label heights
 * that FixedUpdate grows and OnGUI draws.
 */
using UnityEngine;

public class mainMenu : MonoBehaviour {
	/// <summary>
	/// Angle in radians along the pile's path, advanced 0.1 per physics step, so one full circle
	/// takes about 63 steps.
	/// </summary>
	private float orbit;
	private Transform vhsPile;
	public Texture2D logo;
	public Texture2D christian;
	public Texture2D player1;
	public Texture2D player2;
	public Texture2D pressa;
	public Texture2D click;
	public Texture2D ready;
	
	private float radius = 10.0f;
	
	/// <summary>
	/// Screen width over 1200, so art laid out for a 1200-pixel-wide screen keeps its proportions;
	/// at 1920 wide it is 1.6.
	/// </summary>
	private float scale;

	private MenuControls menuControls;
	
	/// <summary>
	/// Top edge in GUI pixels of each player label; it starts at a twenty-eighth of the camera
	/// height, FixedUpdate raises it toward the target and OnGUI draws at it.
	/// </summary>
	private float player1Height;
	private float player2Height;
	private float player1HeightTarget;
	private float player2HeightTarget;
	private float player1HeightSpeed;
	private float player2HeightSpeed;
	
	private float lastTime;
	
	
	// Use this for initialization
	void Start () {
		scale = Screen.width / 1200.0f;
		vhsPile = GameObject.Find("vhsPile").transform;
		GameObject con = GameObject.Find("vhs_menu");
		menuControls = con.GetComponent<MenuControls>();
		
		
		if(PlayerPrefs.HasKey("Tutorial played.")){
			menuControls.selectedItem = 0;
		}else{
			menuControls.selectedItem = 1;
		}
				
		player1Height = Camera.main.pixelHeight/28;
		player2Height = player1Height;
		
		player1HeightSpeed = 1.0f;
		player2HeightSpeed = 1.0f;
		
	}
	
void FixedUpdate(){
	// x and z trace a circle of radius 10, while y swings between -5 and 5 five times per circle.
	float x = Mathf.Sin(orbit) * radius;
	float y = (Mathf.Cos(orbit * 5) * radius)/2.0f;
	float z = Mathf.Cos(orbit) * radius;
	
	orbit+=0.1f;
	vhsPile.position = new Vector3(x, y, z);
	vhsPile.Rotate(Vector3.up, 0.2f);
	vhsPile.Rotate(Vector3.forward, 0.5f);
	vhsPile.Rotate(Vector3.right, 0.1f);
	
	// Controller selections send a label to three eighteenths of the camera height (120 on a
	// 720-pixel camera), keyboard or mouse to ten sixteenths (450). Steps grow 1, 1.2, 1.44 and so
	// on and stop once the height reaches the target, so the last step can pass it.
	if(menuControls.select1controller){
		player1HeightTarget = Camera.main.pixelHeight/18*3;
		if(player1Height < player1HeightTarget){
			player1Height+=player1HeightSpeed;
			player1HeightSpeed*=1.2f;	
		}
	}
	if(menuControls.select2controller){
		player2HeightTarget = Camera.main.pixelHeight/18*3;
		if(player2Height < player2HeightTarget){
			player2Height+=player2HeightSpeed;
			player2HeightSpeed*=1.2f;	
		}
	}	
	if(menuControls.select1keyboard){
		player1HeightTarget = Camera.main.pixelHeight/16*10;
		if(player1Height < player1HeightTarget){
			player1Height+=player1HeightSpeed;
			player1HeightSpeed*=1.2f;	
		}
	}
	if(menuControls.select2mouse){
		player2HeightTarget = Camera.main.pixelHeight/16*10;
		if(player2Height < player2HeightTarget){
			player2Height+=player2HeightSpeed;
			player2HeightSpeed*=1.2f;	
		}
	}	
}
	
void OnGUI(){
		// Until controllerSelect is set, only the bottom picture and the logo show, both centred
		// and scaled by scale.
		if(!menuControls.controllerSelect){
			GUI.DrawTexture(new Rect(Screen.width/2- christian.width/2 * scale,Screen.height - christian.height * scale - Screen.height/48,christian.width*scale,christian.height*scale),christian, ScaleMode.ScaleToFit, true);
			GUI.DrawTexture(new Rect(Screen.width/2- logo.width/2 * scale,Screen.height/8,logo.width*scale,logo.height*scale),logo, ScaleMode.ScaleToFit, true);
		}else{
			// Slots sit at four and eight twelfths of the width and four and twelve sixteenths of
			// the height. A slot shows its prompt while none of its competing selections is made,
			// the ready texture once its own is made, and nothing otherwise.
			if(!menuControls.select1controller && !menuControls.select1keyboard &&!menuControls.select2mouse){
				GUI.DrawTexture(new Rect(Screen.width/12*4 - pressa.width/2 * scale,Screen.height/16*4,pressa.width * scale,pressa.height * scale),pressa, ScaleMode.ScaleToFit, true);
			}else if(menuControls.select1controller){
				GUI.DrawTexture(new Rect(Screen.width/12*4 - player1.width/2 * scale,Screen.height/16*4,player1.width*scale,player1.height*scale),ready, ScaleMode.ScaleToFit, true);	
			}
				
			if(!menuControls.select2controller && !menuControls.select1keyboard &&!menuControls.select2mouse){
				GUI.DrawTexture(new Rect(Screen.width/12*8 - pressa.width/2 * scale,Screen.height/16*4,pressa.width * scale,pressa.height * scale),pressa, ScaleMode.ScaleToFit, true);
			}else if(menuControls.select2controller){
				GUI.DrawTexture(new Rect(Screen.width/12*8 - pressa.width/2 * scale,Screen.height/16*4,pressa.width * scale,pressa.height * scale),ready, ScaleMode.ScaleToFit, true);	
			}
			
			if(!menuControls.select1keyboard && !menuControls.select1controller && !menuControls.select2controller){
				GUI.DrawTexture(new Rect(Screen.width/12*4 - pressa.width/2 * scale,Screen.height/16*12,pressa.width * scale,pressa.height * scale),pressa, ScaleMode.ScaleToFit, true);
			}else if(menuControls.select1keyboard){
				GUI.DrawTexture(new Rect(Screen.width/12*4 - pressa.width/2 * scale,Screen.height/16*12,pressa.width * scale,pressa.height * scale),ready, ScaleMode.ScaleToFit, true);	
			}
			
			if(!menuControls.select2mouse && !menuControls.select1controller && !menuControls.select2controller){
				GUI.DrawTexture(new Rect(Screen.width/12*8 - click.width/2 * scale,Screen.height/16*12,click.width * scale,click.height * scale),click, ScaleMode.ScaleToFit, true);
			}else if(menuControls.select2mouse){
				GUI.DrawTexture(new Rect(Screen.width/12*8 - click.width/2 * scale,Screen.height/16*12,click.width * scale,click.height * scale),ready, ScaleMode.ScaleToFit, true);	
			}			
			
			GUI.DrawTexture(new Rect(Screen.width/12*4 - player1.width/2 * scale,player1Height,player1.width*scale,player1.height*scale),player1, ScaleMode.ScaleToFit, true);
			GUI.DrawTexture(new Rect(Screen.width/12*8 - player2.width/2 * scale,player2Height,player2.width*scale,player2.height*scale),player2, ScaleMode.ScaleToFit, true);
		}
	}
}
