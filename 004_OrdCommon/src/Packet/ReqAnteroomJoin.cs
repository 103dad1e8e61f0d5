/*
 * A request to join the anteroom, carrying one required flag, is_tutorial_compleate, under key 0.
 * GetPacket writes the flag, and SetValue reads it back, returning false on a null dictionary or
 * on a missing or non-bool key 0.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	/**
	 * 控室への参加依頼
	 */
	public class ReqAnteroomJoin : PacketBase
	{
		public override byte Code
		{
			get { return (byte)PacketCode.PC_ANTEROOM_JOIN; }
		}

		[PacketParameter( Code = 0, IsOptional = false )] public bool is_tutorial_compleate { get; set; }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> rParam = new Dictionary<byte, object>();

			try
			{
				rParam.Add( 0, this.is_tutorial_compleate );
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

				// A missing key throws KeyNotFoundException and a wrong type throws
				// InvalidCastException; both end in the catch.
				this.is_tutorial_compleate = (bool)parameters[0];
			}
			catch ( Exception e )
			{
				SetErrorMessage( false, e.ToString() );
				return false;
			}

			return true;
		}

		public ReqAnteroomJoin() : base() { }
		public ReqAnteroomJoin( Dictionary<byte, object> parameters ) : base( parameters ) { }
	}
}
