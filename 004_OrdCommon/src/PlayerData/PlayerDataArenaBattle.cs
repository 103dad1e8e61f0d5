/*
 * Holds a player's arena PvP figures (five band point values, an in-event point total, battle and
 * win counts, tickets and two further point counters) and converts them to and from a byte-keyed
 * dictionary. GetPacket writes each value under the byte key that its PacketParameterAttribute
 * Code declares, from 0 to 10. SetValue reads them back by those same keys with exact unboxing
 * casts, so the attributes and both methods must change together whenever a value is added or
 * renumbered. changePointCount, arenaBestRank and arenaPointAll carry no code and never enter the
 * packet.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.PlayerData
{
    /// <summary>
    /// アリーナPvPのプレイヤーデータ
    /// </summary>
    [System.SerializableAttribute()]
    public class PlayerDataArenaBattle : PacketBase
    {
        #region 定数

       

        #endregion
        #region メンバー変数
        /// <summary>
        /// The packet-carried values live in private fields marked NonSerialized, so .NET runtime
        /// serialization of this Serializable class skips them; they travel only through GetPacket
        /// and SetValue.
        /// </summary>
        [NonSerialized()]
        private short _pointRankFirst;
        [NonSerialized()]
        private short _pointRankSecond;
        [NonSerialized()]
        private short _pointRankThird;
        [NonSerialized()]
        private short _pointRankFour;
        [NonSerialized()]
        private short _pointRankFive;
        /// <summary>
        /// This is the one int among these fields, so key 5 must be boxed as int, not short, for
        /// SetValue's cast to succeed.
        /// </summary>
        [NonSerialized()]
        private int _arenaPointInEvent;
        [NonSerialized()]
        private short _arenaBattleCount;
        [NonSerialized()]
        private short _arenaNumberOfWins;
        [NonSerialized()]
        private short _ticketCount;
        [NonSerialized()]
        private short _blackPoint;
        [NonSerialized()]
        private short _goodGamePoint;

        #endregion
        #region プロパティ
        /// <summary>
        /// 討伐時にポイント変更回数
        /// </summary>
        public byte changePointCount { get; set; }
        /// <summary>
        /// 今週の最高順位
        /// </summary>
        public int arenaBestRank { get; set; }
        /// <summary>
        /// アリーナランク経験値現在値
        /// </summary>
        public int arenaPointAll { get; set; }

        /// <summary>
        /// 戦ってないノーランク帯
        /// </summary>
        [PacketParameterAttribute(Code = 0, IsOptional = false)]
	    public short pointRankFirst
	    {
		    // Each property below passes straight through to its backing field with no range
		    // check, so any short, including a negative one, is stored as given.
		    get
		    {
			    return _pointRankFirst;
		    }
		    set
		    {
			    _pointRankFirst = value;
		    }
	    }
        /// <summary>
          /// ブロンズ帯
        /// </summary>
        [PacketParameterAttribute(Code = 1, IsOptional = false)]
        public short pointRankSecond
        {
            get
            {
                return _pointRankSecond;
            }
            set
            {
                _pointRankSecond = value;
            }
        }
        /// <summary>
        /// シルバー帯
        /// </summary>
        [PacketParameterAttribute(Code = 2, IsOptional = false)]
        public short pointRankThird
        {
            get
            {
                return _pointRankThird;
            }
            set
            {
                _pointRankThird = value;
            }
        }
        /// <summary>
        /// ゴールド帯
        /// </summary>
        [PacketParameterAttribute(Code = 3, IsOptional = false)]
        public short pointRankFour
        {
            get
            {
                return _pointRankFour;
            }
            set
            {
                _pointRankFour = value;
            }
        }
        /// <summary>
        /// プラチナ帯
        /// </summary>
        [PacketParameterAttribute(Code = 4, IsOptional = false)]
        public short pointRankFive
        {
            get
            {
                return _pointRankFive;
            }
            set
            {
                _pointRankFive = value;
            }
        }
        /// <summary>
        /// アリーナイベントポイント
        /// </summary>
        [PacketParameterAttribute(Code = 5, IsOptional = false)]
        public int arenaPointInEvent
        {
            get
            {
                return _arenaPointInEvent;
            }
            set
            {
                _arenaPointInEvent = value;
            }
        }
        /// <summary>
        /// アリーナ戦闘回数
        /// </summary>
        [PacketParameterAttribute(Code = 6, IsOptional = false)]
        public short arenaBattleCount
        {
            get
            {
                return _arenaBattleCount;
            }
            set
            {
                _arenaBattleCount = value;
            }
        }
        /// <summary>
        /// アリーナ勝利数
        /// </summary>
        [PacketParameterAttribute(Code = 7, IsOptional = false)]
        public short arenaNumberOfWins
        {
            get
            {
                return _arenaNumberOfWins;
            }
            set
            {
                _arenaNumberOfWins = value;
            }
        }
        /// <summary>
        /// アリーナチケット枚数
        /// </summary>
        [PacketParameterAttribute(Code = 8, IsOptional = false)]
        public short ticketCount
        {
            get
            {
                return _ticketCount;
            }
            set
            {
                _ticketCount = value;
            }
        }
        /// <summary>
        /// ブラックポイント
        /// </summary>
        [PacketParameterAttribute(Code = 9, IsOptional = false)]
        public short blackPoint
        {
            get
            {
                return _blackPoint;
            }
            set
            {
                _blackPoint = value;
            }
        }
        /// <summary>
        /// グッドゲームポイント
        /// </summary>
        [PacketParameterAttribute(Code = 10, IsOptional = false)]
        public short godGamePoint
        {
            // This property reads and writes _goodGamePoint, and the packet methods reach that
            // field only through it, under key 10.
            get
            {
                return _goodGamePoint;
            }
            set
            {
                _goodGamePoint = value;
            }
        }
        #endregion
        #region パブリック メソッド

        /// <summary>
        /// Builds a new dictionary on every call, and every value is a boxed copy of a value type,
        /// so changing the result never touches this object. Values are boxed with the property's
        /// own type: short for every key except 5, which is int. These are the types that
        /// SetValue's casts expect on the way back.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();

            // On an exception the text goes to SetErrorMessage and the dictionary built so far is
            // still returned, holding only the keys added before the failure.
            try
            {
                parameters.Add((byte)0, this.pointRankFirst);
                parameters.Add((byte)1, this.pointRankSecond);
                parameters.Add((byte)2, this.pointRankThird);
                parameters.Add((byte)3, this.pointRankFour);
                parameters.Add((byte)4, this.pointRankFive);
                parameters.Add((byte)5, this.arenaPointInEvent);
                parameters.Add((byte)6, this.arenaBattleCount);
                parameters.Add((byte)7, this.arenaNumberOfWins);
                parameters.Add((byte)8, this.ticketCount);
                parameters.Add((byte)9, this.blackPoint);
                parameters.Add((byte)10, this.godGamePoint);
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
                // A null dictionary returns false without calling SetErrorMessage; every other
                // failure goes through the catch.
                if (parameters == null)
                    return false;

                // Each line indexes and unboxes in turn. A missing key throws
                // KeyNotFoundException, and a value boxed as another type, such as an int where a
                // short is expected, throws InvalidCastException. Properties assigned before the
                // failing line keep their new values, so a false result can leave this object
                // partly updated.
                this.pointRankFirst = (short)parameters[(byte)0];
                this.pointRankSecond = (short)parameters[(byte)1];
                this.pointRankThird = (short)parameters[(byte)2];
                this.pointRankFour = (short)parameters[(byte)3];
                this.pointRankFive = (short)parameters[(byte)4];
                this.arenaPointInEvent = (int)parameters[(byte)5];
                this.arenaBattleCount = (short)parameters[(byte)6];
                this.arenaNumberOfWins = (short)parameters[(byte)7];
                this.ticketCount = (short)parameters[(byte)8];
                this.blackPoint = (short)parameters[(byte)9];
                this.godGamePoint = (short)parameters[(byte)10];
            }
            catch (System.Exception e)
            {
                // The exception becomes a false result, so callers learn of the failure only
                // through the return value and the recorded message.
                this.SetErrorMessage(false, e.ToString());
                return false;
            }

            return true;
        }

        #endregion
        #region コンストラクタ
        /// <summary>
        /// Values stay zero until the setters or SetValue fill them.
        /// </summary>
        public PlayerDataArenaBattle()
            : base()
        {

        }
        /// <summary>
        /// The dictionary is only handed to the PacketBase constructor; nothing in this class reads
        /// it here.
        /// </summary>
        public PlayerDataArenaBattle(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }
        #endregion


        #region プロパティ

        /// <summary>
        /// Fixed at 46 for every instance, unlike PlayerDataBattleMember, whose Code is chosen per
        /// instance.
        /// </summary>
        public override byte Code { get { return 46; } }

        #endregion
    }
}
