using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's world is one per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the host does: its levels, its loop and the input devices.</summary>
static class Play {
	/// <summary>Starts a session at level 0, as the player does, and goes on to the level.</summary>
	public static Game Level(int level) {
		ApplicationManager.levelToLoad = 1;
		ApplicationManager.controllersUsed = false;
		Engine.Start(Levels.Build, 0);
		Engine.Run(2 * Engine.FrameTime);
		if (level > 1) {
			Application.LoadLevel(level);
			Engine.Frame();
		}
		return Get<Game>("Game");
	}

	/// <summary>The game with a round started by player 1.</summary>
	public static Game Round() {
		Game game = Level(3);
		Button("P1 A");
		return game;
	}

	public static T Get<T>(string name) where T : Component {
		return GameObject.Find(name)?.GetComponent<T>();
	}

	public static void Key(KeyCode key) {
		Engine.PressKey(key);
		Engine.Frame();
	}

	public static void Button(string name) {
		Engine.PressButton(name);
		Engine.Frame();
	}

	public static void Click() {
		Engine.Click();
		Engine.Frame();
	}

	/// <summary>Puts the crosshair where the shot from the game's camera passes through the point.</summary>
	public static void Aim(string figure) {
		Vector3 target = GameObject.Find(figure).transform.position;
		Get<Transform>("crosshair").position = new Vector3(target.x * 50 / (target.z + 150), -15, -100);
	}

	public static bool Until(Func<bool> done, double seconds, bool realTime = false) {
		for (double time = 0; time < seconds; time += Engine.FrameTime) {
			if (done())
				return true;
			Engine.Run(Engine.FrameTime, realTime);
		}
		return done();
	}

	public static bool Shows(string text) {
		return Engine.Picture().Contains(text);
	}

	/// <summary>The rectangle that the texture was last drawn in, in the last frame, or null.</summary>
	public static float[] Drawn(string texture) {
		string line = Engine.Picture().Split('\n').LastOrDefault(l => l.StartsWith("gui " + texture + " at "));
		return line?.Substring(line.IndexOf('(') + 1).TrimEnd(')').Split(", ").Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
	}
}
