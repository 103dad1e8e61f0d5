namespace Ord.Common.Enum
{
	/// <summary>
	/// Text IDs of eTEXT.masterdata_data_base_window_text.
	/// </summary>
	public enum eCOMMON_DATA_BASE_WINDOW
	{
		GET_INFORMATION = 1,
		OPEN_NEWS,
	}
}
