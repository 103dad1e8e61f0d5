/*
 * Packs a field count and two gauge bytes, one per side, into a packet with operation code 0xa
 * under keys 0, 1 and 2, which match the PacketParameter codes. SetValue unpacks the same keys.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqFightGauge : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public short field_count { get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public byte west_gauge { get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public byte east_gauge { get; set; }
		public override byte Code
		{
			get
			{
				return (0xa);
			}
		}
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			try
			{
				ret.Add(0x00, field_count);
				ret.Add(0x01, west_gauge);
				ret.Add(0x02, east_gauge);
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
				// Each cast unboxes, so the stored object must be exactly a short or a byte, and a
				// boxed int here throws. If a later key fails, the fields set before it keep their
				// new values while the method returns false.
				this.field_count = (short)parameters[0x00];
				this.west_gauge = (byte)parameters[0x01];
				this.east_gauge = (byte)parameters[0x02];
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}

			return true;
		}

		public ReqFightGauge()
		{
		}

		public ReqFightGauge( Dictionary<byte, object> parameters ) : base ( parameters )
		{
		}
	}
}
