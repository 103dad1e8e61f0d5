namespace Ord.Common.Enum
{
	/// <summary>
	/// Commodity mark of a quest chapter (MQuestChapter Quest_commodity).
	/// </summary>
	public enum eQUEST_COMMODITY
	{
		RECOMMEND = 1,
	}
}
