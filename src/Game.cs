/*
 * Runs a beat-synced dance round in which four AI figures and a player, all built from one prefab,
 * stand on five slots while a strip of sixteen move indicators scrolls toward a target. Start
 * calls startSession, which resets scores and calls init to set gameState 1. An external call to
 * startMusic sets gameState 2, and from then on FixedUpdate fires danceInstructions each time
 * playback passes half a beat beyond beatCount, shifting the shared move queue. Outside callers
 * feed checkTiming, hit and miss, which change scorePlayer and difficultyPlayer. A hit drops to
 * state 0 and calls init again after one second, while a score of 99 calls win, which sets state 3
 * and calls startSession after five seconds.
 */
using UnityEngine;

public class Game : MonoBehaviour {
	
	/// <summary>
	/// One texture per slot in figurePosition; sortFigures uses the same index for slot and
	/// texture, so each slot always shows the same look.
	/// </summary>
	public Texture2D[] figureTexture = new Texture2D[5];
	/// <summary>
	/// Row count of moveSet, and the cap on how many rows danceInstructions may pick from.
	/// </summary>
	private const int MOVE_SET_NUM = 12;	
	private int counter = 0;
	
	public bool tutorial = false;

	public GameObject figurePrefab;	
	/// <summary>
	/// Four figures fill four of the five slots in figurePosition, and the player takes the slot
	/// left over.
	/// </summary>
	private Transform[] figure = new Transform[4];
	private FigureAI[] figureScript = new FigureAI[4];
	
	private Transform player;
	private Player playerScript;
	
	private GUIScript guiScript;
	
	private float sum1 = 0;
	private float sumCount = 0;
	
	public Texture2D targetWhite;
	public Texture2D targetCross;
	public Texture2D targetGreen;
	/// <summary>
	/// True while the target fades in on the white texture; checkTiming clears it, and FixedUpdate
	/// then holds the target at full alpha until the next revert.
	/// </summary>
	private bool		targetIsWhite = false;
	
	public GameObject moveIndicatorPrefab;
	/// <summary>
	/// Move values 0 to 5 index the first six textures, and the same values plus 6 index the set
	/// used while fx.fxMode is 2.
	/// </summary>
	public Texture2D[] indicatorTexture = new Texture2D[12];
	/// <summary>
	/// One indicator per entry of move, so index i of one always matches index i of the other.
	/// </summary>
	private Transform[] moveIndicator = new Transform[16];
	
	private Vector3 moveIndicatorStart = new Vector3(0, 50, -53);
	private Vector3 moveIndicatorEnd = new Vector3(0, 2, -140.668f);
	/// <summary>
	/// (End - Start) / 16, so indicator i sits at End - i*step, and i = 16 would land on Start.
	/// </summary>
	private Vector3 moveIndicatorStep;
	/// <summary>
	/// Grows by .003 each fixed step while dancing and drops to 0 on every beat, so the slide
	/// speeds up within a beat.
	/// </summary>
	public float moveIndicatorEaseSpeed = 0;	
	
	private Material targetMaterial;
	private float	 targetMaterialAlpha = 0;
	private Transform targetTransform;
	
	private PointDisplayManager pointDisplayManager;
	
	private AudioSource audioSource;
	public AudioClip[] music = new AudioClip[4];
	private int currentMusic = -1;	
	/// <summary>
	/// Seconds per beat, 60/bpm; a 120 bpm clip gives 0.5.
	/// </summary>
	private float timePerBeat;	
	public int step = 0;
	
