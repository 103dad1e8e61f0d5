/*
 * Carries a rival count request holding only user_id at key 0, which GetPacket writes and SetValue
 * reads.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// ライバル数要求
	/// </summary>
	public class ReqFsClRivalCount : PacketBase {
		//Order
		//Code, user_id
		public override Byte Code { get { return 108; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		

		/// <summary>
		/// Each call builds a new one-entry dictionary, so a caller can change it without affecting
		/// this object.
		/// </summary>
		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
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
				
				// A boxed long at key 0 does not unbox to int, so SetValue records the error and
				// returns false.
				this.user_id = (int)parameters[0];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqFsClRivalCount() : base() {
		}
		
		public ReqFsClRivalCount(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
