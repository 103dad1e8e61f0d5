using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	/// <summary>
	/// Response message with code 24. Parameters 0 to 11 are always written and read; 12 to 18 are
	/// written only when non-null and read only when present.
	/// </summary>
	public class ResC2ClOpenEventList : ResPacketBase
	{
		public override byte Code
		{
			get
			{
				return 24;
			}
		}

		[PacketParameter(Code = 0, IsOptional = false)]
		public int cnt_event
		{
			get;
			set;
		}

		[PacketParameter(Code = 1, IsOptional = false)]
		public int[] list_event_id
		{
			get;
			set;
		}

		[PacketParameter(Code = 2, IsOptional = false)]
		public long[] list_end_date
		{
			get;
			set;
		}

		[PacketParameter(Code = 3, IsOptional = false)]
		public FieldMode[] list_field_mode
		{
			get;
			set;
		}

		[PacketParameter(Code = 4, IsOptional = false)]
		public bool[] list_is_group
		{
			get;
			set;
		}

		[PacketParameter(Code = 5, IsOptional = false)]
		public bool[] list_is_maprandom
		{
			get;
			set;
		}

		[PacketParameter(Code = 6, IsOptional = false)]
		public int[] list_btn_id
		{
			get;
			set;
		}

		[PacketParameter(Code = 7, IsOptional = false)]
		public bool[] list_is_open
		{
			get;
			set;
		}

		[PacketParameter(Code = 8, IsOptional = false)]
		public int[] list_room_min_user
		{
			get;
			set;
		}

		[PacketParameter(Code = 9, IsOptional = false)]
		public int[] list_room_max_user
		{
			get;
			set;
		}

		[PacketParameter(Code = 10, IsOptional = false)]
		public int[] list_information_number
		{
			get;
			set;
		}

		[PacketParameter(Code = 11, IsOptional = false)]
		public string[] list_deck
		{
			get;
			set;
		}

		[PacketParameter(Code = 12, IsOptional = true)]
		public int[] list_id_add_target_event
		{
			get;
			set;
		}

		[PacketParameter(Code = 13, IsOptional = true)]
		public long[] list_time_next_start
		{
			get;
			set;
		}

		[PacketParameter(Code = 14, IsOptional = true)]
		public long[] list_time_next_end
		{
			get;
			set;
		}

		[PacketParameter(Code = 15, IsOptional = true)]
		public int[][] list_reward_order
		{
			get;
			set;
		}

		[PacketParameter(Code = 16, IsOptional = true)]
		public int[][] list_reward_setid
		{
			get;
			set;
		}

		[PacketParameter(Code = 17, IsOptional = true)]
		public int[] list_bp
		{
			get;
			set;
		}

		[PacketParameter(Code = 18, IsOptional = true)]
		public long[] list_start_date
		{
			get;
			set;
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			try
			{
				// Add throws on a null value only for a duplicate key, not for null arrays, so
				// required arrays left null are still sent as null entries.
				dictionary.Add(0, this.cnt_event);
				dictionary.Add(1, this.list_event_id);
				dictionary.Add(2, this.list_end_date);
				dictionary.Add(3, this.list_field_mode);
				dictionary.Add(4, this.list_is_group);
				dictionary.Add(5, this.list_is_maprandom);
				dictionary.Add(6, this.list_btn_id);
				dictionary.Add(7, this.list_is_open);
				dictionary.Add(8, this.list_room_min_user);
				dictionary.Add(9, this.list_room_max_user);
				dictionary.Add(10, this.list_information_number);
				dictionary.Add(11, this.list_deck);
				// Optional arrays are left out of the dictionary when null, so the receiver keeps
				// its own value for that key instead of getting a null.
				bool flag = this.list_id_add_target_event != null;
				if (flag)
				{
					dictionary.Add(12, this.list_id_add_target_event);
				}
				bool flag2 = this.list_time_next_start != null;
				if (flag2)
				{
					dictionary.Add(13, this.list_time_next_start);
				}
				bool flag3 = this.list_time_next_end != null;
				if (flag3)
				{
					dictionary.Add(14, this.list_time_next_end);
				}
				bool flag4 = this.list_reward_order != null;
				if (flag4)
				{
					dictionary.Add(15, this.list_reward_order);
				}
				bool flag5 = this.list_reward_setid != null;
				if (flag5)
				{
					dictionary.Add(16, this.list_reward_setid);
				}
				bool flag6 = this.list_bp != null;
				if (flag6)
				{
					dictionary.Add(17, this.list_bp);
				}
				bool flag7 = this.list_start_date != null;
				if (flag7)
				{
					dictionary.Add(18, this.list_start_date);
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
			}
			return dictionary;
		}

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
					// A missing required key throws KeyNotFoundException and a wrong boxed type
					// throws InvalidCastException; both land in the catch and make the method
					// return false.
					this.cnt_event = (int)parameters[0];
					this.list_event_id = (int[])parameters[1];
					this.list_end_date = (long[])parameters[2];
					this.list_field_mode = (FieldMode[])parameters[3];
					this.list_is_group = (bool[])parameters[4];
					this.list_is_maprandom = (bool[])parameters[5];
					this.list_btn_id = (int[])parameters[6];
					this.list_is_open = (bool[])parameters[7];
					this.list_room_min_user = (int[])parameters[8];
					this.list_room_max_user = (int[])parameters[9];
					this.list_information_number = (int[])parameters[10];
					this.list_deck = (string[])parameters[11];
					// Optional keys are checked with ContainsKey first, so an absent key leaves
					// the property unchanged rather than failing the whole read.
					bool flag2 = parameters.ContainsKey(12);
					if (flag2)
					{
						this.list_id_add_target_event = (int[])parameters[12];
					}
					bool flag3 = parameters.ContainsKey(13);
					if (flag3)
					{
						this.list_time_next_start = (long[])parameters[13];
					}
					bool flag4 = parameters.ContainsKey(14);
					if (flag4)
					{
						this.list_time_next_end = (long[])parameters[14];
					}
					bool flag5 = parameters.ContainsKey(15);
					if (flag5)
					{
						// Jagged arrays must arrive as int[][] exactly; a different runtime array
						// shape fails the cast and returns false.
						this.list_reward_order = (int[][])parameters[15];
					}
					bool flag6 = parameters.ContainsKey(16);
					if (flag6)
					{
						this.list_reward_setid = (int[][])parameters[16];
					}
					bool flag7 = parameters.ContainsKey(17);
					if (flag7)
					{
						this.list_bp = (int[])parameters[17];
					}
					bool flag8 = parameters.ContainsKey(18);
					if (flag8)
					{
						this.list_start_date = (long[])parameters[18];
					}
				}
			}
			catch (Exception ex)
			{
				base.SetErrorMessage(false, ex.ToString());
				result = false;
			}
			return result;
		}

		public ResC2ClOpenEventList()
		{
		}

		public ResC2ClOpenEventList(Dictionary<byte, object> parameters) : base(parameters)
		{
		}
	}
}
