/*
 * Round-trips one integer, room_id, through parameter key 0 of request code 41. GetPacket writes
 * it and SetValue reads it back.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqDtC2RoomDetail : PacketBase
	{
		public override byte Code
		{
			get { return 41; }
		}

		[PacketParameter( Code = 0, IsOptional = false )] public int room_id { get; set; }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			try
			{
				rParam.Add( 0, this.room_id );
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

				// A missing key 0, or a value boxed as anything but int, throws here. The catch
				// passes the error to SetErrorMessage and SetValue returns false, leaving room_id
				// unchanged.
				this.room_id = (int)parameters[0];
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqDtC2RoomDetail() : base() { }
		public ReqDtC2RoomDetail( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
