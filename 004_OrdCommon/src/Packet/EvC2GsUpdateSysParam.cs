/*
 * Carries a status code and a binary-serialized event dictionary as a keyed parameter dictionary.
 * SetClsEventDictionary or SetValue fills the fields, GetPacket produces the wire form, and
 * GetClsEventDictionary rebuilds the object from the stored bytes.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

//更新成功/失敗通知
namespace Ord.Common.Packet
{
	public class EvC2GsUpdateSysParam : PacketBase
	{
		public override byte Code { get { return 11; } }

		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> dicPacket = new Dictionary<byte, object>();
			try
			{
				// Keys 0 and 1 must match the attribute Codes below and the indexes SetValue
				// reads.
				dicPacket.Add(0, result);
				dicPacket.Add(1, event_data);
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
				// A missing key or wrong boxed type, such as an int instead of Int16, throws and
				// is caught below, so the method returns false.
				result = (Int16)parameters[0];
				event_data = (byte[])parameters[1];
			}
			catch (Exception ex)
			{
				this.SetErrorMessage(false, ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		///  result.
		/// </summary>
		[PacketParameterAttribute(Code = 0, IsOptional = false)]
		public Int16 result { get; set; }

		/// <summary>
		///  event_data.
		/// </summary>
		[PacketParameterAttribute(Code = 1, IsOptional = false)]
		public byte[] event_data { get; set; }

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public EvC2GsUpdateSysParam() { }

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvC2GsUpdateSysParam(Dictionary<byte, object> parameters) : base(parameters) { }





		public clsEmEventDictionary GetClsEventDictionary()
		{
			clsEmEventDictionary result;
			// A null event_data makes the stream constructor throw, and nothing here catches it.
			using (MemoryStream inputStream = new MemoryStream(event_data))
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new CSerializeBinder(typeof(clsEmEventDictionary));
				result = (clsEmEventDictionary)bf.Deserialize(inputStream); 	
			}

			return result;
		}

		public void SetClsEventDictionary(clsEmEventDictionary emEventDictionary)
		{
			using (MemoryStream outputStream = new MemoryStream())
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(outputStream, emEventDictionary);
				// ToArray copies only the written bytes, leaving no spare buffer space.
				event_data = outputStream.ToArray();
			}
		}
	}
}
