// Stands in for the Unity engine, which can't be had here: vectors, rotations, colours, bounds, Mathf
// and Random, as the game's scripts use them. A rotation is held as its Euler angles, enough for 2D.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }

		public static float Distance (Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion {
		private Vector3 euler;

		/// <summary>
		/// A default Quaternion holds zero angles here, so new Quaternion() is the identity. In
		/// Unity the default is the all-zero quaternion, which is not a valid rotation.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }

		public Vector3 eulerAngles {
			get { return euler; }
			set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		public static Quaternion Euler (Vector3 angles) { Quaternion q = new Quaternion(); q.eulerAngles = angles; return q; }
		/// <summary>
		/// Angles wrap into [0, 360), so -90 is held as 270, as Unity reports eulerAngles.
		/// </summary>
		static float Wrap (float a) { return ((a % 360) + 360) % 360; }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Bounds {
		public Vector3 size;
	}

	public static class Mathf {
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Tan (float f) { return (float)Math.Tan(f); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		// The upper end is left out, as in Unity for whole numbers.
		public static int Range (int min, int max) { return min < max ? random.Next(min, max) : min; }
	}
}