	/// <summary>
	/// Sixteen-slot queue: the first half is being danced and the second half is upcoming;
	/// currentMoveIndex points at the next entry to show.
	/// </summary>
	public int[] move = new int[16];
	public int newMove;
	private int currentMoveIndex = 0;
	/// <summary>
	/// Each row holds eight moves that refill the second half of move; low difficulty only reaches
	/// the earlier rows.
	/// </summary>
	private int[,] moveSet = new int[,] {{1,0,0,0,2,0,0,0},
									 	{0,0,2,3,0,0,1,3},
									 	{3,0,0,0,1,1,2,2},
									 	{1,1,0,0,2,2,0,4},
									 	{1,0,1,0,2,0,2,0},
									 	{1,0,3,0,2,0,0,5},
									 	{1,2,1,2,1,2,1,0},
									 	{4,0,4,0,3,0,1,3},
									 	{1,3,0,2,2,1,0,1},
									 	{1,3,0,3,0,1,0,1},
									 	{4,3,0,1,3,4,3,5},
									 	{5,2,4,0,2,1,4,0}}; //hard coded set of moves
	/// <summary>
	/// Scores start at 25 each round and are kept within 0 to 100 by the Min and Max calls that
	/// change them.
	/// </summary>
	public float[] scorePlayer = new float[2];
	/// <summary>
	/// Starts at 1 and rises by .05 for each correct input that lands within .2 of a beat.
	/// </summary>
	private float[] difficultyPlayer = new float[2];
	
	public int beatCount = 0;
	private bool onBeat = false;

	/// <summary>
	/// 0 after a hit, 1 after init, 2 while dancing, 3 after a win.
	/// </summary>
	public int gameState = 0;
	public int playerBeatCount = 0;

	public int activePlayer;

	private Vector3[] figurePosition = new Vector3[]{new Vector3(0f,-22,0f),
															new Vector3(-12,-22, 4),
															new Vector3(-24,-22, 8),
															new Vector3(12, -22, 4),
															new Vector3(24, -22, 8)};

	/// <summary>
	/// Entries 0 to 3 belong to the figures and entry 4 to the player.
	/// </summary>
	private SkinnedMeshRenderer[] paperBag = new SkinnedMeshRenderer[5];
	
	private Thrower throwerScript;
	private LineRenderer lineRenderer;
	
	private fxScript fx;
	
	private bool musicIsPlaying = false;	

	public bool gamePaused = false;

