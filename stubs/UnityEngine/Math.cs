// Stand-in for the Unity engine: vectors, rotations, rectangles, colours and random numbers.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// In this stub the indexer is internal, and any index other than 0 or 1 gives z; Unity's
		/// indexer is public and throws IndexOutOfRangeException outside 0 to 2.
		/// </summary>
		internal float this[int axis]
		{
			get { return axis == 0 ? x : axis == 1 ? y : z; }
			set { if (axis == 0) x = value; else if (axis == 1) y = value; else z = value; }
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public override string ToString()
		{
			return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")";
		}
	}

	// Unity's rotations are plain quaternions; the work is handed to System.Numerics.
	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

		// Unity's order: Z, then X, then Y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return From(N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, Radians(y))
				* N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, Radians(x))
				* N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, Radians(z)));
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 forward = this * new Vector3(0, 0, 1), right = this * new Vector3(1, 0, 0), up = this * new Vector3(0, 1, 0);
				return new Vector3(Degrees(Math.Asin(Math.Clamp(-forward.y, -1, 1))), Degrees(Math.Atan2(forward.x, forward.z)), Degrees(Math.Atan2(right.y, up.y)));
			}
		}

		internal static Quaternion Inverse(Quaternion q)
		{
			return From(N.Quaternion.Inverse(q.Numerics));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.Numerics * b.Numerics); }

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Numerics);
			return new Vector3(r.X, r.Y, r.Z);
		}

		N.Quaternion Numerics { get { return new N.Quaternion(x, y, z, w); } }
		static Quaternion From(N.Quaternion q) { return new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W }; }
		static float Radians(float degrees) { return (float)(degrees * Math.PI / 180); }
		static float Degrees(double radians) { double d = radians * 180 / Math.PI; return (float)(d < 0 ? d + 360 : d); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin { get { return x; } }
		public float xMax { get { return x + width; } }
		public float yMin { get { return y; } }
		public float yMax { get { return y + height; } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		/// <summary>
		/// Set-only here, and setting it replaces the generator; Unity's Random.seed can also be
		/// read.
		/// </summary>
		public static int seed { set { generator = new System.Random(value); } }

		// The max is excluded.
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}

		// The max is included.
		public static float Range(float min, float max)
		{
			return min + (float)(generator.Next(0x1000001) / (double)0x1000000) * (max - min);
		}
	}
}
