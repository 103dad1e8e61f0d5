/*
 * Wraps one integer emotion ID for transfer: GetPacket puts it under key 0, matching its
 * PacketParameter code, and SetValue reads it back from the same key.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;


namespace Ord.Common.Packet
{
	public class ReqEmotion : PacketBase
	{
		/// <summary>
		/// コード
		/// </summary>
		public override byte Code
		{
			get { return 12; }
		}


		/// <summary>
		/// ??ID
		/// </summary>
		[PacketParameter(Code = 0, IsOptional = false)]
		public Int32 emotion_id { get; set; }


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqEmotion() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ReqEmotion(Dictionary<Byte, Object> parameters) : base(parameters)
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
				// An exception here is logged rather than thrown, so the caller still receives the
				// dictionary, empty if the add failed.
				parameters.Add((Byte)0, emotion_id);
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

				// A dictionary that lacks key 0, or holds a value not boxed as Int32, makes this
				// line throw and the method return false.
				emotion_id = (Int32)parameters[0];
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
