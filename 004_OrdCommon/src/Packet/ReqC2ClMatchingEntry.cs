/*
 * Packs a matching-entry request into a byte-keyed dictionary and back: user, region, version,
 * session key, point string, event and tutorial flag. Key 2 is used in neither direction. The six
 * point_ properties have no PacketParameter attribute and GetPacket does not write them. They
 * travel only inside mkey_point, which EncodeString builds from them and DecodeString unpacks into
 * them through Utility. So EncodeString must run before GetPacket, and DecodeString after
 * SetValue, for the two forms to agree.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ReqC2ClMatchingEntry : PacketBase
	{
		[PacketParameter(Code=0,IsOptional=false)]
		public int user_id
		{
			get;
			set;
		}
		[PacketParameter(Code=1,IsOptional=false)]
		public byte region_no
		{
			get;
			set;
		}
		[PacketParameter(Code=3,IsOptional=false)]
		public string version
		{
			get;
			set;
		}
		[PacketParameter(Code=4,IsOptional=false)]
		public string session_key
		{
			get;
			set;
		}
		[PacketParameter(Code=5,IsOptional=false)]
		public string mkey_point
		{
			get;
			set;
		}
		[PacketParameter(Code=6,IsOptional=false)]
		public int event_id
		{
			get;
			set;
		}
		/// <summary>
		/// Not sent on its own; it reaches the wire only through EncodeString and mkey_point.
		/// </summary>
		public int point_godgame
		{
			get;
			set;
		}
		public int point_arena
		{
			get;
			set;
		}
		public int point_event
		{
			get;
			set;
		}
		public int point_black
		{
			get;
			set;
		}
		public int point_godrank
		{
			get;
			set;
		}
		public int point_emPoint
        {
            get;
            set;
        }
		
		[PacketParameter( Code=7,IsOptional=false)]
        public bool is_tutorial_compleate
        {
            get;
            set;
        }

		public ReqC2ClMatchingEntry()
			: base()
		{
			// Gives mkey_point a default so that a fresh packet sends six comma-separated values
			// under key 5 rather than null.
			ResetPointString();
		}
		
		public ReqC2ClMatchingEntry(Dictionary<byte, object> parameters)
			: base(parameters)
		{
			// The base constructor receives the dictionary; if mkey_point is still null
			// afterwards, the default string takes its place.
			if (mkey_point == null)
				ResetPointString();
		}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, this.user_id);
				parameters.Add(1, this.region_no);
				parameters.Add(3, this.version);
				parameters.Add(4, this.session_key);
				parameters.Add(5, this.mkey_point);
				parameters.Add(6, this.event_id);
                parameters.Add(7, this.is_tutorial_compleate);
			}
			catch (Exception e)
			{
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
				this.user_id = (int)parameters[0];
				// region_no is a byte here, so the stored value must be a boxed byte. A boxed int
				// fails the cast and makes SetValue return false.
				this.region_no = (byte)parameters[1];
				this.version = (string)parameters[3];
				this.session_key = (string)parameters[4];
				this.mkey_point = (string)parameters[5];
				this.event_id = (int)parameters[6];
                this.is_tutorial_compleate = (bool)parameters[7];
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
			get { return (byte)14; }
		}

		public void ResetPointString()
		{
			// The default string both constructors fall back to.
			this.mkey_point = "0,0,0,0,2,0";
		}
		
		public void EncodeString()
		{
			// Overwrites mkey_point from the current six point_ values, so set those first; this
			// string is what GetPacket sends under key 5.
			this.mkey_point = Utility.EncodePointString( point_godgame, point_arena, point_event, point_black, point_godrank, point_emPoint );
		}
		
		public bool DecodeString()
		{
			bool is_success = false;
			int _point_godgame, _point_arena, _point_event, _point_black, _point_godrank, _point_emPoint;
			// Asks Utility to parse mkey_point into six values. The point_ properties change only
			// when parsing succeeds; on failure they keep their earlier values and false is
			// returned.
			is_success = Utility.DecodePointString( this.mkey_point, out _point_godgame, out _point_arena, out _point_event, out _point_black, out _point_godrank, out _point_emPoint, 6 );
			if( is_success )
			{
				this.point_godgame = _point_godgame;
				this.point_arena = _point_arena;
				this.point_event = _point_event;
				this.point_black = _point_black;
				this.point_godrank = _point_godrank;
				this.point_emPoint = _point_emPoint;
			}
			return is_success;
		}
	}
}
