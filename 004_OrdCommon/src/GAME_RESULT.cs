/*
 * A serializable record of one battle's outcome for one player; EvResult.SetPoint packs most of
 * its numbers into an int array in a fixed order, and GetPoint unpacks them.
 */
using System;

namespace Ord.Common
{
	/// <summary>
	/// The result of one battle for one player: what the client submits and what the server adds (points, levels, ranks).
	/// </summary>
	[Serializable]
	public class GAME_RESULT
	{
		public eTEAMID VictoryTeam;
		public eVICTORY_TYPE VictoryType;
		public int BattlePoint;
		public int Rank;
		public int[] DailyCount;
		public int[] prizewinner_pid;
		public int SubmitUser;

		/// <summary>
		/// Each Last field is sent beside its current one in EvResult.point, so both values reach
		/// the receiver.
		/// </summary>
		public int Level;
		public int LastLevel;
		public int Exp;
		public int LastExp;
		public int GodRank;
		public int LastGodRank;
		public int RankPoint;
		public int LastRankPoint;
		public int EventPoint;
		public int MarathonPoint;
		public int LastMarathonPoint;
		public int LastBestPoint1;
		public int LastBestPoint2;
		public int LastBestPoint3;
		public int LastBestPoint4;
		public int LastBestPoint5;

		/// <summary>
		/// Of these, only event_boost, event_boost_end_time, the three bool flags, tc_count and
		/// tc_goal are packed by SetPoint; the other tc_ fields and both material arrays are not.
		/// </summary>
		public int event_boost;
		public long event_boost_end_time;
		public bool event_is_open;
		public bool event_in_time;
		public bool GetTicket;
		public int tc_count;
		public int tc_goal;
		public bool tc_kakin;
		public int tc_reward;
		public int tc_reward_kakin;
		public long tc_start_time;
		public int tc_ticket_num;
		public int tc_ticket_max;
		public int tc_stock;
		public int[] material_num;
		public int[] material_num_mine;
	}
}
