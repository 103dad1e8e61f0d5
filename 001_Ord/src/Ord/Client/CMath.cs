using System;
using UnityEngine;

namespace Ord.Client
{
	/// <summary>
	/// Deterministic maths of the battle: XZ-plane helpers, angles in degrees (0 = +Z, 90 = +X, as
	/// Unity's Y rotation), remapping curves and the seeded random numbers every client draws in step.
	/// </summary>
	public static class CMath
	{
		/// <summary>Values closer to zero than this count as zero.</summary>
		private const double INFINITE_ZERO = 1.0e-6;

		/// <summary>Decimals kept by ToRoundDownXZ (5, as in the BradelinTest1 prototype ToRoundDown1).</summary>
		private const double ROUND_COEF = 100000.0;

		private static uint s_uiSeed;
		private static uint s_uiX;
		private static uint s_uiY;
		private static uint s_uiZ;
		private static uint s_uiW;
		private static int s_iRandUsed;

		static CMath()
		{
			SetRandomSeed(0);
		}

		public static bool IsInfiniteZero(double d)
		{
			return Math.Abs(d) < INFINITE_ZERO;
		}

		public static bool DiffInfiniteZero(double a, double b)
		{
			return IsInfiniteZero(a - b);
		}

		public static T Min<T>(T a, T b) where T : IComparable<T>
		{
			return a.CompareTo(b) <= 0 ? a : b;
		}

		/// <summary>
		/// Rounds up to the next whole number: 2.5 gives 3.
		/// </summary>
		public static double ToRoundUp(double d)
		{
			return Math.Ceiling(d);
		}

		/// <summary>
		/// Converts a Unity position to a Vector3d with X and Z truncated toward zero to 5 decimals, so
		/// every client gets the same value from the same float.
		/// </summary>
		public static Vector3d ToRoundDownXZ(this Vector3 v)
		{
			return new Vector3d(RoundDown(v.x), v.y, RoundDown(v.z));
		}

		private static double RoundDown(double d)
		{
			return Math.Truncate(d * ROUND_COEF) / ROUND_COEF;
		}

		/// <summary>
		/// Clears the bits of mask in uiValue.
		/// </summary>
		public static uint CLR_BIT(uint uiValue, uint uiMask)
		{
			return uiValue & ~uiMask;
		}

		#region XZ
		public static double sqLengthXZ(Vector3d v)
		{
			return v.x * v.x + v.z * v.z;
		}

		public static double LengthXZ(Vector3d v)
		{
			return Math.Sqrt(sqLengthXZ(v));
		}

		public static double sqDistanceXZ(Vector3d a, Vector3d b)
		{
			return a.sqDistanceXZ(b);
		}

		public static double DistanceXZ(Vector3d a, Vector3d b)
		{
			return Math.Sqrt(a.sqDistanceXZ(b));
		}

		/// <summary>
		/// The XZ part of v (Y = 0) scaled to length 1; a zero vector stays zero.
		/// </summary>
		public static Vector3d NormalizeXZ(Vector3d v)
		{
			double dLen = LengthXZ(v);
			if (IsInfiniteZero(dLen))
			{
				return Vector3d.zero;
			}
			return new Vector3d(v.x / dLen, 0.0, v.z / dLen);
		}

		/// <summary>
		/// Normalizes the XZ part of v in place and returns its length before.
		/// </summary>
		public static double NormalizeXZ(ref Vector3d v)
		{
			double dLen = LengthXZ(v);
			v = NormalizeXZ(v);
			return dLen;
		}

		/// <summary>
		/// (x, z) of v as a 2D vector.
		/// </summary>
		public static Vector2d Vec3to2(Vector3d v)
		{
			return new Vector2d(v.x, v.z);
		}

		/// <summary>
		/// Squared distance from p to the segment a-b.
		/// </summary>
		public static double DistPointToSegmentSq(Vector2d p, Vector2d a, Vector2d b)
		{
			Vector2d ab = b - a;
			double dLenSq = ab.sqrMagnitude;
			double t = 0.0;
			if (dLenSq > 0.0)
			{
				t = Mathd.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / dLenSq);
			}
			return (p - (a + ab * t)).sqrMagnitude;
		}

		/// <summary>
		/// True when p lies inside the polygon pvVerts on the XZ plane (crossing test).
		/// </summary>
		public static bool IsPointInPoly(Vector3 p, Vector3[] pvVerts)
		{
			bool bIn = false;
			for (int i = 0, j = pvVerts.Length - 1; i < pvVerts.Length; j = i++)
			{
				Vector3 a = pvVerts[i];
				Vector3 b = pvVerts[j];
				if ((a.z > p.z) != (b.z > p.z) &&
					p.x < (double)(b.x - a.x) * (p.z - a.z) / (b.z - a.z) + a.x)
				{
					bIn = !bIn;
				}
			}
			return bIn;
		}
		#endregion

		#region 角度
		/// <summary>
		/// Heading of v on the XZ plane in degrees, -180 to 180 (+Z = 0, +X = 90).
		/// </summary>
		public static double Vec3toDeg(Vector3d v)
		{
			return Math.Atan2(v.x, v.z) * (180.0 / Math.PI);
		}

		public static double VecXZtoDeg(Vector3d v)
		{
			return Vec3toDeg(v);
		}

