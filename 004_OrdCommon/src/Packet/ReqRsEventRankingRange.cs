/*
 * Requests an event ranking range for one user in one event, with the user ID under key 0 and the
 * event ID under key 1. GetPacket packs them and SetValue restores them, with the fixed code 117.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// イベントランキング範囲要求
	/// </summary>
	public class ReqRsEventRankingRange : PacketBase {
		//Order
		//Code, user_id, event_id
		public override Byte Code { get { return 117; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public int event_id{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				p.Add(1, this.event_id);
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
				// If key 1 is missing or is not a boxed int, user_id has already been overwritten
				// by the time the catch returns false.
				this.event_id = (int)parameters[1];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqRsEventRankingRange() : base() {
		}
		
		public ReqRsEventRankingRange(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
