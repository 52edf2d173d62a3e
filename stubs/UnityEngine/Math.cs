// Stand-in for the Unity engine's value types and Mathf.
using System;

namespace UnityEngine {

	public struct Vector2 {

		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public void Normalize() {
			float magnitude = (float)Math.Sqrt(x * x + y * y + z * z);
			if (magnitude > 1E-05f) {
				x /= magnitude;
				y /= magnitude;
				z /= magnitude;
			}
			else {
				x = y = z = 0;
			}
		}
	}

	public struct Rect {

		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() {
			// Four numbers, space separated, with up to two decimals; Unity's Rect prints labelled
			// fields instead.
			return FormattableString.Invariant($"{x:0.##} {y:0.##} {width:0.##} {height:0.##}");
		}
	}

	public struct Color {

		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black {
			get { return new Color(0, 0, 0, 1); }
		}

		public static Color red {
			get { return new Color(1, 0, 0, 1); }
		}

		public override string ToString() {
			// Unity prints each channel with three decimals; here they print bare.
			return FormattableString.Invariant($"RGBA({r},{g},{b},{a})");
		}
	}

	public static class Mathf {

		public static float Clamp(float value, float min, float max) {
			return Math.Min(Math.Max(value, min), max);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp(t, 0, 1);
		}
	}
}
