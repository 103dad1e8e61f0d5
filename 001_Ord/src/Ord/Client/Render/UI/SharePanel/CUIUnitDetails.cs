/*
 * Shows a shared unit detail card over the menus: it fills the card from one unit's data, lets the
 * player flip between base status and potentials, and opens and closes it with a scale and spring
 * animation. Awake finds the child widgets once and binds the button events. The SetUnitDetails
 * overloads record the calling screen, the status objects and the craft unit, then fill the card.
 * Those recorded fields are what ArrowDisp, FavoriteChange, ChangeStatus and SetPotential read
 * later, so a SetUnitDetails call must come before any of those events. Illustrations, frames and
 * the skill icon arrive through CAssetBundleManager, either as an immediate return value or later
 * through callbacks.
 */
namespace Ord.Client.Render.UI.SharePanel
{
	using Ord.Client.Menu;
	using Ord.Client.PlayerData;
	using Ord.Client.Sound;
	using Ord.Common.Enum;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public partial class CUIUnitDetails : MonoBehaviour
	{
#region List
		/// <summary>
		/// Set by PlayMakerDetails and cleared only by Close; while it is true, Update ignores the
		/// back button.
		/// </summary>
		private bool m_bPlayMaker = false;

		/// <summary>
		/// Its startingRenderQueue is the base value SetRenderQueue uses for the three frame
		/// materials.
		/// </summary>
		private UIPanel	m_UIPanel;

		/// <summary>
		/// Root of this component; Close deactivates it last, and GetDetailsTex only retries a
		/// download while it is active in the hierarchy.
		/// </summary>
		private GameObject m_Obj;

		// 詳細部分
		private GameObject m_DetailsObj;
		/// <summary>
		/// These three pages are switched by ChangeStatus: either BaseStatus alone, or Family
		/// together with Potential (or the all-potential root for shop types).
		/// </summary>
		private GameObject m_oFamily;
		private GameObject m_oBaseStatus;
		private GameObject m_oPotential;

		// 限界突破
		private UILabel m_lPotential;

		/// <summary>
		/// Drives the twelve potential slots under "Potential" for every screen type except the two
		/// shop types.
		/// </summary>
		private cPotentialDisp m_cPotentialDisp;

		/// <summary>
		/// Exactly one of these three frames is active at a time, chosen from the unit type in
		/// SetUnitDetails.
		/// </summary>
		private GameObject m_oDetailsFrameAttack;
		private GameObject m_oDetailsFrameRange;
		private GameObject m_oDetailsFrameSupport;

		/// <summary>
		/// Taken from each frame's MeshRenderer so that the frame textures and render queue can be
		/// set directly.
		/// </summary>
		private Material m_matFrameAttack;
		private Material m_matFrameRange;
		private Material m_matFrameSupport;

		// 基礎ステータス
		private UILabel m_lAttack;
		/// <summary>
		/// The bonus labels show "+n" only when the matching potentials add a positive amount, and
		/// are empty otherwise.
		/// </summary>
		private UILabel m_lBonusAttack;
		private UILabel m_lHP;
		private UILabel m_lBonusHP;
		private GameObject m_oPotentialEX;

		// 限界突破
		private UILabel m_lPotentialEx;
		private UILabel m_lPotentialExNum;
		/// <summary>
		/// Captured from the prefab in Awake, so each SetUnitDetails call can restore the EX
		/// colours after an earlier unit left them red.
		/// </summary>
		private Color m_colPotentialEx;
		private Color m_colPotentialExEffect;
		private Color m_colPotentialExNum;
		private Color m_colPotentialExNumEffect;

		// ユニット名
		private UILabel	m_lUnitName;
		private UISprite m_spNameFrame;

		// スキル
		private UILabel m_lSkillCoolTime;
		private UILabel m_lSkillName;
		private UILabel m_lSkillExplanation;
		private UITexture m_texSkillIcon;

		// イラスト
		private UITexture m_texIllust;

		private UILabel m_lFamily;
		private UISprite m_spCost1;
		private UISprite m_spCost10;

		// 神Lv
		private GameObject m_oGodLv;
		private UILabel m_lGodLv;

		/// <summary>
		/// Used instead of m_cPotentialDisp for PURCHASE_STORE and TOKEN_SHOP; it lists the
		/// master's potentials rather than the unit's own.
		/// </summary>
		private CDispAllPotentialEx m_cDispAllPotentialEx;

		private UILabel m_lType;

		/// <summary>
		/// Enabled only while an open or close animation runs; coDetailUnitScaleDown returns at
		/// once while it is enabled.
		/// </summary>
		private SpringPosition m_cSpringPos;
		/// <summary>
		/// Start position of the last open animation, with z forced to 0; the close animation
		/// springs back to it.
		/// </summary>
		private Vector3 m_vDetailsBegin;

		/// <summary>
		/// Name of the illustration most recently requested; GetDetailsTex discards any delivered
		/// asset with a different name.
		/// </summary>
		private string m_sTexName;
		/// <summary>
		/// Count of pending-download retries for the current illustration, reset to 0 by each
		/// SetUnitDetails call.
		/// </summary>
		private int	 m_iDownloadCnt;

		/// <summary>
		/// True while the base status page is shown; ChangeStatus flips it on every tap.
		/// </summary>
		private bool m_bBaseStatus;

		private GameObject m_oBG;
		private GameObject m_oDetails;
		private GameObject m_oDetailArrowUp;
		private GameObject m_oDetailArrowDown;
		private GameObject m_oDetailArrowRight;
		private GameObject m_oDetailArrowLeft;
		private GameObject m_oLock;

		private UIButton m_btnDetailsFavorite;

		private bool m_bFavorite;

		/// <summary>
		/// Status object whose favourite display FavoriteChange updates on the TROOPS screen.
		/// </summary>
		private CUnitStatusData m_cDeckStatusData;
		/// <summary>
		/// Second status object that is also updated, set only when the deck-edit overload is
		/// called with NOMOVE, and null otherwise.
		/// </summary>
		private CUnitStatusData m_cDeckStatusDataAllDisp;

		/// <summary>
		/// Craft card whose favourite is changed on the GROWTH and DISASSEMBLY screens; it is set
		/// only by the CCraftUnit overload.
		/// </summary>
		private CCraftUnit m_cCraftUnit;

		private CUnitDetailsFlic m_cUnitDetailsFlic;

		/// <summary>
		/// Number of slots in m_cPotentialDisp, and the number of entries SetPotential reads from
		/// unitData.Potential.
		/// </summary>
		private const int POTE_DISP = 12;
		/// <summary>
		/// Maps display slot i to an index into unitData.Potential: slot 0 reads index 1, slot 3
		/// reads index 11, and slot 6 reads index 0. The highest index, 11, means the unit must
		/// carry at least twelve potentials.
		/// </summary>
		private static int[] aryPotentialOrder = new int[] {1, 2, 3, 11, 10, 9, 0, 4, 5, 6, 7, 8};

		private CUIEffectAssetBundle m_cEffectAssetBundle;

		/// <summary>
		/// Name of the card whose neighbours ArrowDisp last looked for; it is empty when ArrowDisp
		/// runs with its defaults.
		/// </summary>
		public string m_sDispCardName;
		/// <summary>
		/// Screen that opened the card; it decides the arrows, the lock, the potential view, the
		/// recommended units and where favourite changes go.
		/// </summary>
		public eDETAILSTYPE m_eType;

		/// <summary>
		/// Centre the card springs to, and finally rests at, instead of Vector3.zero when
		/// IsDispRecommend is true.
		/// </summary>
		[SerializeField, Header("おすすめユニットありでのユニット詳細位置")]
		private Vector3 m_PosExistsRecommendUnit;
		private GameObject			m_RecommendUnitRoot;
		private CUIRecommendUnitItem[] m_aryRecommendUnitItem;
		private UITweener			m_RecommendTweener;

		/// <summary>
		/// Theatre panel sortingOrder saved by PlayMakerDetails before raising it; -1 means no
		/// value has been saved yet.
		/// </summary>
		private int				TheaterSortOrder = -1;
		#endregion

		/// <summary>
		/// Values name the screen that opened the details and are compared in several switch
		/// statements, so adding one means checking each of them.
		/// </summary>
		public enum eDETAILSTYPE
		{
			ALLUNIT = 0,
			TROOPS = 1,
			GROWTH = 2,
			DISASSEMBLY = 3,
			PURCHASE_STORE = 4,
			TOKEN_SHOP = 5,
			GACHA_RESULT = 6,
		}

		/// <summary>
		/// Uses the shared back-button flag to run the same close animation as tapping the gray
		/// background.
		/// </summary>
		private void Update()
		{
			if (CBackButtonProcess.isPush && !m_bPlayMaker)
			{
				Return();
			}
		}

		#region シングルトン
		/// <summary>
		/// Set either by the first Awake to run or by the Instance getter.
		/// </summary>
		private static CUIUnitDetails s_instance;
		/**
		 * シングルトンアクセサ
		 */
		public static CUIUnitDetails Instance
		{
			// If no instance exists yet, the getter looks up the panel by its menu path and calls
			// Awake directly, so the widget references exist before Unity has run Awake. It
			// returns null when the menu has no such part.
			get
			{
				if (s_instance == null && CMenuMan.Instance.GetGUIParts("SharePartsPanel/UnitDetails") != null)
				{
					s_instance = CMenuMan.Instance.GetGUIParts("SharePartsPanel/UnitDetails").GetComponent<CUIUnitDetails>();
					s_instance.Awake();
				}
				return s_instance;
			}
		}
		#endregion

		#region コード
		/// <summary>
		/// Can run twice, once from Unity and once from Instance; the m_DetailsObj null check makes
		/// the second run do nothing.
		/// </summary>
		private void Awake()
		{
			// シングルトン
			if (s_instance == null)
			{
				s_instance = this;
			}

			if (m_DetailsObj == null)
			{
				// 表示優先度（手前に持ってくる）
				gameObject.transform.localPosition = new Vector3(0, 0, -200);
				m_Obj = gameObject;

				m_DetailsObj = m_Obj.transform.FindChild("UI_Unit_details").gameObject;

				m_oBG = m_DetailsObj.transform.FindChild("gray").gameObject;
				// EventDelegate binds by method name, so renaming Return, ChangeStatus, the arrow
				// methods or FavoriteChange breaks these bindings without a compile error.
				EventDelegate ed = new EventDelegate(this, "Return");
				m_DetailsObj.transform.FindChild("gray").GetComponent<UIButton>().onClick.Add(ed);

				Transform tDetails = m_DetailsObj.transform.FindChild("Details");
				m_oDetails = tDetails.gameObject;

				m_oFamily = tDetails.FindChild("Family").gameObject;
				m_oPotential = tDetails.FindChild("Potential").gameObject;
				m_oBaseStatus = tDetails.FindChild("BaseStatus").gameObject;
				ed = new EventDelegate(this, "ChangeStatus");
				tDetails.GetComponent<UIButton>().onClick.Add(ed);
				// Starting at zero scale keeps the card invisible until coDetailUnitScaleUp grows
				// it.
				tDetails.localScale = Vector3.zero;
				m_oLock = tDetails.FindChild("BaseStatus/Lock").gameObject;

				m_cUnitDetailsFlic = tDetails.GetComponent<CUnitDetailsFlic>();

				Transform trPotential = m_oPotential.transform;
				m_cPotentialDisp = new cPotentialDisp(trPotential);

				m_cDispAllPotentialEx = new CDispAllPotentialEx();
				m_cDispAllPotentialEx.GetObjects(tDetails.FindChild("Potential2"));

				m_lPotential = trPotential.FindChild("Potential_Details").GetComponent<UILabel>();

				m_oDetailsFrameRange = tDetails.FindChild("RangeFrame").gameObject;
				m_oDetailsFrameSupport = tDetails.FindChild("SupportFrame").gameObject;
				m_oDetailsFrameAttack = tDetails.FindChild("AttackFrame").gameObject;

				// フレームのMaterial
				m_matFrameAttack = m_oDetailsFrameAttack.GetComponent<MeshRenderer>().materials[0];
				m_matFrameSupport = m_oDetailsFrameSupport.GetComponent<MeshRenderer>().materials[0];
				m_matFrameRange = m_oDetailsFrameRange.GetComponent<MeshRenderer>().materials[0];

				m_UIPanel = GetComponent<UIPanel>();

				// Q
				SetRenderQueue();

				Transform tBaseStatus = m_oBaseStatus.transform;
				m_lAttack = tBaseStatus.FindChild("num_Attack/Label").GetComponent<UILabel>();
				m_lBonusAttack = tBaseStatus.FindChild("num_Attack/BonusLabel").GetComponent<UILabel>();
				m_lHP = tBaseStatus.FindChild("num_HP/Label").GetComponent<UILabel>();
				m_lBonusHP = tBaseStatus.FindChild("num_HP/BonusLabel").GetComponent<UILabel>();
				m_oPotentialEX = tBaseStatus.FindChild("num_Potential").gameObject;

				m_lPotentialEx = tBaseStatus.FindChild("num_Potential/Label").GetComponent<UILabel>();
				m_colPotentialEx = m_lPotentialEx.color;
				m_colPotentialExEffect = m_lPotentialEx.effectColor;

				m_lPotentialExNum = tBaseStatus.FindChild("num_Potential/NumberLabel").GetComponent<UILabel>();
				m_colPotentialExNum = m_lPotentialExNum.GetComponent<UILabel>().color;
				m_colPotentialExNumEffect = m_lPotentialExNum.GetComponent<UILabel>().effectColor;

				m_lUnitName = tBaseStatus.FindChild("UnitName/Label").GetComponent<UILabel>();
				m_spNameFrame = tBaseStatus.FindChild("UnitName").GetComponent<UISprite>();

				m_lSkillCoolTime = tBaseStatus.FindChild("SkillExplanation/Frame/Unit_CoolTimeLabel").GetComponent<UILabel>();
				m_lSkillName = tBaseStatus.FindChild("SkillExplanation/Explanation/SkillName").GetComponent<UILabel>();
				m_lSkillExplanation = tBaseStatus.FindChild("SkillExplanation/Explanation/SkillExplanation").GetComponent<UILabel>();
				m_texSkillIcon = tBaseStatus.FindChild("SkillExplanation/Explanation/SkillIcon").GetComponent<UITexture>();

				m_texIllust = tDetails.FindChild("IllustTexture").GetComponent<UITexture>();

				// ファミリー
				m_lFamily = tDetails.FindChild("Family/Label").GetComponent<UILabel>();

				// コスト
				m_spCost1 = tDetails.FindChild("Cost/Cost1").GetComponent<UISprite>();
				m_spCost10 = tDetails.FindChild("Cost/Cost10").GetComponent<UISprite>();

				// 神Lv
				m_oGodLv = tBaseStatus.FindChild("GodLV").gameObject;
				m_lGodLv = tBaseStatus.FindChild("GodLV/Label").GetComponent<UILabel>();

				m_lType = tDetails.Find("TypeLabel/Label").GetComponent<UILabel>();

				m_cSpringPos = tDetails.GetComponent<SpringPosition>();

				m_cEffectAssetBundle = m_DetailsObj.transform.FindChild("Effect").GetComponent<CUIEffectAssetBundle>();

				m_oDetailArrowUp = tDetails.FindChild("MoveArrow/Up").gameObject;
				ed = new EventDelegate(this, "DetailsArrowUp");
				m_oDetailArrowUp.GetComponent<UIButton>().onClick.Add(ed);

				m_oDetailArrowDown = tDetails.FindChild("MoveArrow/Below").gameObject;
				ed = new EventDelegate(this, "DetailsArrowDown");
				m_oDetailArrowDown.GetComponent<UIButton>().onClick.Add(ed);

				m_oDetailArrowLeft = tDetails.FindChild("MoveArrow/Left").gameObject;
				ed = new EventDelegate(this, "DetailsArrowLeft");
				m_oDetailArrowLeft.GetComponent<UIButton>().onClick.Add(ed);

				m_oDetailArrowRight = tDetails.FindChild("MoveArrow/Right").gameObject;
				ed = new EventDelegate(this, "DetailsArrowRight");
				m_oDetailArrowRight.GetComponent<UIButton>().onClick.Add(ed);

				ed = new EventDelegate(this, "FavoriteChange");
				m_btnDetailsFavorite = m_oLock.transform.GetComponent<UIButton>();
				m_btnDetailsFavorite.onClick.Add(ed);

				if(m_RecommendUnitRoot == null)
				{
					Transform obj = transform.FindChild("UI_Unit_details/RecommendUnit");
					if(obj == null)
						return;

					m_RecommendUnitRoot = obj.gameObject;

					m_aryRecommendUnitItem = m_RecommendUnitRoot.GetComponentsInChildren<CUIRecommendUnitItem>();
					m_RecommendTweener = m_RecommendUnitRoot.GetComponent<TweenScale>();
				}
			}
		}

		/**
		 * 表示優先度変更
		 */
		public void SetRenderQueue()
		{
			// The frames are plain MeshRenderers, so they are given a queue one above the panel's
			// starting queue. coDetailUnitScaleUp calls this again both before and after its first
			// frame wait.
			m_matFrameAttack.renderQueue = m_UIPanel.startingRenderQueue + 1;
			m_matFrameSupport.renderQueue = m_UIPanel.startingRenderQueue + 1;
			m_matFrameRange.renderQueue = m_UIPanel.startingRenderQueue + 1;
		}

		public void DetailsArrowUp()
		{
			// Each arrow offsets the card 1000 units on its axis, opposite the pressed direction
			// (Up puts it below, Left puts it to the right), before asking CUnitDetailsFlic for
			// the next unit.
			var vWork = m_oDetails.transform.localPosition;
			vWork.y = -1000f;
			m_oDetails.transform.localPosition = vWork;

			m_cUnitDetailsFlic.NextUnit();
		}

		public void DetailsArrowDown()
		{
			var vWork = m_oDetails.transform.localPosition;
			vWork.y = 1000f;
			m_oDetails.transform.localPosition = vWork;

			m_cUnitDetailsFlic.NextUnit();
		}

		public void DetailsArrowLeft()
		{
			var vWork = m_oDetails.transform.localPosition;
			vWork.x = 1000f;
			m_oDetails.transform.localPosition = vWork;

			m_cUnitDetailsFlic.NextUnit();
		}

		public void DetailsArrowRight()
		{
			var vWork = m_oDetails.transform.localPosition;
			vWork.x = -1000f;
			m_oDetails.transform.localPosition = vWork;

			m_cUnitDetailsFlic.NextUnit();
		}

		/**
		 * 矢印の表示可否
		 */
		public void ArrowDisp(bool flg = false, string name = "")
		{
			// Defaults to hiding all four arrows, which is how the COneUnitData overload opens a
			// single unit.
			m_sDispCardName = name;

			bool up = false;
			bool down = false;
			bool left = false;
			bool right = false;

			List<Vector3> lis = new List<Vector3>();
			Vector3 vp = Vector3.zero;
			// With flg set, the code collects the local positions of the visible cards near the
			// named one, then enables the arrow for each side that has a neighbour.
			if(flg)
			{
				switch(this.m_eType)
				{
					case eDETAILSTYPE.ALLUNIT:
					case eDETAILSTYPE.PURCHASE_STORE:
					case eDETAILSTYPE.TOKEN_SHOP:
					case eDETAILSTYPE.GACHA_RESULT:
					{
						return;
					}

					// 部隊編成
					case eDETAILSTYPE.TROOPS:
					{
						// 中心位置
						vp = CDeckEditDragDropItem.s_dtAll[name].m_MyTrans.localPosition;

						// On-table cards count only when their world y is strictly between -0.95
						// and 0; in-deck cards count only when their world x is strictly between
						// -1 and 1. The card itself is skipped in both cases.
						if(CDeckEditDragDropItem.s_dtOnTable.ContainsKey(name))
						{
							// 隣のカード位置を探す
							foreach(var deckObj in CDeckEditDragDropItem.s_dtOnTable.Values)
							{
								if(!deckObj.m_oUnit.activeInHierarchy)
									continue;

								if((deckObj.m_MyTrans.position.y >= 0f) || (deckObj.m_MyTrans.position.y <= -0.95f))
									continue;

								if(name == deckObj.name)
									continue;

								lis.Add(deckObj.m_MyTrans.localPosition);
							}
						}
						else
						{
							// 隣のカード位置を探す
							foreach(var deckObj in CDeckEditDragDropItem.s_dtInDeck.Values)
							{
								if(!deckObj.m_oUnit.activeInHierarchy)
									continue;

								if((deckObj.m_MyTrans.position.x >= 1f) || (deckObj.m_MyTrans.position.x <= -1f))
									continue;

								if(name == deckObj.name)
									continue;

								lis.Add(deckObj.m_MyTrans.localPosition);
							}
						}

						break;
					}

					#region 研究所
					// 研究所
					case eDETAILSTYPE.DISASSEMBLY:
					{
						// 中心位置
						vp = CCraftUnit.s_dicAll[name].m_Trans.localPosition;

						if(CCraftUnit.s_dicSelect.ContainsKey(name))
						{
							// 隣のカード位置を探す
							foreach(var deckObj in CCraftUnit.s_dicSelect.Values)
							{
								if(!deckObj.m_Obj.activeInHierarchy)
									continue;

								if((deckObj.m_Trans.position.x >= 1f) || (deckObj.m_Trans.position.x <= -1f))
									continue;

								if(name == deckObj.name)
									continue;

								lis.Add(deckObj.m_Trans.localPosition);
							}
						}
						else
						{
							// 隣のカード位置を探す
							foreach(var deckObj in CCraftUnit.s_dicNoSelect.Values)
							{
								if(!deckObj.m_Obj.activeInHierarchy)
									continue;

								if((deckObj.m_Trans.position.y >= 0f) || (deckObj.m_Trans.position.y <= -0.95f))
									continue;

								if(name == deckObj.name)
									continue;

								lis.Add(deckObj.m_Trans.localPosition);
							}
						}
						break;
					}

					// 成長
					case eDETAILSTYPE.GROWTH:
					{
						// 中心位置
						vp = CCraftUnit.s_dicAll[name].m_Trans.localPosition;

						if(CCraftUnit.s_dicSelect.ContainsKey(name))
						{
							// 隣のカード位置を探す
							foreach(var deckObj in CCraftUnit.s_dicSelect.Values)
							{
								if(!deckObj.m_Obj.activeInHierarchy)
									continue;

								if((deckObj.m_Trans.position.x >= 0.55f) || (deckObj.m_Trans.position.x <= -0.55f))
									continue;

								if(name == deckObj.name)
									continue;

								lis.Add(deckObj.m_Trans.localPosition);
							}
						}
						else
						{
							// 隣のカード位置を探す
							foreach(var deckObj in CCraftUnit.s_dicNoSelect.Values)
							{
								if(!deckObj.m_Obj.activeInHierarchy)
									continue;

								if((deckObj.m_Trans.position.y >= 0.6f) || (deckObj.m_Trans.position.y <= -0.95f))
									continue;

								if(name == deckObj.name)
									continue;

								lis.Add(deckObj.m_Trans.localPosition);
							}
						}
						break;
					}
					#endregion
				}

				// 隣のカード位置に矢印を表示
				foreach(var defos in lis)
				{
					// A neighbour within 10 units vertically is in the same row, and one within 10
					// units horizontally is in the same column. For example, a centre at (200,0)
					// and a neighbour at (100,5) give dif 100 and |dif2| 5, so only the right
					// arrow is enabled. A difference of exactly 0 counts as left or up.
					float dif = vp.x - defos.x;
					float dif2 = vp.y - defos.y;
					float work;
					if(dif > 0f)
						work = dif;
					else
						work = -dif;

					float work2;
					if(dif2 > 0f)
						work2 = dif2;
					else
						work2 = -dif2;

					if(work2 <= 10f)
					{
						if(dif > 0f)
							right = true;
						else
							left = true;
					}

					if(work <= 10f)
					{
						if(dif2 > 0f)
							down = true;
						else
							up = true;
					}
				}
			}

			// Passing true includes sprites on inactive children, so every sprite of each arrow
			// gets the flag.
			UISprite[] spr = m_oDetailArrowDown.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sp in spr)
			{
				sp.enabled = down;
			}

			spr = m_oDetailArrowUp.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sp in spr)
			{
				sp.enabled = up;
			}

