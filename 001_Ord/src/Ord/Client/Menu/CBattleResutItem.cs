/*
 * Drives one row of the battle result ranking. Awake finds the row's NGUI widgets by fixed child
 * paths and stores them in a ScoreBoard. The public setters and SetItemValue then write rank
 * digits, icons, names, colours and point totals into those widgets. The row has a default panel
 * and a detail panel, SwitchDetailView shows one at a time, and the crown setters keep the icons
 * on both panels in step. ResetData clears the in-use flag, SetItemValue sets it again, and
 * SetRender shows or hides the whole row from that flag, while the player page button reports the
 * row's stored user id to CBattleResultManager.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;
using Ord.Client.Render.Data;
using Ord.Client.Render.Data.RenderClass;


namespace Ord.Client.Menu
{
	public class CBattleResutItem : MonoBehaviour
	{

		[System.Serializable]
		protected class ScoreBoard
		{
			public DefaultData	m_DefaultData;
			public DetailData	m_DetailData;
			
			public UISprite		m_RankOneOnly;
			public UISprite		m_RankOne;
			public UISprite		m_RankTen;

			/// <summary>
			/// Last rank written by the Rank setter; nothing in this class reads it back.
			/// </summary>
			public int	m_Rank;
			public int	m_Id;
			public int	m_PartyId;

			public bool	m_isPlayer;

			/// <summary>
			/// Set by SetItemValue, cleared by ResetData, and read by SetRender to decide whether
			/// the row is visible.
			/// </summary>
			public bool	m_isUse;
			public ScoreBoard()
			{
				m_DefaultData = new DefaultData();
				m_DetailData = new DetailData();
				m_isUse = false;
			}
		}

		[System.Serializable]
		protected class DefaultData
		{
			public GameObject	goDefault;

			public UITexture	sPlayerIcon;
			public UISprite		sGodRankIcon;
			public CUnitAura	cUnitAura;

			public UILabel		lGodLevel;
			public UILabel		lUserName;
			public UILabel		lSecondName;
			public UISprite		sNamePlate;

			public UISprite		sPlayerPageButton;

			public UILabel		lTotalPoint;

			public UISprite		sCaptureIcon;
			public UISprite		sBattleIcon;
			public UISprite		sSkillIcon;
			public UISprite		sEtcIcon;
			public GameObject	goBonusGetIcon;

			public DefaultData()
			{
			}

		}

		[System.Serializable]
		protected class DetailData
		{
			public GameObject			goDetail;
			public PointInformation		CapturePt;
			public PointInformation		BattlePt;
			public PointInformation		SkillPt;
			public PointInformation		EtcPt;

			public DetailData()
			{
				CapturePt = new PointInformation();
				BattlePt = new PointInformation();
				SkillPt = new PointInformation();
				EtcPt = new PointInformation();
			}
		}

		[System.Serializable]
		protected class PointInformation
		{
			public UISprite Icon;
			public UILabel	Point;
	

			public PointInformation()
			{}

			/// <summary>
			/// Builds NGUI colour markup: with pName "A" and points "120" the label shows "A" in
			/// the first colour, then "：120pt" in white, each [-] closing the colour tag before it.
			/// </summary>
			public void SetLabel(string pName, string points)
			{
				this.Point.text = "[FFFF0F]" + pName + "[-][FFFFFF]：" + points + "pt[-]";
			}
		}

		/// <summary>
		/// Created in Awake; every setter and method below dereferences it, so none of them may run
		/// before Awake.
		/// </summary>
		private ScoreBoard	m_cScoreBoard;

		/// <summary>
		/// Ranks 1 to 3 set "Order_01" to "Order_03" on the single sprite, and other values below
		/// 10 set e.g. "OrderSmall_7"; values 10 to 30 are split across two digit sprites, and
		/// values above 30 change nothing, not even m_Rank.
		/// </summary>
		public int Rank
		{
			set
			{
				if( value < 10 )
				{
					switch(value)
					{
					case 1:
						m_cScoreBoard.m_RankOneOnly.spriteName = string.Format("Order_{0:D2}", value);
						break;
					case 2:
						m_cScoreBoard.m_RankOneOnly.spriteName = string.Format("Order_{0:D2}", value);
						break;
					case 3:
						m_cScoreBoard.m_RankOneOnly.spriteName = string.Format("Order_{0:D2}", value);
						break;
					default:
						m_cScoreBoard.m_RankOneOnly.spriteName = string.Format("OrderSmall_{0}", value);
						break;
					}

					m_cScoreBoard.m_RankOneOnly.gameObject.SetActive(true);
					m_cScoreBoard.m_Rank	= value;
				
				}
				else if( value <= 30 )
				{
					// For 23, one is 3 and ten is 2, giving "OrderSmall_3" on the ones sprite and
					// "OrderSmall_2" on the tens sprite.
					int one = (value%10);
					int ten	= (value/10);
					m_cScoreBoard.m_RankOne.spriteName	= string.Format("OrderSmall_{0}", one);
					m_cScoreBoard.m_RankTen.spriteName	= string.Format("OrderSmall_{0}", ten);

					m_cScoreBoard.m_RankOne.gameObject.SetActive(true);
					m_cScoreBoard.m_RankTen.gameObject.SetActive(true);
					m_cScoreBoard.m_Rank	= value;
				}
			}
		}

		/// <summary>
		/// Each crown setter toggles the icon on both the default and detail panels so the two
		/// views agree.
		/// </summary>
		public bool CaptureCrown
		{
			set
			{
				m_cScoreBoard.m_DefaultData.sCaptureIcon.gameObject.SetActive(value);
				m_cScoreBoard.m_DetailData.CapturePt.Icon.gameObject.SetActive(value);

			}
		}
		public bool BattleCrown
		{
			set
			{
				m_cScoreBoard.m_DefaultData.sBattleIcon.gameObject.SetActive(value);
				m_cScoreBoard.m_DetailData.BattlePt.Icon.gameObject.SetActive(value);
			}
		}
		public bool SkillCrown
		{
			set
			{
				m_cScoreBoard.m_DefaultData.sSkillIcon.gameObject.SetActive(value);
				m_cScoreBoard.m_DetailData.SkillPt.Icon.gameObject.SetActive(value);
			}
		}
		public bool EtcCrown
		{
			set
			{
				m_cScoreBoard.m_DefaultData.sEtcIcon.gameObject.SetActive(value);
				m_cScoreBoard.m_DetailData.EtcPt.Icon.gameObject.SetActive(value);
			}

		}

		/// <summary>
		/// Assigns whatever GetABTexture returns at once, and also hands it GetABUnitIllust, which
		/// replaces the texture whenever it is called with a non-null object.
		/// </summary>
		public string Icon
		{
			set
			{
				m_cScoreBoard.m_DefaultData.sPlayerIcon.mainTexture	= (Texture)CRenderDef.GetABTexture(value, GetABUnitIllust);
			}
		}

		public int PartyID
		{
			get{ return m_cScoreBoard.m_PartyId; }
		}

		public bool isPlayer
		{
			get { return m_cScoreBoard.m_isPlayer; }
		}

		public bool BonusGet
		{
			set
			{
				m_cScoreBoard.m_DefaultData.goBonusGetIcon.SetActive(value);
			}
		}

		/// <summary>
		/// icon and level start as "None" and empty and are passed by ref, so whatever
		/// CRenderDef.GetGodRankParam leaves in them goes to the sprite and the label.
		/// </summary>
		public int GodRank
		{
			set
			{
				string level	= string.Empty;
				string icon		= "None";
				CRenderDef.GetGodRankParam(ref icon, ref level, (eGOD_RANK_NAME)value);
				m_cScoreBoard.m_DefaultData.sGodRankIcon.spriteName	= icon;
				m_cScoreBoard.m_DefaultData.lGodLevel.text			= level;
			}
		}



		/// <summary>
		/// The three rank sprites are assigned only when their child exists; every other path is
		/// dereferenced without a check, so a missing child throws here.
		/// </summary>
		private void Awake()
		{
			m_cScoreBoard	= new ScoreBoard();

			if( base.transform.FindChild("RankBoard/Frame/RankOneOnly") != null )
			{
				m_cScoreBoard.m_RankOneOnly		= base.transform.FindChild("RankBoard/Frame/RankOneOnly").GetComponent<UISprite>();
			}
			if( base.transform.FindChild("RankBoard/Frame/RankOne") != null )
			{
				m_cScoreBoard.m_RankOne			= base.transform.FindChild("RankBoard/Frame/RankOne").GetComponent<UISprite>();
			}
			if( base.transform.FindChild("RankBoard/Frame/RankTen") != null )
			{
				m_cScoreBoard.m_RankTen			= base.transform.FindChild("RankBoard/Frame/RankTen").GetComponent<UISprite>();
			}

			m_cScoreBoard.m_DefaultData.goDefault		=base.transform.FindChild("RankBoard/Frame/Default").gameObject;
		
			m_cScoreBoard.m_DefaultData.sPlayerIcon		=base.transform.FindChild("RankBoard/Frame/Default/Face/FaceSprite"		).GetComponent<UITexture>();
			m_cScoreBoard.m_DefaultData.lGodLevel		=base.transform.FindChild("RankBoard/Frame/Default/Face/GodLevelLabel"	).GetComponent<UILabel>();
			m_cScoreBoard.m_DefaultData.sGodRankIcon	=base.transform.FindChild("RankBoard/Frame/Default/Face/GodLevelLabel/GodRankIcon").GetComponent<UISprite>();
			m_cScoreBoard.m_DefaultData.cUnitAura		=base.transform.FindChild("RankBoard/Frame/Default/Face/FaceSprite/UnitAura"		).GetComponent<CUnitAura>();
			
			m_cScoreBoard.m_DefaultData.lUserName		=base.transform.FindChild("RankBoard/Frame/Default/Name/UserName"		).GetComponent<UILabel>();
			m_cScoreBoard.m_DefaultData.lSecondName		=base.transform.FindChild("RankBoard/Frame/Default/Name/SecondName"		).GetComponent<UILabel>();
			m_cScoreBoard.m_DefaultData.sNamePlate		=base.transform.FindChild("RankBoard/Frame/Default/Name"				).GetComponent<UISprite>();
			m_cScoreBoard.m_DefaultData.sPlayerPageButton=base.transform.FindChild("RankBoard/Frame/Default/PlayerPageButton"	).GetComponent<UISprite>();
			// Registers the click handler once per row; it reports m_Id, which SetItemValue fills
			// in later.
			EventDelegate.Add(m_cScoreBoard.m_DefaultData.sPlayerPageButton.GetComponent<UIButton>().onClick, OnPushPlayerPageButton);

			m_cScoreBoard.m_DefaultData.lTotalPoint		=base.transform.FindChild("RankBoard/Frame/Default/TotalPt/Label"		).GetComponent<UILabel>();
			
			m_cScoreBoard.m_DefaultData.sCaptureIcon	=base.transform.FindChild("RankBoard/Frame/Default/Crown/Capture"		).GetComponent<UISprite>();
			m_cScoreBoard.m_DefaultData.sBattleIcon		=base.transform.FindChild("RankBoard/Frame/Default/Crown/Battle"		).GetComponent<UISprite>();
			m_cScoreBoard.m_DefaultData.sSkillIcon		=base.transform.FindChild("RankBoard/Frame/Default/Crown/Skill"			).GetComponent<UISprite>();
			m_cScoreBoard.m_DefaultData.sEtcIcon		=base.transform.FindChild("RankBoard/Frame/Default/Crown/Etc"			).GetComponent<UISprite>();

			m_cScoreBoard.m_DefaultData.goBonusGetIcon	= base.transform.FindChild("RankBoard/Frame/Default/BonusGet").gameObject;

			// 詳細
			m_cScoreBoard.m_DetailData.goDetail			= base.transform.FindChild("RankBoard/Frame/Detail").gameObject;

			m_cScoreBoard.m_DetailData.CapturePt.Icon	=base.transform.FindChild("RankBoard/Frame/Detail/CapturePt/Crown").GetComponent<UISprite>();
			m_cScoreBoard.m_DetailData.CapturePt.Point	=base.transform.FindChild("RankBoard/Frame/Detail/CapturePt/Label").GetComponent<UILabel>();

			m_cScoreBoard.m_DetailData.BattlePt.Icon	=base.transform.FindChild("RankBoard/Frame/Detail/BattlePt/Crown").GetComponent<UISprite>();
			m_cScoreBoard.m_DetailData.BattlePt.Point	=base.transform.FindChild("RankBoard/Frame/Detail/BattlePt/Label").GetComponent<UILabel>();

			m_cScoreBoard.m_DetailData.SkillPt.Icon		=base.transform.FindChild("RankBoard/Frame/Detail/SkillPt/Crown").GetComponent<UISprite>();
			m_cScoreBoard.m_DetailData.SkillPt.Point	=base.transform.FindChild("RankBoard/Frame/Detail/SkillPt/Label").GetComponent<UILabel>();
			
			m_cScoreBoard.m_DetailData.EtcPt.Icon		=base.transform.FindChild("RankBoard/Frame/Detail/EtcPt/Crown").GetComponent<UISprite>();
			m_cScoreBoard.m_DetailData.EtcPt.Point		=base.transform.FindChild("RankBoard/Frame/Detail/EtcPt/Label").GetComponent<UILabel>();

			
			// 押したのが自分以外のプレイヤー限定なギミック
			m_cScoreBoard.m_DefaultData.sPlayerPageButton.gameObject.SetActive(false);
		}

		void Update()
		{
		}
		
		/// <summary>
		/// Names, points and rank sprites are left as they are until the next SetItemValue; the
		/// cleared flag makes the next SetRender hide the row.
		/// </summary>
		public void ResetData()
		{
			// 使っているかどうか
			m_cScoreBoard.m_isUse = false;

			this.BattleCrown	= false;
			this.CaptureCrown	= false;
			this.SkillCrown		= false;
			this.EtcCrown		= false;
			this.BonusGet		= false;
		}

		/// <summary>
		/// Fills every visible field of the row from one party's result data and marks it in use;
		/// scoreData is dereferenced throughout, so it must not be null.
		/// </summary>
		public void SetItemValue(CPartyStatusData scoreData)
		{
			this.Icon		= scoreData.m_IconName;
			this.GodRank	= scoreData.m_GodLevel;

			// 自分を強調する選択
			transform.FindChild("RankBoard/Frame/Selection").gameObject.SetActive(false);

			Color	nameColor;
			// PLAYER rows get the selection highlight and the player flag; the highlight was
			// switched off just above so a reused row that once held the player does not keep it.
			switch(scoreData.m_ePartyCategory)
			{
			case ePARTYCATEGORY.PLAYER:
				nameColor			= CRenderParam.Instance.PlayerNameColor;
				transform.FindChild("RankBoard/Frame/Selection").gameObject.SetActive(true);

				m_cScoreBoard.m_isPlayer	= true;
				break;
			case ePARTYCATEGORY.USER:
				nameColor			= CRenderParam.Instance.UserNameColor;
				m_cScoreBoard.m_isPlayer	= false;
				break;
			default:
				nameColor			= CRenderParam.Instance.GhostNameColor;
				m_cScoreBoard.m_isPlayer	= false;
				break;
			}

			m_cScoreBoard.m_DefaultData.lUserName.text	= scoreData.m_UserName;
			m_cScoreBoard.m_DefaultData.lSecondName.text= scoreData.m_SecondName;
			UILabel label				= m_cScoreBoard.m_DefaultData.lUserName;
			// Both name labels take their colour from GetPartyCategoryColor for the row's
			// category.
			Color color					= CRenderDef.GetPartyCategoryColor(scoreData.m_ePartyCategory);
			
			m_cScoreBoard.m_DefaultData.lSecondName.color=color;
			label.color					= color;

			// Only USER and USER_GHOST rows show the player page button; Awake hides it, and every
			// other category hides it again here.
			switch(scoreData.m_ePartyCategory)
			{
			case ePARTYCATEGORY.USER:
			case ePARTYCATEGORY.USER_GHOST:// ゴーストも目標対象
				m_cScoreBoard.m_DefaultData.sPlayerPageButton.gameObject.SetActive(true);
				break;
			default:
				m_cScoreBoard.m_DefaultData.sPlayerPageButton.gameObject.SetActive(false);
				break;
			}
			
			// Only the East team uses "Frame_4"; West and every other value use "Frame_5".
			switch(scoreData.m_eTeam)
			{
			case eTEAMID.WEST_TEAM:
				m_cScoreBoard.m_DefaultData.sNamePlate.spriteName		= "Frame_5";
				break;
			case eTEAMID.EAST_TEAM:
				m_cScoreBoard.m_DefaultData.sNamePlate.spriteName		= "Frame_4";
				break;
			case eTEAMID.NULL_TEAM:// ここには来ないが
			case eTEAMID.NEUTRAL:// ここには来ないが
			default:
				m_cScoreBoard.m_DefaultData.sNamePlate.spriteName		= "Frame_5";
				break;
			}
			// Total with a pt suffix, e.g. 1500 becomes "1500pt".
			m_cScoreBoard.m_DefaultData.lTotalPoint.text				= scoreData.m_TotalPoint.ToString() + "pt";

			// Text ids 266, 268, 267 and 269 supply the captions for capture, battle, skill and
			// other points respectively.
			m_cScoreBoard.m_DetailData.CapturePt.SetLabel(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 266), scoreData.m_CapturePt.ToString());
			m_cScoreBoard.m_DetailData.BattlePt.SetLabel( TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 268), scoreData.m_BattlePt.ToString() );
			m_cScoreBoard.m_DetailData.SkillPt.SetLabel(  TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 267), scoreData.m_SkillPt.ToString() );
			m_cScoreBoard.m_DetailData.EtcPt.SetLabel(    TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 269), scoreData.m_OtherPt.ToString() );

			m_cScoreBoard.m_Id			= scoreData.m_UserId;
			m_cScoreBoard.m_PartyId		= scoreData.m_PartyId;

			// Marks the row as filled so SetRender will show it.
			m_cScoreBoard.m_isUse					= true;

			m_cScoreBoard.m_DefaultData.cUnitAura.Open(scoreData.m_IconAura, -1);
			
		}
		// データ切り替え
		public void SwitchDetailView(bool isDetail)
		{
			// Exactly one of the two panels is active after this call.
			m_cScoreBoard.m_DefaultData.goDefault.SetActive(!isDetail);
			m_cScoreBoard.m_DetailData.goDetail.SetActive(isDetail);
		}

		public void OnPushPlayerPageButton()
		{
			// Sends the id stored by SetItemValue; before any SetItemValue it is the default 0.
			CBattleResultManager.Instance.PushPlayerPageButton(m_cScoreBoard.m_Id);
		}

		public void OnChangeDetail()
		{
			// Leaves the switch to the manager; this row changes no state of its own here.
			CBattleResultManager.Instance.SwitchDetailView();
		}

		public void SetRender()
		{
			// Shows the row only if SetItemValue has run since the last ResetData.
			this.gameObject.SetActive(m_cScoreBoard.m_isUse);
		}

		/// <summary>
		/// A null object is ignored, so the texture assigned earlier by the Icon setter stays.
		/// </summary>
		private void GetABUnitIllust(Object obj)
		{
			if(obj != null)
			{
				m_cScoreBoard.m_DefaultData.sPlayerIcon.mainTexture	= (Texture2D)obj;
			}
		}
	}
}
