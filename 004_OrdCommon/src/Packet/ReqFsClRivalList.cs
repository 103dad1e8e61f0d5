/*
 * Carries a rival list request of three ints, user_id, page_no and status, at keys 0, 1 and 2
 * directly on PacketBase.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// ライバル一覧要求
	/// </summary>
	public class ReqFsClRivalList : PacketBase {
		//Order
		//Code, user_id, page_no, status
		public override Byte Code { get { return 105; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public int page_no{get;set;}
		
		/// <summary>
		/// status is passed as a plain int, and these methods place no range on it or on page_no.
		/// </summary>
		[PacketParameter(Code=2,IsOptional=false)]
		public int status{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				p.Add(1, this.page_no);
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
				
				// All three keys must hold boxed ints. For {0:1, 1:0, 2:2}, SetValue sets user_id
				// 1, page_no 0 and status 2 and returns true.
				this.user_id = (int)parameters[0];
				this.page_no = (int)parameters[1];
				this.status = (int)parameters[2];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqFsClRivalList() : base() {
		}
		
		public ReqFsClRivalList(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
