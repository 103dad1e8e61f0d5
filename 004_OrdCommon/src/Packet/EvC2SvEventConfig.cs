/*
 * Transfers an event's settings, a set of matching ranges and a map schedule through a byte-keyed
 * dictionary. SetConfig fills the properties from a clsEvent and a dictionary of clsMatchingRange,
 * flattening the ranges into four index-aligned int arrays. GetPacket then writes keys 0 to 11
 * every time, and keys 12 and 13 only when the date strings are set. On the receiving side,
 * SetValue casts each key back and ToclsEvent rebuilds a clsEvent from the event fields.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

using System.Runtime.Serialization.Formatters.Binary;





//App側にイベント情報を転送する
namespace Ord.Common.Packet
{
	public class EvC2SvEventConfig : PacketBase
	{
		public override byte Code { get { return 11; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, result);
				dicPacket.Add(1, id_range);
				dicPacket.Add(2, pt_lower);
				dicPacket.Add(3, pt_upper);
				dicPacket.Add(4, default_map);
				dicPacket.Add(5, map_schedule);
				dicPacket.Add(6, event_id);
				dicPacket.Add(7, name);
				dicPacket.Add(8, auto_start);
				dicPacket.Add(9, id_rule_game);
				dicPacket.Add(10, id_rule_eva);
				dicPacket.Add(11, id_reward_block);

				// A null date is left out instead of being stored as null, so the key is absent,
				// and SetValue's ContainsKey checks then skip it.
				if (this.event_start_date != null)
				{
					dicPacket.Add(12, event_start_date);
				}
				if (this.event_end_date != null)
				{
					dicPacket.Add(13, event_end_date);
				}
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
				if (parameters == null) { return false; }// Don't allow null
				// result must arrive as a boxed Int16 exactly. A boxed int under key 0 fails the
				// cast and makes the whole call return false.
				result = (Int16)parameters[0];
				id_range = (int[])parameters[1];
				pt_lower = (int[])parameters[2];
				pt_upper = (int[])parameters[3];
				default_map = (int[])parameters[4];
				map_schedule = (string[])parameters[5];
				event_id = (int)parameters[6];
				name = (string)parameters[7];
				auto_start = (bool)parameters[8];
				id_rule_game = (int)parameters[9];
				id_rule_eva = (int)parameters[10];
				id_reward_block = (int)parameters[11];

				// When key 12 or 13 is absent, the property keeps its previous value rather than
				// being reset to null, so a reused instance can keep an earlier date.
				if (parameters.ContainsKey(12))
				{
					event_start_date = (string)parameters[12];
				}
				if (parameters.ContainsKey(13))
				{
					event_end_date = (string)parameters[13];
				}
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  result.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public Int16 result { get; set; }

		/// <summary>
		///  id_range.
		/// </summary>
		[PacketParameterAttribute(Code = 1, IsOptional = false)]
		public int[] id_range { get; set; }

		/// <summary>
		///  pt_lower.
		/// </summary>
		[PacketParameterAttribute(Code = 2, IsOptional = false)]
		public int[] pt_lower { get; set; }

		/// <summary>
		///  pt_upper.
		/// </summary>
		[PacketParameterAttribute(Code = 3, IsOptional = false)]
		public int[] pt_upper { get; set; }

		/// <summary>
		///  default_map.
		/// </summary>
		[PacketParameterAttribute(Code = 4, IsOptional = false)]
		public int[] default_map { get; set; }

		/// <summary>
		///  map_schedule.
		/// </summary>
		[PacketParameterAttribute(Code = 5, IsOptional = false)]
		public string[] map_schedule { get; set; }

		/// <summary>
		///  event_id.
		/// </summary>
		[PacketParameterAttribute(Code = 6, IsOptional = false)]
		public int event_id { get; set; }

		/// <summary>
		///  name.
		/// </summary>
		[PacketParameterAttribute(Code = 7, IsOptional = false)]
		public string name { get; set; }

		[PacketParameterAttribute(Code = 8, IsOptional = false)]
		public bool auto_start { get; set; }

		[PacketParameterAttribute(Code = 9, IsOptional = false)]
		public int id_rule_game { get; set; }

		[PacketParameterAttribute(Code = 10, IsOptional = false)]
		public int id_rule_eva { get; set; }

		[PacketParameterAttribute(Code = 11, IsOptional = false)]
		public int id_reward_block { get; set; }

		[PacketParameterAttribute(Code = 12, IsOptional = true)]
		public string event_start_date { get; set; }

		[PacketParameterAttribute(Code = 13, IsOptional = true)]
		public string event_end_date { get; set; }





		public void SetConfig(clsEvent clsEvent, Dictionary<int, clsMatchingRange> dicMatchingRange, string[] aryMapSchedule)
		{
			// With a null clsEvent only event_id changes, to -1, while name, the rule ids and the
			// dates keep their previous values.
			if (clsEvent != null)
			{
				this.event_id = clsEvent.id;
				this.name = clsEvent.name;
				this.auto_start = clsEvent.auto_start;
				this.id_rule_eva = clsEvent.id_rule_eva;
				this.id_rule_game = clsEvent.id_rule_game;
				this.id_rule_eva = clsEvent.id_rule_eva;
				this.id_reward_block = clsEvent.id_reward_block;
				// Dates become strings through DateTime.ToString with the current culture, and
				// ToclsEvent parses them with DateTime.Parse, so both ends need compatible culture
				// settings.
				this.event_start_date = clsEvent.start_date.ToString();
				this.event_end_date = clsEvent.end_date.ToString();
			}
			else
				{
				this.event_id = -1;
				}

			// A null dicMatchingRange throws here. With three entries, all four arrays get length
			// 3, and index i holds the i-th value in enumeration order, keeping the arrays
			// aligned.
			int count = dicMatchingRange.Count;
			this.id_range = new int[count];
			this.pt_lower = new int[count];
			this.pt_upper = new int[count];
			this.default_map = new int[count];
			int i = 0;
			foreach (var item in dicMatchingRange)
			{
				this.id_range[i] = item.Value.id_range;
				this.pt_lower[i] = item.Value.pt_lower;
				this.pt_upper[i] = item.Value.pt_upper;
				this.default_map[i] = item.Value.default_map;
				i++;
			}

			this.map_schedule = aryMapSchedule;
		}

		/// <summary>
		/// Only the event fields are copied, not the range arrays or map_schedule. A missing date
		/// becomes default(DateTime), and a string DateTime.Parse cannot read throws
		/// FormatException, which is not caught here.
		/// </summary>
		public clsEvent ToclsEvent()
		{
			clsEvent clsEvent = new clsEvent()
			{
				name=name,
				id=event_id,
				auto_start = auto_start,
				id_rule_eva = id_rule_eva,
				id_reward_block = id_reward_block,
				id_rule_game = id_rule_game,
				start_date = event_start_date != null ? DateTime.Parse(event_start_date) : default(DateTime),
				end_date = event_end_date != null ? DateTime.Parse(event_end_date) : default(DateTime)
			};
			return clsEvent;
		}

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvC2SvEventConfig() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvC2SvEventConfig(Dictionary<byte, object> parameters) : base(parameters) { }

	}
}
