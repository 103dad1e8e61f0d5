/*
 * Defines four responses, codes 26, 120, 121 and 122, which move typed properties to and from
 * byte-keyed dictionaries through GetPacket and SetValue. Three of them carry only a short result
 * under key 0. The session-check packet adds a status, an update time and a session key under keys
 * 1 to 3, and all four of its keys are required. SetValue returns false on a null dictionary, or
 * on any missing or mistyped key after passing the exception text to SetErrorMessage.
 */
using System;
using System.Collections.Generic;

using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class ResToC2SendSvInfo : ResPacketBase
	{
		public override byte Code { get { return 26; } }
		
		[PacketParameter(Code = 0, IsOptional = false)]
		public short result{ get; set; }
		
		public ResToC2SendSvInfo(){}
		public ResToC2SendSvInfo(Dictionary<byte, object> parameters) : base(parameters) {}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, result);
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null) return false;
				// The stored value must be a boxed short; a boxed int fails the unbox, and the
				// method returns false.
				result = (short)parameters[ 0 ];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	public class ResToC2SessionCheck : ResPacketBase
	{
		public override byte Code { get { return 120; } }
		[PacketParameter(Code = 0, IsOptional = false)]
		public short result{ get; set; }
		[PacketParameter(Code = 1, IsOptional = false)]
		public eSESSION_STATUS status{ get; set; }
		[PacketParameter(Code = 2, IsOptional = false)]
		public long date_update{ get; set; }
		[PacketParameter(Code = 3, IsOptional = false)]
		public string session_key{ get; set; }

		/// <summary>
		/// status defaults to ESS_ERROR instead of the enum's zero value until a received value is
		/// assigned.
		/// </summary>
		public ResToC2SessionCheck(){status = eSESSION_STATUS.ESS_ERROR;}
		/// <summary>
		/// The body runs after the base constructor, so status ends as ESS_ERROR whatever
		/// base(parameters) did with the dictionary. SetValue must run afterwards for the received
		/// status to take effect.
		/// </summary>
		public ResToC2SessionCheck(Dictionary<byte, object> parameters) : base(parameters) {status = eSESSION_STATUS.ESS_ERROR;}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, result);
				// status is boxed as the enum type and date_update as a long, which matches the
				// unboxing in SetValue.
				parameters.Add(1, status);
				parameters.Add(2, date_update);
				parameters.Add(3, session_key);
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if (parameters == null) return false;
				result = (short)parameters[ 0 ];
				// If reading fails at a later key, status and result have already been overwritten
				// while the remaining properties keep their old values.
				status = (eSESSION_STATUS)parameters[ 1 ];
				date_update = (long)parameters[ 2 ];
				// This is a reference cast, so a null at key 3 passes and leaves session_key null,
				// while a non-string value throws.
				session_key = (string)parameters[ 3 ];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	public class ResToC2UpdateMPoint : ResPacketBase
	{
		public override byte Code { get { return 121; } }
		[PacketParameter(Code = 0, IsOptional = false)]
		public short result{ get; set; }

		public ResToC2UpdateMPoint(){}
		public ResToC2UpdateMPoint(Dictionary<byte, object> parameters) : base (parameters) {}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, result);
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if (parameters == null) return false;
				// A missing key 0 throws KeyNotFoundException, which the catch turns into false.
				result = (short)parameters[ 0 ];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}

	public class ResToC2UpdateSession : ResPacketBase
	{
		public override byte Code { get { return 122; } }
		[PacketParameter(Code = 0, IsOptional = false)]
		public short result{ get; set; }

		public ResToC2UpdateSession(){}
		public ResToC2UpdateSession(Dictionary<byte, object> parameters) : base (parameters) {}

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(0, result);
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue( Dictionary<byte, object> parameters )
		{
			try
			{
				if (parameters == null) return false;
				// The same rule applies as in the other result-only packets: key 0 must hold a
				// boxed short, or the method returns false.
				result = (short)parameters[ 0 ];
			}
			catch (Exception e)
			{
				SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
	}
}
