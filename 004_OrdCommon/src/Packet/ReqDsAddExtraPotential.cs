/*
 * Adds serial and lv to the user id, session key and optional player data inherited from
 * ReqPlayerData, under code 128. Its own fields sit at keys 3 and 4, so they never clash with the
 * parent's keys 0 to 2.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	public class ReqDsAddExtraPotential : ReqPlayerData {
		//Order
		//Code, serial, lv, user_id, session_key, player_data
		public override Byte Code { get { return 128; } }
		
		[PacketParameter(Code=3,IsOptional=false)]
		public int serial{get;set;}
		
		[PacketParameter(Code=4,IsOptional=false)]
		public int lv{get;set;}


		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(3, this.serial);
				p.Add(4, this.lv);
				//Parent
				p.Add(0, this.user_id);
				p.Add(1, this.session_key);
				// Key 2 is left out entirely when player_data is null, so a receiver must treat
				// that key as optional.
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
				
				this.serial = (int)parameters[3];
				this.lv = (int)parameters[4];
				//Parent
				this.user_id = (int)parameters[0];
				this.session_key = (String)parameters[1];
				// When key 2 is absent, player_data keeps whatever value it already held instead
				// of becoming null.
				if (parameters.ContainsKey(2))
					this.player_data = (Dictionary<byte, object>)parameters[2];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqDsAddExtraPotential() : base() {
		}
		
		public ReqDsAddExtraPotential(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
