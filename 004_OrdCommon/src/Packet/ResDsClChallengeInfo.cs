/*
 * Bundles challenge, login bonus, season and boost state into one response packet of scalar fields
 * and three arrays. GetPacket writes every property under its attribute code, and SetValue reads
 * each one back with a fixed-type unboxing cast. Codes run from 0 to 8 and then from 13 to 27.
 * Keys 9 to 12 are neither written nor read, so the attributes and both methods must keep the same
 * gap.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResDsClChallengeInfo : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 100;
			}
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public bool timely_open
		{
			get;
			set;
		}

		[PacketParameter(Code = 1, IsOptional = false)]
		public long timely_start_time
		{
			get;
			set;
		}

		[PacketParameter(Code = 2, IsOptional = false)]
		public long timely_end_time
		{
			get;
			set;
		}

		[PacketParameter(Code = 3, IsOptional = false)]
		public int timely_count
		{
			get;
			set;
		}

		[PacketParameter(Code = 4, IsOptional = false)]
		public int timely_goal
		{
			get;
			set;
		}

		[PacketParameter(Code = 5, IsOptional = false)]
		public int timely_reward_tank
		{
			get;
			set;
		}

		/// <summary>
		/// The three daily arrays are independent properties; nothing here requires
		/// daily_challenge_id, daily_count and daily_start_time to have the same length.
		/// </summary>
		[PacketParameter(Code = 6, IsOptional = false)]
		public int[] daily_challenge_id
		{
			get;
			set;
		}

		[PacketParameter(Code = 7, IsOptional = false)]
		public int[] daily_count
		{
			get;
			set;
		}

		[PacketParameter(Code = 8, IsOptional = false)]
		public long[] daily_start_time
		{
			get;
			set;
		}

		/// <summary>
		/// Numbering jumps from 8 to 13 here. A dictionary that carries keys 9 to 12 is still
		/// accepted, and those entries are ignored.
		/// </summary>
		[PacketParameter(Code = 13, IsOptional = false)]
		public int tc_count
		{
			get;
			set;
		}

		[PacketParameter(Code = 14, IsOptional = false)]
		public int tc_goal
		{
			get;
			set;
		}

		[PacketParameter(Code = 15, IsOptional = false)]
		public int tc_reward
		{
			get;
			set;
		}

		[PacketParameter(Code = 16, IsOptional = false)]
		public int tc_reward_kakin
		{
			get;
			set;
		}

		[PacketParameter(Code = 17, IsOptional = false)]
		public bool tc_kakin
		{
			get;
			set;
		}

		[PacketParameter(Code = 18, IsOptional = false)]
		public long tc_start_time
		{
			get;
			set;
		}

		[PacketParameter(Code = 19, IsOptional = false)]
		public int tc_stock
		{
			get;
			set;
		}

		[PacketParameter(Code = 20, IsOptional = false)]
		public bool get_login_bonus
		{
			get;
			set;
		}

		[PacketParameter(Code = 21, IsOptional = false)]
		public int num_login_bonus
		{
			get;
			set;
		}

		[PacketParameter(Code = 22, IsOptional = false)]
		public bool b_twitter
		{
			get;
			set;
		}

		[PacketParameter(Code = 23, IsOptional = false)]
		public int function_disable_status
		{
			get;
			set;
		}

		[PacketParameter(Code = 24, IsOptional = false)]
		public int season_reward_level
		{
			get;
			set;
		}

		[PacketParameter(Code = 25, IsOptional = false)]
		public int event_boost
		{
			get;
			set;
		}

		[PacketParameter(Code = 26, IsOptional = false)]
		public long event_boost_end_time
		{
			get;
			set;
		}

		/// <summary>
		/// This is the only float. SetValue unboxes key 27 with (float), so if a sender stores a
		/// double there, the whole call returns false.
		/// </summary>
		[PacketParameter(Code = 27, IsOptional = false)]
		public float ex_potential_point_rate
		{
			get;
			set;
		}

		/// <summary>
		/// Every field is required, so all 24 keys are added, and null arrays are stored as null
		/// values.
		/// </summary>
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			try
			{
				// Adding a scalar boxes a copy of it, so changing a property later does not alter
				// a dictionary that has already been built; arrays, by contrast, are shared by
				// reference.
				dictionary.Add(0, this.timely_open);
				dictionary.Add(1, this.timely_start_time);
				dictionary.Add(2, this.timely_end_time);
				dictionary.Add(3, this.timely_count);
				dictionary.Add(4, this.timely_goal);
				dictionary.Add(5, this.timely_reward_tank);
				dictionary.Add(6, this.daily_challenge_id);
				dictionary.Add(7, this.daily_count);
				dictionary.Add(8, this.daily_start_time);
				dictionary.Add(13, this.tc_count);
				dictionary.Add(14, this.tc_goal);
				dictionary.Add(15, this.tc_reward);
				dictionary.Add(16, this.tc_reward_kakin);
				dictionary.Add(17, this.tc_kakin);
				dictionary.Add(18, this.tc_start_time);
				dictionary.Add(19, this.tc_stock);
				dictionary.Add(20, this.get_login_bonus);
				dictionary.Add(21, this.num_login_bonus);
				dictionary.Add(22, this.b_twitter);
				dictionary.Add(23, this.function_disable_status);
				dictionary.Add(24, this.season_reward_level);
				dictionary.Add(25, this.event_boost);
				dictionary.Add(26, this.event_boost_end_time);
				dictionary.Add(27, this.ex_potential_point_rate);
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
			}
			return dictionary;
		}

		/// <summary>
		/// Any of the 24 reads can throw on a missing key or a wrong type. Assignments made before
		/// the failing key stay in place while the method reports false.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			bool result = true;
			try
			{
				bool flag = parameters == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					// Unboxing needs the exact boxed type: a long under key 1 works, but an int
					// stored there throws even though the value would fit.
					this.timely_open = (bool)parameters[0];
					this.timely_start_time = (long)parameters[1];
					this.timely_end_time = (long)parameters[2];
					this.timely_count = (int)parameters[3];
					this.timely_goal = (int)parameters[4];
					this.timely_reward_tank = (int)parameters[5];
					this.daily_challenge_id = (int[])parameters[6];
					this.daily_count = (int[])parameters[7];
					this.daily_start_time = (long[])parameters[8];
					this.tc_count = (int)parameters[13];
					this.tc_goal = (int)parameters[14];
					this.tc_reward = (int)parameters[15];
					this.tc_reward_kakin = (int)parameters[16];
					this.tc_kakin = (bool)parameters[17];
					this.tc_start_time = (long)parameters[18];
					this.tc_stock = (int)parameters[19];
					this.get_login_bonus = (bool)parameters[20];
					this.num_login_bonus = (int)parameters[21];
					this.b_twitter = (bool)parameters[22];
					this.function_disable_status = (int)parameters[23];
					this.season_reward_level = (int)parameters[24];
					this.event_boost = (int)parameters[25];
					this.event_boost_end_time = (long)parameters[26];
					this.ex_potential_point_rate = (float)parameters[27];
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResDsClChallengeInfo()
		{
		}

		public ResDsClChallengeInfo(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
