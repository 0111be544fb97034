// Stand-in for Unity's value types: only the members the game's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero, left = new Vector3 (-1, 0), right = new Vector3 (1, 0), up = new Vector3 (0, 1), down = new Vector3 (0, -1);

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public void Set (float x, float y, float z)
		{
			this = new Vector3 (x, y, z);
		}

		public static Vector3 Normalize (Vector3 v)
		{
			var length = (float)Math.Sqrt (v.x * v.x + v.y * v.y + v.z * v.z);
			// Only an exact zero length is returned unchanged; Unity returns zero for any length
			// below a small epsilon.
			return length == 0 ? v : new Vector3 (v.x / length, v.y / length, v.z / length);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// The identity here is the all-zero default, unlike Unity's, whose w is 1.
		/// </summary>
		public static Quaternion identity;
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color white = new Color (1, 1, 1), green = new Color (0, 1, 0), red = new Color (1, 0, 0);

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c)
		{
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Mathf
	{
		public static float Abs (float f)
		{
			return Math.Abs (f);
		}

		public static float Round (float f)
		{
			return (float)Math.Round (f);
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
