using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;


namespace Ord.Common.Packet
{
	/// <summary>
	/// Request sent as operation code 9; it carries no parameters, so the packet is always an empty
	/// map.
	/// </summary>
	public class ReqBattleMember : PacketBase
	{
		/// <summary>
		/// コード
		/// </summary>
		public override byte Code
		{
			get { return 9; }
		}


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqBattleMember() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqBattleMember(Dictionary<Byte, Object> parameters) : base(parameters)
		{
		}


		/// <summary>
		/// パケットに格納する
		/// </summary>
		/// <returns>格納したパケット</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();

			return parameters;
		}

		/// <summary>
		/// パケットから値をセットする
		/// </summary>
		/// <param name="parameters">セットするパケット</param>
		/// <returns>「成功: true」「失敗: false」</returns>
		public override Boolean SetValue(Dictionary<Byte, Object> parameters)
		{
			try
			{
				// Only a null map fails; an empty or non-empty map is accepted, since no keys are
				// read.
				if (parameters == null)
				{
					return false;
				}

			}
			catch (Exception ex)
			{
				SetErrorMessage(false, ex.ToString());
				return false;
			}

			return true;
		}
	}
}
