using System;

namespace Ord.Client
{
	/// <summary>
	/// Double-precision 2D vector of the battle's deterministic maths (an XZ position seen from above).
	/// </summary>
	[Serializable]
	public struct Vector2d
	{
		public double x;
		public double y;

		public Vector2d(double dX, double dY)
		{
			x = dX;
			y = dY;
		}

		public double sqrMagnitude
		{
			get { return x * x + y * y; }
		}

		public double magnitude
		{
			get { return Math.Sqrt(sqrMagnitude); }
		}

		public static Vector2d operator +(Vector2d a, Vector2d b)
		{
			return new Vector2d(a.x + b.x, a.y + b.y);
		}

		public static Vector2d operator -(Vector2d a, Vector2d b)
		{
			return new Vector2d(a.x - b.x, a.y - b.y);
		}

		public static Vector2d operator *(Vector2d a, double d)
		{
			return new Vector2d(a.x * d, a.y * d);
		}
	}
}
