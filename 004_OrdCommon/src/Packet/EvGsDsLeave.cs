/*
 * Carries one int, user_id, under key 0. GetPacket writes it, and SetValue reads it back,
 * recording the exception and returning false when the key is missing or the value is not a boxed
 * int.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

// プレイヤーの脱出時に発行されるイベント
namespace Ord.Common.Packet
{
	public class EvGsDsLeave : PacketBase
	{
		public override byte Code { get { return 19; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, user_id);
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
			}
			return dicPacket;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) { return false; }// Don't allow null
				// The unboxing cast is exact, so a boxed long or short under key 0 throws
				// InvalidCastException even when its value would fit.
				user_id = (int)parameters[0];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  user_id.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public int user_id { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvGsDsLeave() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvGsDsLeave(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
