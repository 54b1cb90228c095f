/*
 * Plays the dance game at level 3 through Play and Engine, checking rounds, scoring, effects,
 * pausing and the HUD by reading the Game's public fields, named objects and the text of the last
 * drawn picture. Each test starts with Play.Level or Play.Round, which restart the engine at level
 * 0 and load the level. Each player starts at 25; a right move adds one, a miss takes one away,
 * and a figure hit moves ten from the shooter to the dancer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	[Fact]
	public void ARoundStartsOnTheActivePlayersAAndEveryoneDancesToTheBeat() {
		// Before any press, player one (index 0) is active and gameState 1 waits for a start.
		Game game = Play.Level(3);
		Assert.Equal((0, 1), (game.activePlayer, game.gameState));
		// Player two's A leaves gameState at 1; the active player's A moves it to 2.
		Play.Button("P2 A");
		Assert.Equal(1, game.gameState);
		Play.Button("P1 A");
		Assert.Equal(2, game.gameState);
		// Which of the three clips plays is not fixed, so any of them passes.
		Assert.Contains(game.GetComponent<AudioSource>().clip.name, new[] { "120", "125", "130" });
		string[] figures = { "figure1", "figure2", "figure3", "figure4", "player" };
		// The positions are sorted before comparing, so the figures may stand in any order as long
		// as the five x values lie 12 apart around 0.
		Assert.Equal(new float[] { -24, -12, 0, 12, 24 }, figures.Select(f => GameObject.Find(f).transform.position.x).OrderBy(x => x));
		// Last picks the most recent indicator clone in the engine's object list; its depth must
		// change within a tenth of a second.
		Transform indicator = Engine.objects.Last(o => o.name == "moveIndicator(Clone)").transform;
		float depth = indicator.position.z;
		Engine.Run(0.1);
		Assert.NotEqual(depth, indicator.position.z);
		// Until checks once per frame for up to 10 seconds of engine time; at beat 9 the announced
		// move is 5, which the tutorial test answers with the A button rather than an arrow key.
		Assert.True(Play.Until(() => game.beatCount == 9, 10));
		Assert.Equal(5, game.newMove);
		Assert.NotEqual("idle", GameObject.Find("figure1").animation.clip);
		// started again while the music plays on, the round keeps its beat
		game.startMusic();
		Assert.Equal(9, game.beatCount);
	}

	[Fact]
	public void ARightMoveInItsBeatScoresAndAWrongOneShowsTheCross() {
		Game game = Play.Round();
		// Move 1 is answered by RightArrow, the same index in the tutorial's key table, so the
		// press below lands on the announced move.
		Assert.True(Play.Until(() => game.newMove == 1, 10));
		Play.Key(KeyCode.RightArrow);
		Material target = Play.Get<Renderer>("target").material;
		// The right move gives 25 + 1 = 26, turns the target green and shows a point marker with
		// the tinyNoise0 clip.
		Assert.Equal(26, game.scorePlayer[0]);
		Assert.Equal("targetGreen", target.mainTexture.name);
		Assert.True(Play.Shows("renderer pointArrow(Clone) at (-9.3, 1.8, -100)"));
		Assert.Equal("tinyNoise0", Play.Get<AudioSource>("pointArrows").clip.name);
		Engine.Run(0.1);
		Assert.Equal("right", GameObject.Find("player").animation.clip);
		// A wrong press right after shows the cross and leaves the score at 26.
		Play.Key(KeyCode.LeftArrow);
		Assert.Equal("targetCross", target.mainTexture.name);
		Assert.Equal(26, game.scorePlayer[0]);
	}

	[Fact]
	public void TheOtherPlayerShootsOncePerPullOrClickAndAMissCostsOne() {
		Game game = Play.Round();
		Transform crosshair = Play.Get<Transform>("crosshair");
		// At this point the shot passes no figure, so each shot below is a miss.
		crosshair.position = new Vector3(0, -19.5f, -100);
		Engine.Frame();
		// The axis at -1 counts as a pulled trigger: 25 - 1 = 24, and the picture shows a renderer
		// named Game.
		Engine.SetAxis("P2 shoot", -1);
		Engine.Run(0.05);
		Assert.Equal(24, game.scorePlayer[1]);
		Assert.True(Play.Shows("renderer Game at"));
		// Held for 0.05 seconds the trigger shot once; it has to be released for a frame before
		// the next pull takes 24 to 23.
		Engine.SetAxis("P2 shoot", 0);
		Engine.Frame();
		Engine.SetAxis("P2 shoot", -1);
		Engine.Frame();
		Assert.Equal(23, game.scorePlayer[1]);
		// A miss from 0.5 would give -0.5, but the score is expected to stop at 0.
		game.scorePlayer[1] = 0.5f;
		Play.Click();
		Assert.Equal(0, game.scorePlayer[1]);
		Engine.Run(0.2);
		Assert.False(Play.Shows("renderer Game at"));

		// Aiming right moves the crosshair gradually: partway after 0.2 seconds, and held at
		// exactly 9.3 after another second.
		Engine.SetAxis("P2 aim horizontal", 1);
		Engine.Run(0.2);
		Assert.InRange(crosshair.position.x, 0.1f, 9.2f);
		Engine.Run(1);
		Assert.Equal(9.3f, crosshair.position.x);
	}

	[Fact]
	public void HittingAFigureMovesTenPointsAndSwapsThePlayersForTheNextRound() {
		Game game = Play.Round();
		// The hit takes ten from the shooter, player two, and gives it to player one: 25 + 10 = 35
		// and 25 - 10 = 15.
		Play.Aim("figure1");
		Play.Click();
		Assert.Equal(new[] { 35f, 15f }, game.scorePlayer);
		// The round ends at once with gameState 0; a second later player two is active, gameState
		// is 1 and its start prompt is drawn.
		Assert.Equal(0, game.gameState);
		Assert.Equal("defense", GameObject.Find("figure1").animation.clip);
		Engine.Run(1);
		Assert.Equal((1, 1), (game.activePlayer, game.gameState));
		Assert.NotNull(Play.Drawn("gui_start2"));
		Assert.True(Play.Until(() => Play.Shows("gui swap"), 1.5));
		Engine.Run(3.1);

		// Two beats are played, and the player is shot before the pill's first throw.
		ApplicationManager.controllersUsed = true;
		Play.Button("P2 A");
		Engine.Run(0.9);
		// Shooting the dancer 0.9 seconds in ends the round without changing either score.
		Play.Aim("player");
		Play.Click();
		Assert.Equal(new[] { 35f, 15f }, game.scorePlayer);
		Assert.Equal(0, game.gameState);
		Engine.Run(2.5);
		Assert.False(Play.Shows("gui swap"));

		// The next round's board starts afresh: the second indicator, played last round, scrolls
		// toward the first at full size, and the half set swaps after its eight moves.
		Play.Button("P1 A");
		Transform[] indicators = Engine.objects.Where(o => o.name == "moveIndicator(Clone)").Select(o => o.transform).ToArray();
		Vector3 target = indicators[0].position;
		// Squared distances are compared, which keeps the same order as the distances.
		float distance = (indicators[1].position - target).sqrMagnitude;
		Engine.Run(0.1);
		Assert.Equal(Vector3.one, indicators[1].localScale);
		Assert.True((indicators[1].position - target).sqrMagnitude < distance);
		Assert.True(Play.Until(() => game.move[0] == 5, 8));
		Assert.Equal(9, game.playerBeatCount);
	}

	[Fact]
	public void ThePillIsThrownWhileDancingAgainOnceOutOfViewAndGivesTheShooterTwo() {
		Game game = Play.Round();
		Renderer pill = Play.Get<Renderer>("pill");
		// The pill's renderer is off when the round starts and on after one second, low in the
		// view between y -20 and -19.
		Assert.False(pill.enabled);
		Engine.Run(1);
		Assert.True(pill.enabled);
		Assert.InRange(pill.transform.position.y, -20f, -19f);
		// It first rises above y 0 out of sight, then comes back below -15 within 12 more seconds.
		Assert.True(Play.Until(() => !pill.isVisible && pill.transform.position.y > 0, 5));
		Assert.True(Play.Until(() => pill.transform.position.y < -15, 12));

		Assert.True(Play.Until(() => pill.isVisible, 120));
		// The shot goes half a unit above the pill's position once it is visible again.
		Play.Get<Transform>("crosshair").position = pill.transform.position + new Vector3(0, 0.5f, 0);
		Play.Click();
		// The pill hit gives the shooter, player two, 25 + 2 = 27 and hides the pill.
		Assert.Equal(27, game.scorePlayer[1]);
		Assert.False(pill.enabled);
		Assert.True(Play.Shows("particles pill 10"));
	}

	[Fact]
	public void StageEffectsFollowTheActivePlayersScore() {
		Game game = Play.Round();
		fxScript fx = Play.Get<fxScript>("fx");
		Material background = Play.Get<Renderer>("background").material;
		// At the round's start the effect mode is 0 and the first directional light exists; within
		// a second the background texture scrolls and its blue channel leaves 1.
		Assert.Equal(0, fx.fxMode);
		Assert.NotNull(GameObject.Find("Directional light1"));
		Engine.Run(1);
		Assert.True(background.mainTextureOffset.y > 0);
		Assert.NotEqual(1, background.color.b);

		// Player two at 70 loses ten for the figure hit, leaving 60, and becomes active after the
		// swap; fxMode 1 then removes the light and the white stage and brings in the nature
		// background.
		game.scorePlayer[1] = 70;
		Play.Aim("figure1");
		Play.Click();
		Engine.Run(1);
		Assert.Equal(1, fx.fxMode);
		Assert.Null(GameObject.Find("Directional light1"));
		Assert.Null(GameObject.Find("stage_white"));
		Assert.Equal("natureBackground", background.mainTexture.name);

		// Player two starts the next round; at 90 the mode reaches 2, adding the mirror box and
		// the ambient colour.
		Play.Button("P2 A");
		game.scorePlayer[1] = 90;
		Assert.True(Play.Until(() => fx.fxMode == 2, 300));
		Assert.NotNull(GameObject.Find("mirror_box"));
		Assert.Equal(new Color(1, 0.8f, 0.8f, 1), RenderSettings.ambientLight);
	}

	[Fact]
	public void WinningAt99CelebratesAndANewSessionStartsClearFiveSecondsLater() {
		Game game = Play.Round();
		// Setting player one to 99 is enough: within 0.05 seconds gameState is 3 and the win
		// effects, sound, animation and prompts appear.
		game.scorePlayer[0] = 99;
		Engine.Run(0.05);
		Assert.Equal(3, game.gameState);
		Assert.True(Play.Shows("particles fx 200"));
		Assert.True(Play.Shows("audio fx plays winSound"));
		Assert.Equal("win", GameObject.Find("player").animation.clip);
		Assert.NotNull(Play.Drawn("gui_win1"));
		Assert.True(Play.Shows("gui head_laughing"));
		// Five seconds later a new session waits in gameState 1 with both scores back at 25.
		Engine.Run(5);
		Assert.Equal(1, game.gameState);
		Assert.Equal(new[] { 25f, 25f }, game.scorePlayer);
		Assert.False(Play.Shows("particles fx"));
	}

	[Fact]
	public void PauseStopsTheGameAndItsMenuResumesOrLeaves() {
		Game game = Play.Round();
		AudioSource music = game.GetComponent<AudioSource>();
		Player player = Play.Get<Player>("player");
		// Escape pauses: the music stops, the pause menu is drawn and beatCount stays put through
		// a second of play.
		Play.Key(KeyCode.Escape);
		Assert.True(game.gamePaused);
		Assert.False(music.isPlaying);
		Assert.NotNull(Play.Drawn("pause"));
		int beat = game.beatCount;
		Engine.Run(1);
		Assert.Equal(beat, game.beatCount);
		// Two Downs leave pauseMenuItem at 1, so the menu stops at that item; Up then Return picks
		// item 0, which resumes.
		Play.Key(KeyCode.DownArrow);
		Play.Key(KeyCode.DownArrow);
		Assert.Equal(1, player.pauseMenuItem);
		Play.Key(KeyCode.UpArrow);
		Play.Key(KeyCode.Return);
		Assert.False(game.gamePaused);
		Assert.True(music.isPlaying);
		// The Start button and the P key toggle the pause as Escape does.
		Play.Button("Start");
		Assert.True(game.gamePaused);
		Play.Key(KeyCode.P);
		Assert.False(game.gamePaused);
		// Item 1 leaves to the main menu after one frame, with timeScale back at 1.
		Play.Key(KeyCode.Escape);
		Play.Key(KeyCode.DownArrow);
		Play.Key(KeyCode.Return);
		Engine.Frame();
		Assert.NotNull(GameObject.Find("vhs_menu"));
		Assert.Equal(1, Time.timeScale);

		game = Play.Level(4);
		player = Play.Get<Player>("player");
		Play.Button("P1 A");
		Engine.Run(2.1);
		Play.Button("P1 A");
		Assert.Equal(2, player.tutorialStep);
		// In the tutorial, at step 2, Escape does not pause.
		Play.Key(KeyCode.Escape);
		Assert.False(game.gamePaused);
	}

	[Fact]
	public void HudBarsEaseToTheScoresAndThePromptShowsTheActivePlayer() {
		Game game = Play.Level(3);
		Assert.NotNull(Play.Drawn("gui_start1"));
		Assert.Null(Play.Drawn("gui_start2"));
		// Index 3 of the drawn rectangle is its height; the full bar grows during the first
		// second.
		float height = Play.Drawn("powerBarFull")[3];
		Engine.Run(1);
		Assert.True(Play.Drawn("powerBarFull")[3] > height);
		// After 10 seconds the bars have settled at 0.25 and 0.6 of 254, scaled by 1280 / 1200,
		// with 1280 the screen width.
		game.scorePlayer[1] = 60;
		Engine.Run(10);
		float scale = 1280 / 1200f;
		Assert.Equal(254 * 0.25f * scale, Play.Drawn("powerBarFull")[3], 0.05f);
		Assert.Equal(254 * 0.6f * scale, Play.Drawn("powerBarLoss")[3], 0.05f);
	}

	[Fact]
	public void PooledMarkersFlyAndParkAndOfTwoOverlappingTheSlowerIsParked() {
		Play.Level(3);
		PointDisplayManager markers = Play.Get<PointDisplayManager>("pointArrows");
		Transform[] pool = Engine.objects.Where(o => o.name == "pointArrow(Clone)").Select(o => o.transform).ToArray();
		// Four pooled marker clones exist once the level starts.
		Assert.Equal(4, pool.Length);
		// Markers are handed out in pool order: this call uses pool[0], which is left of x -10
		// after 0.05 seconds.
		markers.newArrow(1, 0, 1);
		Engine.Run(0.05);
		Assert.True(pool[0].position.x < -10);
		// A second marker of the same kind overlaps the first, so pool[0] is parked at x 999 while
		// pool[1] flies.
		markers.newArrow(1, 0, 1);
		Engine.Run(0.05);
		Assert.Equal(999, pool[0].position.x);
		Assert.True(pool[1].position.x < -10);
		Engine.Run(2);
		Assert.Equal(999, pool[1].position.x);
		// The three calls go to pool[2], pool[3] and, wrapping round, pool[0], so x -20 lands on
		// pool[2] and x 20 on pool[0].
		for (int i = 0; i < 3; i++)
			markers.newArrow(-1, new Vector3(-20 + 20 * i, -5, -100), -1);
		Assert.Equal(-20, pool[2].position.x);
		Assert.Equal(20, pool[0].position.x);
	}
}
