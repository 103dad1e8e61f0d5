/*
 * Same single-field layout as the group cancel packet, a GROUP_NOTIFY under key 0, but identified
 * by Code 125. It derives from PacketBase, so it has no Result.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResC2ClGroupEntryTeam : PacketBase
	{
		[PacketParameter(Code=0,IsOptional=false)]
		public GROUP_NOTIFY group_notify
		{
			get;
			set;
		}

		public ResC2ClGroupEntryTeam()
			: base()
		{
			
		}
		
		public ResC2ClGroupEntryTeam(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, this.group_notify);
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
				// A missing key 0, or a value of another type, makes SetValue record the error and
				// return false.
				this.group_notify = (GROUP_NOTIFY)parameters[0];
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
			get { return (byte)125; }
		}
	}
}
