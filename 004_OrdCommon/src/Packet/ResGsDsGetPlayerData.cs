/*
 * Packs one player's data for transfer: a user id and a GM level are required, while the profile,
 * battle-member, event, troop and item blocks are optional. GetPacket writes an optional block
 * only when it is non-null, and SetValue reads it only when its key exists, so null on the sending
 * side and an absent key on the receiving side mean the same thing. Nested blocks are themselves
 * byte-keyed dictionaries, passed through by reference without being inspected.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    /// <summary>
    /// 指定したプレイヤIDのデータを要求
    /// </summary>
    public class ResGsDsGetPlayerData : ResPacketBase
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
                // USER_ID is written first and unconditionally, boxed as int.
                buf.Add((byte)Define.eTYPE_PLAYER_INFO.USER_ID, user_id);
                // A null block is left out rather than sent as a null value, which keeps the
                // receiver's ContainsKey checks meaningful.
                if (pd_player != null)
                {
                    buf.Add((byte)Define.eTYPE_PLAYER_INFO.PROFILE, pd_player);
                }
                if (pd_battlemember != null)
                {
                    buf.Add((byte)Define.eTYPE_PLAYER_INFO.BATTLEMEMBER, pd_battlemember);
                }
                // gm_lv sits between the optional blocks but is written on every call, since it is
                // a required int.
                buf.Add((byte)Define.eTYPE_PLAYER_INFO.GM_LV, gm_lv);
                if (pd_event != null)
                {
                    buf.Add((byte)Define.eTYPE_PLAYER_INFO.EVENT, pd_event);
                }
                if (pd_troops != null)
                {
                    buf.Add((byte)Define.eTYPE_PLAYER_INFO.TROOPS, pd_troops);
                }
                if (item_num != null)
                {
                    buf.Add((byte)Define.eTYPE_PLAYER_INFO.ITEM, item_num);
                }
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

                // Reading USER_ID first means that a packet without it fails before any property
                // changes.
                user_id = (int)parameters[(byte)Define.eTYPE_PLAYER_INFO.USER_ID];
                
                if(parameters.ContainsKey((byte)Define.eTYPE_PLAYER_INFO.PROFILE))
                {
                    // Each optional block must be a Dictionary<byte, object>; a stored null passes
                    // the cast and sets pd_player to null.
                    pd_player = (Dictionary<byte, object>)parameters[(byte)Define.eTYPE_PLAYER_INFO.PROFILE];
                }
                if (parameters.ContainsKey((byte)Define.eTYPE_PLAYER_INFO.BATTLEMEMBER))
                {
                    pd_battlemember = (Dictionary<byte, object>)parameters[(byte)Define.eTYPE_PLAYER_INFO.BATTLEMEMBER];
                }
                // GM_LV is read after PROFILE and BATTLEMEMBER: for a packet holding USER_ID and
                // PROFILE but no GM_LV, user_id and pd_player are updated before the lookup
                // throws, and SetValue returns false.
                gm_lv = (int)parameters[(byte)Define.eTYPE_PLAYER_INFO.GM_LV];
                // Absent optional keys do not clear the matching properties, so a reused instance
                // can keep blocks from an earlier packet.
                if (parameters.ContainsKey((byte)Define.eTYPE_PLAYER_INFO.EVENT))
                {
                    pd_event = (Dictionary<byte, object>)parameters[(byte)Define.eTYPE_PLAYER_INFO.EVENT];
                }
                if (parameters.ContainsKey((byte)Define.eTYPE_PLAYER_INFO.TROOPS))
                {
                    // Troops come as an array of dictionaries, unlike the single-dictionary blocks
                    // above.
                    pd_troops = (Dictionary<byte, object>[])parameters[(byte)Define.eTYPE_PLAYER_INFO.TROOPS];
                }
                if (parameters.ContainsKey((byte)Define.eTYPE_PLAYER_INFO.ITEM))
                {
                    // item_num must be an int[]; the exact runtime array type is checked.
                    item_num = (int[])parameters[(byte)Define.eTYPE_PLAYER_INFO.ITEM];
                }
            }
            catch (System.Exception e)
            {
                // Any lookup or cast failure ends here with false; properties assigned before it
                // stay assigned.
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
                return 0x5C;
            }
        }

        /// <summary>
        /// ユーザーID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_INFO.USER_ID, IsOptional = false)]
        public Int32 user_id { get; set; }

        /// <summary>
        /// プロフィール
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_INFO.PROFILE, IsOptional = true)]
        public Dictionary<byte, object> pd_player { get; set; }

        /// <summary>
        /// 丸抱え情報
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_INFO.BATTLEMEMBER, IsOptional = true)]
        public Dictionary<byte, object> pd_battlemember { get; set; }

        /// <summary>
        /// 神の階段レベル
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_INFO.GM_LV, IsOptional = false)]
        public Int32 gm_lv { get; set; }
        
        /// <summary>
        /// メインイベントの情報
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_INFO.EVENT, IsOptional = true)]
        public Dictionary<byte, object> pd_event { get; set; }

        /// <summary>
        /// 兵科情報
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_INFO.TROOPS, IsOptional = true)]
        public Dictionary<byte, object>[] pd_troops { get; set; }

        /// <summary>
        /// アイテム
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_PLAYER_INFO.ITEM, IsOptional = true)]
        public Int32[] item_num { get; set; }
        
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResGsDsGetPlayerData()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResGsDsGetPlayerData(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
