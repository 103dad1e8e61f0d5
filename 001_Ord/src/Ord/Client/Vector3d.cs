/*
 * Holds three doubles and builds each result as a new value, so the operators, Lerp, Cross and
 * normalized never change their operands. Unity floats enter through the Vector3 constructor and
 * leave through ToF, its static form, ToFArray or the explicit cast, each of which narrows every
 * component to float. Equality compares components exactly, with no tolerance.
 */
using System;
using UnityEngine;

namespace Ord.Client
{
	/// <summary>
	/// Double-precision 3D vector of the battle's deterministic maths. ToF gives Unity's float Vector3.
	/// </summary>
	[Serializable]
	public struct Vector3d
	{
		public double x;
		public double y;
		public double z;

		public static readonly Vector3d zero = new Vector3d(0.0, 0.0, 0.0);
		public static readonly Vector3d up = new Vector3d(0.0, 1.0, 0.0);
		public static readonly Vector3d forward = new Vector3d(0.0, 0.0, 1.0);

		public Vector3d(double dX, double dY, double dZ)
		{
			x = dX;
			y = dY;
			z = dZ;
		}

		public Vector3d(Vector3 v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
		}

		public double sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public double magnitude
		{
			get { return Math.Sqrt(sqrMagnitude); }
		}

		/// <summary>
		/// Unit vector of the same direction; a zero vector stays zero.
		/// </summary>
		public Vector3d normalized
		{
			get
			{
				double dLen = magnitude;
				// The length is computed once. A zero length returns zero instead of dividing by
				// zero, which would give NaN components. For example, (3,0,4) has length 5 and
				// becomes (0.6,0,0.8).
				return dLen > 0.0 ? this / dLen : zero;
			}
		}

		/// <summary>
		/// Squared distance to v on the XZ plane.
		/// </summary>
		public double sqDistanceXZ(Vector3d v)
		{
			// Height is ignored, so (0,9,0) and (3,0,4) are 25 apart squared, the same as (0,0,0)
			// and (3,0,4).
			double dX = x - v.x;
			double dZ = z - v.z;
			return dX * dX + dZ * dZ;
		}

		/// <summary>
		/// Dot product on the XZ plane.
		/// </summary>
		public double DotXZ(Vector3d v)
		{
			return x * v.x + z * v.z;
		}

		public Vector3 ToF()
		{
			// Each component is cast to float, so precision beyond about seven significant digits
			// is lost.
			return new Vector3((float)x, (float)y, (float)z);
		}

		public static Vector3 ToF(Vector3d v)
		{
			return v.ToF();
		}

		public static Vector3[] ToFArray(Vector3d[] pv)
		{
			Vector3[] pvRet = new Vector3[pv.Length];
			for (int i = 0; i < pv.Length; i++)
			{
				pvRet[i] = pv[i].ToF();
			}
			return pvRet;
		}

		/// <summary>
		/// True when both arrays hold the same vectors in the same order (both null counts as equal).
		/// </summary>
		public static bool EqualArray(Vector3d[] pvA, Vector3d[] pvB)
		{
			// Two null arrays are equal; one null and one non-null array are not.
			if (pvA == null || pvB == null)
			{
				return pvA == pvB;
			}
			if (pvA.Length != pvB.Length)
			{
				return false;
			}
			for (int i = 0; i < pvA.Length; i++)
			{
				// Components are compared with exact double equality, so values that differ only
				// by rounding count as different.
				if (pvA[i] != pvB[i])
				{
					return false;
				}
			}
			return true;
		}

		public static Vector3d Lerp(Vector3d a, Vector3d b, double t)
		{
			// t is passed through Mathd.Clamp01 before interpolating. With a=(0,0,0), b=(10,0,0)
			// and t=0.25 the result is (2.5,0,0).
			t = Mathd.Clamp01(t);
			return new Vector3d(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static double Dot(Vector3d a, Vector3d b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3d Cross(Vector3d a, Vector3d b)
		{
			// Cross((1,0,0),(0,1,0)) gives (0,0,1).
			return new Vector3d(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static double Distance(Vector3d a, Vector3d b)
		{
			return (a - b).magnitude;
		}

		public static Vector3d operator +(Vector3d a, Vector3d b)
		{
			return new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3d operator -(Vector3d a, Vector3d b)
		{
			return new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3d operator -(Vector3d a)
		{
			return new Vector3d(-a.x, -a.y, -a.z);
		}

		public static Vector3d operator *(Vector3d a, double d)
		{
			return new Vector3d(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3d operator /(Vector3d a, double d)
		{
			return new Vector3d(a.x / d, a.y / d, a.z / d);
		}

		public static bool operator ==(Vector3d a, Vector3d b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3d a, Vector3d b)
		{
			return !(a == b);
		}

		public static explicit operator Vector3(Vector3d v)
		{
			return v.ToF();
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3d && this == (Vector3d)obj;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}
	}
}
