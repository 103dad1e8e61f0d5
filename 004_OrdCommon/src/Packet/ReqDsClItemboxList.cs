/*
 * Carries an item box list request whose own value is page_no at key 3, sent and read alongside
 * the ReqPlayerData values at keys 0 to 2.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// アイテムボックス一覧要求（キー3以降）
	/// </summary>
	public class ReqDsClItemboxList : ReqPlayerData {
		//Order
		//Code, page_no, user_id, session_key, player_data
		public override Byte Code { get { return 95; } }
		
		/// <summary>
		/// Code 3 matches the key GetPacket and SetValue use for page_no. Keys 0 to 2 belong to the
		/// parent values, so this class's keys start at 3.
		/// </summary>
		[PacketParameter(Code=3,IsOptional=false)]
		public int page_no{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(3, this.page_no);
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
				
				// page_no is set before the parent keys are read, so if key 0 is then missing,
				// SetValue returns false but page_no already holds the new value.
				this.page_no = (int)parameters[3];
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

		
		public ReqDsClItemboxList() : base() {
		}
		
		public ReqDsClItemboxList(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
