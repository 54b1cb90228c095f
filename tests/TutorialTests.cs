/*
 * Walks the tutorial, level 4, through to the game: player one's A steps through the screens, the
 * dancing step is played to the beat, the shooting step needs a hit on the player, and the last A
 * loads the game.
 */
using UnityEngine;
using Xunit;

public class TutorialTests {
	/// <summary>
	/// Indexed by newMove; index 0 goes unused, since the loop handles move 5 with the A button and
	/// presses keys only for moves above 0.
	/// </summary>
	static readonly KeyCode[] moveKeys = { KeyCode.Return, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow };

	[Fact]
	public void TheTutorialStepsOnAOnceReadyAndLoadsTheGame() {
		Game game = Play.Level(4);
		Player player = Play.Get<Player>("player");
		Renderer prompt = Play.Get<Renderer>("aButtons");
		Assert.Equal(0, game.gameState);
		Assert.True(prompt.enabled);
		// Two A presses reach step 1 and hide the prompt, which returns after 2.1 seconds.
		Play.Button("P1 A");
		Play.Button("P1 A");
		Assert.Equal(1, player.tutorialStep);
		Assert.False(prompt.enabled);
		Engine.Run(2.1);
		Assert.True(prompt.enabled);
		Play.Button("P1 A");
		Engine.Run(2.1);
		Play.Button("P1 A");
		Assert.Equal(3, player.tutorialStep);
		Assert.Equal("110", game.GetComponent<AudioSource>().clip.name);

		// dance each announced move once, in its beat
		int beat = 0;
		// Each frame, on a new beat, the announced move is pressed; the step must stay at 3 until
		// tutorialMoves passes 10.
		Assert.True(Play.Until(() => {
			Assert.True(player.tutorialStep == 3 || player.tutorialMoves > 10);
			if (game.beatCount != beat && game.newMove == 5)
				Engine.PressButton("P1 A");
			else if (game.beatCount != beat && game.newMove > 0)
				Engine.PressKey(moveKeys[game.newMove]);
			beat = game.beatCount;
			return player.tutorialStep == 4;
		}, 300));

		Engine.Run(2.1);
		Play.Button("P1 A");
		Assert.Equal(5, player.tutorialStep);
		// A figure hit keeps step 5; a hit on the player advances to 6.
		Play.Aim("figure4");
		Play.Click();
		Assert.Equal(5, player.tutorialStep);
		Play.Aim("player");
		Play.Click();
		Assert.Equal(6, player.tutorialStep);
		Engine.Run(2.1);
		// About 135.5, half of 254 scaled by 1280 / 1200; the loss bar shows it after the next A.
		float sample = 254 * 0.5f * 1280 / 1200;
		Assert.NotEqual(sample, Play.Drawn("powerBarLoss")[3], 1);
		Play.Button("P1 A");
		Assert.Equal(sample, Play.Drawn("powerBarLoss")[3], 1);
		// Two more A presses, 2.1 seconds apart, lead to loading and then the game with tutorial
		// off.
		for (int step = 8; step <= 9; step++) {
			Engine.Run(2.1);
			Play.Button("P1 A");
		}
		Engine.Frame();
		Assert.NotNull(Play.Get<loading>("Main Camera"));
		Engine.Frame();
		Assert.False(Play.Get<Game>("Game").tutorial);
	}
}
