using UnityEngine;

public class FigureAI : MonoBehaviour {
	Game game;
	int currentMove;
	int newMove;
	int beatCount = 0;

	// Use this for initialization
	void Start () {
		GameObject game = GameObject.Find ("Game");
		this.game = game.GetComponent<Game>();
	}
	
	// Update is called once per frame
	void Update () {
		// Reacts once per new game beat, and only while the game is in state 2.
		if (game.beatCount != beatCount && game.gameState == 2) {
			newMove = game.newMove;
			// The random delay shrinks as the player's beats climb. At 0 beats it spreads up to
			// 40/120 + 0.1 = 0.43 s; at 40 or more, only 0.1 s, so figures move more together.
			float delay = (40 - Mathf.Min(40, game.playerBeatCount)) / 120f;
			Invoke("doMove", Random.value*(delay + 0.1f));
			beatCount = game.beatCount;
		}
	}
	
	public void init() {
		beatCount = 0;
		animation.Play ("idle");
		animation ["idle"].time = Random.value;
	}
	
	void doMove() {
		float crossfade = Random.value * 0.1f + 0.3f;
		
		// Repeating the same side move plays the return step and resets currentMove to 0, so a
		// third request steps out again.
		if (newMove == currentMove && newMove == 1) {
			// check for two stepping right move back and left
			animation.CrossFade ("rightTwo", crossfade);
			currentMove = 0;
		} else if (newMove == currentMove && newMove == 2) {
			// check for two stepping left move back and right
			animation.CrossFade ("leftTwo", crossfade);
			currentMove = 0;
		} else if (newMove == 0 && currentMove != 5) {
			crossfade-=0.1f;
			// perform a stepping from center
			if (game.step == 0) {
				animation.CrossFade ("leftStep", crossfade);
			} else {
				animation.CrossFade ("rightStep", crossfade);
			}
			currentMove = newMove;
		} else if (newMove == 1) {
			// right
			animation.CrossFade ("right", crossfade);
			currentMove = newMove;
		} else if (newMove == 2 ) {
			// left
			animation.CrossFade ("left", crossfade);
			currentMove = newMove;
		} else if (newMove == 3) {
			// up
			animation.CrossFade ("up", crossfade);
			currentMove = newMove;
		} else if (newMove == 4 ) {
			// down
			animation.CrossFade ("down", crossfade);
			currentMove = newMove;
		} else if (newMove == 5 ) {
			// pose
			int randPose = Random.Range(0, 6) + 1;
			animation.CrossFade ("pose" + randPose, crossfade);
			currentMove = newMove;
		}
	}
}
