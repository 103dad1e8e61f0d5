/*
 * Carries a stamp event as an id plus three 16-bit coordinates, mapped to and from a byte-keyed
 * dictionary under code 5. GetPacket writes keys 0 to 3, and SetValue reads the same keys back.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	public class EvStamp : PacketBase {
		//Order
		//Code, stamp_id, x, y, z
		public override Byte Code { get { return 5; } }
		
		[PacketParameter(Code=0,IsOptional=false)]
		public int stamp_id{get;set;}
		
		[PacketParameter(Code=1,IsOptional=false)]
		public Int16 x{get;set;}
		
		[PacketParameter(Code=2,IsOptional=false)]
		public Int16 y{get;set;}
		
		[PacketParameter(Code=3,IsOptional=false)]
		public Int16 z{get;set;}


		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(0, this.stamp_id);
				p.Add(1, this.x);
				p.Add(2, this.y);
				p.Add(3, this.z);
			}
			catch(Exception e) {
				// The exception text is handed to SetErrorMessage, and the possibly partial
				// dictionary is still returned.
				this.SetErrorMessage(false, e.ToString());
			}
			return p;
		}
		
		public override bool SetValue(Dictionary<byte, object> parameters) {
			try {
				if(parameters == null)
					return false;
				
				this.stamp_id = (int)parameters[0];
				// Unboxing needs the exact boxed type, so a coordinate sent as a boxed int rather
				// than Int16 throws and SetValue returns false. Fields assigned before that keep
				// their new values.
				this.x = (Int16)parameters[1];
				this.y = (Int16)parameters[2];
				this.z = (Int16)parameters[3];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public EvStamp() : base() {
		}
		
		public EvStamp(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