	public void Awake () {
		Screen.lockCursor = true;		

		// Divides 20 by the aspect ratio, so wider screens get a narrower vertical angle; at
		// 1920x1080 this gives 20 / 1.78 = 11.25.
		camera.fieldOfView = 20 / ((float)camera.pixelWidth / camera.pixelHeight);		
		
		int q = QualitySettings.GetQualityLevel();
		// Levels below 1 turn bloom and noise off, levels above 2 set two bloom blur iterations,
		// and levels 1 and 2 keep the component settings.
		if ( q < 1) {
			BloomAndLensFlares blf = GetComponent<BloomAndLensFlares>();
			blf.enabled = false;
			NoiseEffect ne = GetComponent<NoiseEffect>();
			ne.enabled = false;
		}
		else if ( q > 2) {
			BloomAndLensFlares blf = GetComponent<BloomAndLensFlares>();
			blf.bloomBlurIterations = 2;
		}
		
		//Instantiate enemies
		for(int i = 0; i<figure.Length ; i++) {
			GameObject tmp = Instantiate(figurePrefab) as GameObject;			
			tmp.name = "figure"+(i+1); //so they can find themselves later
			
			// GameObject.Find looks up the child by a path under the new name, so the name has to
			// be set first and be unique among the figures.
			GameObject head = GameObject.Find(tmp.name + "/HumanHead");
			GameObject paper = GameObject.Find(tmp.name + "/Paper");
			paperBag[i] = paper.GetComponent<SkinnedMeshRenderer>();
			Destroy(head);
			
			tmp.AddComponent<FigureAI>();
			tmp.AddComponent<CapsuleCollider>();
			CapsuleCollider collider = tmp.GetComponent<CapsuleCollider>();
			collider.center = new Vector3(0f, 7, 0f);
			collider.height = 15;
			collider.radius = 3;
			
			figure[i] = tmp.transform;
			figure[i].eulerAngles = new Vector3(0,180,0);
			figureScript[i] = tmp.GetComponent<FigureAI>();
		}
		
		// Instantiate player
		GameObject tmpPlayer = Instantiate(figurePrefab) as GameObject;
		tmpPlayer.name = "player";
		
		// The player removes RoboHead where the figures remove HumanHead, so each keeps the other
		// head.
		GameObject tmpHead = GameObject.Find(tmpPlayer.name + "/RoboHead");
		paperBag[4] = GameObject.Find("player/Paper").GetComponent<SkinnedMeshRenderer>();
		Destroy(tmpHead);
		
		tmpPlayer.AddComponent<Player>();
		tmpPlayer.AddComponent<CapsuleCollider>();
		CapsuleCollider colliderPlayer = tmpPlayer.GetComponent<CapsuleCollider>();
		colliderPlayer.center = new Vector3(0f, 7, 0f);
		colliderPlayer.height = 15;
		colliderPlayer.radius = 3;
		
		player = tmpPlayer.transform;
		player.eulerAngles = new Vector3(0,180,0);
		playerScript = tmpPlayer.GetComponent<Player>();		
		
		// Populate throwerScript
		GameObject throwerObject = GameObject.Find("thrower");
		throwerScript = throwerObject.GetComponent<Thrower>();	
		lineRenderer = GetComponent<LineRenderer>();

		// instantiate audio script
		audioSource = GetComponent<AudioSource>();
				
		//Instantiate moveIndicator
		for(int i=0; i<moveIndicator.Length ; i++) {
			GameObject tmp = Instantiate(moveIndicatorPrefab, Vector3.zero, Quaternion.identity) as GameObject;			
			moveIndicator[i] = tmp.transform;
			moveIndicator[i].eulerAngles = new Vector3(270,0,0);
		}
		moveIndicatorStep = (moveIndicatorEnd - moveIndicatorStart) / (moveIndicator.Length);

		// Populate target
		GameObject targetObject = GameObject.Find("target");
		targetTransform = targetObject.transform;
		targetMaterial = targetObject.renderer.material;
		
		// Populate pointDisplayManager
		GameObject pointDisplayObj = GameObject.Find("pointArrows");
		pointDisplayManager = pointDisplayObj.GetComponent<PointDisplayManager>();
		
		//Prepare game and figures
		currentMusic = -1;
		musicIsPlaying = false;
		
		fx = GameObject.Find("fx").GetComponent<fxScript>();
		guiScript = GameObject.Find("gui").GetComponent<GUIScript>();
		
		// Has to run after the figures, player and targetMaterial are set, because it positions
		// the former and resets the latter.
		sortFigures();
		
		Time.timeScale = 1;
	}
	
	private void Start () {
		startSession();
	}
	
	private void startSession () {		
		Debug.Log("Starting session.");

		// Choose active player
		activePlayer = scorePlayer[0] > scorePlayer[1] ? 0 : 1;
		
		// reset scores, level dificulty and fireworks
		scorePlayer[0] = 25;
		scorePlayer[1] = 25;		
		difficultyPlayer[0] = 1;
		difficultyPlayer[1] = 1;
		
		fx.killFireworks();
		
		init();
	}
	
