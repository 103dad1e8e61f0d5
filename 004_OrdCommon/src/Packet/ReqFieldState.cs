/*
 * Request code 7 has no parameters: GetPacket returns an empty dictionary, and SetValue succeeds
 * for any non-null input.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	/**
	 * フィールドの状態の参照依頼
	 */
	public class ReqFieldState : PacketBase
	{
		public override byte Code
		{
			get { return 7; }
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
				// Null is the only input rejected here, and the contents of a non-null dictionary
				// are ignored entirely.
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

		public ReqFieldState() : base() { }
		public ReqFieldState( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
