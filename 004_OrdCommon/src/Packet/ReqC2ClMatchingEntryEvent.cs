/*
 * Encodes a matching-entry request under code 14 as six dictionary entries, keys 0 to 5 in field
 * order, and decodes the same layout in SetValue. The PacketParameter codes on the properties
 * equal these keys, so adding a field means keeping its attribute code, GetPacket key and SetValue
 * key the same.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	public class ReqC2ClMatchingEntryEvent : PacketBase {
		//Order
		//Code, user_id, region_no, version, session_key, mkey_point, event_id
		public override Byte Code { get { return 14; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public Byte region_no{get;set;}
		
		[PacketParameter(Code=2,IsOptional=false)]
		public String version{get;set;}
		
		[PacketParameter(Code=3,IsOptional=false)]
		public String session_key{get;set;}
		
		[PacketParameter(Code=4,IsOptional=false)]
		public String mkey_point{get;set;}
		
		[PacketParameter(Code=5,IsOptional=false)]
		public int event_id{get;set;}


		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.user_id);
				// region_no goes in as a boxed Byte, limited to 0 to 255, so a reader must unbox
				// it as Byte.
				p.Add(1, this.region_no);
				p.Add(2, this.version);
				p.Add(3, this.session_key);
				p.Add(4, this.mkey_point);
				p.Add(5, this.event_id);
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
				// An entry boxed as int, for example region 3 sent as int 3, fails this unbox and
				// makes SetValue return false.
				this.region_no = (Byte)parameters[1];
				this.version = (String)parameters[2];
				this.session_key = (String)parameters[3];
				this.mkey_point = (String)parameters[4];
				this.event_id = (int)parameters[5];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqC2ClMatchingEntryEvent() : base() {
		}
		
		public ReqC2ClMatchingEntryEvent(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
