/*
 * Base request holding a user id, a session key and an optional player_data dictionary at keys 0,
 * 1 and 2. The subclasses add fields from key 3 and repeat this mapping in their own overrides.
 * Code comes from m_code, which only the Byte constructor sets, so the other constructors report
 * 0.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	public class ReqPlayerData : PacketBase {
		//Order
		//Code, user_id, session_key, player_data
		private Byte m_code = 0;
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public String session_key{get;set;}
		
		[PacketParameter(Code=2,IsOptional=true)]
		public Dictionary<byte,object> player_data{get;set;}


		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				p.Add(1, this.session_key);
				if (this.player_data != null)
					p.Add(2, this.player_data);
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
			}
			return p;
		}
		
		public override bool SetValue(Dictionary<byte, object> parameters) {
			try {
				if(parameters == null)
					return false;
				
				this.user_id = (int)parameters[0];
				this.session_key = (String)parameters[1];
				// If key 2 is absent, player_data is left untouched, so a reused instance can keep
				// data from an earlier packet.
				if (parameters.ContainsKey(2))
					this.player_data = (Dictionary<byte, object>)parameters[2];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}


		public override Byte Code { get { return m_code; } }

		/// <summary>
		/// Sets the value Code returns; for example, new ReqPlayerData(7) reports 7.
		/// </summary>
		public ReqPlayerData(Byte code) : base() {
			m_code = code;
		}
		
		public ReqPlayerData() : base() {
		}
		
		public ReqPlayerData(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
