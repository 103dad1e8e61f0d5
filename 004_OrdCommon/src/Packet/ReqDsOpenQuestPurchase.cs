/*
 * Builds a quest purchase request under code 130, carrying quest_id at key 3 over the
 * ReqPlayerData keys 0 to 2, and restores it with SetValue.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	public class ReqDsOpenQuestPurchase : ReqPlayerData {
		//Order
		//Code, quest_id, user_id, session_key, player_data
		public override Byte Code { get { return 130; } }
		
		[PacketParameter(Code=3,IsOptional=false)]
		public int quest_id{get;set;}


		public override Dictionary<byte,object> GetPacket() {
			// A new dictionary is built on each call, so changing the returned packet does not
			// alter this object's value fields, though player_data is added by reference.
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(3, this.quest_id);
				//Parent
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
				
				this.quest_id = (int)parameters[3];
				//Parent
				this.user_id = (int)parameters[0];
				this.session_key = (String)parameters[1];
				if (parameters.ContainsKey(2))
					this.player_data = (Dictionary<byte, object>)parameters[2];
			}
			catch(Exception e) {
				// On any failure the exception text goes to SetErrorMessage and false is returned;
				// a null dictionary returns false without that call.
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqDsOpenQuestPurchase() : base() {
		}
		
		public ReqDsOpenQuestPurchase(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
