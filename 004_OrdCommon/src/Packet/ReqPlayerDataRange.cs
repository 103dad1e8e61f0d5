/*
 * Carries user_id, session_key and an integer start on keys 0 to 2. Unlike the fixed-code packets,
 * its request code is chosen by the caller through the byte constructor and returned by Code.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	/**
	 * プレイヤー情報設定
	 */
	public class ReqPlayerDataRange : PacketBase
	{
		[PacketParameter(Code = 0, IsOptional = false)] public int user_id { get; set; }
		[PacketParameter(Code = 1, IsOptional = false)] public string session_key { get; set; }
		[PacketParameter(Code = 2, IsOptional = false)] public int start { get; set; }

		/// <summary>
		/// Backs Code. Only the byte constructor sets it, so the other two constructors leave it at
		/// 0.
		/// </summary>
		private byte m_code;

		public override byte Code
		{
			get { return this.m_code; }
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> args = new Dictionary<byte, object>();

			try {
				args.Add( 0, this.user_id );
				args.Add( 1, this.session_key );
				args.Add( 2, this.start );
			}
			catch ( Exception e ) {
				SetErrorMessage( false, e.ToString() );
			}

			return args;
		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if ( parameters == null )
				{
					return false;
				}

				this.user_id = (int)parameters[0];
				this.session_key = (string)(parameters[1]);
				// Reads stop at the first failing key, so earlier fields may already be updated
				// when this returns false.
				this.start = (int)parameters[2];
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqPlayerDataRange( byte code ) : base() { this.m_code = code; }
		public ReqPlayerDataRange() : base() { }
		public ReqPlayerDataRange( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
