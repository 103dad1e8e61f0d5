/*
 * Carries server connection details as a packet with operation code 0x1a (26): an address string,
 * a service name, a region byte and a server type enum. These map to keys 0 to 3 both when
 * building and when parsing.
 */
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqToC2SendSvInfo : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)]
		public string strServerAddress { get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public string strServiceName { get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public byte region { get; set; }
		[PacketParameter(Code = 3, IsOptional = false)]
		public eSERVER_TYPE eServerType { get; set; }
		public override byte Code
		{
			get
			{
				return (0x1a);
			}
		}
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> ret = new Dictionary<byte, object>();

			try
			{
				// Both strings may be null. Dictionary.Add accepts a null value, so the keys are
				// still present, and SetValue reads them back as null.
				ret.Add(0x00, strServerAddress);
				ret.Add(0x01, strServiceName);
				ret.Add(0x02, region);
				ret.Add(0x03, eServerType);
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
				this.strServerAddress = (string)parameters[0x00];
				this.strServiceName = (string)parameters[0x01];
				this.region = (byte)parameters[0x02];
				this.eServerType = (eSERVER_TYPE)parameters[0x03];
			}
			catch (System.Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}

			return true;
		}

		public ReqToC2SendSvInfo()
		{
		}

		public ReqToC2SendSvInfo( Dictionary<byte, object> parameters ) : base ( parameters )
		{
		}
	}
}
