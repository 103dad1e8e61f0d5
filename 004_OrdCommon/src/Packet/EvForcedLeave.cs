/*
 * Carries one eFORCELEAVE_CAUSE value under key 0. GetPacket writes it, and SetValue restores it,
 * recording the exception and returning false when the key is missing or holds an incompatible
 * type.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class EvForcedLeave : PacketBase
	{
		public override byte Code { get { return 4; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, cause);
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
				// The unboxing cast accepts a boxed eFORCELEAVE_CAUSE or its underlying integer
				// type, and it does not check that the number is a defined member.
				cause = (eFORCELEAVE_CAUSE)parameters[0];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  強制退出理由.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public eFORCELEAVE_CAUSE cause { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvForcedLeave() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvForcedLeave(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
