/*
 * Carries one int array, aryTargetUser, under key 0 of a byte-keyed parameter dictionary.
 * GetPacket writes it and SetValue reads it back, so the key must stay equal to the property's
 * PacketParameterAttribute Code.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Ord.Common.Packet
{
	public class EvC2DsOrderClearPlayerdata : PacketBase
	{
		public override byte Code { get { return 14; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				// A null array is stored as a null value, and nothing here checks its length or
				// contents.
				dicPacket.Add(0, aryTargetUser);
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
				// The value must be a boxed int[]. A missing key 0 or another array type throws,
				// and the catch records the message and returns false.
				aryTargetUser = (int[])parameters[0];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  aryTargetUser.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public int[] aryTargetUser { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvC2DsOrderClearPlayerdata() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvC2DsOrderClearPlayerdata(Dictionary<byte, object> parameters) : base(parameters) { }
	}
}
