/*
 * Converts a prepared-entry request to and from the byte-keyed dictionary. The request holds an
 * int user id, a short result and an entry string under keys 0 to 2, and Code returns message
 * number 31.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2GsPreparedEntry : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            try
            {
                dicWriteBuffer.Add(0, user_id);
                // result is a short, so it is boxed as a short, and any reader must unbox it as
                // short, not int.
                dicWriteBuffer.Add(1, result);
                dicWriteBuffer.Add(2, entry_pass);
            }
            catch (Exception e)
            {
                SetErrorMessage(false , e.ToString());
            }
            return dicWriteBuffer;
        }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                if (parameters == null)
                {
                    return false;
                }
                // Assignment runs in key order. If key 1 holds a boxed int instead of a short, the
                // cast fails after user_id has already been updated. SetValue then returns false
                // and keeps that partial change.
                user_id = (int)parameters[0];
                result = (short)parameters[1];
                entry_pass = (string)parameters[2];
            }
            catch (Exception e)
            {
                SetErrorMessage(false, e.ToString());
                return false;
            }
            return true;
        }

        public override byte Code
        {
            get
            {
                return 31;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public int user_id { get; set; }
        [PacketParameter(Code = 1, IsOptional = false)]
        public short result { get; set; }
        [PacketParameter(Code = 2, IsOptional = false)]
        public string entry_pass { get; set; }
        #endregion


        #region Constructor
        public ReqC2GsPreparedEntry()
        {}
        public ReqC2GsPreparedEntry(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
