/*
 * Parameterless packet with Code 0: sending produces an empty dictionary, and receiving only
 * checks that the dictionary is not null.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqPingPong : PacketBase
	{
		public ReqPingPong()
			: base()
		{
			
		}

		public ReqPingPong( Dictionary<byte, object> parameters )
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
				// Null gives false with no error message recorded; every other dictionary is
				// accepted unread.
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
			get { return 0; }
		}
	}
}
