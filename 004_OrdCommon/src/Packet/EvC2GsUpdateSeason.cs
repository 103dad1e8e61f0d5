/*
 * Defines a packet with event code 12 that carries a season number and the season's end and start
 * times in Unix milliseconds, under keys 0, 1 and 2. GetPacket copies the properties into a new
 * dictionary for sending, and SetValue reads a received dictionary back into them. Key 1 holds the
 * end and key 2 the start, and the attributes and both methods must agree on that order.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    /// <summary>
    /// EvC2GsUpdateSeason パケット
    /// </summary>
    public class EvC2GsUpdateSeason : PacketBase
    {
        /// <summary>
        /// コード番号
        /// </summary>
        public override byte Code
        {
            get { return 12; }
        }

        /// <summary>
        /// シーズン番号
        /// </summary>
        [PacketParameter(Code = 0, IsOptional = false)]
        public int num_season
        {
            get;
            set;
        }

        /// <summary>
        /// シーズン終了時間
        /// unixタイム(ミリ秒)
        /// </summary>
        [PacketParameter(Code = 1, IsOptional = false)]
        public long dt_season_end
        {
            get;
            set;
        }

        /// <summary>
        /// シーズン開始時間
        /// unixタイム(ミリ秒)
        /// </summary>
        [PacketParameter(Code = 2, IsOptional = false)]
        public long dt_season_start
        {
            get;
            set;
        }

        /// <summary>
        /// パケット生成向けコンストラクタ
        /// </summary>
        public EvC2GsUpdateSeason()
        {
        }

        /// <summary>
        /// パケット解析向けコンストラクタ
        /// </summary>
        public EvC2GsUpdateSeason(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// パケットの値を返す
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, Object>();
            try
            {
                // These keys must match SetValue: if 1 and 2 were swapped on one side only, the
                // receiver would read start and end the wrong way round.
                parameters.Add(0, num_season);
                parameters.Add(1, dt_season_end);
                parameters.Add(2, dt_season_start);
            }
            catch (Exception e)
            {
                // 値のチェック不備
                SetErrorMessage( false, e.ToString() );
            }
            return parameters;
        }

        /// <summary>
        /// Dictionary型パケットの値を解析し、属性へ格納する
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // A null dictionary returns false without recording any error message.
                if (parameters == null)
                {
                    return false;
                }

                // Unboxing requires the exact type. A season number boxed as long under key 0
                // throws InvalidCastException before any property changes. A bad value under key 2
                // fails only after the season number and end time have already been overwritten,
                // and either way false is returned.
                this.num_season = (int)parameters[0];
                this.dt_season_end = (long)parameters[1];
                this.dt_season_start = (long)parameters[2];
            }
            catch (Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }
    }
}
