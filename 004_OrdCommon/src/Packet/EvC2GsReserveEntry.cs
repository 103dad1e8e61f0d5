/*
 * Carries twelve values as one packet and converts them to and from a byte-keyed dictionary, using
 * the Code in each property's PacketParameter attribute as its key. GetPacket writes keys 0
 * through 11 in order, and SetValue reads the same keys back with exact unboxing casts. The
 * attributes and both methods therefore have to change together. Code identifies the packet as 8.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class EvC2GsReserveEntry : PacketBase
	{
		[PacketParameter(Code=0,IsOptional=false)]
		public short result
		{
			get;
			set;
		}
		[PacketParameter(Code=1,IsOptional=false)]
		public string szHost
		{
			get;
			set;
		}
		[PacketParameter(Code=2,IsOptional=false)]
		public int room_id
		{
			get;
			set;
		}
		[PacketParameter(Code=3,IsOptional=false)]
		public int user_id
		{
			get;
			set;
		}
		[PacketParameter(Code=4,IsOptional=false)]
		public string entry_pass
		{
			get;
			set;
		}
		[PacketParameter(Code=5,IsOptional=false)]
		public bool bIsCreate
		{
			get;
			set;
		}
		[PacketParameter(Code=6,IsOptional=false)]
		public int region_no
		{
			get;
			set;
		}
		[PacketParameter(Code=7,IsOptional=false)]
		public int matching_index
		{
			get;
			set;
		}
		[PacketParameter(Code=8,IsOptional=false)]
		public string session_key
		{
			get;
			set;
		}
		[PacketParameter(Code=9,IsOptional=false)]
		public FieldMode field_mode
		{
			get;
			set;
		}
		[PacketParameter(Code=10,IsOptional=false)]
		public int event_id
		{
			get;
			set;
		}
		[PacketParameter(Code=11,IsOptional=false)]
		public int num_group
		{
			get;
			set;
		}

		public EvC2GsReserveEntry()
			: base()
		{
			
		}
		
		public EvC2GsReserveEntry(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				// Values are added as they stand, so a null szHost, entry_pass or session_key goes
				// in as a null entry rather than being skipped.
				parameters.Add(0, this.result);
				parameters.Add(1, this.szHost);
				parameters.Add(2, this.room_id);
				parameters.Add(3, this.user_id);
				parameters.Add(4, this.entry_pass);
				parameters.Add(5, this.bIsCreate);
				parameters.Add(6, this.region_no);
				parameters.Add(7, this.matching_index);
				parameters.Add(8, this.session_key);
				parameters.Add(9, this.field_mode);
				parameters.Add(10, this.event_id);
				parameters.Add(11, this.num_group);
			}
			catch (Exception e)
			{
				// On failure the error is recorded through the base class, and whatever was
				// already added is still returned.
				base.SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null)
				{
					return false;
				}
				// Each cast unboxes and needs the exact stored type. A boxed int under key 0
				// throws InvalidCastException instead of converting to short, and a missing key
				// throws KeyNotFoundException. Both land in the catch and return false, but
				// properties assigned before the failing key keep their new values.
				this.result = (short)parameters[0];
				this.szHost = (string)parameters[1];
				this.room_id = (int)parameters[2];
				this.user_id = (int)parameters[3];
				this.entry_pass = (string)parameters[4];
				this.bIsCreate = (bool)parameters[5];
				this.region_no = (int)parameters[6];
				this.matching_index = (int)parameters[7];
				this.session_key = (string)parameters[8];
				// The FieldMode cast succeeds only if the stored value is a FieldMode or its
				// underlying integral type.
				this.field_mode = (FieldMode)parameters[9];
				this.event_id = (int)parameters[10];
				this.num_group = (int)parameters[11];
			}
			catch (Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		public override byte Code
		{
			get { return (byte)8; }
		}
	}
}
