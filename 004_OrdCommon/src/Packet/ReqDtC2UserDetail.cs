/*
 * Round-trips one integer, user_id, through parameter key 0 of request code 37. GetPacket writes
 * it and SetValue reads it back.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqDtC2UserDetail : PacketBase
	{
		public override byte Code
		{
			get { return 37; }
		}

		[PacketParameter( Code = 0, IsOptional = false )] public int user_id { get; set; }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			try
			{
				rParam.Add( 0, this.user_id );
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

				// For example, a dictionary holding {0: 5} sets user_id to 5 and returns true,
				// while one holding {0: 5L} throws InvalidCastException and returns false.
				this.user_id = (int)parameters[0];
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqDtC2UserDetail() : base() { }
		public ReqDtC2UserDetail( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
