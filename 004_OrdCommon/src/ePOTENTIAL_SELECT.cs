namespace Ord.Common
{
	/// <summary>
	/// 通常ガチャの特性リストの区分
	/// </summary>
	public enum ePOTENTIAL_SELECT : byte
	{
		/// <summary>
		/// Starts at 1, so A = 2 and B = 3.
		/// </summary>
		D = 1,
		/// <summary>
		/// コスト12
		/// </summary>
		A,
		/// <summary>
		/// コスト16
		/// </summary>
		B
	}
}
