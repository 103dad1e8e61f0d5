/*
 * Round-trips one string, server_address, through parameter key 0 of request code 40. GetPacket
 * places it in a new dictionary, and SetValue copies it back out, returning false for a null
 * dictionary or a failed read.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqDtC2MatchRank : PacketBase
	{
		public override byte Code
		{
			get { return 40; }
		}

		[PacketParameter( Code = 0, IsOptional = false )] public string server_address { get; set; }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			try
			{
				rParam.Add( 0, this.server_address );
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

				// A null entry casts to null without error, so only a missing key or a non-string
				// value reaches the catch.
				this.server_address = (string)parameters[0];
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqDtC2MatchRank() : base() { }
		public ReqDtC2MatchRank( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
