/*
 * Carries an array of per-player dictionaries: GetPacket wraps player_data under a single
 * PLAYER_DATA key, and SetValue reads that same key back into player_data. Code reports a fixed
 * command byte, and both conversions report failures through SetErrorMessage instead of throwing.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Ord.Common;

namespace Ord.Common.Packet
{
    /// <summary>
    /// 戦場丸抱えプレイヤーデータ.
    /// </summary>
    public class ResBattleMember : ResPacketBase
    {
        /// <summary>
        /// Parameterを取得.
        /// </summary>
        /// <returns>packet</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> buf = new Dictionary<byte, object>();
            try
            {
                // player_data is added even when it is null, because Dictionary.Add rejects only
                // null keys; on the receiving side, casting that null to the array type succeeds
                // and yields null.
                buf.Add((byte)Define.eTYPE_BATTLE_MEMBER_DATA.PLAYER_DATA, player_data);
            }
            catch (System.Exception e)
            {
                SetErrorMessage(false, e.ToString());
            }
            return buf;
        }

        /// <summary>
        /// Parameterを設定.
        /// </summary>
        /// <param name="parameters">packet</param>
        /// <returns>true:正常、false:異常</returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null) return false;

                // A missing key throws KeyNotFoundException and a value of any other type throws
                // InvalidCastException; either is caught below, passed to SetErrorMessage and
                // turned into a false return, with player_data left unchanged.
                player_data = (Dictionary<byte, object>[])parameters[(byte)Define.eTYPE_BATTLE_MEMBER_DATA.PLAYER_DATA];
            }
            catch (System.Exception e)
            {
                SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// コマンド.
        /// </summary>
        public override byte Code
        {
            get
            {
                return 0x09;
            }
        }

        /// <summary>
        /// Player objを格納した配列
        /// </summary>
        /// player data は以下の形式
        /// {"id", "player_id", "name", "pos", "lvbase", "job"
        /// , "state", "impress", "rplink", "equip"} 
        [PacketParameter(Code = (byte)Define.eTYPE_BATTLE_MEMBER_DATA.PLAYER_DATA, IsOptional = false)]
        public Dictionary<byte, object>[] player_data { get; set; }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResBattleMember()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResBattleMember(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }

}
