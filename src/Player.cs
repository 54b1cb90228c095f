/*
 * Animates one dancing figure and moves an aiming crosshair from per-frame input, and also runs
 * the tutorial sequence and the pause menu. Update reads dance moves from the active player's
 * inputs and aim and shoot from the other player's inputs. Shots are raycast into the scene and
 * reported to Game as a hit or a miss. Moves are queued with Invoke to doMove, and each new beat
 * from Game runs doStep. In tutorial mode, tutorial, readyForNext and FixedUpdate advance
 * tutorialStep through timed Invoke chains, slide the instruction panes and turn the arrow.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	/// <summary>
	/// While true, an A press or a click advances the tutorial. Tutorial.OnGUI reads it to show or
	/// hide the A-button prompt.
	/// </summary>
	public bool readyForNextTutorial = true;
	/// <summary>
	/// In tutorial mode, gameplay input runs only for steps 2 to 6. FixedUpdate raises the panes
	/// 140 units per step, and reaching step 9 loads the next level.
	/// </summary>
	public int tutorialStep;
	/// <summary>
	/// Counts moves for which Game.checkTiming returned true. Step 3 waits until this exceeds 10.
	/// </summary>
	public int tutorialMoves;
	/// <summary>
	/// Pause selection: 0 resumes and 1 loads level 1. The arrow handling keeps it clamped to 0..1.
	/// </summary>
	public int pauseMenuItem;
	private bool[] keysUsed = new bool[4];
	private Material laserMaterial;
	private Transform crosshair;
	private Transform game;
	private Game gameScript;
	private Vector3 crosshairScaler = Vector3.one;
	private Vector2 crosshairSpeed;
	private bool holdButton;
	/// <summary>
	/// Last move shown: -1 after init, 0 after a double left or right, otherwise 1 to 5. A value of
	/// 5 blocks doStep.
	/// </summary>
	private int currentMove;
	/// <summary>
	/// 1 right, 2 left, 3 up, 4 down, 5 pose, and 0 from Game means a plain step. It is written
	/// before the delayed doMove or doStep reads it.
	/// </summary>
	private int newMove;
	/// <summary>
	/// Game's beat counter as last seen, so doStep is triggered once per beat.
	/// </summary>
	private int beatCount;
	private float crosshairCenter;
	/// <summary>
	/// Shooting needs the trigger axis to reach -1 after rising above -0.5. init sets this true, so
	/// a trigger already held at reset cannot fire.
	/// </summary>
	private bool triggerHeld;
	/// <summary>
	/// The d-pad flags make a held axis count as one press. They clear only when their axis returns
	/// to 0.
	/// </summary>
	private bool dpadLeft;
	private bool dpadRight;
	private bool dpadUp;
	private bool dpadDown;
	private bool navigationWait;
	/// <summary>
	/// Index 0 holds player one's input names and index 1 player two's.
	/// </summary>
	private string[] buttonA = {"P1 A", "P2 A"};
	private string[] buttonLeft = {"P1 left", "P2 left"};
	private string[] buttonRight = {"P1 right", "P2 right"};
	private string[] buttonUp = {"P1 up", "P2 up"};
	private string[] buttonDown = {"P1 down", "P2 down"};
	private string[] buttonHorizontal = {"P1 aim horizontal", "P2 aim horizontal"};
	private string[] buttonVertical = {"P1 aim vertical", "P2 aim vertical"};
	private string[] buttonShoot = {"P1 shoot", "P2 shoot"};	
	/// <summary>
	/// Half-extents of the crosshair area: x is bounded to ±9.3 around 0, and y to ±4.8 around
	/// crosshairCenter.
	/// </summary>
	private static float AIM_SIZE_X = 9.3f;
	private static float AIM_SIZE_Y = 4.8f;
	private Transform tutorialPanes;
	private Transform tutorialArrow;
	/// <summary>
	/// Grows by 0.1 on each fixed step while the panes rise, so they accelerate, and is reset to 0
	/// once they arrive.
	/// </summary>
	private float tutorialPaneSpeed;
	
	private void Start ()
	{	
		crosshair = GameObject.Find("crosshair").transform;
		// The crosshair's starting height becomes the centre of its vertical range.
		crosshairCenter = crosshair.position.y;
		game = GameObject.Find("Game").transform;
		gameScript = game.gameObject.GetComponent<Game>();
			
		if(gameScript.tutorial)
		{
			tutorialPanes = GameObject.Find("tutorial").transform;
			tutorialArrow = GameObject.Find("tutorial_arrow").transform;
			
			// Hides the hint for whichever input mode is not in use.
			if(ApplicationManager.controllersUsed)
			{
				GameObject textObject = GameObject.Find("usingKeyboard");
				textObject.renderer.enabled = false;
			}
			else
			{
				GameObject textObject = GameObject.Find("usingControllers");
				textObject.renderer.enabled = false;
			}	
			
			// The crosshair stays hidden until readyForNext reveals it on entering step 4.
			crosshair.gameObject.renderer.enabled = false;	
			gameScript.gameState = 0;
		}
			
		crosshairSpeed = new Vector2();		
		laserMaterial = Resources.Load("LaserMaterial", typeof(Material)) as Material;	
		init();
	}
	
	
	/// <summary>
	/// Resets the move state and gives the idle loop a random start time between 0 and 1 second.
	/// Clearing the input axes and setting triggerHeld means controls must be released before they
	/// act again.
	/// </summary>
	public void init()
	{
		holdButton = false;
		currentMove = -1;
		beatCount = 0;		
		animation.Play("idle");
		animation["idle"].time = Random.value;
		triggerHeld = true;
		Input.ResetInputAxes();
	}
	
	
	private void Update () 
	{
		// In tutorial mode only steps 2 to 6 take gameplay input, but tutorial() below still runs
		// on every frame.
		if(!gameScript.tutorial || (tutorialStep > 1 && tutorialStep < 7))
		{
			int player = gameScript.activePlayer;
			// There are two players, so the other index is simply 1 or 0.
			int otherPlayer = (player == 0) ? 1 : 0;
		
			if(!gameScript.gamePaused) 
			{
				if(gameScript.gameState == 2)
				{
					bool shotFired = false;
					
					// Fires when the other player's trigger reaches -1 after a release, or on a
					// left mouse click. In the tutorial, shooting starts only at step 5.
					if(Input.GetAxis(buttonShoot[otherPlayer]) == -1 && !triggerHeld || Input.GetMouseButtonDown(0))
					{
						if(!gameScript.tutorial || tutorialStep > 4)
						{
							triggerHeld = true;
							shotFired = true;
						
							gameScript.showLaserBeam(crosshair.position);

							// The ray goes from the Game object's position through the crosshair.
							Ray ray = new Ray(game.position, crosshair.position - game.position);
							RaycastHit hit;
	            			bool hitObject = Physics.Raycast(ray, out hit);
						
							if(hitObject)
							{
								gameScript.hit(hit.collider, ray);	
							}
							else
							{	
								// When nothing is struck, the ray is intersected with a plane
								// facing along z through z = -100, which is where Thrower launches
								// the pill. That point is passed to miss.
								Plane plane = new Plane(Vector3.forward, new Vector3(0, -20, -100));
        						float distance;
        						plane.Raycast(ray, out distance); 
	        						       			
								gameScript.miss(ray.GetPoint(distance));
							}
						}
					}
					// Not on the frame a shot fired. Any trigger value above -0.5 re-arms the
					// shot.
					if(!shotFired && Input.GetAxis(buttonShoot[otherPlayer]) > -0.5f)
					{
						triggerHeld = false;
					}
					
					// gameState is read again after hit or miss has run.
					if(gameScript.gameState == 2)
					{
						// Only one move per frame, chosen by this else-if order. The left axis at
						// -1 means left (2) and +1 means right (1). The up axis at +1 means up (3)
						// and -1 means down (4). Arrow keys skip the d-pad flags. Each move plays
						// 0.05 s later through doMove.
						if(Input.GetAxis(buttonLeft[player]) == -1 && !dpadLeft || Input.GetKeyDown(KeyCode.LeftArrow))
						{
							newMove = 2;
							Invoke("doMove", 0.05f);
							dpadLeft = true;
							
							if(gameScript.checkTiming(2))
								tutorialMoves++;
						}	
						else if(Input.GetAxis(buttonLeft[player]) == 1 && !dpadRight || Input.GetKeyDown(KeyCode.RightArrow))
						{
							newMove = 1;
							Invoke("doMove", 0.05f);
							dpadRight = true;
							
							if(gameScript.checkTiming(1))
								tutorialMoves++;
						}
						else if(Input.GetAxis(buttonUp[player]) == 1 && !dpadUp || Input.GetKeyDown(KeyCode.UpArrow))
						{
							newMove = 3;
							Invoke("doMove", 0.05f);
							dpadUp = true;
							
							if(gameScript.checkTiming(3))
								tutorialMoves++;
						}
						else if(Input.GetAxis(buttonUp[player]) == -1 && !dpadDown || Input.GetKeyDown(KeyCode.DownArrow))
						{
							newMove = 4;
							Invoke("doMove", 0.05f);
							dpadDown = true;
							
							if(gameScript.checkTiming(4))
								tutorialMoves++;
						}
						else if(Input.GetButtonDown(buttonA[player]))
						{
							newMove = 5;
							Invoke("doMove", 0.05f);
							
							if(gameScript.checkTiming(5))
								tutorialMoves++;
						}

					
						// One flag pair per axis, because both directions share that axis.
						if(Input.GetAxis(buttonLeft[player]) == 0)
						{
							dpadLeft = false; 
							dpadRight = false;
						}
				
						if(Input.GetAxis(buttonUp[player]) == 0)
						{
							dpadUp = false; 
							dpadDown = false;
						}
					}
						
					// When Game's beat counter changes, Game's move value is copied and doStep is
					// queued with a zero delay.
					if(gameScript.beatCount != beatCount && gameScript.gameState == 2)
					{
						newMove = gameScript.newMove;
						Invoke("doStep", Random.value*0f);
						beatCount = gameScript.beatCount;
					}
				}
				else if(gameScript.gameState == 1 && tutorialStep < 5)			
				{
					if(Input.GetButtonDown(buttonA[player]))			
							gameScript.startMusic();
				}
			
				// crosshairSpeed stays at the (0,0) set in Start, so each speed is 0.001 times the
				// input. For example, full stick on a 1000-pixel-wide screen gives 250, so the
				// crosshair moves 0.25 units per frame.
				float momentum = 0.999f;
			
				float axisHor = Input.GetAxis(buttonHorizontal[otherPlayer]) * 250 + Input.GetAxis("Mouse X") * 0.03f;
				// Scaling by screen size makes the same stick deflection move further on larger
				// screens.
				axisHor *= Screen.width / 1000f;
				float axisVert = Input.GetAxis(buttonVertical[otherPlayer]) * 250 + Input.GetAxis("Mouse Y") * 0.03f;
				axisVert *= Screen.height / 1000f;
				float speedX = momentum * crosshairSpeed.x + (1 - momentum) * axisHor;
				float speedY = momentum * crosshairSpeed.y + (1 - momentum) * axisVert;
				float newCrosshairX = crosshair.position.x + speedX;		
				if(newCrosshairX > AIM_SIZE_X)
					newCrosshairX = AIM_SIZE_X;
				if(newCrosshairX < -AIM_SIZE_X)
					newCrosshairX = -AIM_SIZE_X;
				float newCrosshairY = crosshair.position.y + speedY;	
				if(newCrosshairY - crosshairCenter > AIM_SIZE_Y)
					newCrosshairY = AIM_SIZE_Y + crosshairCenter;
				if(newCrosshairY - crosshairCenter < -AIM_SIZE_Y)
					newCrosshairY = -AIM_SIZE_Y + crosshairCenter;

				crosshair.position = new Vector3(newCrosshairX, newCrosshairY, crosshair.position.z);
			}
			else // In pause mode.
			{
				// Up steps toward item 0 and down toward item 1, and both stop at the ends.
				if(Input.GetAxis("P1 up") == 1 || Input.GetAxis("P2 up") == 1 || Input.GetKeyDown(KeyCode.UpArrow))
				{
					pauseMenuItem = pauseMenuItem <= 0 ? 0 : pauseMenuItem - 1;
					navigationWait = true;
					Invoke("resetNavigationWait", 1.0f);
				}
				else if(Input.GetAxis("P1 up") == -1 || Input.GetAxis("P2 up") == -1 || Input.GetKeyDown(KeyCode.DownArrow))
				{
					pauseMenuItem = pauseMenuItem >= 1 ? 1 : pauseMenuItem + 1;
					navigationWait = true;
					Invoke("resetNavigationWait", 1.0f);
				}
				else if(Input.GetButtonDown("P1 A") || Input.GetButtonDown("P2 A") || Input.GetKeyDown(KeyCode.Return))
				{
					if(pauseMenuItem == 0)
					{
						gameScript.TogglePause();
					}
					else if(pauseMenuItem == 1)
					{
						Application.LoadLevel(1);
					}
				}
			}
		
			// Escape, Start or P toggles pause outside the tutorial and always reopens the menu on
			// item 0.
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Start") || Input.GetKeyDown("p"))
			{
				if(!gameScript.tutorial)
				{
					pauseMenuItem = 0;
					gameScript.TogglePause();
				}
			}
		}
		
		if(gameScript.tutorial)
		{
			// Jump to next step.
			tutorial();
		}
	}
	
	
	/// <summary>
	/// Plays a step only for a plain beat (move 0) and only when the figure is not holding a pose
	/// or hold (5). The crossfade takes 0.2 to 0.3 s, and Game.step picks the foot.
	/// </summary>
	private void doStep ()
	{		
		if(newMove == 0 && currentMove != 5)
		{
			// Random.value * 0.1 + 0.2 gives a range of 0.2 to 0.3.
			float speed = Random.value * 0.1f + 0.3f - 0.1f;
			
			if(gameScript.step == 0)
				animation.CrossFade("leftStep", speed);
			else
				animation.CrossFade("rightStep", speed);
			
			currentMove = newMove;
		}
	}
	
	
	/// <summary>
	/// Pressing left or right twice in a row plays the "Two" animation and resets currentMove to 0,
	/// so a third press plays the single move again. The crossfade takes 0.3 to 0.4 s.
	/// </summary>
	private void doMove ()
	{		
		float speed = Random.value * 0.1f + 0.3f;   
		
		if(newMove == currentMove && newMove == 1)
		{
			animation.CrossFade("rightTwo", speed);
			currentMove = 0;
		}
		else if(newMove == currentMove && newMove == 2)
		{
			animation.CrossFade("leftTwo", speed);
			currentMove = 0;
		}
		else if(newMove == 1)
		{
			animation.CrossFade("right", speed);
			currentMove = newMove;
		}
		else if(newMove == 2)
		{
			animation.CrossFade("left", speed);
			currentMove = newMove;
		}
		else if(newMove == 3)
		{
			animation.CrossFade("up", speed);
			currentMove = newMove;
		}
		else if(newMove == 4)
		{
			animation.CrossFade("down", speed);
			currentMove = newMove;
		}
		else if(newMove == 5)
		{
			// Random.Range(0, 6) returns 0 to 5, so the animation is one of pose1 to pose6.
			int poseIndex = Random.Range(0, 6) + 1;
			animation.CrossFade("pose" + poseIndex, speed);
			currentMove = newMove;
		}
	}
	
	
	/// <summary>
	/// Plays the hold animation and sets currentMove to 5, which makes doStep skip beats until
	/// another move replaces it.
	/// </summary>
	public void checkHoldButton()
	{
		if(holdButton)
		{	
			animation.CrossFade("hold", 0.5f);
			currentMove = 5;
		}
	}
	

	void switchControls ()
	{
	}

	
	/// <summary>
	/// While readyForNextTutorial is set, an A press or a click moves on one step. Step 3 starts
	/// the music and polls through readyForNext. Step 5 clears the flag and schedules nothing here.
	/// Step 9 loads the next level. Every other step is locked for 2 s.
	/// </summary>
	void tutorial()
	{
		// If fire button pressed::
		if(gameScript.tutorial)
		{
			if(Input.GetButtonDown("P1 A") || Input.GetButtonDown("P2 A") || Input.GetMouseButtonDown(0) && readyForNextTutorial)
			{
				{
						if(readyForNextTutorial)
						{	
							tutorialStep++;
							
							if(tutorialStep == 3)
							{
								gameScript.startMusic();
								readyForNextTutorial = false;
								Invoke ("readyForNext", 2);
							}
							else if(tutorialStep == 4)
							{									
							}
							else if(tutorialStep == 5)
							{								
								readyForNextTutorial = false;
							}
							else if(tutorialStep == 9)
							{
								ApplicationManager.levelToLoad = 3;
								Application.LoadLevel(2);								
							}
							else
							{
								readyForNextTutorial = false;
								Invoke ("readyForNext", 2);
							}
						}
				}
			}
			// The crosshair was set to scale 10. Each frame subtracts a shrinking vector (1, then
			// 0.9, then 0.81 and so on), giving 10, 9, 8.1. The shrinking stops once the squared
			// length of the scale falls below 1.
			if(tutorialStep == 4) // Crosshair bounce.
			{
				crosshair.transform.localScale = crosshair.transform.localScale - crosshairScaler;
				crosshairScaler *= 0.9f;
				
				if(crosshair.transform.localScale.sqrMagnitude < 1)
				{
					crosshairScaler *= 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Step 3 polls once a second until more than 10 timed moves are made, then shows the crosshair
	/// and moves to step 4. Step 5 moves to step 6 and sets gameState to 0. Any other step
	/// re-enables advancing.
	/// </summary>
	public void readyForNext()
	{
		if(tutorialStep == 3)
		{
			if(tutorialMoves > 10)
			{
				tutorialStep++;
				crosshair.gameObject.renderer.enabled = true;
				crosshair.transform.localScale = new Vector3(10, 10, 10);
				crosshair.position = new Vector3(6, crosshairCenter + 2, crosshair.position.z);				
				Invoke ("readyForNext", 2);
			}
			else
			{
				Invoke ("readyForNext", 1);
			}
		}
		else if(tutorialStep == 5)
		{
			tutorialStep++;			
			gameScript.gameState = 0;
			readyForNextTutorial = false;
			Invoke ("readyForNext", 2);
		}
		else
		{		
			readyForNextTutorial = true;
		}
	}
	
	
	void resetNavigationWait()
	{
		navigationWait = false;
	}
	
	
	/// <summary>
	/// The panes rise until y reaches 13 + 140 × step, for example 293 at step 2. The arrow turns 4
	/// degrees per fixed step until its yaw reaches 180 at step 1, or 90 at step 2.
	/// </summary>
	void FixedUpdate()
	{
		if(gameScript.tutorial)
		{
			float h =  13 + tutorialStep * 140;

			if(tutorialPanes.position.y < h)
			{
				tutorialPanes.position = tutorialPanes.position + new Vector3(0, tutorialPaneSpeed, 0);
				tutorialPaneSpeed += 0.1f;
			}
			else
			{
				tutorialPaneSpeed = 0;
			}
			
			if(tutorialStep == 1 && tutorialPanes.position.y > h && tutorialArrow.eulerAngles.y > 180)
			{
				tutorialArrow.eulerAngles = tutorialArrow.eulerAngles - new Vector3(0, 4, 0);
			}
			else if(tutorialStep == 2 && tutorialArrow.eulerAngles.y > 90)
			{
				tutorialArrow.eulerAngles = tutorialArrow.eulerAngles - new Vector3(0, 4, 0);
			}
		}
	}
}
