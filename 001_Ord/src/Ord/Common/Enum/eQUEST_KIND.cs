namespace Ord.Common.Enum
{
	/// <summary>
	/// Kind of a quest chapter (MQuestChapter Chapter_kind): the eCHAPTER_KIND_NAME numbers (EVENT
	/// chapters take the unit-study colour in CQuest, so they are the unit-study chapters).
	/// </summary>
	public enum eQUEST_KIND
	{
		TUTORIAL = (int)eCHAPTER_KIND_NAME.QUEST_CHAPTER_TUTORIAL,
		STORY = (int)eCHAPTER_KIND_NAME.QUEST_CHAPTER_STORY,
		EVENT = (int)eCHAPTER_KIND_NAME.QUEST_CHAPTER_UNIT_STUDY,
	}
}
