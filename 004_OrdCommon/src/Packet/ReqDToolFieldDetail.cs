/*
 * Round-trips one integer, field_no, through parameter key 0 of request code 43. GetPacket writes
 * it into a new dictionary, and SetValue reads it back and reports false on failure.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqDToolFieldDetail : PacketBase
	{
		public override byte Code
		{
			get { return 43; }
		}

		[PacketParameter( Code = 0, IsOptional = false )] public int field_no { get; set; }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			try
			{
				rParam.Add( 0, this.field_no );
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

				// Unboxing needs an exact int. A missing key or a boxed long throws here, and the
				// catch records the error and returns false.
				this.field_no = (int)parameters[0];
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqDToolFieldDetail() : base() { }
		public ReqDToolFieldDetail( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
