/*
 * Pairs the inherited ary_mid mission ids with an ary_value array of ints, under keys 1 and 3.
 * TryGetValue finds a mission id's index in ary_mid and reads the value at the same index of
 * ary_value.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    /// <summary>
    /// 戦闘結果
    /// </summary>
    public class PlayerDataResultCommonKV : PlayerDataResultCommon
    {
        #region 定数
         
        #endregion
        #region メンバー変数

        #endregion
        #region パブリック メソッド
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
             try
            {
                // ary_value is always written, even when null, while ary_mid is written only when
                // non-null. SetValue mirrors this by requiring key 3 and treating key 1 as
                // optional.
                parameters.Add((byte)3, this.ary_value);
                if ( ary_mid != null )
                {
                    parameters.Add((byte)1, this.ary_mid);
                }
            }
             catch (System.Exception e)
             {
                 this.SetErrorMessage(false, e.ToString());
             }


            return parameters;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null)
                    return false;

                this.ary_value = (int[])parameters[(byte)3];

                if ( parameters.ContainsKey((byte)1) )
                {
                    this.ary_mid = (int[])parameters[(byte)1];
                }
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }

        #region コンストラクタ
        public PlayerDataResultCommonKV()
            : base()
        {
        }
        public PlayerDataResultCommonKV(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 値の配列
        /// </summary>
        [PacketParameterAttribute(Code = 3, IsOptional = false)]
        public int[] ary_value { get; set; }
        #endregion

        #endregion
        /// <summary>
        /// MissionIDに対応する値を取得する
        /// </summary>
        /// <param name="mid"></param>
        /// <param name="score"></param>
        /// <returns></returns>
        public bool TryGetValue(int mid, out int score)
        {
            if (this.ary_mid == null)
            {
                score = 0;
                return false;
            }

            // Array.IndexOf returns the first matching position or -1, so a repeated mission id
            // yields the value for its first occurrence. Example: with ary_mid {101, 205},
            // ary_value {3, 8} and mid 205, the index is 1 and score is 8. A mid of 999 gives -1,
            // so the method returns false with score 0.
            int scoreID = Array.IndexOf(this.ary_mid, mid);

            // Rejects an id that was not found and an index past the end of ary_value, which
            // happens when ary_value is shorter than ary_mid. ary_value must be non-null whenever
            // ary_mid is.
            if (0 > scoreID || this.ary_value.Length <= scoreID)
            {
                score = 0;
                return false;
            }

            score = this.ary_value[scoreID];
            return true;
        }
    }
}
