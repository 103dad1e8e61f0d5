/*
 * Schedules notifications by key: LocalPush and LocalPushWeekly turn their timing into a UTC fire
 * time and pass it to Entry, which logs it and keeps the key in a set until CancelLocalPush
 * removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client
{
	/// <summary>
	/// ローカルプッシュ通知の予約(キーごとに1件。端末の通知は出さず、予約をログに出して予約中のキーだけを持つ)
	/// </summary>
	public static class CPushNotify
	{
		/// <summary>日本時間(UTC+9)</summary>
		private static readonly TimeSpan JST_OFFSET = TimeSpan.FromHours( 9 );

		/// <summary>予約中の通知のキー</summary>
		private static HashSet<string> s_hsKey = new HashSet<string>();

		/// <summary>
		/// iSecond 秒後に通知を予約する(同じキーは置き換え)
		/// </summary>
		public static void LocalPush( string sMessage, int iSecond, string sKey )
		{
			Entry( sMessage, DateTime.UtcNow.AddSeconds( iSecond ), sKey );
		}

		/// <summary>
		/// 毎週 eDay の iHour:iMinute(日本時間)に通知を予約する。bThisWeek なら今週のその時刻から
		/// </summary>
		public static void LocalPushWeekly( string sMessage, DayOfWeek eDay, int iHour, int iMinute, string sKey, bool bThisWeek )
		{
			DateTime dtNow = DateTime.UtcNow + JST_OFFSET;
			// This counts the days until eDay in Japan time: on a Monday (1) for Wednesday (3), (3
			// - 1 + 7) % 7 = 2. The hour is not compared, so on the same day with bThisWeek the
			// time may already be past.
			int iDays = ( (int)eDay - (int)dtNow.DayOfWeek + 7 ) % 7;
			if( iDays == 0 && !bThisWeek )
			{
				iDays = 7;
			}
			DateTime dtFire = dtNow.Date.AddDays( iDays ).AddHours( iHour ).AddMinutes( iMinute );
			Entry( sMessage, dtFire - JST_OFFSET, sKey );
		}

		/// <summary>
		/// キーの通知予約を取り消す
		/// </summary>
		public static void CancelLocalPush( string sKey )
		{
			if( s_hsKey.Remove( sKey ) )
			{
				Debug.Log( "CPushNotify cancel " + sKey );
			}
		}

		private static void Entry( string sMessage, DateTime dtFireUtc, string sKey )
		{
			s_hsKey.Add( sKey );
			Debug.Log( string.Format( "CPushNotify {0} at {1:u}: {2}", sKey, dtFireUtc, sMessage ) );
		}
	}
}
