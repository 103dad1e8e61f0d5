/*
 * Packs an achievement result as the ary_mid array inherited from PlayerDataResultCommon, sent
 * under key 1, with its own code 44. Only ary_mid travels; the base's mid_name and ary_create_date
 * are neither written nor read here.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// 実績
	/// </summary>
    [Serializable()]
	public class PlayerDataAchievement : global::Ord.Common.PlayerData.PlayerDataResultCommon
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerDataAchievement()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public PlayerDataAchievement(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			get { return 44; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
        /// <returns></returns>
		public override Dictionary<byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
			try
			{
				// Key 1 is left out when ary_mid is null, so the receiver sees no key rather than
				// a null value.
				if (this.ary_mid != null)
				{	// mid 取得対象
					parameters.Add((byte)1, this.ary_mid);
				}
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}
		/// <summary>
		/// パケット(ハッシュアレイ)をパースして値を設定する
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public override bool SetValue(System.Collections.Generic.Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null)
					return false;

				// Without key 1, ary_mid keeps whatever it held before, and SetValue still returns
				// true.
				if (parameters.ContainsKey((byte)1))
					// mid 取得対象
					this.ary_mid = (int[])parameters[(byte)1];
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
		#endregion
	}
}
