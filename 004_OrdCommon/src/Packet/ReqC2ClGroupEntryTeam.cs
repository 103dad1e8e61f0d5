/*
 * Packs a group-team entry request (a user id, two strings and a team number) into dictionary keys
 * 0 to 3 under code 125. SetValue reads them back with the same key-to-field mapping.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	public class ReqC2ClGroupEntryTeam : PacketBase {
		//Order
		//Code, user_id, group_pass, session_key, team_number
		public override Byte Code { get { return 125; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public String group_pass{get;set;}
		
		[PacketParameter(Code=2,IsOptional=false)]
		public String session_key{get;set;}
		
		[PacketParameter(Code=3,IsOptional=false)]
		public int team_number{get;set;}


		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				// A null group_pass or session_key is added as a null value rather than left out.
				p.Add(1, this.group_pass);
				p.Add(2, this.session_key);
				p.Add(3, this.team_number);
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
				
				// A missing key throws KeyNotFoundException and a wrong boxed type throws
				// InvalidCastException; both are caught below and turn into a false result.
				this.user_id = (int)parameters[0];
				this.group_pass = (String)parameters[1];
				this.session_key = (String)parameters[2];
				this.team_number = (int)parameters[3];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqC2ClGroupEntryTeam() : base() {
		}
		
		public ReqC2ClGroupEntryTeam(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
