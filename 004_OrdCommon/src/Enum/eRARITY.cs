namespace Ord.Common.Enum
{
	/// <summary>
	/// ユニットのレアリティ（星の数。マスタの Rarity）
	/// </summary>
	public enum eRARITY
	{
		NONE = 0,
		COMMON = 1,
		UNCOMMON = 2,
		RARE = 3,
		SUPER_RARE = 4,
		/// <summary>
		/// モンスター（敵ユニット）
		/// </summary>
		MONSTER,
		/// <summary>
		/// 表示の初期化
		/// </summary>
		INIT,
	}
}
