/*
 * Wraps a single int, godPoint, as packet Code 54; GetPacket stores it under key 0 and SetValue
 * reads it back from key 0.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    public class PlayerDataGodPoint : PacketBase
    {
        #region 定数

        #endregion
        #region メンバー変数

        #endregion
        #region プロパティ

        /// <summary>
        /// 神ポイント
        /// </summary>
        [PacketParameterAttribute(Code = 0, IsOptional = false)]
        public int godPoint { get; set; }
        #endregion
        #region パブリック メソッド

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                // Boxed as an int, the only type that SetValue's cast accepts.
                parameters.Add((byte)0, this.godPoint);
            }
            catch ( System.Exception e )
            {
                this.SetErrorMessage(false, e.ToString());
            }

            return parameters;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // Null input returns false without an error message. A missing key 0 or a non-int
                // value is caught, reported through SetErrorMessage and also returns false.
                if (parameters == null)
                    return false;

                this.godPoint = (int)parameters[(byte)0];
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
        public PlayerDataGodPoint()
            : base()
        {

        }
        /// <summary>
        /// The dictionary is only passed on to the PacketBase constructor.
        /// </summary>
        public PlayerDataGodPoint(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }
        #endregion

        #region プロパティ

        public override byte Code { get { return 54; } }

        #endregion
    }
}
