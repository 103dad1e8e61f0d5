/*
 * Carries one byte region number to and from a byte-keyed dictionary under key 0, which matches
 * its PacketParameter code. GetPacket builds the dictionary and SetValue unpacks it.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;


namespace Ord.Common.Packet
{
	public class ReqC2ClGameServerAddress : PacketBase
	{
		/// <summary>
		/// コード
		/// </summary>
		public override byte Code
		{
			get { return 18; }
		}


		/// <summary>
		/// リージョン番号。「ServerDefine.h」を参照
		/// </summary>
		[PacketParameter(Code = 0, IsOptional = false)]
		public Byte region_no { get; set; }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqC2ClGameServerAddress() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqC2ClGameServerAddress(Dictionary<Byte, Object> parameters) : base(parameters)
		{
		}


		/// <summary>
		/// パケットに格納する
		/// </summary>
		/// <returns>格納したパケット</returns>
		public override Dictionary<Byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<Byte, Object>();

			try
			{
				// The value is boxed as Byte, which is exactly what the unboxing cast in SetValue
				// expects.
				parameters.Add((Byte)0, region_no);
			}
			catch (Exception ex)
			{
				SetErrorMessage(false, ex.ToString());
			}

			return parameters;
		}

		/// <summary>
		/// パケットから値をセットする
		/// </summary>
		/// <param name="parameters">セットするパケット</param>
		/// <returns>「成功: true」「失敗: false」</returns>
		public override Boolean SetValue(Dictionary<Byte, Object> parameters)
		{
			try
			{
				if (parameters == null)
				{
					return false;
				}

				// Unboxing needs an exact Byte, so a value boxed as Int32, such as 3, throws
				// InvalidCastException and the method returns false; a null dictionary returns
				// false without logging an error.
				region_no = (Byte)parameters[0];
			}
			catch (Exception ex)
			{
				SetErrorMessage(false, ex.ToString());
				return false;
			}

			return true;
		}
	}
}
