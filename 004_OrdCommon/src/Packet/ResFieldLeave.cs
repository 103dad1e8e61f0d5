/*
 * Describes a message that carries no parameters: GetPacket always returns an empty dictionary and
 * SetValue accepts any non-null dictionary without reading it. Only the fixed Code distinguishes
 * it from other packets.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Ord.Common;

namespace Ord.Common.Packet
{
    /// <summary>
    /// 戦場から退出
    /// </summary>
    public class ResFieldLeave : ResPacketBase
    {
        /// <summary>
        /// Parameterを取得.
        /// </summary>
        /// <returns>packet</returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A fresh empty dictionary is returned on each call, so SetErrorMessage is never
            // reached here.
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
                // Null is the only rejected input, and it returns false without calling
                // SetErrorMessage; any keys present are ignored.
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
                // Fixed command byte; nothing else in this class varies.
                return 0x06;
            }
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ResFieldLeave()
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="parameters">packet</param>
        public ResFieldLeave(Dictionary<byte, object> parameters)
        : base(parameters)
        {
        }
    }

}
