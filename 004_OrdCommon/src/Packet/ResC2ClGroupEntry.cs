/*
 * Carries a group pass string, a GROUP_NOTIFY value and a bIsLimited flag under keys 0 to 2, with
 * Code 16. It derives from PacketBase, so it has no inherited Result.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2ClGroupEntry : PacketBase
	{
		[PacketParameter(Code=0,IsOptional=false)]
		public string group_pass
		{
			get;
			set;
		}
		[PacketParameter(Code=1,IsOptional=false)]
		public GROUP_NOTIFY group_notify
		{
			get;
			set;
		}
		[PacketParameter(Code=2,IsOptional=false)]
		public bool bIsLimited
		{
			get;
			set;
		}

		public ResC2ClGroupEntry()
			: base()
		{
			
		}
		
		public ResC2ClGroupEntry(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				// A null group_pass is added as a null value; all three keys are always written.
				parameters.Add(0, this.group_pass);
				parameters.Add(1, this.group_notify);
				parameters.Add(2, this.bIsLimited);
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
				// Reads in key order, so a failure on key 1 or 2 leaves group_pass already
				// replaced when false is returned.
				this.group_pass = (string)parameters[0];
				this.group_notify = (GROUP_NOTIFY)parameters[1];
				this.bIsLimited = (bool)parameters[2];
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
			get { return (byte)16; }
		}
	}
}
