/*
 * Holds the troop details of a sortie member as arrays, one property per byte key from 0 to 8, and
 * moves them to and from a parameter dictionary. GetPacket writes every array, including null
 * ones. SetValue needs all nine keys and casts each value back to its array type.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// 出撃メンバーの部隊情報
	/// </summary>
    [Serializable()]
    public class PlayerDataBattleMemberTroop : global::Garnorex.Photon.Packet.PacketBase
    {
        /// <summary>
        /// 成長タイプ
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = false)]
        public byte[] aryGrowth { get; set; }

        /// <summary>
        /// 図鑑No
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = false)]
        public short[] aryCollectNo { get; set; }

        /// <summary>
        /// ポテンシャルLV
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 2, IsOptional = false)]
        public short[][] aryPotential { get; set; }

        /// <summary>
        /// 拡張ポテンシャル（必達）
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 3, IsOptional = false)]
        public short[] aryExPotential0 { get; set; }

        /// <summary>
        /// 拡張ポテンシャル（1）
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 4, IsOptional = false)]
        public short[] aryExPotential1 { get; set; }

        /// <summary>
        /// 拡張ポテンシャル（2）
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 5, IsOptional = false)]
        public short[] aryExPotential2 { get; set; }

        /// <summary>
        /// 拡張ポテンシャル（3）
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 6, IsOptional = false)]
        public short[] aryExPotential3 { get; set; }

        /// <summary>
        /// 進化見た目変更スキンID
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 7, IsOptional = false)]
        public byte[] arySkin { get; set; }

        /// <summary>
        /// モンスターの発光利用フラグ
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 8, IsOptional = false)]
        public bool[] aryUnitAura { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerDataBattleMemberTroop()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public PlayerDataBattleMemberTroop(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			get { return 48; }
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
                //aryGrowth
                parameters.Add((byte)0, this.aryGrowth);

                //aryCollectNo
                parameters.Add((byte)1, this.aryCollectNo);

                //aryPotential
                parameters.Add((byte)2, this.aryPotential);
                // The four extended potential arrays go to keys 3 to 6 in order, matching their
                // PacketParameter codes. Changing one of these keys means changing the
                // corresponding read in SetValue to the same key.
                parameters.Add((byte)3, this.aryExPotential0);
                parameters.Add((byte)4, this.aryExPotential1);
                parameters.Add((byte)5, this.aryExPotential2);
                parameters.Add((byte)6, this.aryExPotential3);

                // arySkin
                parameters.Add((byte)7, this.arySkin);
                // aryUnitAura
                parameters.Add((byte)8, this.aryUnitAura);
            }
            catch (Exception e)
            {
                // If Add throws, the keys added so far are returned along with the recorded
                // message, so a caller may receive a partial dictionary.
                this.SetErrorMessage(false, e.ToString());
            }
            // Null properties are stored as null values, so every key from 0 to 8 is present in
            // the result when no exception occurs.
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
                // Keys are read in order from 0 to 8, and each property is assigned as soon as its
                // cast succeeds. A missing key 7 therefore leaves keys 0 to 6 already replaced,
                // while arySkin and aryUnitAura keep their old values.
                if (parameters == null)
                    return false;

                //aryGrowth
                this.aryGrowth = (byte[])parameters[(byte)0];

                //aryCollectNo
                this.aryCollectNo = (short[])parameters[(byte)1];

                //aryPotential
                this.aryPotential = (short[][])parameters[(byte)2];
                // aryPotential above must arrive as a jagged short[][]; a rectangular short[,]
                // would fail that cast. These four arrays are plain short[] values.
                this.aryExPotential0 = (short[])parameters[(byte)3];
                this.aryExPotential1 = (short[])parameters[(byte)4];
                this.aryExPotential2 = (short[])parameters[(byte)5];
                this.aryExPotential3 = (short[])parameters[(byte)6];

                // arySkin
                this.arySkin = (byte[])parameters[(byte)7];
                // aryUnitAura
                this.aryUnitAura = (bool[])parameters[(byte)8];
            }
			catch (Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
				return false;
            }
			// true means all nine keys were present with the expected types. Null values under
			// those keys are accepted, because casting null to an array type succeeds.
			return true;
		}
		#endregion
	}
}
