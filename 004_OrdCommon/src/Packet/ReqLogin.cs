/*
 * Request code 8 carries user_id under key 0 and entry_pass under key 1. GetPacket writes both
 * into a new dictionary and SetValue reads both back.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	/**
	 * ログイン依頼
	 */
	public class ReqLogin : PacketBase
	{
		public override byte Code
		{
			get { return 8; }
		}

		[PacketParameter( Code = 0, IsOptional = false )] public int user_id { get; set; }
		[PacketParameter( Code = 1, IsOptional = false )] public string entry_pass { get; set; }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			try
			{
				rParam.Add( 0, this.user_id );
				rParam.Add( 1, this.entry_pass );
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

				// The two reads run in order, so if key 0 succeeds but key 1 is missing or not a
				// string, user_id is already overwritten when SetValue returns false.
				this.user_id = (int)parameters[0];
				this.entry_pass = (string)parameters[1];
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqLogin() : base() { }
		public ReqLogin( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
