// Stand-in of the game engine (UnityEngine): input, screen, audio, saved settings and resources,
// only the members that the game's scripts call. The host and the tests work the devices through
// Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Return, Escape, A, P }

	/// <summary>Presses last one frame; a named axis keeps its value until it is set again.</summary>
	public static class Input {
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly HashSet<string> buttons = new HashSet<string>();
		internal static bool mouseDown;
		internal static float mouseX, mouseY;
		static bool reset;

		public static float GetAxis(string axisName) {
			if (reset)
				return 0;
			if (axisName == "Mouse X")
				return mouseX;
			if (axisName == "Mouse Y")
				return mouseY;
			return axes.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static bool GetButtonDown(string buttonName) { return !reset && buttons.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return !reset && keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return !reset && button == 0 && mouseDown; }

		/// <summary>Takes the engine's key names: "a", "p", "return".</summary>
		public static bool GetKeyDown(string name) {
			return Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
		}

		/// <summary>Every axis and button reads 0 for the rest of the frame.</summary>
		public static void ResetInputAxes() {
			reset = true;
		}

		internal static void Clear() {
			keys.Clear();
			buttons.Clear();
			mouseDown = reset = false;
			mouseX = mouseY = 0;
		}
	}

	public struct Resolution {
		public int width, height;
	}

	/// <summary>The display is 1920x1080.</summary>
	public static class Screen {
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name, int frequency, float length) {
			this.name = name;
			this.frequency = frequency;
			this.length = length;
		}

		public int frequency { get; }
		public float length { get; }
	}

	/// <summary>Plays on the audio clock, which runs 1/60 s a frame whatever the time scale.</summary>
	public class AudioSource : Behaviour {
		AudioClip playing;
		bool paused;

		public bool loop;
		public float pan;
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		public int timeSamples { get { return (int)(time * clip.frequency); } }

		public AudioClip clip {
			get { return playing; }
			set {
				Stop();
				playing = value;
			}
		}

		/// <summary>Resumes where Pause left it, else starts from 0.</summary>
		public void Play() {
			if (!paused)
				time = 0;
			paused = false;
			isPlaying = clip != null;
		}

		public void Pause() {
			paused = isPlaying;
			isPlaying = false;
		}

		public void Stop() {
			isPlaying = paused = false;
			time = 0;
		}

		internal void Advance(float seconds) {
			if (!isPlaying)
				return;
			time += seconds;
			if (time >= clip.length) {
				if (loop)
					time -= clip.length;
				else
					Stop();
			}
		}
	}

	/// <summary>Kept as key=value lines in a file of the working folder, so they survive a restart.</summary>
	public static class PlayerPrefs {
		const string File = "PlayerPrefs.txt";

		public static bool HasKey(string key) {
			return Read().ContainsKey(key);
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, string> prefs = Read();
			prefs[key] = value.ToString();
			System.IO.File.WriteAllLines(File, prefs.Select(pref => pref.Key + "=" + pref.Value));
		}

		static Dictionary<string, string> Read() {
			if (!System.IO.File.Exists(File))
				return new Dictionary<string, string>();
			return System.IO.File.ReadAllLines(File).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
		}
	}

	public static class QualitySettings {
		static int level = 3;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Resources {
		/// <summary>A blank placeholder of that type, named after the path.</summary>
		public static Object Load(string path, Type systemTypeInstance) {
			Object placeholder = (Object)Activator.CreateInstance(systemTypeInstance);
			placeholder.name = path;
			return placeholder;
		}
	}
}
