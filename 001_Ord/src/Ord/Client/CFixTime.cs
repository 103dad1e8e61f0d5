/*
 * Holds a static game clock shared by the whole client. AbsTime is a step counter set by other
 * code and read through IsStay and Progress. FixedDeltaTime also copies its value into Unity's
 * Time.fixedDeltaTime. IsRapid and IsDrawSkip report a fast mode when the fixed step is below
 * SPAN, and debug flags can force either answer.
 */
using System;
using UnityEngine;

namespace Ord.Client
{
	public class CFixTime
	{
		/// <summary>
		/// Constructing an instance resets the shared static clock.
		/// </summary>
		public CFixTime()
		{
			Reset();
		}

		private static int s_iAbsTime = -1;
		private static int s_iCLFC;
		private static double s_fFixedDeltaTime = 0.03333299979567528;

		/// <summary>
		/// Seconds per fixed step.
		/// </summary>
		public const double SPAN = 0.03333299979567528;

		public static int AbsTime
		{
			get { return s_iAbsTime; }
			set { s_iAbsTime = value; }
		}

		public static int CLFC
		{
			get{ return s_iCLFC; }
			set{ s_iCLFC = value; }
		}
		
		public static double FixedDeltaTime
		{
			set
			{
				s_fFixedDeltaTime = value;
				Time.fixedDeltaTime = (float)value;
			}
			get
			{
				return s_fFixedDeltaTime;
			}
		}

		/// <summary>
		/// 時間に関する情報をリセットする
		/// </summary>
		public static void Reset()
		{
			s_iAbsTime = -1;
            s_iCLFC = 0;
			FixedDeltaTime = 0.03333299979567528;
		}
		
		/// <summary>
		/// ＴＩＭＥが経過したかを判定します
		/// </summary>
		public static bool IsStay( int lEnd )
		{

			// True while the clock has not reached lEnd: with AbsTime 10, lEnd 12 gives true and
			// lEnd 10 gives false.
			if ( lEnd > s_iAbsTime )
			{
				return true;
			}

			return false;
		}

		public static bool IsRapid()
		{
			if ( CDebugParam.Instance.ForceRapid ) { return true; }

			if ( CDebugParam.Instance.NoRapid ) { return false; }

			if ( s_fFixedDeltaTime < 0.03333299979567528 ) { return true; }

			return false;
		}
		

		public static bool IsDrawSkip()
		{
			if ( CDebugParam.Instance.NoDrawSkip ){ return false; }

			return IsRapid();
		}
		
		/// <summary>
		/// FixedTIMEからFrameへ変換
		/// </summary>
		public static int FtoI( double fTime )
		{
			// The cast truncates toward zero, so a time just short of a whole step counts as the
			// step before.
			return (int)( fTime / 0.03333299979567528 );
		}
	
		/// <summary>
		/// FrameからFixedTIMEへ変換
		/// </summary>
		public static double ItoF( int lCount )
		{
			return lCount * 0.03333299979567528 ;
		}

		/// <summary>
		/// 0.0〜1.0で現在の進捗をかえす
		/// </summary>
		public static double Progress(int lStart, int lEnd)
		{
			return CMath.RemapValClamped(AbsTime,lStart, lEnd, 0, 1);
		}
	
	}
	
}
