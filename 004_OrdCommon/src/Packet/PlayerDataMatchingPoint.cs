using System;
using System.Collections.Generic;

namespace Ord.Common.Packet
{
	/// <summary>
	/// マッチングポイント
	/// </summary>
	public class PlayerDataMatchingPoint : ResPacketBase
	{
		/// <summary>
		/// ポイント(csv)
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = false)]
		public string mkey_point { get; set; }

		/// <summary>
		/// ゴッドゲームのポイント
		/// </summary>
		public int point_godgame { get; set; }

		/// <summary>
		/// アリーナのポイント
		/// </summary>
		public int point_arena { get; set; }

		/// <summary>
		/// イベントのポイント
		/// </summary>
		public int point_event { get; set; }

		/// <summary>
		/// ブラックのポイント
		/// </summary>
		public int point_black { get; set; }

		/// <summary>
		/// ゴッドランク
		/// </summary>
		public int point_godrank { get; set; }

		/// <summary>
		/// EMポイント
		/// </summary>
		public int point_emPoint { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerDataMatchingPoint()
		{
			// The point string starts from the same default as ResetPointString, so a fresh packet
			// never sends null.
			this.ResetPointString();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public PlayerDataMatchingPoint(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			// This runs after the base constructor, so mkey_point is only set to the default here
			// when the parameters did not provide it.
			if (this.mkey_point == null)
				this.ResetPointString();
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			// Code 72 identifies this packet to the receiver.
			get { return 72; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
		/// <returns></returns>
		public override Dictionary<byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
			try
			{
				// Only the combined string goes on the wire; the separate point properties are not
				// sent unless EncodeString has been called first.
				parameters.Add((byte)1, this.mkey_point);
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}
		/// <summary>
		/// パケット(ハッシュアレイ)をパースして値を設定する
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public override bool SetValue(System.Collections.Generic.Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null)
					return false;

				this.mkey_point = (string)parameters[(byte)1];
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// ポイント文字列を初期値に戻す
		/// </summary>
		public void ResetPointString()
		{
			// The default is six values in the same order as the points, so godrank starts at 2
			// and every other point at 0.
			this.mkey_point = "0,0,0,0,2,0";
		}

		/// <summary>
		/// 各ポイントを文字列に変換する
		/// </summary>
		public void EncodeString()
		{
			// The argument order fixes the position of each point in the string, and DecodeString
			// reads them back in the same order.
			this.mkey_point = Utility.EncodePointString(this.point_godgame, this.point_arena, this.point_event, this.point_black, this.point_godrank, this.point_emPoint);
		}

		/// <summary>
		/// 文字列から各ポイントを取り出す
		/// </summary>
		/// <returns></returns>
		public bool DecodeString()
		{
			int godgame, arena, eventPoint, black, godrank, emPoint;
			// The last argument is the field count that DecodeString asks
			// Utility.DecodePointString to use.
			bool decoded = Utility.DecodePointString(this.mkey_point, out godgame, out arena, out eventPoint, out black, out godrank, out emPoint, 6);
			// The properties are only overwritten when decoding succeeds, so a failed decode
			// leaves the earlier values in place.
			if (decoded)
			{
				this.point_godgame = godgame;
				this.point_arena = arena;
				this.point_event = eventPoint;
				this.point_black = black;
				this.point_godrank = godrank;
				this.point_emPoint = emPoint;
			}
			return decoded;
		}
	}
}
