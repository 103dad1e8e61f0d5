/*
 * Carries a unit status request: an int array list_serial at key 3 and a byte array list_status at
 * key 4, plus the ReqPlayerData values at keys 0 to 2.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// ユニット状態設定要求（キー3以降）
	/// </summary>
	public class ReqDsSetUnitStatus : ReqPlayerData {
		//Order
		//Code, list_serial, list_status, user_id, session_key, player_data
		public override Byte Code { get { return 89; } }
		
		[PacketParameter(Code=3,IsOptional=false)]
		public int[] list_serial{get;set;}
		
		/// <summary>
		/// Each list_status entry is a byte, so each holds 0 to 255. Both arrays pass through
		/// GetPacket and SetValue as they are, and neither method compares their lengths.
		/// </summary>
		[PacketParameter(Code=4,IsOptional=false)]
		public byte[] list_status{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(3, this.list_serial);
				p.Add(4, this.list_status);
				//Parent
				p.Add(0, this.user_id);
				p.Add(1, this.session_key);
				if (this.player_data != null)
					p.Add(2, this.player_data);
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
				
				this.list_serial = (int[])parameters[3];
				// The cast needs a byte[] exactly, so an int[] at key 4 throws
				// InvalidCastException. By then list_serial has already been replaced when
				// SetValue returns false.
				this.list_status = (byte[])parameters[4];
				//Parent
				this.user_id = (int)parameters[0];
				this.session_key = (String)parameters[1];
				if (parameters.ContainsKey(2))
					this.player_data = (Dictionary<byte, object>)parameters[2];
			}
			catch(Exception e) {
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		
		public ReqDsSetUnitStatus() : base() {
		}
		
		public ReqDsSetUnitStatus(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
