/*
 * An event packet that tells clients of a group change: GetPacket writes the properties into a
 * byte-keyed dictionary, and SetValue reads one back, using the same keys 0 to 10 as the
 * PacketParameter codes. Keys 0 and 5 are always written and read. The four member lists go
 * together under keys 1 to 4, but only when list_user is set, and keys 6 to 10 appear only when
 * their values exist. Errors in either direction are caught and reported through SetErrorMessage.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	/// <summary>
	/// グループの状態変化の通知（メンバー一覧、限定グループの設定と部隊）
	/// </summary>
	public class EvC2ClGroupNotify : PacketBase
	{
		public override byte Code { get { return (byte)EventCode.EV_C2_CL_GROUP_NOTIFY; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, group_notify);
				// list_user decides for all four lists: if it is set but list_name is null, a null
				// is still written under key 2.
				if (list_user != null)
				{
					dicPacket.Add(1, list_user);
					dicPacket.Add(2, list_name);
					dicPacket.Add(3, list_level);
					dicPacket.Add(4, list_face);
				}
				dicPacket.Add(5, bGroupLimited);
				// Nullable ints are written unwrapped, so the receiver casts them back with (int).
				if (map_no.HasValue) { dicPacket.Add(6, map_no.Value); }
				if (max_user.HasValue) { dicPacket.Add(7, max_user.Value); }
				if (npc_lv.HasValue) { dicPacket.Add(8, npc_lv.Value); }
				if (list_team_blue != null) { dicPacket.Add(9, list_team_blue); }
				if (list_team_red != null) { dicPacket.Add(10, list_team_red); }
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
				// Keys 0 and 5 are required: a missing one throws, and the catch turns that into
				// false.
				group_notify = (GROUP_NOTIFY)parameters[0];
				// Only key 1 is checked; keys 2 to 4 are assumed to travel with it, because
				// GetPacket adds all four together.
				if (parameters.ContainsKey(1))
				{
					list_user = (int[])parameters[1];
					list_name = (string[])parameters[2];
					list_level = (int[])parameters[3];
					list_face = (int[])parameters[4];
				}
				bGroupLimited = (bool)parameters[5];
				if (parameters.ContainsKey(6)) { map_no = (int)parameters[6]; }
				if (parameters.ContainsKey(7)) { max_user = (int)parameters[7]; }
				if (parameters.ContainsKey(8)) { npc_lv = (int)parameters[8]; }
				if (parameters.ContainsKey(9)) { list_team_blue = (int[])parameters[9]; }
				if (parameters.ContainsKey(10)) { list_team_red = (int[])parameters[10]; }
			}
			catch (Exception ex)
			{
				// Properties set before the failing key keep their new values when false is
				// returned.
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public GROUP_NOTIFY group_notify { get; set; }

		/// <summary>
		/// メンバーのユーザーID（list_name, list_level, list_face と同じ並び）
		/// </summary>
		[PacketParameterAttribute(Code = 1, IsOptional = true)]
		public int[] list_user { get; set; }
		[PacketParameterAttribute(Code = 2, IsOptional = true)]
		public string[] list_name { get; set; }
		[PacketParameterAttribute(Code = 3, IsOptional = true)]
		public int[] list_level { get; set; }
		[PacketParameterAttribute(Code = 4, IsOptional = true)]
		public int[] list_face { get; set; }

		/// <summary>
		/// 限定グループ（マップ等と部隊を持つ）
		/// </summary>
		[PacketParameterAttribute(Code = 5, IsOptional = false)]
		public bool bGroupLimited { get; set; }
		[PacketParameterAttribute(Code = 6, IsOptional = true)]
		public int? map_no { get; set; }
		[PacketParameterAttribute(Code = 7, IsOptional = true)]
		public int? max_user { get; set; }
		[PacketParameterAttribute(Code = 8, IsOptional = true)]
		public int? npc_lv { get; set; }
		[PacketParameterAttribute(Code = 9, IsOptional = true)]
		public int[] list_team_blue { get; set; }
		[PacketParameterAttribute(Code = 10, IsOptional = true)]
		public int[] list_team_red { get; set; }

		public EvC2ClGroupNotify() { }

		public EvC2ClGroupNotify(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
