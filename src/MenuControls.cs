/*
 * Drives a menu of three tape items that arrow keys or two joystick axes move through. Confirming
 * item 0 or 1 sets ApplicationManager.levelToLoad and switches to an input-choice screen, and item
 * 2 quits. On that screen the players choose either both gamepads or keyboard plus mouse, and once
 * a full pair is chosen startGame loads scene 2 after two seconds. The select flags carry that
 * choice between frames, and FixedUpdate advances the phase that makes the highlighted items
 * pulse.
 */
using UnityEngine;

public class MenuControls : MonoBehaviour {

	public int selectedItem = 0;
	/// <summary>
	/// Sizes vhsTape and bounds selectedItem to 0 to 2.
	/// </summary>
	private static int MAX_ITEM = 3;
	private Transform[] vhsTape = new Transform[MAX_ITEM];
	
	private Vector3 magnifying = new Vector3(1.2f, 1.2f, 1.2f);
	private float pulsatingCount = 0;
	
	private AudioSource audioSource;
	public AudioClip	switchClip;
	public AudioClip	selectClip;
	private ApplicationManager applicationManager;
	
	public  bool controllerSelect = false;
	public  bool select1controller = false;
	public	bool select2controller = false;
	
	public  bool select1keyboard = false;
	public  bool select2mouse = false;
	private Transform player1Controller;
	private Transform player2Controller;
	private Transform player1Keyboard;
	private Transform player2Mouse;
	
	/// <summary>
	/// Allows one step per push of an axis; it clears only when both axes are back at 0.
	/// </summary>
	private bool joystickDown = false;

	void Awake () {
		Time.timeScale = 1;
		
		vhsTape[0] = GameObject.Find ( "vhs0" ).transform;
		vhsTape[1] = GameObject.Find ( "vhs1" ).transform;
		vhsTape[2] = GameObject.Find ( "vhs2" ).transform;
		
		player1Controller = GameObject.Find ("player1controller").transform;
		player2Controller = GameObject.Find ("player2controller").transform;
		
		player1Keyboard = GameObject.Find("player1Keyboard").transform;
		player2Mouse = GameObject.Find("player2Mouse").transform;

		
		player1Controller.gameObject.active = false;
		player2Controller.gameObject.active = false;
		
		player1Keyboard.gameObject.active = false;
		player2Mouse.gameObject.active = false;
		
		audioSource = GetComponent<AudioSource>();
		
		controllerSelect = false;
	}

