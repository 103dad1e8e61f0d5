/*
 * Carries a single int, room_id, under key 0. GetPacket writes it, and SetValue reads it back,
 * recording the exception and returning false when the key is missing or the value is not a boxed
 * int.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

//ルーム生成失敗通知
namespace Ord.Common.Packet
{
	public class EvC2GsDestroyRoom : PacketBase
	{
		public override byte Code { get { return 9; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, room_id);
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
				// InvalidCastException even when its value fits in an int.
				room_id = (int)parameters[0];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  room_id.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public int room_id { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvC2GsDestroyRoom() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvC2GsDestroyRoom(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
