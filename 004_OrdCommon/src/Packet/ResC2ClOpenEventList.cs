/*
 * Carries a count and a set of per-event arrays as a response packet, converted to and from a
 * byte-keyed dictionary. GetPacket always writes keys 0 to 11 and writes keys 12 to 18 only when
 * their array is non-null. SetValue reads keys 0 to 11 unconditionally and reads 12 to 18 only
 * when the key is present. Each key matches the Code in that property's PacketParameter attribute,
 * so renumbering one side without the other breaks the round trip.
 */
using Garnorex.Photon.Packet;
using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	public class ResC2ClOpenEventList : ResPacketBase
	{
		/// <summary>
		/// Every instance returns the same byte; nothing else in this class reads it.
		/// </summary>
		public override byte Code
		{
			get
			{
				return 24;
			}
		}

		/// <summary>
		/// cnt_event travels as a value of its own. Nothing in this class checks it against the
		/// length of any array below, or checks the arrays against each other.
		/// </summary>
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

		/// <summary>
		/// Codes 12 to 18 are optional: GetPacket leaves a null array out of the dictionary rather
		/// than writing it as a null entry.
		/// </summary>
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

		/// <summary>
		/// Required arrays are added even when null, since a Dictionary&lt;byte, object&gt; accepts
		/// null values, so a receiver reads key 1 back as a null int[] rather than failing on a
		/// missing key.
		/// </summary>
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, this.cnt_event);
				dicPacket.Add(1, this.list_event_id);
				dicPacket.Add(2, this.list_end_date);
				dicPacket.Add(3, this.list_field_mode);
				dicPacket.Add(4, this.list_is_group);
				dicPacket.Add(5, this.list_is_maprandom);
				dicPacket.Add(6, this.list_btn_id);
				dicPacket.Add(7, this.list_is_open);
				dicPacket.Add(8, this.list_room_min_user);
				dicPacket.Add(9, this.list_room_max_user);
				dicPacket.Add(10, this.list_information_number);
				dicPacket.Add(11, this.list_deck);
				bool bHasAddTargetEvent = this.list_id_add_target_event != null;
				if (bHasAddTargetEvent)
				{
					dicPacket.Add(12, this.list_id_add_target_event);
				}
				bool bHasTimeNextStart = this.list_time_next_start != null;
				if (bHasTimeNextStart)
				{
					dicPacket.Add(13, this.list_time_next_start);
				}
				bool bHasTimeNextEnd = this.list_time_next_end != null;
				if (bHasTimeNextEnd)
				{
					dicPacket.Add(14, this.list_time_next_end);
				}
				bool bHasRewardOrder = this.list_reward_order != null;
				if (bHasRewardOrder)
				{
					dicPacket.Add(15, this.list_reward_order);
				}
				bool bHasRewardSetid = this.list_reward_setid != null;
				if (bHasRewardSetid)
				{
					dicPacket.Add(16, this.list_reward_setid);
				}
				bool bHasBp = this.list_bp != null;
				if (bHasBp)
				{
					dicPacket.Add(17, this.list_bp);
				}
				bool bHasStartDate = this.list_start_date != null;
				if (bHasStartDate)
				{
					dicPacket.Add(18, this.list_start_date);
				}
			}
			catch (Exception ex)
			{
				// The exception is recorded through SetErrorMessage and the dictionary built so
				// far is still returned, so the return value alone does not show that later keys
				// are absent.
				base.SetErrorMessage(false, ex.ToString());
			}
			return dicPacket;
		}

		/// <summary>
		/// Returns false for a null dictionary or when any read throws. A missing key from 0 to 11
		/// raises KeyNotFoundException from the indexer, and a wrongly typed value raises
		/// InvalidCastException; for example, a long stored under key 0 cannot be unboxed to int.
		/// </summary>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			bool result = true;
			try
			{
				bool bNoParameters = parameters == null;
				if (bNoParameters)
				{
					result = false;
				}
				else
				{
					// Properties are assigned in key order, so if key 5 is missing, keys 0 to 4
					// have already overwritten this instance's values by the time the exception
					// leaves the block.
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
					// An absent optional key leaves the property as it was, so on a reused
					// instance an earlier array survives instead of being reset to null.
					bool bHasAddTargetEvent = parameters.ContainsKey(12);
					if (bHasAddTargetEvent)
					{
						this.list_id_add_target_event = (int[])parameters[12];
					}
					bool bHasTimeNextStart = parameters.ContainsKey(13);
					if (bHasTimeNextStart)
					{
						this.list_time_next_start = (long[])parameters[13];
					}
					bool bHasTimeNextEnd = parameters.ContainsKey(14);
					if (bHasTimeNextEnd)
					{
						this.list_time_next_end = (long[])parameters[14];
					}
					bool bHasRewardOrder = parameters.ContainsKey(15);
					if (bHasRewardOrder)
					{
						this.list_reward_order = (int[][])parameters[15];
					}
					bool bHasRewardSetid = parameters.ContainsKey(16);
					if (bHasRewardSetid)
					{
						this.list_reward_setid = (int[][])parameters[16];
					}
					bool bHasBp = parameters.ContainsKey(17);
					if (bHasBp)
					{
						this.list_bp = (int[])parameters[17];
					}
					bool bHasStartDate = parameters.ContainsKey(18);
					if (bHasStartDate)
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
