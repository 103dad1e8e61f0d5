/*
 * Converts a join request's settings between properties and a byte-keyed dictionary. Five values
 * are written by every GetPacket call and required by SetValue; list_daily_count is the only
 * optional entry, written only when non-null and read only when its key is present. Scalars are
 * boxed on write and must be unboxed as the same type on read, so sender and receiver must agree
 * on each entry's type.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Ord.Common;

namespace Ord.Common.Packet
{
    /// <summary>
    /// 待合室参加
    /// </summary>
    public class ResFieldJoin : ResPacketBase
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
                buf.Add((byte)Define.eTYPE_FIELD_JOIN.PARTY_NO, party_no);
                buf.Add((byte)Define.eTYPE_FIELD_JOIN.TEAM_ID, team_id);
                buf.Add((byte)Define.eTYPE_FIELD_JOIN.END_GROUPING, end_grouping);
                // field_mode goes under the BATTLE_MODE key, and SetValue reads that same key back
                // into field_mode.
                buf.Add((byte)Define.eTYPE_FIELD_JOIN.BATTLE_MODE, field_mode);
                buf.Add((byte)Define.eTYPE_FIELD_JOIN.CHALLENGE_ID, list_challenge_id);
                // Skipping null here keeps the key absent, which is what the ContainsKey check in
                // SetValue expects for a packet without daily counts.
                if (list_daily_count != null)
                {
                    buf.Add((byte)Define.eTYPE_FIELD_JOIN.DAILY_COUNT, list_daily_count);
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

                // party_no must be boxed as int; a boxed short or long holding the same number
                // fails to unbox and makes SetValue return false.
                party_no = (int)parameters[(byte)Define.eTYPE_FIELD_JOIN.PARTY_NO];
                // The team and mode entries must hold the enum values or their underlying integer
                // type, since unboxing accepts either but nothing else.
                team_id = (eTEAMID)parameters[(byte)Define.eTYPE_FIELD_JOIN.TEAM_ID];
                end_grouping = (bool)parameters[(byte)Define.eTYPE_FIELD_JOIN.END_GROUPING];
                field_mode = (FieldMode)parameters[(byte)Define.eTYPE_FIELD_JOIN.BATTLE_MODE];
                list_challenge_id = (int[])parameters[(byte)Define.eTYPE_FIELD_JOIN.CHALLENGE_ID];
                // When DAILY_COUNT is absent, list_daily_count is not cleared, so an instance
                // reused for several packets keeps the counts from an earlier one.
                if (parameters.ContainsKey((byte)Define.eTYPE_FIELD_JOIN.DAILY_COUNT))
                {
                    list_daily_count = (int[])parameters[(byte)Define.eTYPE_FIELD_JOIN.DAILY_COUNT];
                }
            }
            catch (System.Exception e)
            {
                // Assignments made earlier in this method stay in place when an exception lands
                // here; only the return value reports the failure.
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
                return 0x05;
            }
        }

        /// <summary>
        /// パーティ番号
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_JOIN.PARTY_NO, IsOptional = false)]
        public int party_no { get; set; }

        /// <summary>
        /// チームID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_JOIN.TEAM_ID, IsOptional = false)]
        public eTEAMID team_id { get; set; }
        
        /// <summary>
        /// グループチャット参加意志
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_JOIN.END_GROUPING, IsOptional = false)]
        public bool end_grouping { get; set; }
        
        /// <summary>
        /// 戦場モード
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_JOIN.BATTLE_MODE, IsOptional = false)]
        public FieldMode field_mode { get; set; }

        /// <summary>
        /// 挑戦者ID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_JOIN.CHALLENGE_ID, IsOptional = false)]
        public int[] list_challenge_id { get; set; }

        /// <summary>
        /// 挑戦者の挑戦回数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_FIELD_JOIN.DAILY_COUNT, IsOptional = true)]
        public int[] list_daily_count { get; set; }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResFieldJoin()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResFieldJoin(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }

}
