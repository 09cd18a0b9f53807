// Stand-in for the Unity 4 engine: vectors, rotations, colours and rectangles.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Equality is exact, field by field, in this stub, whereas Unity's Vector3 == treats vectors
	/// within a small tolerance as equal.
	/// </summary>
	public record struct Vector3 (float x, float y, float z)
	{
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return MathF.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : new Vector3(); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		public static float Angle (Vector3 from, Vector3 to)
		{
			return MathF.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * 180 / MathF.PI;
		}

		public override string ToString () { return FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})"); }
	}

	public record struct Quaternion (float x, float y, float z, float w)
	{
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Rotates around z, then x, then y, as the engine does.
		public static Quaternion Euler (float x, float y, float z)
		{
			return Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
		}

		static Quaternion Axis (Vector3 axis, float degrees)
		{
			float half = degrees * MathF.PI / 360;
			Vector3 v = axis * MathF.Sin(half);
			return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public record struct Color (float r, float g, float b, float a = 1)
	{
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
	}

	public record struct Rect (float x, float y, float width, float height);
}
