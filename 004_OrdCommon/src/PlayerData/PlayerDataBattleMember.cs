/*
 * Describes one battle participant (name, icon unit, a nickname number, several unit arrays, two
 * ids and a player type) and converts it to and from a byte-keyed dictionary. It uses keys 0, 1
 * and 3 to 16; key 2 is unused. Unlike the fixed-code classes beside it, the Code it reports is
 * stored per instance. That code is 47 by default or whatever a constructor or SetCode supplies,
 * so the same layout can travel under different codes. The copy constructor clones arrays so a
 * copy can change apart from its source. SetTroop replaces only the array fields, using a packet
 * parsed by PlayerDataBattleMemberTroop.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    /// <summary>
    /// 戦闘メンバーのプレイヤーデータ
    /// </summary>
    [System.SerializableAttribute()]
    public class PlayerDataBattleMember : PacketBase
    {
        #region 定数

        #endregion
        #region メンバー変数

        /// <summary>
        /// Backing value for Code, set by every constructor and by SetCode. SetValue never touches
        /// it, so packet contents cannot change it.
        /// </summary>
        private byte m_code;

        private short _nickName;
        private byte[] _aryGrowth;
        private short[] _aryCollectNo;
        #endregion
        #region プロパティ

        /// <summary>
        /// プレイヤー名
        /// </summary>
        [PacketParameterAttribute(Code = 0, IsOptional = false)]
        public string playerName { get; set; }

        /// <summary>
        /// アイコンのユニットNo
        /// </summary>
        [PacketParameterAttribute(Code = 1, IsOptional = false)]
        public short playerIconUnitNo { get; set; }

        [PacketParameterAttribute(Code = 3, IsOptional = false)]
        public short nickName
        {
            get
            {
                return this._nickName;
            }
            set
            {
                this._nickName = value;
            }
        }

        [PacketParameterAttribute(Code = 4, IsOptional = false)]
        public byte[] aryGrowth
        {
            get
            {
                return this._aryGrowth;
            }
            set
            {
                this._aryGrowth = value;
            }
        }

        [PacketParameterAttribute(Code = 5, IsOptional = false)]
        public short[] aryCollectNo
        {
            get
            {
                return this._aryCollectNo;
            }
            set
            {
                this._aryCollectNo = value;
            }
        }
        /// <summary>
        /// 2次元配列
        /// </summary>
        [PacketParameterAttribute(Code = 6, IsOptional = false)]
        public short[][] aryPotential { get; set; }
        [PacketParameterAttribute(Code = 7, IsOptional = false)]
        public short[] aryExPotential0 { get; set; }


        [PacketParameterAttribute(Code = 8, IsOptional = false)]

        public int user_id { get; set; }
        [PacketParameterAttribute(Code = 9, IsOptional = false)]

        public int num_godlevel { get; set; }

        [PacketParameterAttribute(Code = 10, IsOptional = false)]
        public byte[] arySkin { get; set; }

        [PacketParameterAttribute(Code = 11, IsOptional = false)]
        public ePLAYERTYPE player_type { get; set; }

        [PacketParameterAttribute(Code = 12, IsOptional = false)]
        public short[] aryExPotential1 { get; set; }
        [PacketParameterAttribute(Code = 13, IsOptional = false)]
        public short[] aryExPotential2 { get; set; }
        [PacketParameterAttribute(Code = 14, IsOptional = false)]
        public short[] aryExPotential3 { get; set; }

        [PacketParameterAttribute(Code = 15, IsOptional = false)]
        public bool[] aryUnitAura { get; set; }

        [PacketParameterAttribute(Code = 16, IsOptional = false)]
        public int uid_face_aura { get; set; }


        /// <summary>
        /// Has no packet code, is not written by GetPacket and is not read by SetValue, so it never
        /// travels in a packet.
        /// </summary>
        public short[][] aryInitPotential { get; set; }

        /// <summary>
        /// Returns the per-instance m_code, so two objects of this class can report different
        /// codes.
        /// </summary>
        public override byte Code { get { return m_code; } }

        #endregion
        #region パブリック メソッド

        /// <summary>
        /// Writes sixteen entries. The string and the arrays go in as the same references this
        /// object holds, and null ones are added as null rather than skipped.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            try
            {
                parameters.Add((byte)0, this.playerName);
                parameters.Add((byte)1, this.playerIconUnitNo);
                parameters.Add((byte)3, this.nickName);
                parameters.Add((byte)4, this.aryGrowth);
                parameters.Add((byte)5, this.aryCollectNo);
                parameters.Add((byte)6, this.aryPotential);
                parameters.Add((byte)7, this.aryExPotential0);
                parameters.Add((byte)8, this.user_id);
                parameters.Add((byte)9, this.num_godlevel);
                parameters.Add((byte)10, this.arySkin);
                // Boxed as the ePLAYERTYPE enum itself, which the unboxing at key 11 in SetValue
                // accepts.
                parameters.Add((byte)11, this.player_type);
                parameters.Add((byte)12, this.aryExPotential1);
                parameters.Add((byte)13, this.aryExPotential2);
                parameters.Add((byte)14, this.aryExPotential3);
                parameters.Add((byte)15, this.aryUnitAura);
                parameters.Add((byte)16, this.uid_face_aura);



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
                // A null dictionary returns false without recording an error message.
                if (parameters == null)
                    return false;

                // Every listed key must be present and boxed as exactly the declared type; for
                // instance, key 6 must hold a short[][] and key 15 a bool[]. A missing key or a
                // type mismatch jumps to the catch with the earlier properties already replaced,
                // so a false result can mean a partly overwritten member. Arrays are stored by
                // reference, not copied.
                this.playerName = (string)parameters[(byte)0];
                this.playerIconUnitNo = (short)parameters[(byte)1];
                this.nickName = (short)parameters[(byte)3];
                this.aryGrowth = (byte[])parameters[(byte)4];
                this.aryCollectNo = (short[])parameters[(byte)5];
                this.aryPotential = (short[][])parameters[(byte)6];
                this.aryExPotential0 = (short[])parameters[(byte)7];
                this.user_id = (int)parameters[(byte)8];
                this.num_godlevel = (int)parameters[(byte)9];
                this.arySkin = (byte[])parameters[(byte)10];
                // Unboxing to an enum accepts a boxed ePLAYERTYPE or a boxed value of the enum's
                // underlying integral type; anything else throws InvalidCastException.
                this.player_type = (ePLAYERTYPE)(parameters[(byte)11]);
                this.aryExPotential1 = (short[])parameters[(byte)12];
                this.aryExPotential2 = (short[])parameters[(byte)13];
                this.aryExPotential3 = (short[])parameters[(byte)14];
                this.aryUnitAura = (bool[])parameters[(byte)15];
                this.uid_face_aura = (int)parameters[(byte)16];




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
        /// Parameterless construction fixes the code at 47; the overloads taking a byte let the
        /// caller choose the code instead.
        /// </summary>
        public PlayerDataBattleMember()
            : base()
        {
            m_code = 47;
        }

        public PlayerDataBattleMember(byte code)
            : base()
        {
            m_code = code;
        }


        /// <summary>
        /// The dictionary goes to the PacketBase constructor first, and m_code is assigned only
        /// after base construction has finished.
        /// </summary>
        public PlayerDataBattleMember(Dictionary<byte, object> parameters, byte code)
            : base(parameters)
        {
            m_code = code;
        }

        /// <summary>
        /// PlayerDataBattleMemberのコピー コンストラクタ
        /// </summary>
        /// <param name="that"></param>
        public PlayerDataBattleMember(PlayerDataBattleMember that)
        {
            // The code is copied too, so a copy reports the same Code as its source.
            m_code = that.m_code;
            playerName = that.playerName;
            playerIconUnitNo = that.playerIconUnitNo;
            nickName = that.nickName;
            // Each one-dimensional array is cloned when non-null, so changing an element in the
            // copy does not affect the source; null stays null.
            aryGrowth = (that.aryGrowth != null) ? ((byte[])that.aryGrowth.Clone()) : null;
            aryCollectNo = (that.aryCollectNo != null) ? ((short[])that.aryCollectNo.Clone()) : null;
            // Clone on a jagged array copies only the outer array. The inner short[] rows are
            // still the same objects the source holds, so writing into a row changes both copies.
            aryPotential = (that.aryPotential != null) ? ((short[][])that.aryPotential.Clone()) : null;
            aryExPotential0 = (that.aryExPotential0 != null) ? ((short[])that.aryExPotential0.Clone()) : null;
            aryExPotential1 = (that.aryExPotential1 != null) ? ((short[])that.aryExPotential1.Clone()) : null;
            aryExPotential2 = (that.aryExPotential2 != null) ? ((short[])that.aryExPotential2.Clone()) : null;
            aryExPotential3 = (that.aryExPotential3 != null) ? ((short[])that.aryExPotential3.Clone()) : null;
            aryUnitAura = (that.aryUnitAura != null) ? ((bool[])that.aryUnitAura.Clone()) : null;
            user_id = that.user_id;
            num_godlevel = that.num_godlevel;
            arySkin = (that.arySkin!=null)?(byte[])that.arySkin.Clone():null;
            player_type = that.player_type;
            uid_face_aura = that.uid_face_aura;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// Troopのデータをセットする
        /// </summary>
        /// <param name="packet"></param>
        public void SetTroop(Dictionary<byte, object> packet)
        {
            // Parses the packet into a temporary PlayerDataBattleMemberTroop, then takes its array
            // references directly without cloning. Name, icon, nickname, ids, player type and face
            // aura stay as they were.
            PlayerDataBattleMemberTroop pdbtem = new PlayerDataBattleMemberTroop();
            pdbtem.SetValue(packet);
            this.aryGrowth = pdbtem.aryGrowth;
            this.aryCollectNo = pdbtem.aryCollectNo;
            this.aryPotential = pdbtem.aryPotential;
            this.aryExPotential0 = pdbtem.aryExPotential0;
            this.aryExPotential1 = pdbtem.aryExPotential1;
            this.aryExPotential2 = pdbtem.aryExPotential2;
            this.aryExPotential3 = pdbtem.aryExPotential3;
            this.arySkin = pdbtem.arySkin;
            this.aryUnitAura = pdbtem.aryUnitAura;
        }

        /// <summary>
        /// コードを設定する
        /// </summary>
        /// <param name="code"></param>
        public void SetCode(byte code)
        {
            // Changes what Code returns from now on; the values carried by GetPacket are
            // unaffected.
            m_code = code;
        }

        #endregion
    }
}
