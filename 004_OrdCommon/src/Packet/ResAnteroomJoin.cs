/*
 * Response describing the field being joined: seed, map, state, start timing, troop list, own
 * troop number, user limits, team allocation type and a check id. These go under keys 0 to 10,
 * with Code 4. The class also inherits Result from ResPacketBase, which is set through the
 * two-argument SetValue and is not written by GetPacket. GetPacket and SetValue must keep the same
 * keys and types.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ResAnteroomJoin : ResPacketBase
    {
        [PacketParameter(Code = 0, IsOptional = false)]
        public int field_seed { get; set; }

        [PacketParameter(Code = 1, IsOptional = false)]
        public int map_id { get; set; }

        [PacketParameter(Code = 2, IsOptional = false)]
        public FieldState field_state { get; set; }

        [PacketParameter(Code = 3, IsOptional = false)]
        public int time_until_start { get; set; }

        [PacketParameter(Code = 4, IsOptional = false)]
        public string gamestart_time { get; set; }

        /// <summary>
        /// Each troop is itself a byte-keyed parameter dictionary, so troop data nests in the same
        /// format as the packet.
        /// </summary>
        [PacketParameter(Code = 5, IsOptional = false)]
        public Dictionary<byte,object>[] troops { get; set; }

        [PacketParameter(Code=6,IsOptional=false)]
        public int troop_no{ get; set; }

        /// <summary>
        /// min_user and max_user are bytes, so each limit lies between 0 and 255.
        /// </summary>
        [PacketParameter(Code = 7, IsOptional = false)]
        public byte min_user { get; set; }

        [PacketParameter(Code = 8, IsOptional = false)]
        public byte max_user { get; set; }

        [PacketParameter(Code=9,IsOptional=false)]
        public eTeamAllocType e_team_alloc_type{ get; set; }

        [PacketParameter(Code = 10, IsOptional = false)]
        public int check_id { get; set; }

        public ResAnteroomJoin()
            : base()
        {
        }
        
        public ResAnteroomJoin(Dictionary<byte, object> parameters)
            : base( parameters )
        {
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            try
            {
                //パラメータの追加
                parameters.Add(0, this.field_seed);
                parameters.Add(1, this.map_id);
                // field_state and e_team_alloc_type go in as enum values. On reading, the unboxing
                // cast accepts either the enum or its underlying integral type.
                parameters.Add(2, this.field_state);
                parameters.Add(3, this.time_until_start);
                parameters.Add(4, this.gamestart_time);
                // The array reference itself is stored, not a copy, so changes to troops made
                // before the dictionary is sent show up in it.
                parameters.Add(5, this.troops);
                parameters.Add(6, this.troop_no);
                parameters.Add(7, this.min_user);
                parameters.Add(8, this.max_user);
                parameters.Add(9, this.e_team_alloc_type);
                parameters.Add(10, this.check_id);
            }
            catch (Exception e)
            {
                base.SetErrorMessage(false, e.ToString());
            }
            return parameters;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null)
                {
                    return false;
                }
                //値の設定
                this.field_seed = (int)parameters[0];
                this.map_id = (int)parameters[1];
                this.field_state = (FieldState)parameters[2];
                this.time_until_start = (int)parameters[3];
                this.gamestart_time = (string)parameters[4];
                // The cast needs an exact Dictionary<byte,object>[]; an object[] holding
                // dictionaries would fail and make SetValue return false.
                this.troops = (Dictionary<byte,object>[])parameters[5];
                this.troop_no = (int)parameters[6];
                // min_user and max_user must arrive as boxed bytes; boxed ints fail the cast.
                this.min_user = (byte)parameters[7];
                this.max_user = (byte)parameters[8];
                this.e_team_alloc_type = (eTeamAllocType)parameters[9];
                // check_id is read last, so a failure on any earlier key leaves it untouched while
                // the keys read before that failure hold new values.
                this.check_id = (int)parameters[10];
                
            }
            catch (Exception e)
            {
                base.SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }

        public override byte Code
        {
            get { return (byte)4; }
        }
    }
        
 


}
