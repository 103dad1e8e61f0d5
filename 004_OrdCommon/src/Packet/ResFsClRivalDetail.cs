/*
 * Converts one rival's detail view (identity, relation, profile text, counters and per-unit
 * arrays) into a byte-keyed dictionary and reads it back. GetPacket and SetValue walk the same 25
 * eTYPE_RESPONSE_RIVAL_DETAIL keys in the same order, and every one is required: null strings and
 * arrays are written as null values, and a missing key or a value of the wrong type ends SetValue
 * with false. Several properties sit under keys whose names differ from theirs, so a field that is
 * added or moved must be paired with its key the same way on both sides.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Ord.Common;

namespace Ord.Common.Packet
{
    /// <summary>
    /// ライバル情報を検索結果を返す.
    /// </summary>
    public class ResFsClRivalDetail : ResPacketBase
    {
        /// <summary>
        /// Parameterを取得.
        /// </summary>
        /// <returns>packet</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built per call, but it is filled with references to the same
            // strings and arrays the properties hold.
            Dictionary<byte, object> buf = new Dictionary<byte, object>();
            try
            {
                // result is sent together with the full detail regardless of its value; GetPacket
                // does not branch on it.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RESULT, result);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.TARGET_ID, target_id);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RELATION, relation);
                // name is sent under NAME even when null; Dictionary.Add accepts null values, and
                // the receiving string cast turns it back into null.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.NAME, name);
                // nickname is an int, not text, and must stay boxed as int for SetValue to read
                // it.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.NICKNAME, nickname);
                // godlevel and face_aura, like the follow counts, are plain ints with no range
                // check on either side.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.GOD_LV, godlevel);
                // face travels under RIVAL_PIC_ID, the first of several properties whose key names
                // differ from the property names.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_PIC_ID, face);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.MESSAGE, message);
                // is_online is a byte under STATUS; sending an int or bool here would make the
                // receiver's byte unbox throw.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.STATUS, is_online);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ELAPSED_TIME, elapsed_time);
                // player_id is a string under RIVAL_ID, separate from target_id, which is an int
                // under TARGET_ID.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_ID, player_id);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.FACE_AURA_ID, face_aura);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.CNT_FOLLOW, cnt_follow);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.CNT_FOLLOWER, cnt_follower);
                // The array block starts here; each property's key below must match the read in
                // SetValue, for example aryExPotential0 under ARUEX and aryExPotential1 under
                // ARUEXSAI.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARU, aryGrowth);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUCOCARD_ID, aryCollectNo);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARU1SAI, aryPotential);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEX, aryExPotential0);
                // arySkin is a byte[] placed between short[] entries; each key carries its own
                // element type.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUCOSKIN_ID, arySkin);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEXSAI, aryExPotential1);
                // aryExPotential2 goes under JOUSOUEX and aryExPotential3 under ARUEXSAI2, so the
                // numbering of the properties does not follow the key names.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.JOUSOUEX, aryExPotential2);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEXSAI2, aryExPotential3);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEFF, aryUnitAura);
                // aryScoreKey and aryScoreVal are written as two separate arrays, under
                // RIVAL_SCORE and RIVAL_SCORE_VALUE.
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_SCORE, aryScoreKey);
                buf.Add((byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_SCORE_VALUE, aryScoreVal);
            }
            catch (System.Exception e)
            {
                // On a duplicate key the partly filled buf is still returned below; only the error
                // state records the failure.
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

                // The 25 reads follow the order of GetPacket, and each assignment lands before the
                // next key is looked up, so a failure partway through leaves the earlier
                // properties updated.
                result = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RESULT];
                target_id = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.TARGET_ID];
                relation = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RELATION];
                // String casts accept a stored null, so a null name is an error only if the key
                // itself is missing.
                name = (string)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.NAME];
                nickname = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.NICKNAME];
                godlevel = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.GOD_LV];
                face = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_PIC_ID];
                message = (string)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.MESSAGE];
                // Unboxing needs a boxed byte exactly; a boxed int 1 here throws
                // InvalidCastException even though the value fits.
                is_online = (byte)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.STATUS];
                elapsed_time = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ELAPSED_TIME];
                player_id = (string)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_ID];
                face_aura = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.FACE_AURA_ID];
                cnt_follow = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.CNT_FOLLOW];
                cnt_follower = (int)parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.CNT_FOLLOWER];
                aryGrowth = (byte[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARU];
                // Array casts check the runtime array type, so an int[] sent under ARUCOCARD_ID
                // fails this short[] cast rather than being narrowed.
                aryCollectNo = (short[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUCOCARD_ID];
                // aryPotential is jagged, one short[] per entry, so the stored object must be a
                // short[][], and each inner array may differ in length or be null.
                aryPotential = (short[][])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARU1SAI];
                aryExPotential0 = (short[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEX];
                arySkin = (byte[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUCOSKIN_ID];
                aryExPotential1 = (short[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEXSAI];
                aryExPotential2 = (short[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.JOUSOUEX];
                aryExPotential3 = (short[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEXSAI2];
                aryUnitAura = (bool[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEFF];
                // Int32 is the same type as int, so these casts behave like the other int[] reads.
                aryScoreKey = (Int32[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_SCORE];
                aryScoreVal = (Int32[])parameters[(byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_SCORE_VALUE];

            }
            catch (System.Exception e)
            {
                // Control reaches here on the first failed lookup or cast; properties read before
                // it keep their new values.
                SetErrorMessage(false, e.ToString());
                return false;
            }
            // True means every one of the 25 keys was found with the expected type.
            return true;
        }

        /// <summary>
        /// コマンド.
        /// </summary>
        public override byte Code
        {
            get
            {
                // Fixed command byte for this response.
                return 0x6A;
            }
        }

        /// <summary>
        /// 要求結果.
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RESULT, IsOptional = false)]
        public int result { get; set; }

        /// <summary>
        /// ターゲットのID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.TARGET_ID, IsOptional = false)]
        public int target_id { get; set; }
        
        /// <summary>
        /// 関係(フォロー、ブラック)
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RELATION, IsOptional = false)]
        public int relation { get; set; }

        /// <summary>
        /// 所属
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.NAME, IsOptional = false)]
        public String name { get; set; }

        /// <summary>
        /// ニックネーム
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.NICKNAME, IsOptional = false)]
        public int nickname { get; set; }

        /// <summary>
        /// 神の階段レベル
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.GOD_LV, IsOptional = false)]
        public int godlevel { get; set; }

        /// <summary>
        /// 顔ID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_PIC_ID, IsOptional = false)]
        public int face { get; set; }

        /// <summary>
        /// コメント
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.MESSAGE, IsOptional = false)]
        public String message { get; set; }

        /// <summary>
        /// ライバルの状態
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.STATUS, IsOptional = false)]
        public byte is_online { get; set; }

        /// <summary>
        /// 経過時間
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ELAPSED_TIME, IsOptional = false)]
        public int elapsed_time { get; set; }

        /// <summary>
        /// プレイヤID(支配人ID)
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_ID, IsOptional = false)]
        public String player_id { get; set; }

        /// <summary>
        /// 顔オーラ
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.FACE_AURA_ID, IsOptional = false)]
        public int face_aura { get; set; }

        /// <summary>
        /// フォロー数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.CNT_FOLLOW, IsOptional = false)]
        public int cnt_follow { get; set; }

        /// <summary>
        /// フォロワー数
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.CNT_FOLLOWER, IsOptional = false)]
        public int cnt_follower { get; set; }

        public int deck_no { get; set; }

        /// <summary>
        /// 成長率
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARU, IsOptional = false)]
        public byte[] aryGrowth
        {
            get
            {
                return _aryGrowth;
            }
            set
            {
                _aryGrowth = value;
            }
        }
        /// <summary>
        /// Backing field for aryGrowth; the property's getter and setter pass the reference through
        /// with no checks or copies.
        /// </summary>
        private byte[] _aryGrowth;

        /// <summary>
        /// アルコカードID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUCOCARD_ID, IsOptional = false)]
        public short[] aryCollectNo
        {
            get
            {
                return _aryCollectNo;
            }
            set
            {
                _aryCollectNo = value;
            }
        }
        /// <summary>
        /// Backing field for aryCollectNo, handled the same way: the array reference is stored and
        /// returned unchanged.
        /// </summary>
        private short[] _aryCollectNo;

        /// <summary>
        /// 潜在能力
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARU1SAI, IsOptional = false)]
        public short[][] aryPotential { get; set; }

        /// <summary>
        /// 初期EX潜在能力
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEX, IsOptional = false)]
        public short[] aryExPotential0 { get; set; }

        /// <summary>
        /// スキンID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUCOSKIN_ID, IsOptional = false)]
        public byte[] arySkin { get; set; }

        /// <summary>
        /// EX潜在能力１
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEXSAI, IsOptional = false)]
        public short[] aryExPotential1 { get; set; }

        /// <summary>
        /// EX潜在能力２
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.JOUSOUEX, IsOptional = false)]
        public short[] aryExPotential2 { get; set; }
        
        /// <summary>
        /// EX潜在能力３
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEXSAI2, IsOptional = false)]
        public short[] aryExPotential3 { get; set; }

        /// <summary>
        /// 兵種エフェクト
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.ARUEFF, IsOptional = false)]
        public bool[] aryUnitAura { get; set; }

        /// <summary>
        /// 戦闘力計算結果(コード)
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_SCORE, IsOptional = false)]
        public Int32[] aryScoreKey { get; set; }

        /// <summary>
        /// 戦闘力計算結果(値)
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_RESPONSE_RIVAL_DETAIL.RIVAL_SCORE_VALUE, IsOptional = false)]
        public Int32[] aryScoreVal { get; set; }
        
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResFsClRivalDetail()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResFsClRivalDetail(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