			spr = m_oDetailArrowLeft.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sp in spr)
			{
				sp.enabled = left;
			}

			spr = m_oDetailArrowRight.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sp in spr)
			{
				sp.enabled = right;
			}
		}

		public void PlayMakerDetails(int iUnitNo, bool bDispType, bool bDisp)
		{
			// Opens or hides the card with a unit chosen by number alone, without the back button
			// or the flick arrows.
			m_bPlayMaker = true;
			// While the card is shown, the gray background's collider is off, so tapping outside
			// the card does not close it.
			m_oBG.GetComponent<Collider>().enabled = !bDisp;

			UISprite[] spr = m_oDetailArrowDown.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sp in spr)
			{
				sp.enabled = false;
			}

			spr = m_oDetailArrowUp.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sp in spr)
			{
				sp.enabled = false;
			}

			spr = m_oDetailArrowLeft.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sp in spr)
			{
				sp.enabled = false;
			}

			spr = m_oDetailArrowRight.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite sp in spr)
			{
				sp.enabled = false;
			}
			
			// Only the unit number comes from the caller; the other constructor arguments are
			// fixed values with an eight-entry potential array.
			COneUnitData unitData = new COneUnitData(0, iUnitNo, 0, 0, 0, 0, new short[8], 1, false, 0);
			SetUnitDetails(unitData, Vector3.zero, eDETAILSTYPE.ALLUNIT, CUnitDetailsFlic.eMOVETYPE.NOMOVE, true);

			// Hiding turns everything off directly instead of running the close animation, and
			// restores the theatre panels' sort order if one was saved.
			if(!bDisp)
			{
				m_cSpringPos.enabled = false;

				m_oBG.SetActive(false);
				m_oDetails.SetActive(false);
				m_DetailsObj.SetActive(false);
				m_Obj.SetActive(false);

				if(TheaterSortOrder != -1)
				{
					CUITheater.Instance.GetComponent<UIPanel>().sortingOrder = TheaterSortOrder;
					CUITheater.Instance.transform.FindChild("UI_QuestTheater/SkipButtonPanel").GetComponent<UIPanel>().sortingOrder = TheaterSortOrder;
				}
			}
			else
			{
				// The old order is saved before both theatre panels are set to 2, and it is
				// restored when the card is hidden.
				UIPanel panel = CUITheater.Instance.GetComponent<UIPanel>();
				TheaterSortOrder = panel.sortingOrder;
				panel.sortingOrder=2;
				panel = CUITheater.Instance.transform.FindChild("UI_QuestTheater/SkipButtonPanel").GetComponent<UIPanel>();
				panel.sortingOrder=2;

				// Because the scale-up coroutine is not started, the card is placed full size at
				// the centre here.
				m_oDetails.transform.localScale = Vector3.one;
				m_oDetails.transform.localPosition = Vector3.zero;
				m_cSpringPos.enabled = false;

				// bDispType chooses the family and potential page; false keeps the base status
				// page.
				if(bDispType)
				{
					m_oBaseStatus.SetActive(false);
					m_oPotential.SetActive(true);
					m_oFamily.SetActive(true);
				}
				else
				{
					m_oBaseStatus.SetActive(true);
					m_oPotential.SetActive(false);
					m_oFamily.SetActive(false);
				}
			}
		}

		/**
		 * ドラッグ中のユニット情報のみをセットする
		 */
		public void SetUnitDetails(CDeckEditDragDropItem unitdata, Vector3 vPos, eDETAILSTYPE eType, CUnitDetailsFlic.eMOVETYPE eMoveType)
		{
			// m_eType must be set before ArrowDisp, which switches on it. With NOMOVE, the
			// favourite toggle updates both this item's status and the status of the s_dtAll card
			// named by m_sViewTarget; otherwise only this item's.
			m_eType = eType;
			switch(eMoveType)
			{
				case CUnitDetailsFlic.eMOVETYPE.NOMOVE:
					m_cDeckStatusDataAllDisp = unitdata.m_UnitStatus;
					m_cDeckStatusData = CDeckEditDragDropItem.s_dtAll[unitdata.m_sViewTarget].m_UnitStatus;
					break;
				default:
					m_cDeckStatusDataAllDisp = null;
					m_cDeckStatusData = unitdata.m_UnitStatus;
					break;
			}

			// Runs before the inner SetUnitDetails, which does not change the arrows.
			ArrowDisp(true, unitdata.name);
			SetUnitDetails(unitdata.m_UnitStatus.m_UnitData, vPos, eType, eMoveType, false);

			SetFavorite(unitdata.m_UnitStatus.m_bFavorite);
		}

		public void SetUnitDetails(CCraftUnit unitdata, Vector3 vPos, eDETAILSTYPE eType, CUnitDetailsFlic.eMOVETYPE eMoveType)
		{
			// Stored so that FavoriteChange can update this card on the GROWTH and DISASSEMBLY
			// screens.
			m_eType = eType;
			m_cCraftUnit = unitdata;

			ArrowDisp(true, unitdata.name);
			SetUnitDetails(unitdata.m_cUnitData, vPos, eType, eMoveType, false);

			// Has to follow the inner call, because that call shows the lock for DISASSEMBLY.
			if(eType == eDETAILSTYPE.DISASSEMBLY && eMoveType == CUnitDetailsFlic.eMOVETYPE.NOMOVE)
				m_oLock.SetActive(false);

			SetFavorite(unitdata.m_bFavorite);
		}

		/// <summary>
		/// Opens one unit from a list: no flicking to neighbours, so every arrow is hidden.
		/// </summary>
		public void SetUnitDetails(COneUnitData unitData, Vector3 vPos, eDETAILSTYPE eType)
		{
			ArrowDisp();
			SetUnitDetails(unitData, vPos, eType, CUnitDetailsFlic.eMOVETYPE.NOMOVE, false);
		}

		/// <summary>
		/// Fills the panel from one unit and opens it. With bPlayMaker the caller places the card
		/// itself, so the scale-up from vPos is not started.
		/// </summary>
		public void SetUnitDetails(COneUnitData unitData, Vector3 vPos, eDETAILSTYPE eType, CUnitDetailsFlic.eMOVETYPE eMoveType, bool bPlayMaker)
		{
			m_eType = eType;
			// Every overload ends here; it shows all four layers before the fields are filled.
			m_cUnitDetailsFlic.SetMoveType(eMoveType);

			m_Obj.SetActive(true);
			m_DetailsObj.SetActive(true);
			m_oBG.SetActive(true);
			m_oDetails.SetActive(true);
			// The favourite lock can only be changed where FavoriteChange has a list to update.
			m_oLock.SetActive(eType == eDETAILSTYPE.TROOPS || eType == eDETAILSTYPE.GROWTH || eType == eDETAILSTYPE.DISASSEMBLY);

			// masterdata supplies the static stats; the card shows master Attack and Hp plus
			// potential bonuses, not a derived level stat.
			Ord.Common.MUnitMasterData md = unitData.masterdata;
			Ord.Common.TextManager text = Ord.Common.TextManager.Instance;
			eUNIT_TYPE eUnitType = (eUNIT_TYPE)md.Type;

			m_lUnitName.text = text.GetText(Ord.Common.eTEXT.UNIT_NAME, unitData.UnitNo);
			m_lType.text = text.GetText(Ord.Common.eTEXT.TYPE, md.Type);
			// Tribe bit (i-1) is race i, as the battle unit reads it.
			m_lFamily.text = string.Empty;
			// For example, Tribe 0b101 lists race 1 and race 3 on two lines. Bits at or beyond
			// eRACE.NUM-1 are never read.
			for(int i = 1; i < (int)eRACE.NUM; i++)
			{
				if((md.Tribe & (1U << (i - 1))) != 0U)
					m_lFamily.text += (m_lFamily.text.Length > 0 ? "\n" : "") + text.GetText(Ord.Common.eTEXT.RACE, i);
			}

			// コスト
			m_spCost10.enabled = md.Cost >= 10;
			m_spCost10.spriteName = "Cost_" + (md.Cost / 10).ToString();
			m_spCost1.spriteName = "Cost_" + (md.Cost % 10).ToString();

			// 基礎ステータス: potentials named 4 add attack and 6 add HP.
			int iBonusAttack = 0, iBonusHP = 0;
			// Two name-4 potentials worth 50 and 30 show "+80" next to Attack; each value is
			// truncated to int before it is added.
			foreach(CPotentialData pote in unitData.Potential)
			{
				if(pote.masterdata.Potential_name == 4) iBonusAttack += (int)pote.masterdata.Potential_number_ability;
				if(pote.masterdata.Potential_name == 6) iBonusHP += (int)pote.masterdata.Potential_number_ability;
			}
			m_lAttack.text = md.Attack.ToString();
			m_lBonusAttack.text = iBonusAttack > 0 ? "+" + iBonusAttack : string.Empty;
			m_lHP.text = md.Hp.ToString();
			m_lBonusHP.text = iBonusHP > 0 ? "+" + iBonusHP : string.Empty;

			// 限界突破: red at the maximum, the prefab's colours otherwise.
			bool bExMax = CUnitStoneUtil.IsHasMaxExPotential(unitData.Potential);
			m_oPotentialEX.SetActive(CUnitStoneUtil.IsHasExPotential(unitData.Potential));
			m_lPotentialExNum.text = CUnitStoneUtil.GetExPotentialNum(unitData.Potential).ToString();
			m_lPotentialEx.color = bExMax ? Color.red : m_colPotentialEx;
			m_lPotentialEx.effectColor = m_colPotentialExEffect;
			m_lPotentialExNum.color = bExMax ? Color.red : m_colPotentialExNum;
			m_lPotentialExNum.effectColor = m_colPotentialExNumEffect;

			// 神Lv
			m_oGodLv.SetActive(unitData.Level != 0);
			m_lGodLv.text = "Lv" + unitData.Level.ToString();

			// スキル
			Ord.Common.MSkillMasterData skill;
			// If the master has no such skill, the skill labels and icon keep whatever the
			// previous unit set.
			if(Ord.Common.MSkillMaster.Instance.TryGetMasterData(md.Skill_no, out skill))
			{
				m_lSkillName.text = text.GetText(Ord.Common.eTEXT.SKILL_NAME, skill.ID);
				// Format slots {0} and {1} take the two effect maxima, and {2} takes their sum.
				m_lSkillExplanation.text = string.Format(text.GetText(Ord.Common.eTEXT.SKILL_INFO, skill.ID), skill.Ef1_max, skill.Ef2_max, skill.Ef1_max + skill.Ef2_max);
				m_lSkillCoolTime.text = skill.Charge_coefficient.ToString();
				// The return value is used at once, and GetSkillTex is passed for later delivery;
				// GetSkillTex ignores null.
				m_texSkillIcon.mainTexture = CAssetBundleManager.Instance.DownloadAndGetAsset(skill.Skill_icon, skill.Skill_icon, GetSkillTex) as Texture2D;
			}

			// イラスト、マスク、タイプ別のフレーム
			m_oDetailsFrameAttack.SetActive(eUnitType != eUNIT_TYPE.RANGE && eUnitType != eUNIT_TYPE.SUPPORT);
			m_oDetailsFrameRange.SetActive(eUnitType == eUNIT_TYPE.RANGE);
			m_oDetailsFrameSupport.SetActive(eUnitType == eUNIT_TYPE.SUPPORT);
			// The chosen frame callback receives the immediate result now and is also handed to
			// the manager for later delivery, so both paths set the same material.
			System.Action<Object> frameCallBack = eUnitType == eUNIT_TYPE.RANGE ? GetIllustFrameR : eUnitType == eUNIT_TYPE.SUPPORT ? (System.Action<Object>)GetIllustFrameS : GetIllustFrameA;
			frameCallBack(CAssetBundleManager.Instance.DownloadAndGetAsset("unitstoneframe", CUnitStoneUtil.GetUnitFrameName(eUnitType, (eRARITY)md.Rarity), frameCallBack));
			GetIllustMask(CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", CUnitStoneUtil.GetUnitMaskName(eUnitType), GetIllustMask));
			// Each unit gets its own five retries for the illustration.
			m_iDownloadCnt = 0;
			StartCoroutine(CoGetDetailsTex(unitData.skindata.Id_card + "_L"));

			// The previous unit's effect is always hidden; a new one is shown only when the unit
			// has Aura.
			m_cEffectAssetBundle.HideEffect();
			if(unitData.Aura)
				m_cEffectAssetBundle.SetEffect(unitData.skindata.Card_effect + "_S", false, 0);

			SetPotential(unitData);

			// The base status page opens first.
			m_bBaseStatus = true;
			m_oBaseStatus.SetActive(true);
			m_oFamily.SetActive(false);
			m_oPotential.SetActive(false);
			m_cDispAllPotentialEx.ChangeRootActive(false);

			// The recommended-unit root is shown only for PURCHASE_STORE.
			DispRecommendUnit(unitData.UnitNo, IsDispRecommend(eType));

			// Both card overloads pass false here, so they animate from vPos.
			if(!bPlayMaker)
				StartCoroutine(coDetailUnitScaleUp(vPos, eType));
		}

		/// <summary>
		/// Fills the twelve potential slots in display order, their texts and the explanation.
		/// Shop types show every potential of the master instead.
		/// </summary>
		private void SetPotential(COneUnitData unitData)
		{
			// Shop screens never touch the twelve slots or m_lPotential; the all-potential view
			// fills its own labels.
			if(m_eType == eDETAILSTYPE.PURCHASE_STORE || m_eType == eDETAILSTYPE.TOKEN_SHOP)
			{
				m_cDispAllPotentialEx.SetData(unitData);
				return;
			}

			// Skipped slots keep the default NONE and null, so SetPotentialData hides them and the
			// explanation gets a gap at that position.
			var aryType = new cPotentialDisp.ePOTETYPE[POTE_DISP];
			var aryPote = new Ord.Common.MPotentialMasterData[POTE_DISP];
			m_lPotential.text = string.Empty;
			for(int i = 0; i < POTE_DISP; i++)
			{
				int idx = aryPotentialOrder[i];
				CPotentialData pote = unitData.Potential[idx];
				// Slots 1-3 are the unit's own, 4-8 growth, the others EX; ID 1 is empty.
				if(pote.ID <= 1)
					continue;
				// Slot 0 reads index 1 and is INITIAL, slot 3 reads index 11 and is EX, and slot 7
				// reads index 4 and is GROWTH. Index 0, shown in slot 6, is also EX.
				aryType[i] = (idx >= 1 && idx <= 3) ? cPotentialDisp.ePOTETYPE.INITIAL : (idx >= 4 && idx <= 8) ? cPotentialDisp.ePOTETYPE.GROWTH : cPotentialDisp.ePOTETYPE.EX;
				aryPote[i] = pote.masterdata;
				// In the POTE text, {0} is the ability value, {1} is the maximum and {2} is the
				// minimum; each entry ends with a newline.
				m_lPotential.text += string.Format(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.POTE, pote.masterdata.Potential_name) + "\n",
					pote.masterdata.Potential_number_ability,
					pote.masterdata.Targe_numeric_value_max_p,
					pote.masterdata.Targe_numeric_value_min_p);
			}
			// aryPote keeps display order, so the explanation's slot positions match the slots
			// shown.
			m_cPotentialDisp.SetPotentialData(aryType);
			CPotentialExplanation.SetUnitPotential(aryPote);
		}
		#endregion
		#region アニメーション
		/**
		 * ユニット詳細を大きくしていく ※アニメーション
		 */
		private IEnumerator coDetailUnitScaleUp(Vector3 vPos, eDETAILSTYPE eType)
		{
			// Sets the render queue on both sides of a one-frame wait, then starts the card at 0.2
			// scale on the tapped card's position.
			CSoundMan.Play("SE_m_0006");

			Transform tDetail = m_DetailsObj.transform.FindChild("Details");
			SetRenderQueue();
			yield return 0;

			SetRenderQueue();
			m_vDetailsBegin = vPos;

			tDetail.localPosition = vPos;
			Vector3 vScale = Vector3.zero;
			vScale.x = 0.2f;
			vScale.y = 0.2f;
			vScale.z = 0.2f;
			tDetail.localScale = vScale;

			// Only x and y of vPos are kept, so the card springs within the panel plane.
			m_vDetailsBegin.z = 0f;
			tDetail.localPosition = m_vDetailsBegin;
			if (IsDispRecommend(eType))
				m_cSpringPos.target = m_PosExistsRecommendUnit;
			else
				m_cSpringPos.target = Vector3.zero;
			m_RecommendTweener.PlayForward();

			// The scale grows by 0.2 each frame, and the spring moves the card at the same time.
			// The loop ends once x passes 1, and the scale is then snapped to exactly one so float
			// rounding cannot leave it slightly off.
			do
			{
				yield return 0;

				vScale.x += 0.2f;
				vScale.y += 0.2f;
				vScale.z += 0.2f;
				tDetail.localScale = vScale;
				m_cSpringPos.enabled = true;
			}
			while(vScale.x <= 1f);

			vScale = Vector3.one;
			tDetail.localScale = vScale;

			// After 0.3 s the card is placed exactly on the spring target and the spring is
			// stopped, which also reopens coDetailUnitScaleDown.
			yield return new WaitForSeconds(0.3f);

			if (IsDispRecommend(eType))
				tDetail.localPosition = m_PosExistsRecommendUnit;
			else
				tDetail.localPosition = Vector3.zero;
			m_cSpringPos.enabled = false;

			m_UIPanel.Refresh();
		}

		/**
		 * ユニット詳細を小さくしていく ※アニメーション
		 */
		private IEnumerator coDetailUnitScaleDown()
		{
			// A close request during an open or close animation is dropped, because the spring is
			// still enabled then.
			if(m_cSpringPos.enabled)
				yield break;

			CSoundMan.Play("SE_m_0007");
			Transform tDetail = m_DetailsObj.transform.FindChild("Details");
			Vector3 vScale = Vector3.one;
			tDetail.localScale = vScale;
			tDetail.localPosition = Vector3.zero;

			// The card springs back to where the open animation started while shrinking by 0.2
			// each frame. Once the scale drops below zero it is set to zero and Close hides
			// everything.
			m_cSpringPos.target = m_vDetailsBegin;
			m_cSpringPos.enabled = true;
			m_RecommendTweener.PlayReverse();
			do
			{
				yield return 0;

				vScale.x -= 0.2f;
				vScale.y -= 0.2f;
				vScale.z -= 0.2f;

				tDetail.localScale = vScale;
			}
			while(vScale.x >= 0f);

			vScale = Vector3.zero;
			tDetail.localScale = vScale;

			Close();
		}
		#endregion
		#region イベント
		public void Close()
		{
			// The null checks let Close run safely before Awake has found the objects.
			if(m_cSpringPos != null)
				m_cSpringPos.enabled = false;
			if(m_oBG != null)
				m_oBG.SetActive(false);
			if(m_oDetails != null)
				m_oDetails.SetActive(false);
			if(m_DetailsObj != null)
				m_DetailsObj.SetActive(false);
			if(m_Obj != null)
				m_Obj.SetActive(false);

			CloseExplanation();

			// Ends any PlayMaker display, so the back button closes the card again.
			m_bPlayMaker = false;
		}

		/**
		 * 亊前説明を閉じる
		 */
		public void CloseExplanation()
		{
			CPotentialExplanation.CloseExplanation();
		}

		/**
		 * ユニット詳細：ステータス＆潜在能力表示切り替え
		 */
		public void ChangeStatus()
		{
			CSoundMan.Play("SE_c_0002");

			// The page flips on every tap, and any open potential explanation is closed first.
			m_bBaseStatus = !m_bBaseStatus;

			// 亊前説明を閉じる
			CloseExplanation();

			if(m_bBaseStatus)
			{
				m_oBaseStatus.SetActive(true);
				m_oFamily.SetActive(false);
				m_oPotential.SetActive(false);
				m_cDispAllPotentialEx.ChangeRootActive(false);
			}
			else
			{
				m_oBaseStatus.SetActive(false);
				m_oFamily.SetActive(true);

				// お店か引き換えの時は、すべての潜在能力を表示したいので
				if (m_eType == eDETAILSTYPE.PURCHASE_STORE
					|| m_eType == eDETAILSTYPE.TOKEN_SHOP)
				{
					m_cDispAllPotentialEx.ChangeRootActive(true);
				}
				else
				{
					m_oPotential.SetActive(true);
				}
			}
		}

		/**
		 * お気に入りアイコン更新
		 */
		public void SetFavorite(bool flg)
		{
			// Only the flag and the lock sprite change here; FavoriteChange is what pushes the
			// change to the menu.
			m_bFavorite = flg;
			if(m_bFavorite)
			{
				m_btnDetailsFavorite.normalSprite = "Icon_Rock";
			}
			else
			{
				m_btnDetailsFavorite.normalSprite = "Icon_Unlock";
			}
		}

		/**
		 * お気に入り切り替え
		 */
		public void FavoriteChange()
		{
			CSoundMan.Play("SE_c_0002");

			// The card toggles first, and the matching menu data is then updated from the toggled
			// flag.
			SetFavorite(!m_bFavorite);

			// Menu側の更新
			switch(m_eType)
			{
				// Either status object may be null depending on the overload and move type used,
				// so each is checked.
				case eDETAILSTYPE.TROOPS:
				{
					if(m_cDeckStatusData != null)
					{
						m_cDeckStatusData.FavoriteDisp(m_bFavorite);
					}
					if(m_cDeckStatusDataAllDisp != null)
					{
						m_cDeckStatusDataAllDisp.FavoriteDisp(m_bFavorite);
					}
					break;
				}

				// m_cCraftUnit is set only by the CCraftUnit overload, which these screens use.
				case eDETAILSTYPE.GROWTH:
				case eDETAILSTYPE.DISASSEMBLY:
				{
					m_cCraftUnit.UnitFavorite(m_bFavorite);
					break;
				}
			}
		}

		/**
		 * ユニット詳細を閉じる
		 */
		public void Return()
		{
			// Closing always goes through the animation, which Close ends.
			StartCoroutine(coDetailUnitScaleDown());
		}
		#endregion
		#region 画像設定
		/**
		 * [画像設定]イラストフチ(攻撃型、防御型)
		 */
		public void GetIllustMask(Object obj)
		{
			// The framemask asset is used as the illustration's whole material.
			m_texIllust.material = (Material)obj;
		}

		/**
		 * [画像設定]イラストフチ(攻撃型)
		 */
		public void GetIllustFrameA(Object obj)
		{
			m_matFrameAttack.mainTexture = (Texture)obj;
		}

		/**
		 * [画像設定]イラストフチ(射程型)
		 */
		public void GetIllustFrameR(Object obj)
		{
			m_matFrameRange.mainTexture = (Texture)obj;
		}

		/**
		 * [画像設定]イラストフチ(支援型)
		 */
		public void GetIllustFrameS(Object obj)
		{
			m_matFrameSupport.mainTexture = (Texture)obj;
		}

		/**
		 * [画像設定]スキルアイコン
		 */
		public void GetSkillTex(Object obj)
		{
			// A null delivery leaves the icon set by SetUnitDetails unchanged.
			if(obj == null)
				return;

			m_texSkillIcon.mainTexture = (Texture2D)obj;
			CAssetBundleManager.Instance.Unload(obj.name, false);
		}
		#endregion

		#region イラスト関連
		/**
		 * [画像設定]ユニット・イラスト
		 */
		private IEnumerator CoGetDetailsTex(string TexName)
		{
			// The name is recorded before the request so that a delivered asset can be matched
			// against it.
			m_sTexName = TexName;
			m_texIllust.mainTexture = (Texture2D)CAssetBundleManager.Instance.DownloadAndGetAsset(TexName, TexName, GetDetailsTex, 100f, true);

			// Waits one frame before refreshing the panel so that an immediately returned texture
			// is drawn.
			yield return null;

			m_UIPanel.Refresh();
		}

		/**
		 * 時間差でDL許可
		 */
		private IEnumerator CoGetDetailsTexWait()
		{
			// After one second the same name is requested again; m_sTexName may by then belong to
			// a newer unit.
			yield return new WaitForSeconds(1f);

			StartCoroutine(CoGetDetailsTex(m_sTexName));
		}

		/**
		 * [画像設定]ユニット・イラスト
		 */
		private void GetDetailsTex(Object obj)
		{
			// A null delivery means the download is still pending. Nulls one to five schedule
			// another request in one second while the card is shown; the sixth null stops
			// retrying.
			if(obj == null)
			{
				// 1秒待って自らのキューに突っ込む(ダウンロード保留の場合はnull)
				m_iDownloadCnt++;
				if(m_iDownloadCnt <= 5 && m_Obj.activeInHierarchy)
					StartCoroutine(CoGetDetailsTexWait());

				return;
			}

			// An illustration for a unit the player has already moved away from is unloaded with
			// true instead of being shown.
			if(obj.name != m_sTexName)
			{
				CAssetBundleManager.Instance.Unload(obj.name, true);
				return;
			}

			// The texture is kept on the card, and the bundle is released through the manager with
			// false.
			m_texIllust.mainTexture = (Texture2D)obj;
			CAssetBundleManager.Instance.Unload(obj.name, false);

			m_UIPanel.Refresh();
		}
		#endregion
		#region 推薦ユニット関連
		/// <summary>
		/// おすすめユニットの表示フラグ
		/// </summary>
		private bool IsDispRecommend(eDETAILSTYPE _detailType)
		{
			// Also decides the spring target in both animations.
			return _detailType ==  eDETAILSTYPE.PURCHASE_STORE;
		}

		/// <summary>
		/// おすすめユニットの表示切替、データのセット
		/// </summary>
		/// <param name="unitListID">ユニットリストID</param>
		/// <param name="isDisp">表示/非表示</param>
		private void DispRecommendUnit(int unitListID, bool isDisp)
		{
			// Without a RecommendUnit child, Awake never sets this root, and recommendations are
			// skipped.
			if(m_RecommendUnitRoot == null)
				return;

			m_RecommendUnitRoot.gameObject.SetActive(isDisp);

			if(isDisp)
			{
				// おすすめユニットデータセット
				Ord.Common.MUnitListMasterData mUnitListData = null;
				// If the unit list master is missing, the items keep whatever they showed before;
				// items past the third are never set up.
				if(Ord.Common.MUnitListMaster.Instance.TryGetMasterData(unitListID, out mUnitListData) && 
											m_aryRecommendUnitItem != null)
				{
					int[] unitIDTbl =
					{
						mUnitListData.Recommend_unit_1,
						mUnitListData.Recommend_unit_2,
						mUnitListData.Recommend_unit_3
					};

					for(int i = 0; i < m_aryRecommendUnitItem.Length; i++)
					{
						if(i < unitIDTbl.Length)
						{
							m_aryRecommendUnitItem[i].Setup(unitIDTbl[i]);
						}
					}
				}
			}
		}
		#endregion
		#region 潜在能力
		/**
		 * 潜在解放
		 */
		private class cPotentialDisp
		{
			/// <summary>
			/// NONE is 0, so a freshly allocated ePOTETYPE array hides every slot.
			/// </summary>
			public enum ePOTETYPE
			{
				NONE = 0,
				INITIAL,
				EX,
				GROWTH
			}

			/// <summary>
			/// The objects of one potential slot: a badge for each kind, a level label for growth,
			/// and the detail object.
			/// </summary>
			private class cPoteSet
			{
				public GameObject m_Obj;

				public GameObject m_oInitial;
				public GameObject m_oEX;
				public GameObject m_oGrowth;

				public UILabel m_lGrowth;

				public GameObject m_oDetail;

				/// <summary>
				/// m_oDetail is looked up but not switched by Disp.
				/// </summary>
				public cPoteSet(GameObject main, string sDetail)
				{
					m_Obj = main;

					Transform workThis = m_Obj.transform;
					m_oInitial = workThis.FindChild("Initial").gameObject;
					m_oEX = workThis.FindChild("Ex").gameObject;
					m_oGrowth = workThis.FindChild("Lv").gameObject;
					m_lGrowth = workThis.FindChild("Lv/Label").GetComponent<UILabel>();

					m_oDetail = workThis.FindChild(sDetail).gameObject;
				}

				/// <summary>
				/// NONE hides the whole slot. The other kinds show only their own badge, and GROWTH
				/// also writes the level number.
				/// </summary>
				public void Disp(ePOTETYPE eType = ePOTETYPE.NONE, int level = 0)
				{
					switch(eType)
					{
						case ePOTETYPE.NONE:
						{
							m_Obj.SetActive(false);
							break;
						}

						case ePOTETYPE.INITIAL:
						{
							m_Obj.SetActive(true);

							m_oInitial.SetActive(true);
							m_oEX.SetActive(false);
							m_oGrowth.SetActive(false);
							break;
						}

						case ePOTETYPE.GROWTH:
						{
							m_Obj.SetActive(true);

							m_oInitial.SetActive(false);
							m_oEX.SetActive(false);
							m_oGrowth.SetActive(true);

							m_lGrowth.text = level.ToString();
							break;
						}

						case ePOTETYPE.EX:
						{
							m_Obj.SetActive(true);

							m_oInitial.SetActive(false);
							m_oEX.SetActive(true);
							m_oGrowth.SetActive(false);
							break;
						}
					}
				}
			}

			private cPoteSet[] m_cPoteSet;

			/// <summary>
			/// Child names are two digits: slot 0 finds "Texture_01" and "Detail_01", and slot 9
			/// finds "Texture_10".
			/// </summary>
			public cPotentialDisp(Transform tRoot)
			{
				m_cPoteSet = new cPoteSet[POTE_DISP];

				for(int i = 0; i < POTE_DISP; i++)
				{
					int j = i + 1;

					if(j < 10)
					{
						m_cPoteSet[i] = new cPoteSet(tRoot.FindChild("Texture_0" + j.ToString()).gameObject, "Detail_0" + j.ToString());
					}
					else
					{
						m_cPoteSet[i] = new cPoteSet(tRoot.FindChild("Texture_" + j.ToString()).gameObject, "Detail_" + j.ToString());
					}
				}
			}

			/**
			 * テクスチャとテキストをセットしていく
			 */
			public void SetPotentialData(ePOTETYPE[] aryPoteType)
			{
				// Growth slots are numbered in display order. If every growth slot is filled they
				// read 1 to 5; an empty one is not counted, so the later ones shift down.
				int ilevel = 0;

				for(int i = 0; i < POTE_DISP; i++)
				{
					if(aryPoteType[i] == ePOTETYPE.GROWTH)
						ilevel++;

					m_cPoteSet[i].Disp(aryPoteType[i], ilevel);
				}
			}
		}
		#endregion
		#region 限界突破 / 神ステータス潜在能力 表示
		/// <summary>
		/// Builds the shop view from master data: up to three base potentials from the unit master
		/// and up to five EX potentials from the extra potential set it names.
		/// </summary>
		public class CDispAllPotentialEx
		{
			/// <summary>
			/// Together these give eight star and detail slots: indices 0-2 are base, 3-7 are EX.
			/// </summary>
			private static readonly int POTE_NUM = 3;
			private static readonly int EX_POTE_NUM = 5;

			private Transform			m_oRoot;
			
			private GameObject[]		m_oPotentialStar;
			private UISprite[]			m_arySpPotentialDetail;
			private UILabel				m_lDetailsPotential;
			private UILabel				m_lDetailsPotentialEx;

			public CDispAllPotentialEx()
			{
			}

			public void GetObjects(Transform poteRoot)
			{
				m_oRoot = poteRoot;
				Transform rootTrans = m_oRoot.transform.FindChild("Potential");
				// If there is no "Potential" child, the arrays stay null and SetData returns at
				// once.
				if(rootTrans == null) return;

				m_oPotentialStar  = new GameObject[POTE_NUM + EX_POTE_NUM];
				m_arySpPotentialDetail = new UISprite[POTE_NUM + EX_POTE_NUM];

				string objTextureName, objDetailName;

				// The base slots use Texture_01 to 03 under Potential, and the EX slots use
				// Texture_04 to 08 under ExPotential.
				for(int i = 0;i < POTE_NUM;i ++)
				{
					objTextureName = "Texture_0" + (i + 1).ToString();
					objDetailName  = "Detail_0"  + (i + 1).ToString();

					m_oPotentialStar[i] = rootTrans.FindChild(objTextureName).gameObject;
					m_arySpPotentialDetail[i] = rootTrans.FindChild(objDetailName).GetComponent<UISprite>();
				}

				rootTrans = m_oRoot.transform.FindChild("ExPotential");
				for(int i = 0;i < EX_POTE_NUM;i ++)
				{
					objTextureName = "Texture_0" + (i + 4).ToString();
					objDetailName  = "Detail_0"  + (i + 4).ToString();
					
					m_oPotentialStar[i + POTE_NUM] = rootTrans.FindChild(objTextureName).gameObject;
					m_arySpPotentialDetail[i + POTE_NUM] = rootTrans.FindChild(objDetailName).GetComponent<UISprite>();
				}

				m_lDetailsPotential   = m_oRoot.FindChild("Potential/Potential_Details").GetComponent<UILabel>();
				m_lDetailsPotentialEx = m_oRoot.FindChild("ExPotential/Potential_Details").GetComponent<UILabel>();
			}

			public void SetData(COneUnitData unitData)
			{
				if(m_arySpPotentialDetail == null) return;
				AllHidePotential();

				var potentialDataList = new List<Ord.Common.MPotentialMasterData>();
				Ord.Common.MUnitMasterData mUnitData = unitData.masterdata;

				// The list holds three base entries then five EX entries, with null for empty
				// ones, so its positions line up with the eight slots.
				SetPotentialData(mUnitData, ref potentialDataList);
				SetPotentialExData(mUnitData, ref potentialDataList);

				// 亊前説明にReSet
				CPotentialExplanation.SetUnitPotential(potentialDataList.ToArray());
			}

			private void SetPotentialData(Ord.Common.MUnitMasterData mUnitData, ref List<Ord.Common.MPotentialMasterData> potentialDataList)
			{
				// An entry is prefixed with a newline whenever i is not 0, and each one ends with
				// "\r".
				m_lDetailsPotential.text = string.Empty;

				Ord.Common.MPotentialMasterData mPotential;

				int i = 0;
				for(; i < POTE_NUM; i ++)
				{
					Ord.Common.MPotentialMaster.Instance.TryGetMasterData(GetPoteNo(mUnitData, i + 1), out mPotential);
					// Potential ID 1 marks an empty slot; it stays hidden and keeps its place in
					// the list as null.
					if(mPotential.ID == 1)
					{
						potentialDataList.Add(null);
						continue;
					}

					if(i != 0) m_lDetailsPotential.text += "\n";
					m_lDetailsPotential.text += string.Format(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.POTE, mPotential.Potential_name) + "\r",
						mPotential.Potential_number_ability,
						mPotential.Targe_numeric_value_max_p,
						mPotential.Targe_numeric_value_min_p);

					m_arySpPotentialDetail[i].enabled = true;
					m_oPotentialStar[i].SetActive(true);

					potentialDataList.Add(mPotential);
				}
			}

			private void SetPotentialExData(Ord.Common.MUnitMasterData mUnitData, ref List<Ord.Common.MPotentialMasterData> potentialDataList)
			{
				m_lDetailsPotentialEx.text = string.Empty;

				Ord.Common.MExtraPotentialMasterData mExPotential;
				// The EX potential numbers come from the set named by the unit master's
				// Ex_pote_set.
				Ord.Common.MExtraPotentialMaster.Instance.TryGetMasterData(mUnitData.Ex_pote_set, out mExPotential);

				Ord.Common.MPotentialMasterData mPotential;

				int i = 0;
				for(; i < EX_POTE_NUM; i ++)
				{
					Ord.Common.MPotentialMaster.Instance.TryGetMasterData(GetExPoteNo(mExPotential, i + 1),out mPotential);
					if(mPotential.ID == 1)
					{
						potentialDataList.Add(null);
						continue;
					}
					
					// EX entries each end with "\r\n" instead of using a prefix.
					m_lDetailsPotentialEx.text += string.Format(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.POTE, mPotential.Potential_name) + "\r\n",
						mPotential.Potential_number_ability,
						mPotential.Targe_numeric_value_max_p,
						mPotential.Targe_numeric_value_min_p);

					// The EX slots follow the three base slots in the shared arrays.
					int i2 = i + POTE_NUM;
					m_arySpPotentialDetail[i2].enabled = true;
					m_oPotentialStar[i2].SetActive(true);

					potentialDataList.Add(mPotential);

				}
			}


			/// <summary>
			/// Every slot starts hidden at unit scale, so only the potentials found by this SetData
			/// call become visible.
			/// </summary>
			private void AllHidePotential()
			{
				for(int i = 0;i < m_oPotentialStar.Length;i ++)
				{
					m_arySpPotentialDetail[i].transform.localScale = Vector3.one;
					m_arySpPotentialDetail[i].enabled = false;
					m_oPotentialStar[i].SetActive(false);
				}
			}

			/// <summary>
			/// 潜在能力のルートのアクティブを設定
			/// </summary>
			/// <param name="isActive"></param>
			public void ChangeRootActive(bool isActive)
			{
				// If GetObjects was never called, this does nothing.
				if(m_oRoot != null)
				{
					// 潜在能力情報表示のアクティブ設定
					m_oRoot.gameObject.SetActive(isActive);
				}
			}

			/**
			* 潜在能力番号の取得処理
			*/
			private int GetPoteNo(Ord.Common.MUnitMasterData master, int no)
			{
				// Any number outside 1-3 returns 1, the empty potential.
				int iRet = 1;
				switch(no)
				{
					case 1:
						iRet = master.Pote1_no;
						break;
					case 2:
						iRet = master.Pote2_no;
						break;
					case 3:
						iRet = master.Pote3_no;
						break;
				}
				return iRet;
			}

			/**
			* 限界突破潜在能力番号の取得処理
			*/
			private short GetExPoteNo(Ord.Common.MExtraPotentialMasterData exPoteMaster, int no)
			{
				// Any number outside 1-5 returns 1, which the caller treats as empty.
				short iRet = 1;
				switch(no)
				{
					case 1:
						iRet = exPoteMaster.Ex_potential_1;
						break;
					case 2:
						iRet = exPoteMaster.Ex_potential_2;
						break;
					case 3:
						iRet = exPoteMaster.Ex_potential_3;
						break;
					case 4:
						iRet = exPoteMaster.Ex_potential_4;
						break;
					case 5:
						iRet = exPoteMaster.Ex_potential_5;
						break;
				}
				return iRet;
			}
		}
		#endregion
	}
}
