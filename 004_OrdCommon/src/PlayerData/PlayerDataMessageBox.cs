/*
 * Carries a player's message box as three arrays (read flags, message texts and received times
 * stored as longs) under packet Code 58, keys 0 to 2. GetPacket and SetValue pass the arrays by
 * reference in both directions.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    /// <summary>
    /// プレイヤーのメッセージボックスのデータ
    /// </summary>
    [System.SerializableAttribute()]
    public class PlayerDataMessageBox : PacketBase
    {
        #region 定数
        #endregion
        #region メンバー変数

        #endregion
        #region プロパティ

        /// <summary>
        /// チャットが読んだか
        /// </summary>
        [PacketParameterAttribute(Code = 0, IsOptional = false)]
        public bool[] aryIsAlreadyRead { get; set; }

        /// <summary>
        /// メッセージ
        /// </summary>
        [PacketParameterAttribute(Code = 1, IsOptional = false)]
        public string[] aryMessage { get; set; }

        /// <summary>
        /// 受信日時
        /// </summary>
        [PacketParameterAttribute(Code = 2, IsOptional = false)]
        public long[] aryReceivedDate { get; set; }

        #endregion
        #region パブリック メソッド

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                // The arrays go into the dictionary as the same objects, so later changes to them
                // show in a packet already built. Null arrays are added as null.
                parameters.Add((byte)0, this.aryIsAlreadyRead);
                parameters.Add((byte)1, this.aryMessage);
                parameters.Add((byte)2, this.aryReceivedDate);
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
                // A null dictionary returns false and leaves the arrays unchanged.
                if (parameters == null)
                    return false;

                // The casts must match exactly: bool[], string[] and long[]. Nothing checks that
                // the three arrays have the same length, so an index valid in one may be out of
                // range in another.
                this.aryIsAlreadyRead = (bool[])parameters[(byte)0];
                this.aryMessage = (string[])parameters[(byte)1];
                this.aryReceivedDate = (long[])parameters[(byte)2];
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
        /// <summary>
        /// The arrays stay null until set.
        /// </summary>
        public PlayerDataMessageBox()
            : base()
        {

        }
        public PlayerDataMessageBox(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }
        #endregion

        #region プロパティ

        public override byte Code { get { return 58; } }

        #endregion
    }
}
