/*
 * A battle result event: GetPacket and SetValue always move the winner, the victory type, the
 * field mode and the self-leave flag under keys 0 to 3, and move the prize winners, points and
 * daily counts under keys 4 to 8 only when they are set. SetPoint packs a GAME_RESULT into point,
 * flag, event_boost_end_time and daily_count. GetPoint copies them back in the same order, so a
 * result can cross the wire through this packet. The order of the point array is the contract
 * between those two methods.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	/// <summary>
	/// 戦闘結果の通知（勝敗と、SetPoint で載せた本人のポイント）
	/// </summary>
	public class EvResult : PacketBase
	{
		public override byte Code { get { return (byte)EventCode.EV_RESULT; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, victory_team);
				dicPacket.Add(1, victory_type);
				dicPacket.Add(2, field_mode);
				dicPacket.Add(3, bSelfLeave);
				if (prizewinner_pid != null) { dicPacket.Add(4, prizewinner_pid); }
				// point gates keys 5 to 7 together, so flag and event_boost_end_time are sent only
				// with it.
				if (point != null)
				{
					dicPacket.Add(5, point);
					dicPacket.Add(6, flag);
					dicPacket.Add(7, event_boost_end_time);
				}
				if (daily_count != null) { dicPacket.Add(8, daily_count); }
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
			}
			return dicPacket;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) { return false; }
				victory_team = (eTEAMID)parameters[0];
				victory_type = (eVICTORY_TYPE)parameters[1];
				field_mode = (FieldMode)parameters[2];
				bSelfLeave = (bool)parameters[3];
				if (parameters.ContainsKey(4)) { prizewinner_pid = (int[])parameters[4]; }
				// Only key 5 is checked; a packet with key 5 but no key 6 or 7 throws, and
				// SetValue returns false.
				if (parameters.ContainsKey(5))
				{
					point = (int[])parameters[5];
					flag = (bool[])parameters[6];
					event_boost_end_time = (long)parameters[7];
				}
				if (parameters.ContainsKey(8)) { daily_count = (int[])parameters[8]; }
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public eTEAMID victory_team { get; set; }

		[PacketParameterAttribute(Code = 1, IsOptional = false)]
		public eVICTORY_TYPE victory_type { get; set; }

		[PacketParameterAttribute(Code = 2, IsOptional = false)]
		public FieldMode field_mode { get; set; }

		/// <summary>
		/// 自分から退出した
		/// </summary>
		[PacketParameterAttribute(Code = 3, IsOptional = false)]
		public bool bSelfLeave { get; set; }

		/// <summary>
		/// 賞品を得たパーティ番号
		/// </summary>
		[PacketParameterAttribute(Code = 4, IsOptional = true)]
		public int[] prizewinner_pid { get; set; }

		/// <summary>
		/// GAME_RESULT の数値（SetPoint の順）
		/// </summary>
		[PacketParameterAttribute(Code = 5, IsOptional = true)]
		public int[] point { get; set; }

		/// <summary>
		/// event_is_open, event_in_time, GetTicket
		/// </summary>
		[PacketParameterAttribute(Code = 6, IsOptional = true)]
		public bool[] flag { get; set; }

		[PacketParameterAttribute(Code = 7, IsOptional = true)]
		public long event_boost_end_time { get; set; }

		[PacketParameterAttribute(Code = 8, IsOptional = true)]
		public int[] daily_count { get; set; }

		/// <summary>
		/// 本人の結果のポイントを載せる
		/// </summary>
		public void SetPoint(GAME_RESULT result)
		{
			// The index order here must match GetPoint line by line: for example, BattlePoint is
			// point[0], Rank is point[1], and tc_goal is last at point[21], giving 22 entries. A
			// new field must go in at the same place in both methods.
			point = new int[]
			{
				result.BattlePoint, result.Rank, result.SubmitUser,
				result.Level, result.LastLevel, result.Exp, result.LastExp,
				result.GodRank, result.LastGodRank, result.RankPoint, result.LastRankPoint,
				result.EventPoint, result.MarathonPoint, result.LastMarathonPoint,
				result.LastBestPoint1, result.LastBestPoint2, result.LastBestPoint3, result.LastBestPoint4, result.LastBestPoint5,
				result.event_boost, result.tc_count, result.tc_goal,
			};
			flag = new bool[] { result.event_is_open, result.event_in_time, result.GetTicket };
			event_boost_end_time = result.event_boost_end_time;
			// The array reference itself is stored, so later changes to the elements of
			// result.DailyCount show in the packet.
			daily_count = result.DailyCount;
		}

		/// <summary>
		/// 載っているポイントを result に写す（載っていなければ何もしない）
		/// </summary>
		public void GetPoint(ref GAME_RESULT result)
		{
			// With no point, result is left untouched, including its flags and daily counts.
			if (point == null)
				return;
			// i walks the array in SetPoint's order; a shorter array throws
			// IndexOutOfRangeException, which nothing here catches.
			int i = 0;
			result.BattlePoint = point[i++];
			result.Rank = point[i++];
			result.SubmitUser = point[i++];
			result.Level = point[i++];
			result.LastLevel = point[i++];
			result.Exp = point[i++];
			result.LastExp = point[i++];
			result.GodRank = point[i++];
			result.LastGodRank = point[i++];
			result.RankPoint = point[i++];
			result.LastRankPoint = point[i++];
			result.EventPoint = point[i++];
			result.MarathonPoint = point[i++];
			result.LastMarathonPoint = point[i++];
			result.LastBestPoint1 = point[i++];
			result.LastBestPoint2 = point[i++];
			result.LastBestPoint3 = point[i++];
			result.LastBestPoint4 = point[i++];
			result.LastBestPoint5 = point[i++];
			result.event_boost = point[i++];
			result.tc_count = point[i++];
			result.tc_goal = point[i++];
			// flag is read whenever point is present, so it must not be null in that case.
			result.event_is_open = flag[0];
			result.event_in_time = flag[1];
			result.GetTicket = flag[2];
			result.event_boost_end_time = event_boost_end_time;
			// DailyCount takes the received array, or null if key 8 was absent.
			result.DailyCount = daily_count;
		}

		public EvResult() { }

		public EvResult(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
