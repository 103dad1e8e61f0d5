/*
 * Response carrying a short result and room and session counts under keys 0 to 2, with Code 21.
 * Its result property is a packet field of its own, separate from the Result inherited from
 * ResPacketBase, which only the two-argument SetValue fills.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2ClCongestion : ResPacketBase
	{
		[PacketParameter(Code=0,IsOptional=false)]
		public short result
		{
			get;
			set;
		}
		[PacketParameter(Code=1,IsOptional=false)]
		public int room_count
		{
			get;
			set;
		}
		[PacketParameter(Code=2,IsOptional=false)]
		public int session_count
		{
			get;
			set;
		}

		public ResC2ClCongestion()
			: base()
		{
			
		}
		
		public ResC2ClCongestion(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				// All three values are value types, so all three keys are written even when left
				// at their defaults of 0.
				parameters.Add(0, this.result);
				parameters.Add(1, this.room_count);
				parameters.Add(2, this.session_count);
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
				// The short cast fails for a boxed int, so senders must box result as short.
				this.result = (short)parameters[0];
				this.room_count = (int)parameters[1];
				this.session_count = (int)parameters[2];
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
			get { return (byte)21; }
		}
	}
}
