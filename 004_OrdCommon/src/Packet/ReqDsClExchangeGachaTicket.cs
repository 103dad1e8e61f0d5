/*
 * Sends a gacha-ticket exchange under code 126 with shop_region at key 3 plus the ReqPlayerData
 * fields at keys 0 to 2. GetPacket writes its own key before the parent keys, which changes only
 * insertion order, not the key mapping.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	public class ReqDsClExchangeGachaTicket : ReqPlayerData {
		//Order
		//Code, shop_region, user_id, session_key, player_data
		public override Byte Code { get { return 126; } }
		
		[PacketParameter(Code=3,IsOptional=false)]
		public int shop_region{get;set;}


		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(3, this.shop_region);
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
				
				// shop_region is read first, so a missing key 3 makes the call return false before
				// user_id or session_key are touched.
				this.shop_region = (int)parameters[3];
				//Parent
				this.user_id = (int)parameters[0];
				this.session_key = (String)parameters[1];
				if (parameters.ContainsKey(2))
					this.player_data = (Dictionary<byte, object>)parameters[2];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqDsClExchangeGachaTicket() : base() {
		}
		
		public ReqDsClExchangeGachaTicket(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
