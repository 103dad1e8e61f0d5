// Stands in for Unity's UnityEngine.Random (seeded pseudo-random numbers).
using System;

namespace UnityEngine
{
	/// <summary>Pseudo-random numbers from one seeded generator.</summary>
	public static class Random
	{
		static int s_iSeed = Environment.TickCount;
		static System.Random s_oRandom = new System.Random(s_iSeed);

		/// <summary>Setting the seed restarts the sequence.</summary>
		public static int seed
		{
			get { return s_iSeed; }
			set { s_iSeed = value; s_oRandom = new System.Random(value); }
		}

		/// <summary>Between 0 and 1, both included.</summary>
		public static float value { get { return (float)(s_oRandom.Next(0, 0x1000001) / (double)0x1000000); } }

		/// <summary>min included, max excluded (max if max &lt;= min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_oRandom.Next(min, max); }

		/// <summary>Both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
