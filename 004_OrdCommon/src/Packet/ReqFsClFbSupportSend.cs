/*
 * Carries a support send request directly on PacketBase: user_id at key 0, target_uid at key 1 and
 * target_fid at key 2, with no player_data.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// サポート送信要求
	/// </summary>
	public class ReqFsClFbSupportSend : PacketBase {
		//Order
		//Code, user_id, target_uid, target_fid
		public override Byte Code { get { return 111; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		/// <summary>
		/// target_uid is an int and target_fid a string, and SetValue casts keys 1 and 2 to exactly
		/// those types, so swapping the two values fails.
		/// </summary>
		[PacketParameter(Code=1,IsOptional=false)]
		public int target_uid{get;set;}
		
		[PacketParameter(Code=2,IsOptional=false)]
		public String target_fid{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				p.Add(1, this.target_uid);
				p.Add(2, this.target_fid);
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
				
				// Keys are read 0, 1, 2 in turn. The first missing or mistyped key stops SetValue
				// and leaves the earlier properties already assigned.
				this.user_id = (int)parameters[0];
				this.target_uid = (int)parameters[1];
				this.target_fid = (String)parameters[2];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqFsClFbSupportSend() : base() {
		}
		
		public ReqFsClFbSupportSend(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