	// Update is called once per frame
	void Update () {
		if ( !controllerSelect ) {
			if ( Input.GetKeyDown(KeyCode.UpArrow) || ((Input.GetAxis("P1 up") == 1 || Input.GetAxis("P2 up") == 1) && !joystickDown) ) {
				// Resets the old item's scale before the index changes, so only the newly selected
				// tape stays enlarged.
				vhsTape[selectedItem].localScale = Vector3.one;
				
				// Stops at the first item rather than wrapping round.
				selectedItem = selectedItem <= 0 ? 0 : selectedItem -1;

				audioSource.clip = switchClip;
				joystickDown = true;
				audioSource.Play();
			}
			else if ( Input.GetKeyDown(KeyCode.DownArrow) || ((Input.GetAxis("P1 up") == -1 || Input.GetAxis("P2 up") == -1) && !joystickDown)) {
				vhsTape[selectedItem].localScale = Vector3.one;					
				
				selectedItem = selectedItem >= MAX_ITEM-1 ? MAX_ITEM-1 : selectedItem +1;

				audioSource.clip = switchClip;
				joystickDown = true;
				audioSource.Play();
			}
			else if ( Input.GetKeyDown ("return") || Input.GetButtonDown ("Start") || Input.GetButtonDown ("P1 A") || Input.GetButtonDown ("P2 A") ) {

				if ( selectedItem == 0 ) {
					ApplicationManager.levelToLoad = 3;
					// Both play choices store the same PlayerPrefs key.
					PlayerPrefs.SetInt("Tutorial played.", 1);
				}
				else if ( selectedItem == 1 ) {
					ApplicationManager.levelToLoad = 4;
					PlayerPrefs.SetInt("Tutorial played.", 1);
				}
				else if ( selectedItem == 2 ) {
					Application.Quit();
				}
				
				
				if ( selectedItem == 0 || selectedItem == 1 ) {
					player1Controller.gameObject.active = true;
					player2Controller.gameObject.active = true;
					player1Keyboard.gameObject.active = true;
					player2Mouse.gameObject.active = true;
					// Clears depth and color to the default Color.
					GL.Clear(true, true, new Color());
					
					controllerSelect = true;
				}					
				
				Destroy( GameObject.Find ( "vhs" ) );
				
				audioSource.clip = selectClip;
				audioSource.Play();
			}
			
			if ( Input.GetAxis("P1 up") == 0 && Input.GetAxis("P2 up") == 0 && joystickDown ) {
				joystickDown = false;
			}
			
			if ( !controllerSelect ) {
				vhsTape[selectedItem].localScale = magnifying * ( 1 + .03f*Mathf.Sin(pulsatingCount));
			}
		}
		else {
			// Keyboard or mouse is refused only while the first gamepad is chosen and the second
			// is not; the gamepad branches below hold the same rule the other way round. Each
			// choice hides the other pair's icons.
			if ( Input.GetKeyDown ( "a" ) &&  ( !select1controller || select2controller ) ) { //quick hack
				select1keyboard = true;
				
				removeControllers();
				
				audioSource.clip = selectClip;
				audioSource.Play();
				
				GL.Clear(true, true, new Color());
			}
			else if ( Input.GetMouseButtonDown ( 0 ) && ( !select1controller || select2controller ) ) {
				select2mouse = true;
					
				removeControllers();
				
				audioSource.clip = selectClip;
				audioSource.Play();
				
				GL.Clear(true, true, new Color());
			}			
			else if ( Input.GetButtonDown ( "P1 A" ) && ( !select1keyboard || select2mouse ) ) {
				select1controller = true;
				
				removeStandard();
				
				audioSource.clip = selectClip;
				audioSource.Play();
				
				GL.Clear(true, true, new Color());
			}
			else if ( Input.GetButtonDown ( "P2 A" ) && ( !select1keyboard || select2mouse ) ) {
				select2controller = true;
				
				removeStandard();
				
				audioSource.clip = selectClip;
				audioSource.Play();
				
				GL.Clear(true, true, new Color());
			}			
			
			if ( select1controller && select2controller ) {
				// Set only for the gamepad pair; Game.hit reads it to decide whether to show the
				// swap prompt.
				ApplicationManager.controllersUsed = true;
				Invoke("startGame", 2f);
			}
			else if ( select1keyboard && select2mouse) {
				Invoke("startGame", 2f);
			}
			
			// Scale swings between 1.2 * .97 and 1.2 * 1.03, that is from 1.164 to 1.236.
			player1Controller.localScale = magnifying * ( 1 + .03f*Mathf.Sin(pulsatingCount));
			player2Controller.localScale = magnifying * ( 1 + .03f*Mathf.Sin(pulsatingCount));
			
			player1Keyboard.localScale = magnifying * ( 1 + .03f*Mathf.Sin(pulsatingCount));
			player2Mouse.localScale = magnifying * ( 1 + .03f*Mathf.Sin(pulsatingCount));
			
		}
	}
	
	void FixedUpdate () {
		// Advances by .3 per fixed step, so the pulse speed follows the fixed timestep rather than
		// the frame rate.
		pulsatingCount+=.3f;
	}
	
	private void removeControllers () {
		player1Controller.gameObject.active = false;
		player2Controller.gameObject.active = false;
	}
	
	private void removeStandard () {
		player1Keyboard.gameObject.active = false;
		player2Mouse.gameObject.active = false;
	}
	
	private void startGame () {
		Application.LoadLevel(2);
	}

}
