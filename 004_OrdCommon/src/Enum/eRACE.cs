namespace Ord.Common.Enum
{
	/// <summary>
	/// ユニットの種族（マスタの Potential_race。0 は種族なし、1 から 18 が種族）
	/// </summary>
	public enum eRACE
	{
		NONE = 0,
		FLYER = 1,
		/// <summary>
		/// 種族の数（配列の大きさ）
		/// </summary>
		NUM = 19,
	}
}
