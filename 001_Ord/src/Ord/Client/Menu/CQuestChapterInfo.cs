/*
 * Holds the Inspector-assigned widgets and quest entries for one quest chapter, and finds entries
 * by quest ID with a linear scan of StoryInfo.
 */
namespace Ord.Client.Menu
{
	using System.Collections.Generic;
	using Ord.Client.Common;
	using Ord.Common;
	using UnityEngine;

	public class CQuestChapterInfo : MonoBehaviour
	{
		public bool MainStory;

		public int BeginCameraDistance;

		public int ChapterNo;

		public int StoryMax;

		public int StoryLimit;

		public UISprite ChapterIcon;

		public UISprite ChapterClear;

		public UISprite ChapterNewIcon;

		public UILabel ChapterName;

		public List<cQuestInfo> StoryInfo;

		/// <summary>
		/// Stops at the first entry whose QuestID matches, so duplicates make no difference; an
		/// empty list gives false.
		/// </summary>
		public bool CheckQuestID(int questID)
		{
			for (int i = 0; i < this.StoryInfo.Count; i++)
			{
				if (this.StoryInfo[i].QuestID == questID)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first matching entry, or null when none matches, so callers must check
		/// before using its widgets.
		/// </summary>
		public cQuestInfo GetQuestInfo(int questID)
		{
			for (int i = 0; i < this.StoryInfo.Count; i++)
			{
				if (this.StoryInfo[i].QuestID == questID)
				{
					return this.StoryInfo[i];
				}
			}
			return null;
		}

		[System.Serializable]
		public class cQuestInfo
		{
			public int QuestID;

			public Transform StoryPlace;

			public UISprite StoryClear;

			public UISprite StoryIcon;

			public UISprite StoryNew;

			public UILabel StoryName;
		}
	}
}
