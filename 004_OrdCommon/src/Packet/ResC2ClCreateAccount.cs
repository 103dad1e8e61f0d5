/*
 * Response with no parameters, Code 22. Its only data is the Result that ResPacketBase's
 * two-argument SetValue stores, since GetPacket sends an empty dictionary and SetValue reads
 * nothing.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2ClCreateAccount : ResPacketBase
	{
		public ResC2ClCreateAccount()
			: base()
		{
			
		}
		
		public ResC2ClCreateAccount(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				// Null is rejected; an empty or non-empty dictionary both succeed.
				if (parameters == null)
				{
					return false;
				}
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
			get { return (byte)22; }
		}
	}
}
