/*
 * Double and int helpers with Mathf-style names: Abs, Sin, Cos and Sqrt forward to System.Math,
 * while Max, Min and Clamp are plain comparisons.
 */
using System;

namespace Ord.Client
{
	/// <summary>
	/// Double-precision counterpart of Unity's Mathf used by the battle's deterministic maths.
	/// </summary>
	public static class Mathd
	{
		public static double Abs(double d)
		{
			return Math.Abs(d);
		}

		public static int Abs(int i)
		{
			// Math.Abs throws OverflowException for int.MinValue.
			return Math.Abs(i);
		}

		public static double Max(double a, double b)
		{
			// With NaN the comparison is false, so Max(NaN, 1) gives 1 but Max(1, NaN) gives NaN.
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static double Min(double a, double b)
		{
			return a < b ? a : b;
		}

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		public static double Clamp(double d, double dMin, double dMax)
		{
			// The minimum is tested first, so with dMin above dMax the result is dMin below it and
			// dMax otherwise.
			if (d < dMin)
			{
				return dMin;
			}
			if (d > dMax)
			{
				return dMax;
			}
			return d;
		}

		public static int Clamp(int i, int iMin, int iMax)
		{
			if (i < iMin)
			{
				return iMin;
			}
			if (i > iMax)
			{
				return iMax;
			}
			return i;
		}

		public static double Clamp01(double d)
		{
			return Clamp(d, 0.0, 1.0);
		}

		/// <summary>
		/// Interpolates from a to b by t, clamped to 0..1.
		/// </summary>
		public static double Lerp(double a, double b, double t)
		{
			// Lerp(10, 20, 0.25) gives 12.5; a t of 1.5 is clamped to 1 and gives 20.
			return a + (b - a) * Clamp01(t);
		}

		public static double Sin(double dRad)
		{
			return Math.Sin(dRad);
		}

		public static double Cos(double dRad)
		{
			return Math.Cos(dRad);
		}

		public static double Sqrt(double d)
		{
			return Math.Sqrt(d);
		}
	}
}
