/*
 * Carries a rival search request directly on PacketBase: user_id as an int at key 0 and player_id
 * as a string at key 1.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// ライバル検索要求
	/// </summary>
	public class ReqFsClRivalSearch : PacketBase {
		//Order
		//Code, user_id, player_id
		public override Byte Code { get { return 109; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public String player_id{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				// A null or empty player_id is added unchanged, because GetPacket does no
				// validation of its own.
				p.Add(1, this.player_id);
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
				// The String cast turns a null value into a null player_id without error, but a
				// number at key 1 throws and SetValue returns false.
				this.player_id = (String)parameters[1];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqFsClRivalSearch() : base() {
		}
		
		public ReqFsClRivalSearch(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
