/*
 * Declares a packet with code 85 that carries no fields. GetPacket returns an empty dictionary,
 * and SetValue ignores the contents and reports success for any non-null dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// 購入日時
	/// </summary>
	[Serializable()]
	public class PlayerDataPurchaseDate : global::Garnorex.Photon.Packet.PacketBase
	{
		public PlayerDataPurchaseDate()
		{
		}

		public PlayerDataPurchaseDate(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		public override byte Code
		{
			get { return 85; }
		}

		public override Dictionary<byte, Object> GetPacket()
		{
			return new Dictionary<byte, object>();
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			return parameters != null;
		}
	}
}
