/*
 * Requests event rankings for a user: a user ID under key 0 and an array of event IDs under key 1,
 * both required. GetPacket writes them and SetValue reads them back, under code 116.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// イベントランキング要求
	/// </summary>
	public class ReqRsEventRank : PacketBase {
		//Order
		//Code, user_id, list_event_id
		public override Byte Code { get { return 116; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public int[] list_event_id{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				// A null list_event_id is still added under key 1, so SetValue on the receiver
				// finds the key and sets null.
				p.Add(1, this.list_event_id);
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
				this.list_event_id = (int[])parameters[1];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqRsEventRank() : base() {
		}
		
		public ReqRsEventRank(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
