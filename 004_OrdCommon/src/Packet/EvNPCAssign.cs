/*
 * Carries one byte array, list_npc, under key 0. GetPacket writes it as-is and SetValue reads it
 * back with a cast, leaving the layout of the bytes to the code that builds and reads the array.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	///NPCプレイヤーに対してNPCを設定するメッセージ
	public class EvNPCAssign : PacketBase
	{
		public override byte Code { get { return 1; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, list_npc);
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
				// A missing key 0, or a value that is not a byte[], is caught, recorded through
				// SetErrorMessage and reported as false.
				list_npc = (byte[])parameters[0];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  NPC Data.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public byte[] list_npc { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvNPCAssign() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvNPCAssign(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
