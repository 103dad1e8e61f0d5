/*
 * Carries an id for a token-shop request at key 3 under code 124, with user id, session key and
 * optional player data at keys 0 to 2 through the ReqPlayerData properties.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	public class ReqDsClTokenShop : ReqPlayerData {
		//Order
		//Code, id, user_id, session_key, player_data
		public override Byte Code { get { return 124; } }
		
		[PacketParameter(Code=3,IsOptional=false)]
		public int id{get;set;}


		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(3, this.id);
				//Parent
				p.Add(0, this.user_id);
				p.Add(1, this.session_key);
				// Omitting key 2 when it is null lets a receiver's SetValue skip player_data
				// through its ContainsKey check.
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
				
				// Unboxes key 3 as int; a null entry there throws NullReferenceException, which
				// the catch turns into false.
				this.id = (int)parameters[3];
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

		
		public ReqDsClTokenShop() : base() {
		}
		
		public ReqDsClTokenShop(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
