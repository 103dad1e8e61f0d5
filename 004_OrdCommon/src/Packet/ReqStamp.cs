/*
 * Encodes a stamp id and x, y and z short coordinates as a packet with operation code 0xb, using
 * keys 0 to 3 in both directions.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqStamp : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public int stamp_id { get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public short x { get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public short y { get; set; }
		[PacketParameter(Code = 3, IsOptional = false)]
		public short z { get; set; }
		public override byte Code
		{
			get
			{
				return (0xb);
			}
		}
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			try
			{
				// All four keys are required, so each is written unconditionally. The dictionary
				// is new, so Add cannot meet a duplicate key.
				ret.Add(0x00, stamp_id);
				ret.Add(0x01, x);
				ret.Add(0x02, y);
				ret.Add(0x03, z);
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
				// Fields are assigned in key order, so if key 2 is missing, stamp_id and x are
				// already updated when the method returns false.
				this.stamp_id = (int)parameters[0x00];
				this.x = (short)parameters[0x01];
				this.y = (short)parameters[0x02];
				this.z = (short)parameters[0x03];
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}

			return true;
		}

		public ReqStamp()
		{
		}

		public ReqStamp( Dictionary<byte, object> parameters ) : base ( parameters )
		{
		}
	}
}
