/*
 * Carries a rival detail request directly on PacketBase: user_id at key 0 and target_id at key 1,
 * both ints.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// ライバル詳細要求
	/// </summary>
	public class ReqFsClRivalDetail : PacketBase {
		//Order
		//Code, user_id, target_id
		public override Byte Code { get { return 106; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public int target_id{get;set;}
		

		/// <summary>
		/// For user_id 3 and target_id 8, the result is {0: 3, 1: 8}, with keys that follow the
		/// PacketParameter codes above.
		/// </summary>
		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				p.Add(1, this.target_id);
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
				
				// user_id is written before key 1 is read, so a missing target_id still changes
				// user_id even though SetValue returns false.
				this.user_id = (int)parameters[0];
				this.target_id = (int)parameters[1];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqFsClRivalDetail() : base() {
		}
		
		public ReqFsClRivalDetail(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
