using System;
using System.Collections.Generic;

namespace Garnorex.Photon.Packet
{
	/// <summary>
	/// パケットの基本クラス
	/// </summary>
	
	[Serializable]
	public abstract class PacketBase
	{
		private string errorMessage;

		/// <summary>
		/// パケットを識別するコード
		/// </summary>
		public abstract byte Code { get; }

		/// <summary>
		/// Dictionary形式のパラメータをパケットにセットする
		/// </summary>
		public abstract bool SetValue(Dictionary<byte, object> parameters);

		/// <summary>
		/// パケットをDictionary形式で返す
		/// </summary>
		public abstract Dictionary<byte, object> GetPacket();

		public static string getCacheTypeName()
		{
			return "None";
		}

		public static int getRefSize()
		{
			return 0;
		}

		/// <summary>
		/// エラーが起きたかを表すプロパティ
		/// </summary>
		public bool IsValid { get; private set; }

		public PacketBase()
		{
			// Packets start valid; only SetErrorMessage changes this.
			IsValid = true;
		}

		public PacketBase(Dictionary<byte, object> parameters)
		{
			IsValid = true;
			// SetValue is abstract, so the derived override runs here, before the derived
			// constructor body. Its return value is ignored, so failures show only through IsValid
			// and the error message.
			this.SetValue(parameters);
		}

		/// <summary>
		/// エラーメッセージをセットする
		/// </summary>
		protected void SetErrorMessage(string errorMessage)
		{
			// This form always marks the packet invalid.
			this.SetErrorMessage(false, errorMessage);
		}

		/// <summary>
		/// エラーメッセージをセットする
		/// </summary>
		protected void SetErrorMessage(bool valid, string errorMessage)
		{
			// Passing true records a message while the packet stays valid.
			this.IsValid = valid;
			this.errorMessage = errorMessage;
		}

		/// <summary>
		/// エラーメッセージを取得する
		/// </summary>
		public string GetErrorMessage()
		{
			// Callers always get a non-null string, which is empty when no error was set.
			return (errorMessage == null)? string.Empty: errorMessage;
		}
	}

	/// <summary>
	/// パケットの属性
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PacketParameterAttribute : Attribute
	{
		/// <summary>
		/// 識別変数
		/// </summary>
		public byte Code { get; set; }

		/// <summary>
		/// パラメータが省略可能であるか？
		/// </summary>
		public bool IsOptional { get; set; }
	}
}
