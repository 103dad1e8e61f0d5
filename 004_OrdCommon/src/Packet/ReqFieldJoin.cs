/*
 * Round-trips one integer, check_id, through parameter key 0 of request code 5. GetPacket writes
 * it and SetValue reads it back.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	/**
	 * フィールドへの参加依頼
	 */
	public class ReqFieldJoin : PacketBase
	{
		public override byte Code
		{
			get { return 5; }
		}

		[PacketParameter( Code = 0, IsOptional = false )] public int check_id { get; set; }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			try
			{
				rParam.Add( 0, this.check_id );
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

				// The unboxing cast requires an int stored under key 0. A missing key throws
				// KeyNotFoundException and a different type throws InvalidCastException, and both
				// become a false return.
				this.check_id = (int)parameters[0];
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqFieldJoin() : base() { }
		public ReqFieldJoin( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
