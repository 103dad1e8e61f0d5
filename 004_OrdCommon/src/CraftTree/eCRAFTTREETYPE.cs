namespace Ord.Common.CraftTree
{
	/// <summary>
	/// ユニットツリーのタイプ
	/// </summary>
	public enum eCRAFTTREETYPE
	{
		/// <summary>
		/// 初期化前
		/// </summary>
		NONE = 0,
		/// <summary>
		/// ユニットか特性
		/// </summary>
		UNIT = 1,
		/// <summary>
		/// The tree types are numbered explicitly, so reordering them does not change their values.
		/// </summary>
		START = 2,
		/// <summary>
		/// ワープリスタート？
		/// </summary>
		WARPDESTINATION = 3,
		/// <summary>
		/// ワープ終端
		/// </summary>
		WARPSOURCE = 4
	}
}
