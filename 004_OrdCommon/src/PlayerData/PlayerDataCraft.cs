/*
 * Carries a player's craft values (a byte count, a byte status array and an int time array) as
 * packet Code 53. GetPacket writes them under keys 0 to 2, and SetValue reads them back by the
 * same keys. talentCreatingCount has no key and never enters the packet.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    [System.SerializableAttribute()]
    public class PlayerDataCraft : PacketBase
    {
        #region 定数
        
        #endregion
        #region メンバー変数

        /// <summary>
        /// The backing fields are NonSerialized, so these values travel only through GetPacket and
        /// SetValue, not through runtime serialization.
        /// </summary>
        [NonSerialized()]
        private byte _alterCount;
        [NonSerialized()]
        private byte[] _aryAlterUseStatus;
        [NonSerialized()]
        private int[] _aryAlterUseTime;

        #endregion
        #region プロパティ

        public short talentCreatingCount { get; set; }


        /// <summary>
        /// As a byte, alterCount ranges from 0 to 255, and nothing ties it to the lengths of the
        /// two arrays.
        /// </summary>
        [PacketParameterAttribute(Code = 0, IsOptional = false)]
        public byte alterCount
        {
            get
            {
                return this._alterCount;
            }
            set
            {
                this._alterCount = value;
            }
        }

        [PacketParameterAttribute(Code = 1, IsOptional = false)]
        public byte[] aryAlterUseStatus
        {
            get
            {
                return this._aryAlterUseStatus;
            }
            set
            {
                this._aryAlterUseStatus = value;
            }
        }

        [PacketParameterAttribute(Code = 2, IsOptional = false)]
        public int[] aryAlterUseTime
        {
            get
            {
                return this._aryAlterUseTime;
            }
            set
            {
                this._aryAlterUseTime = value;
            }
        }
        #endregion
        #region パブリック メソッド
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                // The arrays are added by reference, including when null, so the dictionary holds
                // the same array objects this instance does.
                parameters.Add((byte)0, this.alterCount);
                parameters.Add((byte)1, this.aryAlterUseStatus);
                parameters.Add((byte)2, this.aryAlterUseTime);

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
                if (parameters == null)
                    return false;

                // Key 0 must be a boxed byte, and keys 1 and 2 must be a byte[] and an int[]. Any
                // missing key or other type sends control to the catch with the earlier
                // assignments already made.
                this.alterCount = (byte)parameters[(byte)0];
                this.aryAlterUseStatus = (byte[])parameters[(byte)1];
                this.aryAlterUseTime = (int[])parameters[(byte)2];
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
        public PlayerDataCraft()
            : base()
        {

        }
        public PlayerDataCraft(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }
        #endregion

        #region プロパティ

        public override byte Code { get { return 53; } }

        #endregion
    }
}