		/// <summary>
		/// Unit XZ vector of the heading dDeg.
		/// </summary>
		public static Vector3d DegtoVec3(double dDeg)
		{
			double dRad = dDeg * (Math.PI / 180.0);
			return new Vector3d(Math.Sin(dRad), 0.0, Math.Cos(dRad));
		}

		/// <summary>
		/// Rotation about Y by dDeg.
		/// </summary>
		public static Quaternion DegtoQuat(double dDeg)
		{
			return Quaternion.Euler(0f, (float)dDeg, 0f);
		}

		/// <summary>
		/// Brings an angle into -180 (included) to 180 (excluded).
		/// </summary>
		public static double AngleNormalize(double dDeg)
		{
			double d = (dDeg + 180.0) % 360.0;
			if (d < 0.0)
			{
				d += 360.0;
			}
			return d - 180.0;
		}

		public static float AngleNormalize(float fDeg)
		{
			return (float)AngleNormalize((double)fDeg);
		}

		/// <summary>
		/// Turns dNow toward dTarget the short way round by at most dStep degrees.
		/// </summary>
		public static double ApproachAngle(double dTarget, double dNow, double dStep)
		{
			double dDiff = AngleNormalize(dTarget - dNow);
			if (Math.Abs(dDiff) <= dStep)
			{
				return dNow + dDiff;
			}
			return dNow + (dDiff > 0.0 ? dStep : -dStep);
		}

		/// <summary>
		/// Interpolates from a to b by t (0..1) the short way round.
		/// </summary>
		public static double LerpAngle(double a, double b, double t)
		{
			return a + AngleNormalize(b - a) * Mathd.Clamp01(t);
		}

		/// <summary>
		/// Heading from vFrom to vTo relative to the heading dDeg, in 0 to 360 degrees.
		/// </summary>
		public static double VecDiffDeg(double dDeg, Vector3d vFrom, Vector3d vTo)
		{
			double d = (Vec3toDeg(vTo - vFrom) - dDeg) % 360.0;
			return d < 0.0 ? d + 360.0 : d;
		}
		#endregion

		#region 補間
		/// <summary>
		/// Maps dVal from A..B onto C..D, clamping to the ends.
		/// </summary>
		public static double RemapValClamped(double dVal, double A, double B, double C, double D)
		{
			if (A == B)
			{
				return dVal >= B ? D : C;
			}
			double t = Mathd.Clamp01((dVal - A) / (B - A));
			return C + (D - C) * t;
		}

		/// <summary>
		/// Perlin's bias curve on 0..1: b = 0.5 is a straight line, larger b lifts it.
		/// </summary>
		public static double Bias(double t, double b)
		{
			return Math.Pow(t, Math.Log(b) / Math.Log(0.5));
		}

		/// <summary>
		/// Perlin's gain curve on 0..1: g = 0.5 is a straight line, larger g steepens the middle.
		/// </summary>
		public static double Gain(double t, double g)
		{
			if (t < 0.5)
			{
				return Bias(2.0 * t, 1.0 - g) * 0.5;
			}
			return 1.0 - Bias(2.0 - 2.0 * t, 1.0 - g) * 0.5;
		}
		#endregion

		#region 乱数
		/// <summary>
		/// Starts the battle's random sequence: the same seed gives the same numbers on every client.
		/// </summary>
		public static void SetRandomSeed(uint uiSeed)
		{
			s_uiSeed = uiSeed;
			s_uiX = uiSeed;
			s_uiY = s_uiX * 1812433253u + 1u;
			s_uiZ = s_uiY * 1812433253u + 1u;
			s_uiW = s_uiZ * 1812433253u + 1u;
			s_iRandUsed = 0;
		}

		public static uint GetRandomSeed()
		{
			return s_uiSeed;
		}

		/// <summary>
		/// How many numbers were drawn since the seed was set.
		/// </summary>
		public static int RandUsedCount()
		{
			return s_iRandUsed;
		}

		private static uint NextUInt()
		{
			uint t = s_uiX ^ (s_uiX << 11);
			s_uiX = s_uiY;
			s_uiY = s_uiZ;
			s_uiZ = s_uiW;
			s_uiW = (s_uiW ^ (s_uiW >> 19)) ^ (t ^ (t >> 8));
			s_iRandUsed++;
			return s_uiW;
		}

		/// <summary>
		/// 0 (included) to 1 (excluded).
		/// </summary>
		public static double RandOne()
		{
			return NextUInt() / 4294967296.0;
		}

		/// <summary>
		/// iMin (included) to iMax (excluded); iMin when the range is empty.
		/// </summary>
		public static int RandRange(int iMin, int iMax)
		{
			if (iMax <= iMin)
			{
				return iMin;
			}
			return iMin + (int)(NextUInt() % (uint)(iMax - iMin));
		}

		/// <summary>
		/// dMin (included) to dMax (excluded).
		/// </summary>
		public static double RandRange(double dMin, double dMax)
		{
			return dMin + (dMax - dMin) * RandOne();
		}

		/// <summary>
		/// 0..iNum-1 in random order.
		/// </summary>
		public static int[] RandArray(int iNum)
		{
			int[] piRet = new int[iNum];
			for (int i = 0; i < iNum; i++)
			{
				piRet[i] = i;
			}
			for (int i = iNum - 1; i > 0; i--)
			{
				int j = RandRange(0, i + 1);
				int iTmp = piRet[i];
				piRet[i] = piRet[j];
				piRet[j] = iTmp;
			}
			return piRet;
		}
		#endregion
	}
}
