/*
 * Converts a reply to a matching-room entry between typed properties and a parameter dictionary.
 * GetPacket writes eight values under byte keys 0 to 7, and SetValue reads the same keys back with
 * casts. SetValue returns false when the dictionary is null, and also records the error through
 * SetErrorMessage when a key is missing or a value has the wrong boxed type. matching_index has no
 * key, so neither method sends or reads it.
 */
using System;
using System.Collections.Generic;


namespace Ord.Common.Packet
{
	/// <summary>
	/// マッチングルームのメンバー取得に対する応答
	/// </summary>
	public class ResC2ClMatchingEntry : ResPacketBase
	{
		/// <summary>
		/// 結果コード
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = false)]
		public short result { get; set; }

		/// <summary>
		/// スレーブサーバーのIPアドレス
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = false)]
		public string strAddress { get; set; }

		/// <summary>
		/// エントリーしたルームのルーム番号
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 2, IsOptional = false)]
		public int room_no { get; set; }

		/// <summary>
		/// エントリー時に生成したエントリーパス
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 3, IsOptional = false)]
		public string entry_pass { get; set; }

		/// <summary>
		/// ユーザID
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 4, IsOptional = false)]
		public int user_id { get; set; }

		/// <summary>
		/// Player3のサーバ名
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 5, IsOptional = false)]
		public string strServiceName { get; set; }

		/// <summary>
		/// 参加しているフィールドメインの状態
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 6, IsOptional = false)]
		public FieldMode field_mode { get; set; }

		/// <summary>
		/// 参加しているイベントID
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter(Code = 7, IsOptional = false)]
		public int event_id { get; set; }

        /// <summary>
        /// マッチング選択したchoice index
        /// </summary>
        public int matching_index { get; set; } 

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResC2ClMatchingEntry()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public ResC2ClMatchingEntry(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			get { return 14; }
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
				// These keys match the PacketParameter codes on the properties. A new key added
				// here needs a matching read in SetValue, or the value is sent but never restored.
				parameters.Add((byte)0, this.result);
				parameters.Add((byte)1, this.strAddress);
				parameters.Add((byte)2, this.room_no);
				parameters.Add((byte)3, this.entry_pass);
				parameters.Add((byte)4, this.user_id);
				parameters.Add((byte)5, this.strServiceName);
				// field_mode is stored as the enum value itself, and SetValue casts it back to
				// FieldMode.
				parameters.Add((byte)6, this.field_mode);
				parameters.Add((byte)7, this.event_id);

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

				// Each cast unboxes, so the stored object must have the cast type: a result sent
				// as an int rather than a short throws, is caught below, and makes SetValue return
				// false. Fields are set in key order, so a failure at key 5 leaves keys 0 to 4
				// already overwritten.
				result = (short)parameters[(byte)0];
				strAddress = (string)parameters[(byte)1];
				room_no = (int)parameters[(byte)2];
				entry_pass = (string)parameters[(byte)3];
				user_id = (int)parameters[(byte)4];
				strServiceName = (string)parameters[(byte)5];
				field_mode = (FieldMode)parameters[(byte)6];
				event_id = (int)parameters[(byte)7];
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
		#endregion
	}
}
