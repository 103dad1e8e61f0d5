/*
 * Defines a login message with no parameters: GetPacket always returns an empty dictionary and
 * SetValue rejects only null. It holds no state of its own, and the fixed Code is all that
 * identifies it.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    /// <summary>
    /// FieldServerへログイン
    /// </summary>
    public class ResLogin : ResPacketBase
    {
        /// <summary>
        /// Parameterを取得.
        /// </summary>
        /// <returns>packet</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // Zero entries on every call, so receivers have nothing to read back.
            Dictionary<byte, object> buf = new Dictionary<byte, object>();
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
                // Null returns false without a SetErrorMessage call; any other dictionary, empty
                // or not, returns true and its contents are ignored.
                if (parameters == null) return false;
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
                // Fixed command byte for this packet.
                return 0x08;
            }
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResLogin()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResLogin(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }
}
