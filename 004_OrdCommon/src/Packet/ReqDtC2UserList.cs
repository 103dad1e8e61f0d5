/*
 * Represents request code 36, which carries no parameters: GetPacket returns an empty dictionary,
 * and SetValue only checks that a dictionary was supplied.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqDtC2UserList : PacketBase
	{
		public override byte Code
		{
			get { return 36; }
		}


		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			return rParam;
		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				// Any non-null dictionary is accepted, even one with extra keys; only null yields
				// false.
				if ( parameters == null )
				{
					return false;
				}
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqDtC2UserList() : base() { }
		public ReqDtC2UserList( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