	private void init () {
		Debug.Log("Init game.");
		
		// Alternate active player
		activePlayer = activePlayer == 0 ? 1 : 0;
		
		// Uses shadow mode while the active player is above 50 points and light mode otherwise.
		if ( scorePlayer[activePlayer] > 50 ) {
			fx.shadowMode();
		}
		else {
			fx.lightMode();
		}
		
		Debug.Log("Active player difficulty: " + difficultyPlayer[activePlayer]);
		
		gameState = 1;
		step = 0;
		playerBeatCount = 0;
		currentMoveIndex = 0;
		
		// Initial moves
		move = new int[]{0,0,0,0,0,0,0,0,5,0,0,0,1,0,2,0};
		for(int i=0; i<move.Length; i++) {
			int n = fx.fxMode == 2 ? 6 : 0;
			moveIndicator[i].renderer.material.mainTexture = indicatorTexture[move[i]+n];
			moveIndicator[i].position = moveIndicatorEnd-(i*moveIndicatorStep);
			moveIndicator[i].localScale = Vector3.one;
		}
		moveIndicatorEaseSpeed = 0;
		
		// Seeds newMove with the first entry so the beat toggle in FixedUpdate has a value before
		// any beat has fired.
		newMove = move[0];
		
		// Reset figures
		figure[0].animation.Play("walking");
		figure[1].animation.Play("walking");
		figure[2].animation.Play("walking");
		figure[3].animation.Play("walking");
		player.animation.Play("walking");
		
		for(int j = 0; j<figureScript.Length ; j++) {
			figureScript[j].init();
		}

		// Outside the tutorial the bags are hidden here, and sortFigures shows them again when the
		// music starts.
		for(int k = 0; k<paperBag.Length ; k++) {
			if(!tutorial) {
				paperBag[k].enabled = false;
			}
		}

		playerScript.init();
		
		lineRenderer.enabled = false; // laser
	}
	
	private void sortFigures () {
		Debug.Log("Sorting figures.");
		
		bool[] sortedPositions = new bool[figurePosition.Length];
		for( int i=0 ; i<figure.Length ; i++ ) { // hinten
			bool placed = false;
			while (!placed) {
				// Draws random slots until a free one turns up; with four figures and five slots a
				// free slot always exists. In the tutorial figure i takes slot i, which leaves
				// slot 4 for the player.
				int randomPos = tutorial ? i : Random.Range(0, figurePosition.Length);
				if(!sortedPositions[randomPos]) {
					figure[i].position = figurePosition[randomPos];
					GameObject body = GameObject.Find(figure[i].name + "/Body");
					body.renderer.material.mainTexture = figureTexture[randomPos];

					sortedPositions[randomPos] = true;
					placed = true;
				}
			}
		}
		
		//Reset target
		targetMaterialAlpha = 0;
		targetMaterial.SetColor("_Color", new Color(1,1,1,0));
		targetMaterial.mainTexture = targetWhite;
		targetIsWhite = true;
		
		// Exactly one slot is still free after four figures are placed, and the player goes there.
		for(int i=0 ; i<figurePosition.Length ; i++) { //vorne
			if(!sortedPositions[i]) {
				player.position = figurePosition[i];
				GameObject body = GameObject.Find("player/Body");
				body.renderer.material.mainTexture = figureTexture[i];
			}
		}
		
		for(int k = 0; k<paperBag.Length ; k++) {
			paperBag[k].enabled = true;
		}
	}

	public void randomizePositions () {
	}
	
	public void startMusic() {
		Debug.Log("Starting music.");
		sortFigures();
		
		// Picks a track when playback is past 15 seconds or stopped; otherwise the running track
		// continues and only beatCount is resynced.
		if(audioSource.time > 15 || !audioSource.isPlaying ) {
			// The integer Random.Range excludes the upper bound, giving tracks 0 to 2; the
			// tutorial always uses track 3.
			int rnd = Random.Range(0, 3);
			if(tutorial) {
				rnd = 3;
			}
			if(rnd != currentMusic) {
				Debug.Log("Play new music.");
			
				audioSource.Stop();
				
				int bpm = 0;
				// Reads the clip's name as its bpm.
				int.TryParse(music[rnd].name, out bpm);
				timePerBeat = 60f / bpm;
			
				audioSource.clip = music[rnd];
				audioSource.Play();
				beatCount = 0;
				currentMusic = rnd;
			}
			else {
				audioSource.Play();
				// Turns the sample position into whole beats: 441000 samples at 44100 Hz is 10 s,
				// and at 0.5 s per beat that gives beat 20.
				beatCount = (int)(audioSource.timeSamples / timePerBeat / audioSource.clip.frequency);
				Debug.Log("Play same music at beat " + beatCount);
			}
		}
		else {
			// The music keeps going, so beatCount takes the beat that it has reached, rounded as
			// FixedUpdate advances it.
			beatCount = (int)(audioSource.timeSamples / timePerBeat / audioSource.clip.frequency + .5f);
		}
		onBeat = true;
		musicIsPlaying = true;
		if(!tutorial) {
			throwerScript.init();
		}
		// State 2 turns on the dancing branch of FixedUpdate and lets win act.
		gameState = 2;
	}
	
