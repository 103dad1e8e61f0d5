/*
 * Moves five values, user_id, session_key, b_create, platform and region_no, through keys 0 to 4
 * of a byte-keyed dictionary. GetPacket writes them in key order and SetValue reads them back with
 * casts. Each key must match the Code on its property, and the value types must agree on both
 * sides. A failed read records the exception through SetErrorMessage and returns false.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class EvC2DsOrderLoadPlayerdata : PacketBase
	{
		public override byte Code { get { return 13; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				dicPacket.Add(0, user_id);
				dicPacket.Add(1, session_key);
				dicPacket.Add(2, b_create);
				dicPacket.Add(3, platform);
				dicPacket.Add(4, region_no);
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
			}
			return dicPacket;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) { return false; }// Don't allow null
				// Fields are assigned one at a time, so if a later cast fails, the earlier ones
				// already hold the new values when false is returned.
				user_id = (int)parameters[0];
				session_key = (string)parameters[1];
				b_create = (bool)parameters[2];
                // Unboxing to ePLATFORM works for a boxed ePLATFORM or a boxed value of its
                // underlying integer type; any other type throws InvalidCastException.
                platform = (ePLATFORM)parameters[3];
                region_no = (int)parameters[4];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  user_id.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public int user_id { get; set; }

		/// <summary>
		///  session_key.
		/// </summary>
		[PacketParameterAttribute(Code = 1, IsOptional = false)]
		public string session_key { get; set; }

		/// <summary>
		///  b_create.
		/// </summary>
		[PacketParameterAttribute(Code = 2, IsOptional = false)]
		public bool b_create { get; set; }

		/// <summary>
		///  platform.
		/// </summary>
		[PacketParameterAttribute(Code = 3, IsOptional = false)]
        public ePLATFORM platform { get; set; }

		/// <summary>
		///  region_no.
		/// </summary>
		[PacketParameterAttribute(Code = 4, IsOptional = false)]
		public int region_no { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvC2DsOrderLoadPlayerdata() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvC2DsOrderLoadPlayerdata(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
