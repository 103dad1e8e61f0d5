/*
 * Carries a login request of nine values between a flat byte-keyed dictionary and typed
 * properties. GetPacket writes each property under the key that its PacketParameter attribute
 * names, and SetValue reads the same keys back with casts. The key numbers, the attribute codes
 * and the cast types must therefore change together. Code returns the fixed message number 23 for
 * this packet type.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class ReqC2ClLogin : PacketBase
    {
        #region PhotonClientExtras_Override
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> dicWriteBuffer = new Dictionary<byte, object>();
            // Any exception is passed to SetErrorMessage and the dictionary built so far is still
            // returned, so callers get no exception from here. Null string properties are stored
            // as null entries.
            try
            {
                dicWriteBuffer.Add(0, garnorex_token);
                dicWriteBuffer.Add(1, version);
                dicWriteBuffer.Add(2, platform);
                dicWriteBuffer.Add(3, region);
                dicWriteBuffer.Add(4, device_name);
                dicWriteBuffer.Add(5, fid);
                dicWriteBuffer.Add(6, invite_id);
                dicWriteBuffer.Add(7, invited_fid);
                dicWriteBuffer.Add(8, auth_type);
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
                // A null dictionary fails without an error message, unlike the catch below.
                if (parameters == null)
                {
                    return false;
                }
                // A missing key or a wrongly typed value throws into the catch. Properties
                // assigned before the failure keep their new values; for example, a failure at key
                // 5 leaves the first five properties updated.
                garnorex_token = (string)parameters[0];
                version = (string)parameters[1];
                // Enum and int casts unbox, so the stored object must be a boxed value of that
                // type or, for the enums, of their underlying type. A boxed long at key 3 would
                // fail.
                platform = (ePLATFORM)parameters[2];
                region = (int)parameters[3];
                device_name = (string)parameters[4];
                fid = (string)parameters[5];
                invite_id = (string)parameters[6];
                invited_fid = (string)parameters[7];
                auth_type = (eAUTH_TYPE)parameters[8];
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
                return 23;
            }
        }
        #endregion


        #region Property
        [PacketParameter(Code = 0, IsOptional = false)]
        public string garnorex_token { get; set; }
        [PacketParameter(Code = 1, IsOptional = false)]
        public string version { get; set; }
        [PacketParameter(Code = 2, IsOptional = false)]
        public ePLATFORM platform { get; set; }
        [PacketParameter(Code = 3, IsOptional = false)]
        public int region { get; set; }
        [PacketParameter(Code = 4, IsOptional = false)]
        public string device_name { get; set; }
        [PacketParameter(Code = 5, IsOptional = false)]
        public string fid { get; set; }
        [PacketParameter(Code = 6, IsOptional = false)]
        public string invite_id { get; set; }
        [PacketParameter(Code = 7, IsOptional = false)]
        public string invited_fid { get; set; }
        [PacketParameter(Code = 8, IsOptional = false)]
        public eAUTH_TYPE auth_type { get; set; }
        #endregion


        #region Constructor
        public ReqC2ClLogin()
        {}
        /// <summary>
        /// This constructor hands the dictionary to PacketBase instead of calling SetValue itself.
        /// </summary>
        public ReqC2ClLogin(Dictionary<byte, object> parameters)
        :base(parameters){}
        #endregion

    }
}
