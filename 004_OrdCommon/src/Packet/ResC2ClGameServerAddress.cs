/*
 * Response returning a short result with host and name strings under keys 0 to 2, with Code 18.
 * The result key is separate from the inherited Result.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2ClGameServerAddress : ResPacketBase
	{
		[PacketParameter(Code=0,IsOptional=false)]
		public short result
		{
			get;
			set;
		}
		[PacketParameter(Code=1,IsOptional=false)]
		public string szHost
		{
			get;
			set;
		}
		[PacketParameter(Code=2,IsOptional=false)]
		public string szName
		{
			get;
			set;
		}

		public ResC2ClGameServerAddress()
			: base()
		{
			
		}
		
		public ResC2ClGameServerAddress(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, this.result);
				// A null host or name is added as a null entry, not left out.
				parameters.Add(1, this.szHost);
				parameters.Add(2, this.szName);
			}
			catch (Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null)
				{
					return false;
				}
				// All three keys must be present and typed exactly, short then two strings, or
				// SetValue returns false.
				this.result = (short)parameters[0];
				this.szHost = (string)parameters[1];
				this.szName = (string)parameters[2];
			}
			catch (Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		public override byte Code
		{
			get { return (byte)18; }
		}
	}
}
