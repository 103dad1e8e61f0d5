/*
 * Carries a material tank's maximum and current capacity as two shorts under packet Code 57, with
 * keys 0 and 1. The class declares no constructor, so only the compiler-provided parameterless one
 * exists, and values are filled through the setters or SetValue.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    /// <summary>
    /// プレイヤーの素材タンクのデータ
    /// </summary>
    [System.SerializableAttribute()]
    public class PlayerDataMaterialTank : PacketBase
    {
        #region 定数

        #endregion
        #region メンバー変数
        /// <summary>
        /// NonSerialized keeps the maximum out of runtime serialization. capacity is an
        /// auto-property whose hidden field carries no such attribute.
        /// </summary>
        [NonSerialized()]
        private short _maximumCapacity;
        #endregion
        #region プロパティ

        /// <summary>
        /// 最大容量
        /// </summary>
        [PacketParameterAttribute(Code = 0, IsOptional = false)]
        public short maximumCapacity
        {
            get
            {
                return _maximumCapacity;
            }
            set
            {
                _maximumCapacity = value;
            }
        }

        /// <summary>
        /// 現在の容量
        /// </summary>
        [PacketParameterAttribute(Code = 1, IsOptional = false)]
        public short capacity { get; set; }

        #endregion
        #region パブリック メソッド

        /// <summary>
        /// Returns a new dictionary with both values boxed as short, the type SetValue's casts
        /// expect.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                parameters.Add((byte)0, this.maximumCapacity);
                parameters.Add((byte)1, this.capacity);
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

                // Both keys must hold boxed shorts, and nothing checks that capacity stays within
                // maximumCapacity.
                this.maximumCapacity = (short)parameters[(byte)0];
                this.capacity = (short)parameters[(byte)1];
            }
            catch (System.Exception e)
            {
                this.SetErrorMessage(false, e.ToString());
                return false;
            }

            return true;
        }
        #endregion

        #region プロパティ

        public override byte Code { get { return 57; } }

        #endregion
    }
}
