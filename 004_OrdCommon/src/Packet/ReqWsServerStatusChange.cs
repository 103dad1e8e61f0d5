/*
 * Carries a type_id and value pair plus optional text, with Code 200. Keys 0 and 1 are always
 * written and read. The text under key 2 is written only when non-null and read only when present,
 * matching its IsOptional attribute.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqWsServerStatusChange : PacketBase
    {
        [PacketParameter(Code = 0, IsOptional = false)]
        public int type_id { get; set; }
        [PacketParameter(Code = 1, IsOptional = false)]
        public int value { get; set; }
        [PacketParameter(Code = 2, IsOptional = true)]
        public string text { get; set; }

        public ReqWsServerStatusChange()
            : base()
        {

        }

        public ReqWsServerStatusChange(Dictionary<byte, object> parameters)
            : base(parameters)
        {

        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            try
            {
                parameters.Add(0, this.type_id);
                parameters.Add(1, this.value);
                // A null text omits key 2 entirely rather than sending a null entry, so the
                // receiver finds no key 2.
                if (this.text != null)
                {
                    parameters.Add(2, this.text);
                }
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
                // Both ints must be present and boxed as int; otherwise the catch records the
                // error and false is returned.
                this.type_id = (int)parameters[0];
                this.value = (int)parameters[1];
                // Without key 2, text keeps whatever value the object already had instead of
                // becoming null. Reusing one instance across messages can therefore carry earlier
                // text forward.
                if (parameters.ContainsKey(2))
                {
                    this.text = (string)parameters[2];
                }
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
            get
            {
                return (byte)200; // Ws
            }
        }
    }
}
