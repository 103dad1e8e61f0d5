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
		WARPSOURCE = 4,
		/// <summary>
		/// Markers the client's tree reads: an enabling marker (never warps), a warp, a link to other pages, a page lock.
		/// </summary>
		ENABLE = 5,
		WARP = 6,
		CT_LINK_OBJ = 7,
		CT_LOCK_OBJ = 8
	}
}
