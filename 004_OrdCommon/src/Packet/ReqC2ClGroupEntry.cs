/*
 * Carries a group entry request as eight values under keys 0 to 7 of a byte-keyed dictionary.
 * GetPacket copies the properties out under those keys and SetValue casts them back in. Neither
 * method throws: failures go to SetErrorMessage, and SetValue also returns false.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// グループ参加要求
	/// </summary>
	public class ReqC2ClGroupEntry : PacketBase {
		//Order
		//Code, user_id, god_level, name, face_no, group_pass, session_key, event_id, group_status
		public override Byte Code { get { return 16; } }
		
		/// <summary>
		/// Each PacketParameter Code matches the literal key that GetPacket and SetValue use for
		/// that property, so renumbering one means editing all three places.
		/// </summary>
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public int god_level{get;set;}
		
		[PacketParameter(Code=2,IsOptional=false)]
		public String name{get;set;}
		
		[PacketParameter(Code=3,IsOptional=false)]
		public int face_no{get;set;}
		
		[PacketParameter(Code=4,IsOptional=false)]
		public String group_pass{get;set;}
		
		[PacketParameter(Code=5,IsOptional=false)]
		public String session_key{get;set;}
		
		[PacketParameter(Code=6,IsOptional=false)]
		public int event_id{get;set;}
		
		[PacketParameter(Code=7,IsOptional=false)]
		public int group_status{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			// A null name, group_pass or session_key is still added, as a null value, because
			// Dictionary accepts null values.
			try {
				//set Code
				p.Add(0, this.user_id);
				p.Add(1, this.god_level);
				p.Add(2, this.name);
				p.Add(3, this.face_no);
				p.Add(4, this.group_pass);
				p.Add(5, this.session_key);
				p.Add(6, this.event_id);
				p.Add(7, this.group_status);
			}
			catch(Exception e) {
				// On an exception the error text is recorded and the entries added so far are
				// still returned.
				this.SetErrorMessage(false, e.ToString());
			}
			return p;
		}
		
		public override bool SetValue(Dictionary<byte, object> parameters) {
			try {
				if(parameters == null)
					return false;
				
				// Unboxing needs an exact boxed int, so a long 5 under key 0 throws
				// InvalidCastException and the catch returns false. Any property assigned before
				// the failing line keeps its new value.
				this.user_id = (int)parameters[0];
				this.god_level = (int)parameters[1];
				this.name = (String)parameters[2];
				this.face_no = (int)parameters[3];
				this.group_pass = (String)parameters[4];
				this.session_key = (String)parameters[5];
				this.event_id = (int)parameters[6];
				this.group_status = (int)parameters[7];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqC2ClGroupEntry() : base() {
		}
		
		/// <summary>
		/// Hands the dictionary to the base constructor; this class adds nothing to that step.
		/// </summary>
		public ReqC2ClGroupEntry(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
