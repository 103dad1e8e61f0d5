/*
 * Request with no parameters, identified only by Code 42. GetPacket sends an empty dictionary, and
 * SetValue accepts any non-null one without reading keys.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqDToolFieldList : PacketBase
	{
		public ReqDToolFieldList()
			: base()
		{
			
		}

		public ReqDToolFieldList( Dictionary<byte, object> parameters )
			: base( parameters )
		{
			
		}
		
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			return parameters;
		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				// A null dictionary returns false without SetErrorMessage being called, since this
				// return is outside the catch.
				if( parameters == null )
				{
					return false;
				}
			}
			catch( Exception e )
			{
				base.SetErrorMessage( false, e.ToString() );
				return false;
			}
			return true;
		}

		public override byte Code
		{
			get { return 42; }
		}
	}
}
