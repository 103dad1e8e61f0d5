/*
 * Bundles several packets into one packet with code 0, keeping their codes and dictionaries in two
 * parallel arrays where the same index describes the same packet. StorePackets fills the arrays,
 * GetPacket and SetValue turn them into and out of a dictionary under keys 0 and 1, and
 * GetEventDataArray pairs them back up as EventData items. Errors are caught and recorded through
 * the base error message, which clears IsValid.
 */
using System;
using System.Collections.Generic;

namespace Garnorex.Photon.Packet
{
	/// <summary>
	/// パケットの集合を表すクラス
	/// </summary>
	public partial class PacketCollection : PacketBase
	{
		public const byte PacketCode = 0;

		// 識別子
		private const byte ParameterCode_Codes = 0;
		private const byte ParameterCode_Collection = 1;

		public override byte Code
		{
			get { return PacketCode; }
		}

		/// <summary>
		/// Collectionで統括できないパケットを混在させないように、集合を区別するための識別コード
		/// </summary>
		[PacketParameter(Code = ParameterCode_Codes, IsOptional = false)]
		public byte[] Codes { get; set; }

		/// <summary>
		/// [Code]に対応するパケットのパラメータ
		/// </summary>
		[PacketParameter(Code = ParameterCode_Collection, IsOptional = false)]
		public Dictionary<byte, object>[] Parameters { get; set; }

		public PacketCollection()
			: base()
		{ }

		public PacketCollection(Dictionary<byte, object> parameters)
			: base(parameters)
		{ }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add(ParameterCode_Codes, this.Codes);
				parameters.Add(ParameterCode_Collection, this.Parameters);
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
				// A missing key or wrong value type throws; the catch records it and returns
				// false, while null input returns false without changing IsValid.
				this.Codes = (byte[])parameters[ParameterCode_Codes];
				this.Parameters = (Dictionary<byte, object>[])parameters[ParameterCode_Collection];
			}
			catch (Exception e)
			{
				base.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// パケットの集合をCollectionに格納する
		/// </summary>
		public void StorePackets(PacketBase[] packets)
		{
			try
			{
				// For example, three packets give two arrays of length 3; a null entry stops the
				// loop, leaving later slots unset.
				Codes = new byte[packets.Length];
				Parameters = new Dictionary<byte, object>[packets.Length];

				for (int ii = 0; ii < packets.Length; ii++)
				{
					Codes[ii] = packets[ii].Code;
					Parameters[ii] = packets[ii].GetPacket();
				}
			}
			catch (Exception e)
			{
				SetErrorMessage(e.ToString());
			}
		}

		/// <summary>
		/// EventData集合を取得する
		/// </summary>
		public EventData[] GetEventDataArray()
		{
			EventData[] eventData = null;
			try
			{
				// A mismatch only records an error, so the loop still runs: extra Parameters
				// entries are ignored, and a shorter Parameters array throws, leaving trailing
				// nulls in the returned array.
				if (Codes.Length != Parameters.Length)
				{
					SetErrorMessage("PacketCollection is not consistent");
				}

				eventData = new EventData[Codes.Length];
				for (int ii = 0; ii < Codes.Length; ii++)
				{
					eventData[ii] = new EventData(Codes[ii], Parameters[ii]);
				}
			}
			catch (Exception e)
			{
				SetErrorMessage(e.ToString());
			}
			return eventData;
		}

		public class EventData
		{
			public byte Code { get; private set; }

			/// <summary>
			/// Dictionary形式のパラメータ
			/// </summary>
			public Dictionary<byte, object> Parameters { get; private set; }

			internal EventData(byte code, Dictionary<byte, object> parameters)
			{
				this.Code = code;
				// The dictionary is stored by reference, so later changes through the collection
				// show here.
				this.Parameters = parameters;
			}
		}
	}
}
