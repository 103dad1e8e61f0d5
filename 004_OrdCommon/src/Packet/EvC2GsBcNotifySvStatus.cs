/*
 * Sends no parameters. GetPacket returns an empty dictionary and SetValue only rejects null, so
 * the packet is told apart from others only by its Code of 16.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;



// Notify Change of Server State
namespace Ord.Common.Packet
{
	public class EvC2GsBcNotifySvStatus : PacketBase
	{
		public override byte Code { get { return 16; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			return dicPacket;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				// Any keys present are ignored. Only a null dictionary fails, and it fails without
				// recording an error message.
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
		public EvC2GsBcNotifySvStatus() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvC2GsBcNotifySvStatus(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