	private void FixedUpdate() {		
		if ( gameState == 2 && !gamePaused ) { //ready to dance..
			// move movement hints
			for ( int i=currentMoveIndex ; i<moveIndicator.Length ; i++) {
				moveIndicator[i].position += moveIndicatorStep * moveIndicatorEaseSpeed;
			}
			
			if ( currentMoveIndex != 0 ) {
				// Shrinks the indicator that has just passed by 10% on each fixed step.
				moveIndicator[currentMoveIndex-1].localScale *= .9f;
			}			
			moveIndicatorEaseSpeed += .003f;
			
			// show target
			if (targetIsWhite) {
				// Adds the growing ease speed to alpha, so the fade-in speeds up as the beat goes
				// on.
				targetMaterialAlpha += moveIndicatorEaseSpeed;
				targetMaterial.SetColor("_Color", new Color(1,1,1,targetMaterialAlpha));
			}
			else {
				targetMaterialAlpha = 1;
				Color previous = targetMaterial.color;
				targetMaterial.color = new Color(previous.r, targetMaterial.color.g, targetMaterial.color.b, targetMaterialAlpha);
			}			
			
			// Dances
			if( audioSource.timeSamples > (beatCount+.5f) * timePerBeat * audioSource.clip.frequency ) {
				danceInstructions();
				beatCount++;
				onBeat = false;
				playerBeatCount++;
				
				if( newMove == 0 ) { // simulate a managed change of step
					step = step == 0 ? 1 : 0;
				}
			}
			else if( audioSource.timeSamples < (beatCount-1) * timePerBeat * audioSource.clip.frequency ) {
				beatCount = 0;
			}
						
			// change target back to white
			if ( !onBeat && audioSource.timeSamples > (beatCount+.1f) * timePerBeat * audioSource.clip.frequency ) {
				targetMaterial.mainTexture = targetWhite;
				targetIsWhite = true;
				onBeat = true;
			}
		} else { //no dancing
			Color previous = targetMaterial.color;
			targetMaterial.color = new Color(previous.r, targetMaterial.color.g, targetMaterial.color.b, 0);
		}
		
		//lose game
		if ( scorePlayer[0] >= 99 || scorePlayer[1] >= 99 ) {
			if(!tutorial) {
				win();
			}
		}
	}
	
