/*
 * Carries a single required user id between a property and a byte-keyed dictionary: GetPacket
 * writes it under the USER_ID key of eTYPE_UPDATE_PLAYER_DATA, and SetValue reads that key back.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    /// <summary>
    /// GSサーバにユーザーログイン通知の為
    /// </summary>
    public class ResGsDsUpdatePlayerData : ResPacketBase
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
                // user_id is boxed as int; with one Add into a fresh dictionary, no duplicate key
                // can occur here.
                buf.Add((byte)Define.eTYPE_UPDATE_PLAYER_DATA.USER_ID, user_id);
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

                // The value must be exactly a boxed int; a missing key or, for example, a boxed
                // long throws and is turned into false below.
                user_id = (int)parameters[(byte)Define.eTYPE_UPDATE_PLAYER_DATA.USER_ID];
            }
            catch (System.Exception e)
            {
                // user_id keeps its previous value on failure, since the only assignment is the
                // one that threw.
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
                // Fixed command byte.
                return 0x5D;
            }
        }

        /// <summary>
        /// ユーザーID
        /// </summary>
        [PacketParameter(Code = (byte)Define.eTYPE_UPDATE_PLAYER_DATA.USER_ID, IsOptional = false)]
        public Int32 user_id { get; set; }
    
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResGsDsUpdatePlayerData()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResGsDsUpdatePlayerData(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
