/*
 * Drives the start menu, level 1, with keys, buttons, axes and clicks, and checks the selection,
 * the choices it stores in ApplicationManager and PlayerPrefs, the two-player input screen, the
 * loading level and how the quality level sets the game's effects. Tests that need no stored
 * Tutorial played flag delete PlayerPrefs.txt first.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void StartUpSetsTheScreenKeepsTheManagerAndOpensTheMenu() {
		Play.Level(1);
		Assert.Equal((1280, 720), (Screen.width, Screen.height));
		Assert.NotNull(Play.Get<ApplicationManager>("applicationManager"));
		Assert.NotNull(Play.Get<MenuControls>("vhs_menu"));
	}

	[Fact]
	public void MainMenuSelectsFromTheFlagMovesWithinItsEndsAndPulses() {
		File.Delete("PlayerPrefs.txt");
		Play.Level(1);
		MenuControls menu = Play.Get<MenuControls>("vhs_menu");
		// Without the flag the menu starts on item 1; Down stops at item 2 and Up at item 0, and
		// each step plays switchClip.
		Assert.Equal(1, menu.selectedItem);
		Play.Key(KeyCode.DownArrow);
		Play.Key(KeyCode.DownArrow);
		Assert.Equal(2, menu.selectedItem);
		Assert.Equal("switchClip", menu.GetComponent<AudioSource>().clip.name);
		Assert.True(menu.GetComponent<AudioSource>().isPlaying);
		for (int i = 0; i < 3; i++)
			Play.Key(KeyCode.UpArrow);
		Assert.Equal(0, menu.selectedItem);
		// The selected tape, vhs0, pulses with its scale between 1.16 and 1.24, while vhs1 stays
		// at 1.
		Transform tape = GameObject.Find("vhs0").transform;
		float size = tape.localScale.x;
		Engine.Run(0.1);
		Assert.InRange(tape.localScale.x, 1.16f, 1.24f);
		Assert.NotEqual(size, tape.localScale.x);
		Assert.Equal(1, GameObject.Find("vhs1").transform.localScale.x);

		// With the flag stored, a reloaded menu starts on item 0.
		PlayerPrefs.SetInt("Tutorial played.", 1);
		Play.Level(1);
		Assert.Equal(0, Play.Get<MenuControls>("vhs_menu").selectedItem);
	}

	[Fact]
	public void AHeldStickStepsTheMenuOncePerPush() {
		PlayerPrefs.SetInt("Tutorial played.", 1);
		Play.Level(1);
		MenuControls menu = Play.Get<MenuControls>("vhs_menu");
		// P1 up at -1 steps down the list; held for half a second it moves one item, 0 to 1, and
		// it takes a release and a new push to reach 2.
		Engine.SetAxis("P1 up", -1);
		Engine.Run(0.5);
		Assert.Equal(1, menu.selectedItem);
		Engine.SetAxis("P1 up", 0);
		Engine.Frame();
		Engine.SetAxis("P1 up", -1);
		Engine.Frame();
		Assert.Equal(2, menu.selectedItem);
	}

	[Fact]
	public void MenuChoiceAsksForTheGameOrTheTutorialOrQuits() {
		// Item 0 asks for level 3 and item 1 for level 4; either choice stores the flag, turns on
		// controllerSelect and removes the vhs object.
		foreach ((int item, int level) in new[] { (0, 3), (1, 4) }) {
			File.Delete("PlayerPrefs.txt");
			Play.Level(1);
			if (item == 0)
				Play.Key(KeyCode.UpArrow);
			Play.Key(KeyCode.Return);
			Assert.Equal(level, ApplicationManager.levelToLoad);
			Assert.True(PlayerPrefs.HasKey("Tutorial played."));
			Assert.True(Play.Get<MenuControls>("vhs_menu").controllerSelect);
			Assert.Null(GameObject.Find("vhs"));
		}
		File.Delete("PlayerPrefs.txt");
		Play.Level(1);
		// Item 2 quits and leaves levelToLoad at 1.
		Play.Key(KeyCode.DownArrow);
		Play.Key(KeyCode.Return);
		Assert.True(Engine.Quit);
		Assert.Equal(1, ApplicationManager.levelToLoad);
	}

	[Fact]
	public void InputChoiceStartsTheGameTwoSecondsLaterThroughTheLoadingLevel() {
		foreach (bool controllers in new[] { false, true }) {
			File.Delete("PlayerPrefs.txt");
			Play.Level(1);
			// Return picks item 1, the tutorial; the players then confirm either with two
			// controller A buttons or with the A key and a click.
			Play.Key(KeyCode.Return);
			float top = Play.Drawn("player1")[1];
			if (controllers) {
				Play.Button("P1 A");
				Play.Button("P2 A");
			}
			else {
				Play.Key(KeyCode.A);
				Play.Click();
			}
			Assert.NotNull(Play.Drawn("ready"));
			// At 1.9 seconds the player1 image has moved down and the menu is still there; loading
			// appears within 0.2 seconds more, and a frame later the game runs as the tutorial,
			// keeping the input choice.
			Engine.Run(1.9);
			Assert.True(Play.Drawn("player1")[1] > top);
			Assert.NotNull(GameObject.Find("vhs_menu"));
			Assert.True(Play.Until(() => Play.Get<loading>("Main Camera") != null, 0.2));
			Engine.Frame();
			Assert.True(Play.Get<Game>("Game").tutorial);
			Assert.Equal(controllers, ApplicationManager.controllersUsed);
		}
	}

	[Fact]
	public void AKeyboardPickLeavesNoControllerPick() {
		Play.Level(1);
		Play.Key(KeyCode.Return);
		// After the A key, player one's controller A neither selects a controller nor shows its
		// image.
		Play.Key(KeyCode.A);
		Play.Button("P1 A");
		MenuControls menu = Play.Get<MenuControls>("vhs_menu");
		Assert.False(menu.select1controller);
		Assert.Null(GameObject.Find("player1controller"));
	}

	[Fact]
	public void LoadingDrawsItsTextureAndLoadsTheChosenLevel() {
		Play.Level(1);
		// Level 2 draws loadingTex over the whole 1280 by 720 screen, then loads levelToLoad, here
		// the tutorial.
		ApplicationManager.levelToLoad = 4;
		Application.LoadLevel(2);
		Engine.Frame();
		Assert.Equal(new float[] { 0, 0, 1280, 720 }, Play.Drawn("loadingTex"));
		Engine.Frame();
		Assert.NotNull(GameObject.Find("tutorial"));
	}

	[Fact]
	public void QualityTurnsTheEffectsOffOrCutsTheBlur() {
		try {
			// Quality 0 turns off bloom and noise; 2 keeps bloom with no blur iterations; 3 gives
			// two.
			QualitySettings.SetQualityLevel(0);
			Game game = Play.Level(3);
			Assert.False(game.GetComponent<BloomAndLensFlares>().enabled);
			Assert.False(game.GetComponent<NoiseEffect>().enabled);
			QualitySettings.SetQualityLevel(2);
			BloomAndLensFlares bloom = Play.Level(3).GetComponent<BloomAndLensFlares>();
			Assert.True(bloom.enabled);
			Assert.Equal(0, bloom.bloomBlurIterations);
			QualitySettings.SetQualityLevel(3);
			Assert.Equal(2, Play.Level(3).GetComponent<BloomAndLensFlares>().bloomBlurIterations);
		}
		finally {
			// Restores level 3 even when an assertion fails, so tests that run later do not
			// inherit a lower level.
			QualitySettings.SetQualityLevel(3);
		}
	}
}
