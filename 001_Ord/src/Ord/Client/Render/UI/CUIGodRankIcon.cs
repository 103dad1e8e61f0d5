/*
 * Displays a god rank as an icon sprite, a level label and a localized name, all derived from one
 * rank id through CRenderDef.GetGodRankParam and the text manager.
 */
namespace Ord.Client.Render.UI
{
	using Ord.Common;
	using Ord.Common.Enum;
	using UnityEngine;

	public class CUIGodRankIcon : MonoBehaviour
	{
		private UISprite m_spGodRank;
		private UILabel m_lGodRankName;
		private UILabel m_lGodRankLevel;

		private void Awake()
		{
			m_lGodRankLevel = transform.FindChild("RankNum").GetComponent<UILabel>();
			m_lGodRankName = transform.FindChild("RankNameLabel").GetComponent<UILabel>();
			m_spGodRank = transform.FindChild("Icon").GetComponent<UISprite>();
		}

		private void Update()
		{
		}

		public void SetGodRankIcon(int rankId)
		{
			// Ids outside 1 to 26 fall back to 1, so both 0 and 27 display rank 1.
			if (rankId <= 0 || rankId >= 27)
			{
				rankId = 1;
			}

			string spriteName = string.Empty;
			string rankLevel = string.Empty;
			CRenderDef.GetGodRankParam(ref spriteName, ref rankLevel, (eGOD_RANK_NAME)rankId);

			// Calling Awake here fills the references when this method runs before Unity has
			// called Awake, for example on an inactive object.
			if (m_spGodRank == null)
			{
				Awake();
			}

			m_spGodRank.spriteName = spriteName;
			m_lGodRankLevel.text = rankLevel;
			m_lGodRankName.text = TextManager.Instance.GetText(eTEXT.GOD_LEVEL, rankId);
		}

		public void SetGodRankIcon(eGOD_RANK_NAME rank)
		{
			SetGodRankIcon((int)rank);
		}
	}
}
