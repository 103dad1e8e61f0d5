/*
 * Carries two ints, emotion_id under key 0 and party_id under key 1. GetPacket writes both and
 * SetValue reads both back, recording the exception and returning false if either key is missing
 * or not a boxed int.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
    public class EvEmotion : PacketBase
    {
        public override byte Code { get { return 7; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, emotion_id);
				dicPacket.Add(1, party_id);
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
			}
			return dicPacket;
		}
		public override bool SetValue(Dictionary<byte, object> parameters)
        {
			try
			{
				if (parameters == null) { return false; }// Don't allow null
            	// emotion_id is assigned before key 1 is read, so a failure on party_id still
            	// leaves the new emotion_id in place.
            	emotion_id  = (int)parameters[0];
				party_id = (int)parameters[1];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
        }

		/// <summary>
		///  表情タイプ
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public int emotion_id { get; set; }

		/// <summary>
		///  人数部屋のパーティ
		/// </summary>
		[PacketParameterAttribute(Code = 1, IsOptional = false)]
		public int party_id { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvEmotion() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvEmotion(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
