/*
 * Fills one row of a god-rank ranking list from an ArgData value. Setup stores the data, then sets
 * the face icon, the labels, the god-rank badge, the own-row toggles and the background through
 * private helpers. Each helper reads its UI references from the serialized CAttachObject. Clear
 * and ClearLabel blank the row, and OnClickPlayerPage hands the stored user ID to the callback
 * carried in that data.
 */
namespace Ord.Client.Menu
{
	using Ord.Client.Render;
	using Ord.Client.Render.UI;
	using Ord.Common;
	using System;
	using System.Runtime.CompilerServices;
	using UnityEngine;

	public class CUIGodRankRankingItem : MonoBehaviour
	{
		private static readonly string EXP_FORMAT = "{0} EXP";
        [SerializeField, Header("参照オブジェクト設定 ※触らない")]
        private CAttachObject m_cAttach;

		/// <summary>
		/// Never returns null: if the serialized container is missing, an empty one is created, and
		/// all of its references are null.
		/// </summary>
		private CUIGodRankRankingItem.CAttachObject Attach
		{
			get
			{
				if (this.m_cAttach == null)
				{
					this.m_cAttach = new CUIGodRankRankingItem.CAttachObject();
				}
				return this.m_cAttach;
			}
		}

		private CUIGodRankRankingItem.ArgData Data { get; set; }

		public void Setup(CUIGodRankRankingItem.ArgData data)
		{
			// Kept because OnClickPlayerPage later reads UserID and OnClickAct from it.
			this.Data = data;
			this.SetIcon(this.Data.FaceIconID);
			string text = TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, this.Data.PlayerTitleID);
			// N0 uses the current culture's group separators, so 12345 shows as 12,345 under an
			// en-US culture.
			this.SetLabelText(this.Data.Rank.ToString(), this.Data.Name, this.Data.Exp.ToString("N0"), text);
			this.Attach.godRankIcon.SetGodRankIcon(this.Data.GodRank);
			// The own row hides the player-page button and shows the player marker sprite; other
			// rows get the opposite.
			this.Attach.playerPageButton.SetActive(!this.Data.IsMine);
			this.Attach.playerSprite.gameObject.SetActive(this.Data.IsMine);
			this.ChangeBG(this.Data.Rank);
		}

		private void SetIcon(int iconID)
		{
			string cardNo2Name = CRenderDef.GetCardNo2Name(iconID);
			this.Attach.faceIcon.mainTexture = null;
			CRenderDef.SetUITexture(this.Attach.faceIcon, cardNo2Name, cardNo2Name);
		}

		private void ChangeBG(int rank)
		{
			// Ranks below 5 are cast straight to the enum, so 1 to 3 pick First to Third and 4
			// picks Other; 5 and above pick Other. The -1 check has to come after the cast,
			// because -1 also passes rank < 5.
			CUIGodRankRankingItem.RankingRank rankingRank = (rank < 5) ? (CUIGodRankRankingItem.RankingRank)rank : CUIGodRankRankingItem.RankingRank.Other;
			if (rank == -1)
			{
				rankingRank = CUIGodRankRankingItem.RankingRank.Other;
			}
			// Only entries whose Rank matches are shown and all others are hidden; if none match,
			// no background is visible.
			for (int i = 0; i < this.Attach.RankBGAry.Length; i++)
			{
				bool active = rankingRank == this.Attach.RankBGAry[i].Rank;
				this.Attach.RankBGAry[i].bgSprite.gameObject.SetActive(active);
			}
		}

		public void Clear()
		{
			this.Attach.faceIcon.mainTexture = null;
			this.ClearLabel();
		}

		public void ClearLabel()
		{
			string text = string.Empty;
			// The EXP label still goes through the format, so a cleared row reads " EXP" rather
			// than nothing.
			this.SetLabelText(text, text, text, text);
		}

		private void SetLabelText(string rankText, string nameText, string expText, string playerTitleText)
		{
			this.Attach.rankLabel.text = rankText;
			this.Attach.nameLabel.text = nameText;
			this.Attach.expLabel.text = string.Format(EXP_FORMAT, expText);
			this.Attach.playerTitleLabel.text = playerTitleText;
		}

		public void OnClickPlayerPage()
		{
			// Does nothing when no callback was supplied in the data.
			if (this.Data.OnClickAct != null)
			{
				this.Data.OnClickAct(this.Data.UserID);
			}
		}

		public enum RankingRank
		{
			First = 1,
			Second,
			Third,
			Other = 4,
			Max = 5
		}

		[Serializable]
		public class CAttachObject
		{
			public UILabel rankLabel;
			public UILabel nameLabel;
			public UILabel expLabel;
			public UILabel playerTitleLabel;
			public UISprite playerSprite;
			public UITexture faceIcon;
			public CUIGodRankIcon godRankIcon;
			public GameObject playerPageButton;
			public CUIGodRankRankingItem.RankBG[] RankBGAry;
		}

		/// <summary>
		/// Pairs a background sprite with the rank that shows it; ChangeBG scans the array for
		/// matching entries.
		/// </summary>
		[Serializable]
		public struct RankBG
		{
			public CUIGodRankRankingItem.RankingRank Rank;
			public UISprite bgSprite;
		}

		public struct ArgData
		{
			public int UserID;
			public int Rank;
			public int Exp;
			public int PlayerTitleID;
			public int GodRank;
			public int FaceIconID;
			public string Name;
			public bool IsMine;
			public Action<int> OnClickAct;

			/// <summary>
			/// The parameter order differs from the field order: name comes third and exp fourth.
			/// </summary>
			public ArgData(int _userID, int _rank, string _name, int _exp, bool _isMine, int _playerTitleID, int _godRank, int _faceIconID, Action<int> _act)
			{
				this.UserID = _userID;
				this.Rank = _rank;
				this.Name = _name;
				this.Exp = _exp;
				this.IsMine = _isMine;
				this.PlayerTitleID = _playerTitleID;
				this.GodRank = _godRank;
				this.FaceIconID = _faceIconID;
				this.OnClickAct = _act;
			}
		}
	}
}
