/*
 * Carries a purchase-result update request with five values at keys 3 to 7, namely shop_region,
 * special_gacha and three exchange_ ints, plus the ReqPlayerData values at keys 0 to 2. GetPacket
 * boxes each value into a new dictionary. SetValue unboxes the values with exact casts and turns
 * any missing key or type mismatch into false through SetErrorMessage.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet {
	/// <summary>
	/// 購入結果の反映要求（キー3以降）
	/// </summary>
	public class ReqDsClUpdateStorebox : ReqPlayerData {
		//Order
		//Code, shop_region, special_gacha, exchange_level, exchange_potential, exchange_unit_serial, user_id, session_key, player_data
		public override Byte Code { get { return 94; } }
		
		[PacketParameter(Code=3,IsOptional=false)]
		public int shop_region{get;set;}
		
		/// <summary>
		/// special_gacha travels as a boxed bool, and SetValue casts key 4 with (bool), so an
		/// integer 0 or 1 there fails the cast.
		/// </summary>
		[PacketParameter(Code=4,IsOptional=false)]
		public bool special_gacha{get;set;}
		
		[PacketParameter(Code=5,IsOptional=false)]
		public int exchange_level{get;set;}
		
		[PacketParameter(Code=6,IsOptional=false)]
		public int exchange_potential{get;set;}
		
		[PacketParameter(Code=7,IsOptional=false)]
		public int exchange_unit_serial{get;set;}
		

		public override Dictionary<byte,object> GetPacket() {
			Dictionary<byte,object> p = new Dictionary<byte,object>();
			
			try {
				//set Code
				p.Add(3, this.shop_region);
				p.Add(4, this.special_gacha);
				p.Add(5, this.exchange_level);
				p.Add(6, this.exchange_potential);
				p.Add(7, this.exchange_unit_serial);
				//Parent
				p.Add(0, this.user_id);
				p.Add(1, this.session_key);
				// Only player_data is optional here; keys 3 to 7, 0 and 1 are always added.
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
				
				// Keys 3 to 7 are all required. If only key 7 is missing, keys 3 to 6 have already
				// been written to the properties when SetValue returns false.
				this.shop_region = (int)parameters[3];
				this.special_gacha = (bool)parameters[4];
				this.exchange_level = (int)parameters[5];
				this.exchange_potential = (int)parameters[6];
				this.exchange_unit_serial = (int)parameters[7];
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

		
		public ReqDsClUpdateStorebox() : base() {
		}
		
		public ReqDsClUpdateStorebox(Dictionary<byte, object> parameters)
			: base(parameters) {
		}
	}
}
