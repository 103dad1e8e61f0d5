/*
 * Extends ReqPlayerData with request code 72 and an event_id under key 3, alongside the inherited
 * user_id, session_key and player_data on keys 0 to 2. GetPacket and SetValue are overridden as a
 * whole, so all four keys are written and read together.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	/**
	 * プレイヤー情報設定
	 */
	public class ReqPlayerDataMatchingPoint : ReqPlayerData
	{
		public override byte Code
		{
			get { return 72; }
		}

		[PacketParameter( Code = 3, IsOptional = false )] public int event_id { get; set; }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			try {
				rParam.Add( 3, this.event_id );

				rParam.Add( 0, this.user_id );
				rParam.Add( 1, this.session_key );

				// Key 2 is optional: it is written only when player_data is non-null.
				if (this.player_data != null)
				{
					rParam.Add( 2, this.player_data );
				}
			}
			catch (Exception e)
			{
				SetErrorMessage( false, e.ToString() );
			}

			return rParam;
		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if ( parameters == null )
				{
					return false;
				}

				this.event_id = (int)parameters[3];

				this.user_id = (int)parameters[0];
				this.session_key = (string)(parameters[1]);

				// A missing key 2 is not an error, and player_data then keeps whatever value it
				// already had.
				if (parameters.ContainsKey(2))
				{
					this.player_data = (Dictionary<byte, object>)parameters[2];
				}
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqPlayerDataMatchingPoint() : base() { }
		public ReqPlayerDataMatchingPoint( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
