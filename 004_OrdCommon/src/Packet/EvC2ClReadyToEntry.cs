/*
 * Defines a network packet with event code 17 that carries a short result and three strings under
 * parameter keys 0 through 3. GetPacket builds a fresh dictionary from the properties for sending.
 * SetValue takes a received dictionary and casts each key back into its property. Exceptions in
 * either path are caught and passed to the base class's SetErrorMessage instead of being thrown.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    /// <summary>
    /// EvC2ClReadyToEntry パケット
    /// </summary>
    public class EvC2ClReadyToEntry : PacketBase
    {
        /// <summary>
        /// コード番号
        /// </summary>
        public override byte Code
        {
            get { return 17; }
        }

        /// <summary>
        /// 結果
        /// </summary>
        [PacketParameter(Code = 0, IsOptional = false)]
        public short result
        {
            get;
            set;
        }

        [PacketParameter(Code = 1, IsOptional = false)]
        public string entry_pass
        {
            get;
            set;
        }
        [PacketParameter(Code = 2, IsOptional = false)]
        public string strAddress
        {
            get;
            set;
        }
        [PacketParameter(Code = 3, IsOptional = false)]
        public string strServiceName
        {
            get;
            set;
        }

        /// <summary>
        /// パケット生成向けコンストラクタ
        /// </summary>
        public EvC2ClReadyToEntry()
        {
        }

        /// <summary>
        /// パケット解析向けコンストラクタ
        /// </summary>
        public EvC2ClReadyToEntry(Dictionary<byte, object> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// パケットの値を返す
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, object> GetPacket()
        {
            // A new dictionary is built on each call, so the caller can keep or change it without
            // affecting the packet.
            Dictionary<byte, object> parameters = new Dictionary<byte, Object>();
            try
            {
                parameters.Add(0, result);
                parameters.Add(1, entry_pass);
                parameters.Add(2, strAddress);
                parameters.Add(3, strServiceName);

            }
            catch (Exception e)
            {
                // 値のチェック不備
                SetErrorMessage(false, e.ToString());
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

                // Unboxing requires the exact type. A missing key throws KeyNotFoundException, and
                // an int stored under key 0 throws InvalidCastException. Both are caught below and
                // return false, and any properties assigned before the failing key keep their new
                // values.
                this.result = (short)parameters[0];
                this.entry_pass = (string)parameters[1];
                this.strAddress = (string)parameters[2];
                this.strServiceName = (string)parameters[3];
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
