/*
 * Carries three values under keys 0 to 2: an array of byte-keyed dictionaries in player_data, a
 * byte array in list_player_type and an int array in list_user. GetPacket stores the arrays by
 * reference. SetValue casts each key back and returns false on the first missing key or wrong
 * type, leaving the fields assigned before it changed.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

// ゲームスタート前にユーザーデータを送信するメッセージ
namespace Ord.Common.Packet
{

	public class EvReadyGame : PacketBase
	{
		public override byte Code { get { return 6; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, player_data);
				dicPacket.Add(1, list_player_type);
				dicPacket.Add(2, list_user);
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
				// The cast needs an actual Dictionary<byte, object>[]. An object[] whose elements
				// happen to be such dictionaries does not convert, so the read fails.
				player_data = (Dictionary<byte, object>[])parameters[0];
				list_player_type = (byte[])parameters[1];
				list_user = (int[])parameters[2];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  Player Data.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public Dictionary<byte, object>[] player_data { get; set; }

		/// <summary>
		/// A byte[] is required under key 1; another array type fails the cast in SetValue.
		/// </summary>
		[PacketParameterAttribute(Code = 1, IsOptional = false)]
		public byte[] list_player_type { get; set; }

		/// <summary>
		///  ユーザーIDのリスト.
		/// </summary>
		[PacketParameterAttribute(Code = 2, IsOptional = false)]
		public int[] list_user { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvReadyGame() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvReadyGame(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
