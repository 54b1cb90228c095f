// Stand-in of the game engine (UnityEngine): its vectors, colours and math helpers, only the members
// that the game's scripts call.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float sqrMagnitude { get { return Dot(this, this); } }

		/// <summary>
		/// A zero vector gives NaN components in this stub, unlike the engine, which returns a zero
		/// vector for one too small to normalize.
		/// </summary>
		internal Vector3 normalized { get { return this / (float)Math.Sqrt(sqrMagnitude); } }

		internal static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString() {
			return FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 one { get { return new Vector2(1, 1); } }

		public override string ToString() {
			return FormattableString.Invariant($"({x:0.##}, {y:0.##})");
		}
	}

	/// <summary>Rotations are kept as euler angles on Transform; only the identity is ever passed.</summary>
	public struct Quaternion {
		/// <summary>
		/// Holds no fields, so this identity carries no rotation, unlike the engine's (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color(0, 0, 0, 1); } }

		public override string ToString() {
			return FormattableString.Invariant($"({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})");
		}
	}

	public static class Mathf {
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>From 0 to 1; the rounding to float can give 1 itself, as the engine can.</summary>
		public static float value { get { return (float)random.NextDouble(); } }

		/// <summary>From min up to max, max left out.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}
}
