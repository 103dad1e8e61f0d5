/*
 * Carries a support list request made of one value, user_id at key 0, which GetPacket writes and
 * SetValue reads back.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// サポート一覧要求
	/// </summary>
	public class ReqFsClFbSupportList : PacketBase {
		//Order
		//Code, user_id
		public override Byte Code { get { return 110; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		

		/// <summary>
		/// The result has exactly one entry; for user_id 42 it is {0: 42}, holding a boxed int.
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
				
				// An empty dictionary throws KeyNotFoundException here and SetValue returns false.
				// A null dictionary instead returns false before any error is recorded.
				this.user_id = (int)parameters[0];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqFsClFbSupportList() : base() {
		}
		
		public ReqFsClFbSupportList(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
