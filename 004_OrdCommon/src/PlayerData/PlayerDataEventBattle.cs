/*
 * Tracks a player's record for one event mission: the mission number, a running total, the five
 * best scores, two counters and a reward value, sent as packet Code 51 under keys 0 to 9. The five
 * best scores run from pt_0, the highest, down to pt_4. UpdateScore keeps those five sorted and
 * adds every new score to cnt_total_gain. GetPacket and SetValue carry all ten values as ints.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    /// <summary>
    /// イベント戦闘のプレイヤーデータ
    /// </summary>
    public class PlayerDataEventBattle : PacketBase
    {
        #region 定数

        #endregion
        #region メンバー変数

        #endregion
        #region プロパティ
        /// <summary>
        /// 攻略したMissionNo
        /// </summary>
        [PacketParameterAttribute(Code = 0, IsOptional = false)]
        public int mid { get; set; }
        /// <summary>
        /// 獲得回数
        /// </summary>
        [PacketParameterAttribute(Code = 1, IsOptional = false)]
        public int cnt_total_gain { get; set; }
        /// <summary>
        /// 獲得スコア
        /// </summary>
        [PacketParameterAttribute(Code = 2, IsOptional = false)]
        public int pt_0 { get; set; }
        /// <summary>
        /// 獲得スコア
        /// </summary>
        [PacketParameterAttribute(Code = 3, IsOptional = false)]
        public int pt_1 { get; set; }
        /// <summary>
        /// 獲得スコア
        /// </summary>
        [PacketParameterAttribute(Code = 4, IsOptional = false)]
        public int pt_2 { get; set; }
        /// <summary>
        /// 獲得スコア
        /// </summary>
        [PacketParameterAttribute(Code = 5, IsOptional = false)]
        public int pt_3 { get; set; }
        /// <summary>
        /// 獲得スコア
        /// </summary>
        [PacketParameterAttribute(Code = 6, IsOptional = false)]
        public int pt_4 { get; set; }

        /// <summary>
        /// 挑戦回数
        /// </summary>
        [PacketParameterAttribute(Code = 7, IsOptional = false)]
        public int cnt_total_battle_pt { get; set; }
        /// <summary>
        /// プレイ時間（秒）
        /// </summary>
        [PacketParameterAttribute(Code = 8, IsOptional = false)]
        public int cnt_play_time { get; set; }
        /// <summary>
        /// 獲得したカード
        /// </summary>
        [PacketParameterAttribute(Code = 9, IsOptional = false)]
        public int st_reward { get; set; }

        #endregion
        #region パブリック メソッド

        /// <summary>
        /// Every value is an int, so each key holds a boxed int. On an exception, only the keys
        /// added so far are returned.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            try
            {
                parameters.Add((byte)0, this.mid);
                parameters.Add((byte)1, this.cnt_total_gain);
                parameters.Add((byte)2, this.pt_0);
                parameters.Add((byte)3, this.pt_1);
                parameters.Add((byte)4, this.pt_2);
                parameters.Add((byte)5, this.pt_3);
                parameters.Add((byte)6, this.pt_4);
                parameters.Add((byte)7, this.cnt_total_battle_pt);
                parameters.Add((byte)8, this.cnt_play_time);
                parameters.Add((byte)9, this.st_reward);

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

                // All ten keys must exist and hold boxed ints. A missing key, or a boxed short or
                // long, throws and makes the method return false with the earlier fields already
                // overwritten.
                this.mid = (int)parameters[(byte)0];
                this.cnt_total_gain = (int)parameters[(byte)1];
                this.pt_0 = (int)parameters[(byte)2];
                this.pt_1 = (int)parameters[(byte)3];
                this.pt_2 = (int)parameters[(byte)4];
                this.pt_3 = (int)parameters[(byte)5];
                this.pt_4 = (int)parameters[(byte)6];
                this.cnt_total_battle_pt = (int)parameters[(byte)7];
                this.cnt_play_time = (int)parameters[(byte)8];
                this.st_reward = (int)parameters[(byte)9];
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
                return false;
            }

            return true;
        }

        #endregion
        #region コンストラクタ
        public PlayerDataEventBattle()
            : base()
        {

        }
        public PlayerDataEventBattle(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }
        #endregion

        /// <summary>
        /// Inserts pt into the descending list pt_0 to pt_4 at the first slot whose score is
        /// strictly lower, shifting lower scores down and dropping the old pt_4. Example: with 90,
        /// 70, 50, 30, 10 and pt = 60, the checks fail at 90 and 70 and pass at 50, giving 90, 70,
        /// 60, 50, 30. A pt equal to a stored score lands below it, and one not above pt_4 changes
        /// no slot. Starting from all zeros, only positive scores enter.
        /// </summary>
        public void UpdateScore(int pt)
        {
            if (pt_0 < pt)
            {
                pt_4 = pt_3;
                pt_3 = pt_2;
                pt_2 = pt_1;
                pt_1 = pt_0;
                pt_0 = pt;
            }
            else if (pt_1 < pt)
            {
                pt_4 = pt_3;
                pt_3 = pt_2;
                pt_2 = pt_1;
                pt_1 = pt;
            }
            else if (pt_2 < pt)
            {
                pt_4 = pt_3;
                pt_3 = pt_2;
                pt_2 = pt;
            }
            else if (pt_3 < pt)
            {
                pt_4 = pt_3;
                pt_3 = pt;
            }
            else if (pt_4 < pt)
            {
                pt_4 = pt;
            }

            // Runs on every call, even when pt entered no slot, so cnt_total_gain grows by the sum
            // of all scores passed in.
            cnt_total_gain += pt;
        }
        #region プロパティ

        /// <summary>
        /// Fixed at 51 for every instance.
        /// </summary>
        public override byte Code { get { return 51; } }

        #endregion
    }
}
