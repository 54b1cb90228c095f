// Stand-in of the game engine (UnityEngine): what the game draws with. Nothing is rendered: textures
// are blank placeholders, and what would be drawn is kept for Engine.Picture.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Drawing calls leave text lines in Engine.drawn instead of pixels, renderers judge visibility
	/// with a cone test against Camera.main, and the Copy overrides give a copy its own material,
	/// line points or empty animation states.
	/// </summary>
	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture {
		/// <summary>The bytes that WWW loaded into it; nothing decodes them.</summary>
		internal byte[] data;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object { }

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = new Color(1, 1, 1) };
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Color color { get { return colors["_Color"]; } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return textures.GetValueOrDefault("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }

		public Vector2 GetTextureScale(string propertyName) {
			return scales.TryGetValue(propertyName, out Vector2 scale) ? scale : Vector2.one;
		}

		internal Material Copy() {
			Material copy = new Material { name = name, mainTextureOffset = mainTextureOffset };
			foreach (KeyValuePair<string, Color> pair in colors)
				copy.colors[pair.Key] = pair.Value;
			foreach (KeyValuePair<string, Texture> pair in textures)
				copy.textures[pair.Key] = pair.Value;
			foreach (KeyValuePair<string, Vector2> pair in scales)
				copy.scales[pair.Key] = pair.Value;
			return copy;
		}
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();

		/// <summary>Enabled, on an active object, and inside the main camera's view.</summary>
		public bool isVisible {
			get { return enabled && gameObject.activeInHierarchy && Camera.main != null && Camera.main.Sees(transform.position); }
		}

		internal virtual string Line() {
			return "";
		}

		internal override Component Copy() {
			Renderer copy = (Renderer)base.Copy();
			copy.material = material.Copy();
			return copy;
		}
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		Vector3[] points = new Vector3[2];

		public void SetPosition(int index, Vector3 position) {
			points[index] = position;
		}

		internal override string Line() {
			return " line " + string.Join(" to ", points);
		}

		internal override Component Copy() {
			LineRenderer copy = (LineRenderer)base.Copy();
			copy.points = (Vector3[])points.Clone();
			return copy;
		}
	}

	public class AnimationState {
		public float time;
	}

	/// <summary>Remembers the clip it plays now; blending is not rebuilt.</summary>
	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal string clip;

		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name))
					states[name] = new AnimationState();
				return states[name];
			}
		}

		public void Play(string animation) {
			clip = animation;
			this[animation].time = 0;
		}

		public void CrossFade(string animation, float fadeLength) {
			Play(animation);
		}

		public void Stop() {
			clip = null;
		}

		internal override Component Copy() {
			Animation copy = (Animation)base.Copy();
			copy.states = new Dictionary<string, AnimationState>();
			return copy;
		}
	}

	public class ParticleSystem : Component {
		internal int count;

		public void Emit(int count) {
			this.count += count;
		}

		/// <summary>Nothing emits by itself here, so there is no emission to stop; live particles stay.</summary>
		public void Stop() { }

		public void Clear() {
			count = 0;
		}
	}

	/// <summary>Looks along +z from its object's position, unrotated, over the whole screen.</summary>
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } }

		/// <summary>The first camera of an active scene object.</summary>
		public static Camera main {
			get {
				// Tags and the camera's own enabled flag are not checked here, unlike Unity, where
				// Camera.main is the first enabled camera tagged MainCamera.
				foreach (Component component in Engine.components)
					if (component is Camera camera && camera.gameObject.activeInHierarchy)
						return camera;
				return null;
			}
		}

		internal bool Sees(Vector3 point) {
			Vector3 offset = point - transform.position;
			double slope = Math.Tan(fieldOfView / 2 * Math.PI / 180);
			return offset.z > 0 && Math.Abs(offset.y) <= offset.z * slope && Math.Abs(offset.x) <= offset.z * slope * pixelWidth / pixelHeight;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// This prints four bare numbers to at most one decimal, unlike Unity, which labels them
		/// x:, y:, width: and height: with two decimals; Play.Drawn in the tests parses this form.
		/// </summary>
		public override string ToString() {
			return FormattableString.Invariant($"({x:0.#}, {y:0.#}, {width:0.#}, {height:0.#})");
		}
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI {
		public static void DrawTexture(Rect position, Texture image) {
			Engine.drawn.Add($"gui {image.name} at {position}");
		}

		/// <summary>
		/// The scale mode and alpha blending are ignored in this stub, unlike Unity, which fits,
		/// crops or stretches the image by them; only the rectangle and the texture name are
		/// recorded.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) {
			DrawTexture(position, image);
		}
	}

	/// <summary>The GUI event being handled: the stand-in sends OnGUI once a frame, for the repaint.</summary>
	public class Event {
		public static Event current { get; } = new Event();
		public EventType type { get { return EventType.Repaint; } }
	}

	public enum EventType { Repaint }

	public static class GL {
		/// <summary>Nothing is rendered, so there is nothing to clear.</summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public static class RenderSettings {
		public static Color ambientLight { get; set; }
	}
}