	private void danceInstructions () {
		// Read before the index moves on; checkTiming compares late inputs against this value.
		newMove = move[currentMoveIndex];
		
		if ( newMove == 5 ) //grow button
			playerScript.checkHoldButton();
		
		// At index 8 the queue rotates: the second half moves into the first, a new row fills the
		// second half, and the index drops to 0 so the moved entry is shown in this same call.
		if ( currentMoveIndex == move.Length/2 ) {
			
			// Above 80 points there is a one-in-four chance of mirror mode at each rotation.
			if ( scorePlayer[activePlayer] > 80 && Random.value < .25f ) {
				fx.mirrorMode();
			}
			else {
				if ( fx.fxMode != 1 ) {
					fx.lightMode();
				} 
			}
			
			currentMoveIndex = 0;
			for ( int i=0 ; i<move.Length/2 ; i++ ) {
				if ( i==0 && fx.fxMode == 2) {
					move[i] = 0;
				} else {
					move[i] = move[i + move.Length/2];
				}
				
				int n = fx.fxMode == 2 ? 6 : 0;
				moveIndicator[i].renderer.material.mainTexture = indicatorTexture[move[i]+n];
				moveIndicator[i].position = moveIndicatorEnd-(i*moveIndicatorStep);
				
				moveIndicator[i].localScale = Vector3.one;
			}
			
			// The cast applies before the multiplication: difficulty 1.95 gives 4 rows, 2 gives 8,
			// and 3 or more gives all 12.
			int numMoveSet = Mathf.Min(MOVE_SET_NUM, (int)difficultyPlayer[activePlayer]*4); // increas number of possible moves with difficulty
			int selectedMoveSet = Random.Range(0, numMoveSet);
			Debug.Log("New set: " + selectedMoveSet + ".  Max:" + numMoveSet);
			for ( int i=move.Length/2 ; i<move.Length ; i++ ) {
				move[i] = moveSet[selectedMoveSet,i-move.Length/2];
				int n = fx.fxMode == 2 ? 6 : 0;
				moveIndicator[i].renderer.material.mainTexture = indicatorTexture[move[i]+n];
				
			}
		}
		
		// Lays out the remaining indicators again so the current one sits at moveIndicatorEnd.
		for ( int i=currentMoveIndex ; i<moveIndicator.Length ; i++) {
			moveIndicator[i].position = moveIndicatorEnd-(i-currentMoveIndex)*moveIndicatorStep;
		}
		moveIndicator[currentMoveIndex].localScale *= 1.3f;
		if ( currentMoveIndex != 0 ) {
			// Moves the finished indicator far out of view.
			moveIndicator[currentMoveIndex-1].position = new Vector3(999,999,999);
		}
		
		targetMaterialAlpha = 0;
		targetMaterial.SetColor("_Color", new Color(1,1,1,targetMaterialAlpha));
		moveIndicatorEaseSpeed = 0;
		
		currentMoveIndex++;
	}
	
	public void hit(Collider collider, Ray ray) {
		Debug.Log("Hit something.");
		if ( collider.gameObject.layer == 9 ) { // aids
			throwerScript.hit();
			int temp = activePlayer == 0 ? 1 : 0;
			fx.playClip(1);
			// The other player gains 2 points, capped at 100.
			scorePlayer[temp] = Mathf.Min( 100, scorePlayer[temp]+2);
			pointDisplayManager.newArrow( 2, collider.transform.position, -1);
		}
		else if (!tutorial || collider.gameObject.name == "player"){ // players
			Debug.Log("hit");
			
			gameState = 0;
			for ( int i=0 ; i< figure.Length ; i++) {
				figure[i].animation.Stop();
			}			
			player.animation.Stop();
			
			collider.gameObject.animation.Play("defense");
			
			if ( collider.gameObject.name != "player" ) {
				int temp = activePlayer == 0 ? 1 : 0;
				// Hitting a figure moves 10 points from the other player to the active one.
				scorePlayer[temp] = Mathf.Max(0, scorePlayer[temp]-10);
				scorePlayer[activePlayer] = Mathf.Max( 0, scorePlayer[activePlayer]+10);

				// The plane z = -100; the ray's crossing with it places the -10 arrow.
				Plane basePlane = new Plane(Vector3.forward, new Vector3(0,-20,-100));
				float hitPointBasePlane;
				basePlane.Raycast(ray, out hitPointBasePlane);				
				
				pointDisplayManager.newArrow( 10, activePlayer, -1);
				pointDisplayManager.newArrow( -10, ray.GetPoint(hitPointBasePlane), -1);
				fx.playClip(2);
			}  else {
				fx.playClip(2);
			}
				
			for(int i = 0; i<paperBag.Length ; i++) {
				paperBag[i].enabled = false;
			}
			
			if ( !ApplicationManager.controllersUsed ) {
				guiScript.showSwap();
			}

			fx.lightMode();
			
			audioSource.Pause();
			musicIsPlaying = false;
			// init runs after one second, which also hands the turn to the other player.
			Invoke ( "init", 1 );
			if (tutorial) {
				playerScript.readyForNext();
			}
		}
	}
	
