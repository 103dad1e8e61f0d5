namespace Ord.Common.Enum
{
	/// <summary>
	/// Kind of a quest chapter (MQuestChapter Chapter_kind).
	/// </summary>
	public enum eQUEST_KIND
	{
		TUTORIAL = 1,
		STORY,
		EVENT,
	}
}
