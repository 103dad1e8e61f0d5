/*
 * Carries no data. GetPacket returns a new empty dictionary, and SetValue succeeds for any
 * non-null dictionary while ignoring its contents.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class EvC2GsGetRecord : PacketBase
	{
		public override byte Code { get { return 10; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			return dicPacket;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				// Null returns false before reaching the catch, so no error message is recorded
				// for it.
				if (parameters == null) { return false; }// Don't allow null
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvC2GsGetRecord() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvC2GsGetRecord(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