	public bool checkTiming (int playerMove) {
		// Position in beats plus .5, so the offset from beatCount runs from 0 just after a beat
		// fires to 1 at the next one. Above .5 the input comes before the next move shows and is
		// checked against move[currentMoveIndex], with a being the beats left; otherwise it is
		// checked against newMove. For example, beatCount 10 and playback at 10.35 beats give an
		// offset of .85 and a = .15, which raises difficulty.
		float currentBeat = audioSource.timeSamples/timePerBeat / audioSource.clip.frequency +.5f;
		
		float beatOffset = currentBeat - beatCount;
		// Keeps the target at full alpha until FixedUpdate turns it white again.
		targetIsWhite = false;
		
		if ( beatOffset > .5f ) {
			float a = 1 - beatOffset;
			
			if ( playerMove == move[currentMoveIndex] ) {
				if (a < .2) {
					difficultyPlayer[activePlayer] += .05f;
				}
				targetMaterial.mainTexture = targetGreen;
				targetMaterial.SetColor("_Color", new Color(1, 1, 1, 1));
				scorePlayer[activePlayer] = Mathf.Min( 100, scorePlayer[activePlayer]+1);
				pointDisplayManager.newArrow( 1, activePlayer, playerMove);
				return true;
			}
			else {
				targetMaterial.mainTexture = targetCross;
			}
		} else {
			float a = beatOffset;
			
			if ( playerMove == newMove ) {
				targetMaterial.mainTexture = targetGreen;
				
				if (a < .2) {
					difficultyPlayer[activePlayer] += .05f;
				}
								
				targetMaterial.SetColor("_Color", new Color(1, 1, 1, 1));
				scorePlayer[activePlayer] = Mathf.Min( 100, scorePlayer[activePlayer]+1);
				pointDisplayManager.newArrow( 1, activePlayer, playerMove);
				return true;
			}
			else {
				targetMaterial.mainTexture = targetCross;
			}
		}
		
		return false;
	}
	
	public void miss (Vector3 laserPoint) {
		Debug.Log("miss");
		fx.playClip(0);
		pointDisplayManager.newArrow( -1, laserPoint, -1);
		int temp = activePlayer == 0 ? 1 : 0;
		// A miss takes a point from the other player, never going below 0.
		scorePlayer[temp] = Mathf.Max( 0, scorePlayer[temp]-1);
	}
	
	public void win () {
		if ( gameState == 2 ) {
			gameState = 3;
			
			fx.emitFireWorks();
			
			for ( int i=0 ; i< figure.Length ; i++) {
				figure[i].animation.Stop();
			}	
			
			player.animation.Play("win");
			fx.playWinSound();
			
			audioSource.Pause();
			musicIsPlaying = false;
			// Tracks are numbered 0 to 3, so -1 makes the next startMusic load a track again.
			currentMusic = -1;
			
			Invoke ( "startSession", 5 );
		}
	}
	
	public void showLaserBeam (Vector3 target) {
		// Starts the beam from a fixed offset to this transform and ends it at the target's x and
		// y scaled by 5, at z 0.
		Vector3 origin = transform.position + new Vector3(0, -7, 50);
		lineRenderer.SetPosition(0, origin);
		
		Vector3 direction = new Vector3(target.x*5, target.y*5, 0);
		lineRenderer.SetPosition(1, direction);
		
		lineRenderer.enabled = true;
		Invoke("stopLaserBeam", .13f);
		Debug.Log("caputre");
	}
	
	public void TogglePause () {
		if ( !gamePaused ) {
			gamePaused = true;
			// A time scale of 0 halts FixedUpdate; the music is paused and resumed only if it was
			// playing.
			Time.timeScale = 0;
			if ( musicIsPlaying ) {
				audioSource.Pause();
			}
		}
		else {
			gamePaused = false;
			Time.timeScale = 1;
			if ( musicIsPlaying ) {
				audioSource.Play();
			}
		}
	}
	private void stopLaserBeam () {
		lineRenderer.enabled = false;
	}
	
}
