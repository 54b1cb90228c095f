// Stand-in of the game engine (UnityEngine): Engine is not the engine's own class but its frame loop,
// which the host and the tests drive; Application, Time and Debug are the engine's.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;

namespace UnityEngine {
	public static class Engine {
		public const double FrameTime = 1.0 / 60;
		const double FixedTime = 0.02;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<string> drawn = new List<string>();
		internal static double time;
		static double fixedTime;
		static List<MonoBehaviour> unawoken;
		static Action<int> buildLevel;
		internal static int pendingLevel = -1;

		public static bool Quit { get; internal set; }

		/// <summary>Empties the world and asks for the level; builder creates a level's objects.</summary>
		public static void Start(Action<int> builder, int level) {
			foreach (GameObject gameObject in objects.ToArray())
				Leave(gameObject);
			drawn.Clear();
			Input.axes.Clear();
			Input.Clear();
			time = fixedTime = 0;
			Time.timeScale = 1;
			Screen.SetResolution(1920, 1080, true);
			Quit = false;
			buildLevel = builder;
			pendingLevel = level;
		}

		public static GameObject Prefab(string name) {
			return new GameObject(name, false);
		}

		/// <summary>Runs frames for that much game time; in real time, each frame waits for its turn on the clock.</summary>
		public static void Run(double seconds, bool realTime = false) {
			Stopwatch clock = Stopwatch.StartNew();
			for (long frame = 1; frame <= Math.Round(seconds / FrameTime) && !Quit; frame++) {
				Frame();
				if (realTime)
					Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, frame * FrameTime - clock.Elapsed.TotalSeconds)));
			}
		}

		public static void Frame() {
			if (pendingLevel >= 0)
				LoadLevel();
			for (int i = 0; i < components.Count; i++) {
				if (components[i] is MonoBehaviour behaviour && !behaviour.started && Live(behaviour)) {
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			time += FrameTime * Time.timeScale;
			while (fixedTime + FixedTime <= time + 1e-9) {
				fixedTime += FixedTime;
				Each("FixedUpdate");
				Physics.CheckTriggers();
			}
			foreach (AudioSource source in components.OfType<AudioSource>())
				source.Advance((float)FrameTime);
			Each("Update");
			for (int i = 0; i < invokes.Count; i++) {
				if (invokes[i].due <= time + 1e-9) {
					(MonoBehaviour target, string method, double due) = invokes[i];
					invokes.RemoveAt(i--);
					target.Send(method);
				}
			}
			drawn.Clear();
			Each("OnGUI");
			foreach (GameObject gameObject in doomed)
				Leave(gameObject);
			doomed.Clear();
			Input.Clear();
		}

		/// <summary>The last frame's picture as text.</summary>
		public static string Picture() {
			StringBuilder picture = new StringBuilder();
			foreach (string draw in drawn)
				picture.AppendLine(draw);
			foreach (Component c in components) {
				if (!c.gameObject.activeInHierarchy)
					continue;
				if (c is Renderer renderer && renderer.enabled)
					picture.AppendLine(FormattableString.Invariant($"renderer {Path(c)} at {c.transform.position} scale {c.transform.localScale} texture {renderer.material.mainTexture?.name} colour {renderer.material.color} offset {renderer.material.mainTextureOffset}{renderer.Line()}"));
				else if (c is Animation animation && animation.clip != null)
					picture.AppendLine($"animation {Path(c)} plays {animation.clip}");
				else if (c is AudioSource source && source.isPlaying)
					picture.AppendLine($"audio {Path(c)} plays {source.clip.name}");
				else if (c is ParticleSystem particles && particles.count > 0)
					picture.AppendLine($"particles {Path(c)} {particles.count}");
				else if (c is BloomAndLensFlares bloom && bloom.enabled && c.camera != null)
					picture.AppendLine($"image effect {Path(c)} BloomAndLensFlares blur {bloom.bloomBlurIterations}");
				else if (c is NoiseEffect noise && noise.enabled && c.camera != null)
					picture.AppendLine($"image effect {Path(c)} NoiseEffect");
			}
			picture.AppendLine($"ambient light {RenderSettings.ambientLight}");
			return picture.ToString();
		}

		public static void PressKey(KeyCode key) { Input.keys.Add(key); }
		public static void PressButton(string name) { Input.buttons.Add(name); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void Click() { Input.mouseDown = true; }

		public static void MoveMouse(float x, float y) {
			Input.mouseX = x;
			Input.mouseY = y;
		}

		static string Path(Component c) {
			return c.transform.parent == null ? c.name : Path(c.transform.parent) + "/" + c.name;
		}

		static bool Live(MonoBehaviour behaviour) {
			return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void Each(string method) {
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour behaviour && behaviour.started && Live(behaviour))
					behaviour.Send(method);
		}

		static void LoadLevel() {
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject gameObject in objects.ToArray())
				if (gameObject.transform.parent == null && !gameObject.kept)
					Leave(gameObject);
			Physics.overlaps.Clear();
			unawoken = new List<MonoBehaviour>();
			buildLevel(level);
			List<MonoBehaviour> awaking = unawoken;
			unawoken = null;
			foreach (MonoBehaviour behaviour in awaking)
				behaviour.Send("Awake");
		}

		internal static void Enter(GameObject gameObject) {
			objects.Add(gameObject);
			foreach (Component component in gameObject.components)
				Register(component);
			foreach (Transform child in gameObject.transform.children)
				Enter(child.gameObject);
		}

		/// <summary>A new behaviour wakes at once, or once its level is built.</summary>
		internal static void Register(Component component) {
			components.Add(component);
			if (component is MonoBehaviour behaviour) {
				if (unawoken != null)
					unawoken.Add(behaviour);
				else
					behaviour.Send("Awake");
			}
		}

		static void Leave(GameObject gameObject) {
			foreach (Transform child in gameObject.transform.children.ToArray())
				Leave(child.gameObject);
			gameObject.transform.parent = null;
			objects.Remove(gameObject);
			components.RemoveAll(c => c.gameObject == gameObject);
			invokes.RemoveAll(call => call.target.gameObject == gameObject);
		}
	}

	public static class Application {
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		/// <summary>
		/// Here both calls only mark the level, which Engine builds at the start of the next frame.
		/// This LoadLevelAsync returns nothing, where the engine's returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(int index) { Engine.pendingLevel = index; }
		/// <summary>
		/// In this stub, quitting only sets a flag that ends Engine.Run and the host's loop, unlike
		/// the engine, which closes the player.
		/// </summary>
		public static void Quit() { Engine.Quit = true; }
	}

	public static class Time {
		public static float timeScale { get; set; } = 1;
	}

	public static class Debug {
		public static void Log(object message) {
			// Prints to standard output, where the engine writes to its log.
			Console.WriteLine(message);
		}
	}
}
