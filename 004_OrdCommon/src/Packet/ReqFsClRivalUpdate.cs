/*
 * Carries a rival relation update request with user_id, target_id and status as ints at keys 0, 1
 * and 2, directly on PacketBase.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// ライバル関係更新要求
	/// </summary>
	public class ReqFsClRivalUpdate : PacketBase {
		//Order
		//Code, user_id, target_id, status
		public override Byte Code { get { return 107; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public int target_id{get;set;}
		
		[PacketParameter(Code=2,IsOptional=false)]
		public int status{get;set;}
		

		/// <summary>
		/// Any exception while filling the dictionary is passed to SetErrorMessage, and the entries
		/// added so far are still returned.
		/// </summary>
		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				p.Add(1, this.target_id);
				p.Add(2, this.status);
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
				
				// Each key is unboxed as an int in turn. A failure at key 2 leaves user_id and
				// target_id already set and makes SetValue return false.
				this.user_id = (int)parameters[0];
				this.target_id = (int)parameters[1];
				this.status = (int)parameters[2];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqFsClRivalUpdate() : base() {
		}
		
		public ReqFsClRivalUpdate(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
