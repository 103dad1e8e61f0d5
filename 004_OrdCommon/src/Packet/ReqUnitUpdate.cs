/*
 * Moves a batch of unit state as a packet with operation code 0x1: party ids, x and y positions,
 * angles, tap values, a battle log and lag compensation values. Its keys run from 2 to 8 with no 0
 * or 1, and each array uses the key given in its PacketParameter attribute. Every array is
 * required. GetPacket adds each one even when it is null, and SetValue fails if any key is
 * missing.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqUnitUpdate : PacketBase
	{
		[PacketParameter(Code = 2, IsOptional = false)]
		public byte[] list_PartyID { get; set; }
		[PacketParameter(Code = 3, IsOptional = false)]
		public short[] list_PosX { get; set; }
		[PacketParameter(Code = 4, IsOptional = false)]
		public short[] list_PosY { get; set; }
		[PacketParameter(Code = 5, IsOptional = false)]
		public short[] list_Angle { get; set; }
		[PacketParameter(Code = 6, IsOptional = false)]
		public int[] list_Tap { get; set; }
		[PacketParameter(Code = 7, IsOptional = false)]
		public byte[] battlelog { get; set; }
		[PacketParameter(Code = 8, IsOptional = false)]
		public int[] list_lag_compensation { get; set; }
		public override byte Code
		{
			get
			{
				return (0x1);
			}
		}
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			try
			{
				ret.Add(0x02, list_PartyID);
				ret.Add(0x03, list_PosX);
				ret.Add(0x04, list_PosY);
				ret.Add(0x05, list_Angle);
				ret.Add(0x06, list_Tap);
				ret.Add(0x07, battlelog);
				ret.Add(0x08, list_lag_compensation);
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
			}

			return ret;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) return false;
				// Array casts need the matching element type, so a short[] sent where a byte[] is
				// expected, or an int[] for a short[], throws and returns false. Arrays set before
				// the failing key stay assigned.
				this.list_PartyID = (byte[])parameters[0x02];
				this.list_PosX = (short[])parameters[0x03];
				this.list_PosY = (short[])parameters[0x04];
				this.list_Angle = (short[])parameters[0x05];
				this.list_Tap = (int[])parameters[0x06];
				this.battlelog = (byte[])parameters[0x07];
				this.list_lag_compensation = (int[])parameters[0x08];
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}

			return true;
		}

		public ReqUnitUpdate()
		{
		}

		public ReqUnitUpdate( Dictionary<byte, object> parameters ) : base ( parameters )
		{
		}
	}
}
