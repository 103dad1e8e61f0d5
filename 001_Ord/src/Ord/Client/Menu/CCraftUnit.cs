/*
 * Drives one draggable unit card on the craft screen. Each card registers itself by a unique name
 * in shared static dictionaries of all, selected and unselected cards, and moves between an
 * unselected desk grid and a selected area depending on the screen state read from the shared
 * craft controller. A drag runs OnPress, then OnDragStart, which frees the card's desk slot, saves
 * its origin, reparents it to the grid area and raises its depth. OnDrag follows the touch,
 * OnCollisionEnter records which area the card is over, and OnDragEnd starts coDragEnd. After one
 * fixed update, coDragEnd selects the card, swaps it, snaps it into a desk slot through
 * AlignmentDeskUnit, or springs it back to its saved origin. Awake must have set the shared
 * controller before any Start or handler runs, because nearly every method reads its state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.PlayerData;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
	/// <summary>
	/// 建造画面のユニット
	/// </summary>
	public class CCraftUnit : MonoBehaviour
	{
		#region 変数

		/// <summary>
		/// Joined with one decimal digit to pick cost digit sprites in UnitSet; for example a cost
		/// of 7 gives "Cost_7".
		/// </summary>
		private static readonly		string			COST_SPRITE_NAME_PREFIX				= "Cost_";
		private static readonly		string			LV_STRING							= "Lv";
		/// <summary>
		/// Shared craft controller, fetched once by the first card's Awake; nearly every handler
		/// branches on its m_eCraftState or m_eCraftStateBase, so it must exist before Start or any
		/// input callback.
		/// </summary>
		private static				CCraft			s_cCraft							= null;						// 一時保存用
		/// <summary>
		/// Item counts read by GrowthCheck; it is only created by the parameterless SetItemData, so
		/// that overload must run before the two-argument overload or any growth check.
		/// </summary>
		private static				CItemData		s_cItemData							= null;
		/// <summary>
		/// Scene references from here down to s_cScrollView are looked up once by the first card's
		/// Start and then shared by every card; Cleanup sets them back to null so the next screen
		/// finds them again.
		/// </summary>
		private static				UIScrollBar		s_barNoSelect						= null;						// 一時保存用
		private static				Transform		s_tNoSelectScroll					= null;						// 一時保存用
		private static				Transform		s_tNoSelectArea						= null;						// 一時保存用
		private static				Transform		s_tNoSelectParent					= null;						// 一時保存用
		private static				Transform		s_tGridArea							= null;						// 一時保存用
		private static				Transform		s_tSelectScroll						= null;						// 一時保存用
		private static				Transform		s_tSelectArea						= null;						// 一時保存用
		private static				UIGrid			s_gridSelectArea					= null;						// 一時保存用
		private static				UIGrid			s_gridScroll						= null;						// 一時保存用
		private static				UIScrollView	s_cScrollView						= null;
		/// <summary>
		/// The card currently being dragged, or null when no drag is active; OnDragStart sets it,
		/// and coDragEnd and KeyDownInDrag clear it. Collision, press and drag-end handlers ignore
		/// cards that are not this one.
		/// </summary>
		private static				CCraftUnit		s_gridItem							= null;						//@SD534 Add スクロール不具合対応
		/// <summary>
		/// Local position, parent and depth of the dragged card before the drag; every path that
		/// sends a card back (ReturnUnit, KeyDownInDrag, the return branch of coDragEnd) springs it
		/// to these.
		/// </summary>
		private static				Vector3			s_vBeforeGrid						= Vector3.zero;
		private static				Transform		s_tBeforeParent						= null;
		private static				int				s_iBefoireDepth;
		/// <summary>
		/// Set by OnCollisionEnter during the fixed update that coDragEnd waits for; coDragEnd
		/// clears both before waiting so stale hits from an earlier drag are not used.
		/// </summary>
		private static				bool			s_bSelect							= false;
		private static				bool			s_bNoSelect							= false;
		/// <summary>
		/// In the destruction state, pressing a selected card starts as a scroll gesture; OnDrag
		/// sums the deltas here and only turns it into a card drag once the vertical movement is
		/// large enough.
		/// </summary>
		private static				bool			s_bDragScroll						= false;
		private static				Vector2			s_vDragValue						= Vector2.zero;
		/// <summary>
		/// The one highlight sprite that is lit; SetSelectLight switches the previous one off, so
		/// at most one card shows a highlight.
		/// </summary>
		private static				UISprite		s_spSelectLight						= null;
		/// <summary>
		/// Set when a drag is cancelled from outside; blocks OnDragStart and OnDrag until the next
		/// OnPress clears it.
		/// </summary>
		private static				bool			s_bAnyKeyDown						= false;
		/// <summary>
		/// True once OnDragEnd has run for the current drag; if the card is pressed again while
		/// still the dragged card and this is false, OnPress finishes the drag itself.
		/// </summary>
		private static				bool			s_bOnDragEnd						= false;
		private static				BoxCollider		s_colNoSeleceAreaBar				= null;
		private static				UIDragScrollView s_viewNoSelectArea					= null;
		/// <summary>
		/// Scale of a card while dragged, 20 percent larger in x and y; every drop or return sets
		/// the scale back to one.
		/// </summary>
		private static				Vector3			vGridScale							= new Vector3(1.2f, 1.2f, 1f);// @SIAC-581
		/// <summary>
		/// SetDepth multiplies these by DEPTHUNIT (5), so selected cards start their widgets at
		/// depth 500, desk cards at 0 and a card in flight at 5000, which keeps a moving card drawn
		/// above the others.
		/// </summary>
		private static				int				DEPTHSELECT							= 100;						// @SIAC-581
		private static				int				DEPTHNOSELECT						= 0;						// @SIAC-581
		private static				int				DEPHTGRIB							= 1000;						// @SIAC-581
		private static				int				DEPTHUNIT							= 5;						// @SIAC-581
		/// <summary>
		/// Used to position the selected scroll panel: with up to LIMIT_UNITNUM selected cards the
		/// panel rests at SCROLLPANEL_BASEX, and beyond that it shifts left by one cell width per
		/// extra card.
		/// </summary>
		private static				int				LIMIT_UNITNUM						= 5;						// @SIAC-581
		private static				float			SCROLLPANEL_BASEX					= -150f;					// @SIAC-581
		public static		bool			s_bDetailSelect						= false;
		public static		string			s_sDetailsName						= "";
		/// <summary>
		/// Keyed by GameObject name, which Start makes unique by appending the registration count;
		/// cards move between s_dicSelect and s_dicNoSelect as they are dropped, while s_dicAll
		/// keeps every registered card until Cleanup.
		/// </summary>
		public static		Dictionary<string, CCraftUnit>	s_dicAll			= new Dictionary<string, CCraftUnit>();
		public static		Dictionary<string, CCraftUnit>	s_dicSelect			= new Dictionary<string, CCraftUnit>();
		public static		Dictionary<string, CCraftUnit>	s_dicNoSelect		= new Dictionary<string, CCraftUnit>();
		/// <summary>
		/// Used instead of s_dicAll.Count to size the desk slot array when the base state is
		/// destruction.
		/// </summary>
		public static		int				s_iAll								= 0;						// @SIAC-643
		/// <summary>
		/// Marks a swap in progress and names the card whose spring move must finish before input
		/// areas, desk scroll and the scroll bar are enabled again (see coSpringPositionChange,
		/// SpringPositionNonActive and Update).
		/// </summary>
		public static		bool			s_bChangeSelect						= false;
		public static		string			s_sChangeSelectUnit					= string.Empty;
		/// <summary>
		/// Desk slot occupancy: slot x + y * (cards per row) holds the Transform placed there or
		/// null; sized to the card count plus 50 spare slots in DeskUnitReset.
		/// </summary>
		private static		Transform[] s_aryTransDeskUnit						= null;
		private static		int				s_iTransDeskUnitComplement			= 50;

		public		Collider				m_Collider;
		public		UIDragScrollView		m_cDragScrollView;					// @SD538
		public		SpringPosition			m_cSpringPosition;
		/// <summary>
		/// Set when a press or drag is rejected (multi-touch, swap in progress, drag starting
		/// outside the allowed area); every drag handler bails out while it is true, and release
		/// clears it.
		/// </summary>
		public		bool					m_bTouchNG					= false;
		/// <summary>
		/// Matched by FindUnit.
		/// </summary>
		public		int						m_UniqueID					= 0;
		/// <summary>
		/// The last logical depth given to SetDepth; OnDragStart saves it so a returned card gets
		/// the same layer back.
		/// </summary>
		[System.NonSerialized()] public		int						m_Depth						= 0;
		/// <summary>
		/// Favorite state as loaded by UnitSet, kept apart from m_bFavorite, which UnitFavorite can
		/// change later.
		/// </summary>
		public		bool					m_bFavoriteFirst			= false;
		public		bool					m_bFavorite					= false;
		/// <summary>
		/// Marks a unit in a troop; in the destruction state such a card cannot be swapped out of
		/// the desk into the selection, and a refused drop shows the matching caveat.
		/// </summary>
		public		bool					m_bTroops					= false;
		public		UIWidget				m_widget					= null;

		// GetComponent回数削減のため、Prefabに必ず設定するはずなので、[SerializeField]を追加
		[SerializeField] public		UISprite				m_spFrame					= null;
		[SerializeField] public		UISprite				m_spCost1					= null;
		[SerializeField] public		UISprite				m_spCost10_1				= null;
		[SerializeField] public		UISprite				m_spCost10_10				= null;
		[SerializeField] public		UISprite				m_spSelect					= null;
		[SerializeField] public		UITexture				m_texIllust					= null;
		[SerializeField] public		GameObject				m_oStatus					= null;
		[SerializeField] public		UISprite				m_spLock					= null;
		[SerializeField] public		GameObject				m_oCraftFrame				= null;
		[SerializeField] public		UISprite				m_spCraftFrame				= null;

		[SerializeField] private	GameObject				m_oGrowthOK					= null;

		[SerializeField] public		GameObject				m_oGrowthLvRoot				= null;
		[SerializeField] public		UILabel					m_lGrowthLv					= null;
		[SerializeField] public		GameObject				m_oExIcon					= null;
		[SerializeField] public		UILabel					m_lExPotential				= null;
		[SerializeField] public		Color					m_colExPotential			= Color.white;
		[SerializeField] public		GameObject				m_oInTroopIcon				= null;
		/// <summary>
		/// Level-up tween on the growth level badge; GetObjects disables it so it only runs when
		/// PlayLvUpTween restarts it.
		/// </summary>
		UITweener m_LvUpTween;
		/// <summary>
		/// Texture the illustration should show; Update copies it into m_texIllust whenever they
		/// differ, so a texture delivered later through GetIllust appears on the next frame.
		/// </summary>
		Texture2D				m_GetTexture				= null;


		/// <summary>
		/// Unit record given to the data overload of UnitSet; growth, EX potential and material
		/// sums read it.
		/// </summary>
		public		COneUnitDataEx			m_cUnitData					= null;
		/// <summary>
		/// Master records resolved in UnitSet from the unit number; m_GrowthMaterialData is the
		/// material set needed for the next growth level.
		/// </summary>
		public		MUnitListMasterData		m_UnitDispMasterData		= null;
		public		MUnitMasterData			m_UnitMasterData			= null;
		public		MCraftMaterialMasterData	m_UnitMaterialData		= null;
		public		MGrowthMaterialMasterData	m_GrowthMaterialData	= null;

		//@SD534 Change S [UI-App]
		//@SIAC-1056
		public		Transform				m_Trans						= null;
		public		GameObject				m_Obj						= null;
		//@SD534 Change E [UI-App]

		private		GameObject					m_oSpecialArt			= null;
		/// <summary>
		/// A greyed-out card is refused by the selected area in the destruction state.
		/// </summary>
		public		bool					m_bGrayOut					= false;
		public		bool					m_bCraft					= false;

		/// <summary>
		/// Current growth level and its cap from the growth potential master; PlusPotential and
		/// GrowthCheck compare them.
		/// </summary>
		private		int						m_iMaxLevel					= 0;
		private		int						m_iLevel					= 0;
		/// <summary>
		/// True between a press and its release when no drag started; OnDragStart clears it so the
		/// release does not also open the detail view.
		/// </summary>
		private bool m_bTap = false;

		/// <summary>
		/// Depth applied when a spring move ends, either normally in coSpringPositionChange or
		/// early in SpringPositionNonActive.
		/// </summary>
		private int m_iGoalDepth = 0;
		#endregion

		#region Setter/Getter

		//@SD534 ADD S
		/// <summary>
		/// リストスクロール対応
		/// </summary>
		/// <returns></returns>
		public static bool CheckGridUnit()
		{
			// True only while some card is being dragged.
			if (s_gridItem != null)
				return true;
			return false;
		}

		/// <summary>
		/// Cancels the drag in progress, if any, by sending the dragged card back to where it came
		/// from.
		/// </summary>
		public static void AnyKeyDown()
		{
			if (s_gridItem != null)
			{
				s_gridItem.KeyDownInDrag();
			}
		}

		/// <summary>
		/// Puts the dragged card back under its saved parent at normal scale and springs it to its
		/// saved position and depth, then restores the dictionary entries and counts, the
		/// drag-scroll link and the collider that OnDragStart changed.
		/// </summary>
		public void KeyDownInDrag()
		{
			// Keeps OnDragStart and OnDrag from restarting the drag until the next press clears
			// the flag.
			s_bAnyKeyDown = true;

			m_Trans.parent = s_tBeforeParent;
			m_Trans.localScale = Vector3.one;
			
			StartCoroutine(coSpringPositionChange(s_vBeforeGrid, s_iBefoireDepth));
			// Parents are compared by name; a card that came from the selected scroll view goes
			// back into s_dicSelect and the selection totals are refreshed.
			if(s_tBeforeParent.name == s_tSelectScroll.name)
			{
				s_dicSelect[name] = this;
				switch(s_cCraft.m_eCraftState)
				{
				case CCraft.eCRAFTSTATE.DESTRUCTION:
					//@Update SIAC#522 ----- START
					SumSelectAreaMaterial();
					//@Update SIAC#522 ----- END

					s_cCraft.SetSelectAreaNum(s_dicSelect.Count);
					// Reorders the selected grid so the returned card takes a cell again.
					s_gridScroll.Reposition();

					// Reconnects the card to the selected scroll view so dragging it scrolls the
					// list again.
					m_cDragScrollView.enabled = true;
					m_cDragScrollView.scrollView = s_cScrollView;
					break;
				case CCraft.eCRAFTSTATE.GROWTH:
					s_cCraft.SetUnitPerformance(true);
					break;
				}
			}
			else
			{
				// A card returning to the desk is unselected; removing it from s_dicSelect keeps
				// it out of both lists at once.
				s_dicNoSelect[name] = this;

				if(s_dicSelect.ContainsKey(name))
					s_dicSelect.Remove(name);
			}
			// Tells NGUI the parent changed so the widgets rebind to the new panel.
			NGUITools.MarkParentAsChanged(gameObject);

			//@Update SIAC#522 ----- START
			SumSelectAreaMaterial();
			//@Update SIAC#522 ----- END

			s_gridItem = null;

			// Reported after the dragged card is released so the count matches the dictionary that
			// now holds it.
			s_cCraft.SetSelectAreaNum(s_dicSelect.Count);

			// Desk scrolling and this card's collider were switched off by OnDragStart; both are
			// needed again for the next press and collision.
			s_cCraft.SetDeskScroll(true);
			m_Collider.enabled = true;
		}
		//@SD534 ADD E

		public static void SelectAreaBarSize(float fSize)
		{
			//@SIAC-614-->
			UIScrollBar scrollBar = (UIScrollBar)s_cScrollView.horizontalScrollBar;
			//<--
			scrollBar.barSize = fSize;


		}
		#endregion

		/// <summary>
		/// Lights one highlight sprite and switches off the one lit before, keeping at most one
		/// card highlighted.
		/// </summary>
		public static void SetSelectLight(UISprite spSelect)
		{
			if(s_spSelectLight!=null)
				s_spSelectLight.enabled = false;
			s_spSelectLight = spSelect;
			s_spSelectLight.enabled = true;
		}

		/// <summary>
		/// Switches off the current highlight and forgets it, so the next SetSelectLight has
		/// nothing to turn off.
		/// </summary>
		public static void OffSelectLight()
		{
			if(s_spSelectLight != null)
				s_spSelectLight.enabled = false;
			s_spSelectLight = null;
		}

		/// <summary>
		/// Highlights the named card and opens its detail view at vPos; the name must be a key of
		/// s_dicAll.
		/// </summary>
		public static void SetDetails(string sSelectObjName, Vector2 vPos)
		{
			SetSelectLight(s_dicAll[sSelectObjName].m_spSelect);
			s_sDetailsName = sSelectObjName;
			//@SD534 Update S
			s_cCraft.DetailDisp(s_dicAll[sSelectObjName].m_UnitDispMasterData, s_dicAll[sSelectObjName].m_UnitMasterData, vPos, sSelectObjName, false);
			//@SD534 Update E
		}

		//@SD Add Start
		public static void Cleanup()
		{
			// Dropping these references makes the next card's Start look the scene objects up
			// again; s_cCraft and s_cItemData are kept.
			s_barNoSelect					= null;						// 一時保存用
			s_tNoSelectScroll				= null;						// 一時保存用
			s_tNoSelectArea					= null;						// 一時保存用
			s_tNoSelectParent				= null;						// 一時保存用
			s_tGridArea						= null;						// 一時保存用
			s_tSelectScroll					= null;						// 一時保存用
			s_gridSelectArea				= null;						// 一時保存用
			s_gridScroll					= null;						// 一時保存用
			s_tSelectArea					= null;						// 一時保存用
			s_cScrollView					= null;
			s_colNoSeleceAreaBar			= null;
			s_viewNoSelectArea				= null;

			// Clears any swap still in progress so no later spring move re-enables input for a
			// card that no longer exists.
			s_bChangeSelect					= false;
			s_sChangeSelectUnit				= string.Empty;

			s_dicNoSelect.Clear();
			s_dicSelect.Clear();

			// Live card objects are gathered first and destroyed in a second pass; null entries
			// are skipped in both loops, so the array can end with unused null slots.
			if (s_dicAll.Count != 0)
			{
				GameObject[] objs = new GameObject[s_dicAll.Count];
				var itr = 0;
				foreach (var unit in s_dicAll.Values)
				{
					if (unit == null)
						continue;

					objs[itr] = unit.gameObject;
					++itr;
				}
				
				for (var i = 0; i < objs.Length; ++i)
				{
					if (objs[i] == null)
						continue;
					Destroy(objs[i]);
				}
			}
			// Cleared after the destroy calls, so the next screen starts registering and naming
			// cards from a count of zero.
			s_dicAll.Clear();
		}
		//@SD Add End
		public void PlusPotential()
		{
			// Advances the growth level by one and, while it stays within the cap, loads the
			// materials for the next step: level n after the increment uses Growth_(n+1), so level
			// 2 uses Growth_3; any level other than 1 to 4 uses Growth_1. Past the cap the level
			// still increments but neither the materials nor the growth mark are refreshed.
			m_iLevel = m_iLevel + 1;
			if(m_iLevel <= m_iMaxLevel)
			{
				MGrowthPotentialMasterData GrowthPotentialMasterData;
				// The growth potential set comes from the unit master record, so UnitSet must have
				// resolved m_UnitMasterData first.
				MGrowthPotentialMaster.Instance.TryGetMasterData(m_UnitMasterData.Grow_pote_set, out GrowthPotentialMasterData);
				switch(m_iLevel)
				{
				case 0:
				default:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_1_material_num, out m_GrowthMaterialData);
					break;
				case 1:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_2_material_num, out m_GrowthMaterialData);
					break;
				case 2:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_3_material_num, out m_GrowthMaterialData);
					break;
				case 3:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_4_material_num, out m_GrowthMaterialData);
					break;
				case 4:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_5_material_num, out m_GrowthMaterialData);
					break;
				}
				// Re-evaluates the growth-possible mark against the newly loaded material needs.
				GrowthCheck();
			}
		}
			

		#region コールバック
		/// <summary>
		/// Records which area the dragged card touched; cards other than the dragged one are
		/// ignored.
		/// </summary>
		void OnCollisionEnter(Collision col)
		{
			if (s_gridItem != this) return;
			float fPosX = m_Trans.position.x;

			if(fPosX < 0)
				fPosX = -fPosX;
			// The selected area wins: once it is hit, later hits on the desk area during the same
			// check do not set s_bNoSelect.
			if(col.transform == s_tSelectArea)
			{
				s_bSelect = true;
				s_bNoSelect = false;
			}
			else if(col.transform == s_tNoSelectArea  && !s_bSelect)
			{
				s_bNoSelect = true;
			}
		}
		
		/// <summary>
		/// Press and release on a card. Presses on the card already being dragged only finish that
		/// drag; otherwise the behaviour depends on the screen state and decides whether the
		/// release opens the detail view.
		/// </summary>
		void OnPress(bool isDown)
		{
			// If the drag-end event never arrived for this card, the next press ends the drag here
			// so the card is not left floating.
			if(s_gridItem != null && s_gridItem == this)
			{
				if(!s_bOnDragEnd)
				{
					//@SIAC-836-->
					OnDragEnd();
					//<--
				}
				return;
			}
			
			// A fresh press lifts any drag cancellation made by KeyDownInDrag.
			s_bAnyKeyDown = false;

			// Two or more touches mark the gesture as rejected, so no drag starts from it.
			if(UnityEngine.Input.touchCount >= 2)
			{
				m_bTouchNG = true;
				return;
			}

			// While a growth swap is still springing into place, new touches are refused until
			// coSpringPositionChange clears s_bChangeSelect.
			if(s_bChangeSelect && s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.GROWTH)
			{
				m_bTouchNG = true;
				return;
			}

			switch(s_cCraft.m_eCraftState)
			{
			case CCraft.eCRAFTSTATE.DESTRUCTION:
				if(isDown)
				{
					// The press lights the card; pressing a selected card starts it as a possible
					// scroll (see OnDrag) instead of a card drag.
					SetSelectLight(m_spSelect);
					m_bTap = true;


					if(s_dicSelect.ContainsKey(name))
					{
						s_vDragValue = Vector2.zero;
						s_bDragScroll = true;
					}


				}
				else
				{
					// A release without a drag opens the detail view when the card is selected or
					// the touch is at or below world y 0; otherwise m_bTap stays set.
					if(m_bTap)
					{
						if(s_dicSelect.ContainsKey(name))
						{
							s_bDetailSelect = true;
						}
						else
						{
							s_bDetailSelect = false;
						}

						var touch = UICamera.lastTouchPosition;
						var temp = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(touch);

						if(s_bDetailSelect || temp.y <= 0f)
						{
							s_sDetailsName = name;
							s_cCraft.DetailDisp(m_UnitDispMasterData, m_UnitMasterData, (Vector2)m_Trans.localPosition, name, true);
							m_bTap = false;
						}
					}
					s_bDragScroll = false;
					m_bTouchNG = false;
				}
				break;
			// In this state cards are only tapped: the release opens the detail view when the
			// touch is at or below world y 0.66.
			case CCraft.eCRAFTSTATE.TREE:
				if(isDown)
				{
					m_bTap = true;
				}
				else
				{
					if(m_bTap)
					{
						var touch = UICamera.lastTouchPosition;
						var temp = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(touch);

						if(temp.y <= 0.66f)
						{
							s_cCraft.DetailDisp(m_UnitDispMasterData, m_UnitMasterData, (Vector2)m_Trans.localPosition, name, true);
						}
						m_bTap = false;
					}
					m_bTouchNG = false;
				}
				break;
			// In the growth states a desk card reacts only while nothing is selected and the touch
			// is at or below world y 0.55; a selected card reacts only when its spring move is not
			// running.
			case CCraft.eCRAFTSTATE.GROWTH:
			case CCraft.eCRAFTSTATE.GROWTHSELECT:
			case CCraft.eCRAFTSTATE.GROWTHSELECTDETAIL:
				if(isDown)
				{
					m_bTap = true;

					if(s_dicNoSelect.ContainsKey(name))
					{
						var touch = UICamera.lastTouchPosition;
						var temp = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(touch);

						if(s_dicSelect.Count == 0 && temp.y <= 0.55)
						{
							SetSelectLight(m_spSelect);
						}
					}
					else
					{

						if(m_cSpringPosition==null || m_cSpringPosition.enabled == false)
						{
							SetSelectLight(m_spSelect);
						}
					}
				}
				else
				{
					if(m_bTap)
					{
						if(s_dicNoSelect.ContainsKey(name))
						{
							var touch = UICamera.lastTouchPosition;
							var temp = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(touch);

							if(s_dicSelect.Count == 0 && temp.y <= 0.55)
							{
								s_sDetailsName = name;
								s_cCraft.DetailDisp(m_UnitDispMasterData, m_UnitMasterData, (Vector2)m_Trans.localPosition, name, true);
							}
						}
						else
						{
							if(m_cSpringPosition == null || m_cSpringPosition.enabled == false)
							{
								s_sDetailsName = name;
								s_cCraft.DetailDisp(m_UnitDispMasterData, m_UnitMasterData, (Vector2)m_Trans.localPosition, name, true);
							}
						}
						m_bTap = false;
					}
					m_bTouchNG = false;
				}
				break;
			default:
				break;
			}
		}
		
		void OnDragStart()
		{
			// Any drag turns the current press into a non-tap, so the release will not open the
			// detail view.
			m_bTap = false;

			if(m_bTouchNG)	return;

			// Still a scroll candidate; OnDrag clears the flag and calls this method again once
			// the gesture turns into a card drag.
			if(s_bDragScroll)	return;

			//@SD534 ADD S
			if(s_bAnyKeyDown)
				return;
			//@SD534 ADD E

			switch(s_cCraft.m_eCraftState)
			{
			// Cards are never dragged in this state.
			case CCraft.eCRAFTSTATE.TREE:
				break;
			case CCraft.eCRAFTSTATE.DESTRUCTION:
			case CCraft.eCRAFTSTATE.GROWTH:
			case CCraft.eCRAFTSTATE.GROWTHSELECT:
			case CCraft.eCRAFTSTATE.GROWTHSELECTDETAIL:
				// Drags of desk cards are limited by where the touch started: in the growth base
				// state above world y 0.5 or with something already selected, and in the
				// destruction base state above world y 0.1, the gesture is marked rejected.
				if(s_dicNoSelect.ContainsKey(name))
				{
					var touch = UICamera.lastTouchPosition;
					var temp = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(touch);
					switch(s_cCraft.m_eCraftStateBase)
					{
					case CCraft.eCRAFTSTATE.GROWTH:
						if(temp.y > 0.5f || s_dicSelect.Count != 0)
						{
							m_bTouchNG = true;
							return;
						}
						break;
					case CCraft.eCRAFTSTATE.DESTRUCTION:
						if(temp.y > 0.1f)
						{
							m_bTouchNG = true;
							return;
						}
							break;
					}
					// Frees the card's desk slot before it leaves, so another card can be dropped
					// there.
					AlignmentDeskRemove(m_Trans);
				}
				// The status panel stays visible while dragging, even when the shrunken desk hides
				// it.
				m_oStatus.SetActive(true);

				// Finishes any spring move still running so the saved origin is the card's final
				// resting place and not a point mid-flight.
				SpringPositionNonActive();
				// Saves origin position and parent, then moves the card under the grid area so it
				// can travel over both areas.
				s_vBeforeGrid = m_Trans.localPosition;
				s_tBeforeParent = m_Trans.parent;
				m_Trans.parent = s_tGridArea;
				// 無用
				Vector3 vGridItemPos = m_Trans.localPosition;
				m_Trans.localPosition = vGridItemPos;
				NGUITools.MarkParentAsChanged(gameObject);

				// Saves the layer to restore on return, then draws the card above every other card
				// and enlarges it.
				s_iBefoireDepth = m_Depth;
				SetDepth(DEPHTGRIB);
				m_Trans.localScale = vGridScale;
				// ここのif文は、上の"if(s_dicNoSelect.ContainsKey(name))"内でも、処理があるので統合可能
				if(s_dicSelect.ContainsKey(name))
				{
					// Taking a card out of the selection updates the material total, the count
					// and, in the destruction state, the selected grid layout.
					s_dicSelect.Remove(name);
					switch(s_cCraft.m_eCraftState)
					{
					case CCraft.eCRAFTSTATE.DESTRUCTION:
					{
						//@Update SIAC#522 ----- START
						SumSelectAreaMaterial();
						//@Update SIAC#522 ----- END

						s_cCraft.SetSelectAreaNum(s_dicSelect.Count);
						s_gridScroll.Reposition();

	//@Update SIAC#515 ----- START
						//SelectViewのスペースが5作成以上となったら左上寄りに移動させる
						if(((int)(-s_cScrollView.transform.localPosition.x / s_gridScroll.cellWidth) + 2) >= s_dicSelect.Count)
						{
							if(s_dicSelect.Count >= LIMIT_UNITNUM)
							{
								float fSpriingX = -s_gridScroll.cellWidth * (s_dicSelect.Count - LIMIT_UNITNUM) + SCROLLPANEL_BASEX;
								SpringPanel.Begin(s_cScrollView.gameObject, new Vector3(fSpriingX, 0, 0), 8);
							}
							else
							{
								SpringPanel.Begin(s_cScrollView.gameObject, new Vector3(SCROLLPANEL_BASEX, 0, 0), 8);
							}
						}
	//@Update SIAC#515 ----- END


						s_cCraft.StopCaveatSelectArea();
					}
						break;
					case CCraft.eCRAFTSTATE.GROWTH:
					case CCraft.eCRAFTSTATE.GROWTHSELECT:
					case CCraft.eCRAFTSTATE.GROWTHSELECTDETAIL:
						// In the growth states removing the selected card updates the performance
						// display.
						s_cCraft.SetUnitPerformance(false);
						break;
					}
				}
				if(s_dicNoSelect.ContainsKey(name))
				{
					s_dicNoSelect.Remove(name);
				}

				// From here this card owns the drag: collision, press and drag-end handlers
				// respond only to it.
				s_gridItem = this;
				
				// The card must move itself, not scroll the view it belongs to.
				m_cDragScrollView.enabled = false;
				// The spring component is fetched on first need; it is disabled so it cannot pull
				// the card back while it follows the touch.
				if(m_cSpringPosition==null)
				{
					m_cSpringPosition = GetComponent<SpringPosition>();
					if(m_cSpringPosition != null)
					{
						m_cSpringPosition.enabled = false;
					}
				}
				else
				{
					m_cSpringPosition.enabled = false;
				}

				// The collider stays off during the drag; OnDragEnd turns it back on so the area
				// collision is reported in the fixed update coDragEnd waits for.
				m_Collider.enabled = false;
				
				// Desk scrolling stops while a card is carried so the desk does not move under it.
				s_cCraft.SetDeskScroll(false);

				CSoundMan.Play("SE_m_0003");
				break;
			}
			// Reset for each drag that reaches here, so OnPress can tell whether this drag has
			// ended.
			s_bOnDragEnd = false;
		}
		
		/// <summary>
		/// Moves the dragged card with the touch, or first decides whether a press on a selected
		/// card is a scroll or a card drag.
		/// </summary>
		void OnDrag(Vector2 delta)
		{
			if(m_bTouchNG)	return;

			//@SD534 ADD S
			if(s_bAnyKeyDown)
				return;
			//@SD534 ADD E

			switch(s_cCraft.m_eCraftState)
			{
			case CCraft.eCRAFTSTATE.DESTRUCTION:
			case CCraft.eCRAFTSTATE.GROWTH:
			case CCraft.eCRAFTSTATE.GROWTHSELECT:
			case CCraft.eCRAFTSTATE.GROWTHSELECTDETAIL:
				// The summed drag turns into a card drag once it has moved at least 10 vertically
				// while staying within 30 horizontally: a sum of (5, 12) starts a card drag, (40,
				// 12) does not. Until then the method returns and the scroll view handles the
				// motion.
				if(s_bDragScroll)
				{
					s_vDragValue += delta;
					Vector2 vTemp = s_vDragValue;
					vTemp.x = vTemp.x < 0f ? -vTemp.x : vTemp.x;
					vTemp.y = vTemp.y < 0f ? -vTemp.y : vTemp.y;

					if(vTemp.y >= 10f && vTemp.x <= 30f)
					{
						s_bDragScroll = false;
						OnDragStart();
					}
					else
					{
						return;
					}
				}

				// The touch is converted to world space and the card is placed there, keeping its
				// own z.
				var touch = UICamera.lastTouchPosition;
				var temp = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(touch);

				m_Trans.position = new Vector3(temp.x, temp.y, m_Trans.position.z);

				break;
			}
		}
		
		/// <summary>
		/// Ends a drag of this card: flattens it to z 0, turns the collider back on and lets
		/// coDragEnd decide where it goes.
		/// </summary>
		void OnDragEnd()
		{
			//@SD534 ADD S
			if(m_bTouchNG)
			{
				return;
			}
			//@SD534 ADD E

			if ( s_gridItem != this )	return;
			// A scroll gesture that never became a card drag has nothing to drop.
			if(s_bDragScroll)	return;

			//@SD534 ADD S
			s_bOnDragEnd = true;
			//@SD534 ADD E

			switch(s_cCraft.m_eCraftStateBase)
			{
			// Only the destruction and growth base states drop cards; in other states the card
			// stays as it is.
			case CCraft.eCRAFTSTATE.DESTRUCTION:
			case CCraft.eCRAFTSTATE.GROWTH:
				Vector3 vPos = m_Trans.localPosition;
				vPos.z = 0;
				m_Trans.localPosition = vPos;

				m_Collider.enabled = true;

				// The drop decision waits for the physics step in coDragEnd, so the desk scroll is
				// re-enabled before that decision is made.
				StartCoroutine(coDragEnd());

				s_cCraft.SetDeskScroll(true);
				break;
			}
		}

		#endregion

		#region コルーチン
		/// <summary>
		/// Decides the outcome of a drop once the collision result is known: select the card, swap
		/// it with a selected card, snap it onto the desk, or send it back to its origin; then it
		/// clears the drag state.
		/// </summary>
		private System.Collections.IEnumerator coDragEnd()
		{
			bool bReturn = false;
			bool bDeskLimit = false;
			bool bSelectMax = false;
			// Cleared before waiting so only collisions from this drop count.
			s_bSelect = false;
			s_bNoSelect = false;
			
			// One fixed update gives the re-enabled collider a chance to report OnCollisionEnter
			// against the areas.
			yield return new WaitForFixedUpdate();

			if(s_bSelect)
			{
				switch(s_cCraft.m_eCraftState)
				{
				case CCraft.eCRAFTSTATE.DESTRUCTION:
					// Greyed-out and favorite cards are refused by the selected area and sent
					// back.
					if(m_bGrayOut)
					{
						//グレーアウト状態ではセレクトできない
						CSoundMan.Play("SE_b_0082");
						bReturn = true;
					}
					else if(s_dicSelect.Count == CCraft.SELECTAREAMAX && !m_bFavorite)
					{
						//SelectArea 一杯の時は一番近いユニットと入れ替える
						CCraftUnit cu = null;
						// Starting value for the nearest distance; a selected card 999 or more
						// away is never picked. For example, with the drop at x 0.3 and selected
						// cards at 0.1 and 0.8, the distances 0.2 and 0.5 pick the first.
						float fJudgeDistance = 999f;
						m_Trans.parent = s_tSelectArea;
						foreach(CCraftUnit data in s_dicSelect.Values)
						{
							float fDistance = data.m_Trans.position.x - m_Trans.position.x;
							if(fDistance < 0)
							{
								fDistance = -fDistance;
							}
							if( fJudgeDistance > fDistance )
							{
								cu = data;
								fJudgeDistance = fDistance;
							}
						}
						if(cu != null)
						{
							// The displaced card is moved to the desk parent and springs to the
							// dragged card's saved origin and layer, taking over the spot the
							// dragged card left.
							cu.m_Trans.parent = s_tNoSelectParent;
							cu.m_Trans.localScale = Vector3.one;

							s_dicSelect.Remove(cu.name);
							s_dicNoSelect[cu.name] = cu;

							NGUITools.MarkParentAsChanged(cu.m_Obj);

							//@SIAC-679--T-->
							StartCoroutine(cu.coSpringPositionChange(s_vBeforeGrid, s_iBefoireDepth));
							//<--

							// 素材数が据え置かれる不具合のため修正
							SumSelectAreaMaterial();
						}
					}
					else if(m_bFavorite)
					{
						//お気に入り登録しているユニットをセレクトした場合
						CSoundMan.Play("SE_b_0082");
						bReturn = true;
					}
					break;
				}

				// Accepted: the card joins the selected scroll view and is linked to its scroll so
				// it can be dragged with the list.
				if(!bReturn)
				{
					m_Trans.parent = s_tSelectScroll;
					m_Trans.localScale = Vector3.one;
					s_dicSelect[name] = this;
					m_cDragScrollView.enabled = true;
					m_cDragScrollView.scrollView = s_cScrollView;
					switch(s_cCraft.m_eCraftState)
					{
					case CCraft.eCRAFTSTATE.DESTRUCTION:
						CSoundMan.Play("SE_m_0002");
						SumSelectAreaMaterial();
						s_cCraft.SetSelectAreaNum(s_dicSelect.Count);
						s_gridScroll.Reposition();
						// With at most LIMIT_UNITNUM selected, the panel is reset to its base
						// position so the list stays aligned.
						if(s_dicSelect.Count <= LIMIT_UNITNUM)
						{
							SpringPanel.Begin(s_cScrollView.gameObject, new Vector3(SCROLLPANEL_BASEX, 0, 0), 8);
						}
						s_cCraft.StopCaveatSelectArea();
						break;
					// In growth the selected card sits at the centre of the selected area on the
					// selected layer.
					case CCraft.eCRAFTSTATE.GROWTH:
						CSoundMan.Play("SE_m_0004");
						SetDepth(DEPTHSELECT);
						m_Trans.localPosition = Vector3.zero;
						s_cCraft.SetUnitPerformance(true);
						break;
					}
				}
			}
			else if(s_bNoSelect)
			{
				var touch = UICamera.lastTouchPosition;
				var temp = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(touch);

				// Drops on the desk are refused above world y 0.5 in the growth base state and
				// above 0.1 in the destruction base state.
				switch(s_cCraft.m_eCraftStateBase)
				{
				case CCraft.eCRAFTSTATE.GROWTH:
					if(temp.y > 0.5f)
					{
						bReturn = true;
					}
					break;
				case CCraft.eCRAFTSTATE.DESTRUCTION:
					if(temp.y > 0.1f)
					{
						bDeskLimit = true;
						bReturn = true;
					}
					break;
				}

				// A drop is also refused when the desk scroll bar is at 0.96 or more and the touch
				// is below world y -0.85.
				if(s_barNoSelect.value >= 0.96f && temp.y < -0.85f)
				{
					//デスク下端より外
					bDeskLimit = true;
					bReturn = true;
				}

				if(bReturn == false)
				{
					// On the shrunken desk the status panel is hidden again, matching
					// OnScaleChange.
					if(CCraft.s_bDeskScaleDown)
					{
						m_oStatus.SetActive(false);
					}
					CSoundMan.Play("SE_m_0003");
					m_Trans.parent = s_tNoSelectParent;

					//@Add SIAC-581
					m_Trans.localScale = Vector3.one;
					// 無用なので削除可能
					Vector3 vPos = m_Trans.localPosition;
					vPos.z = 0;

					// Picks the desk slot nearest to the drop point and places, swaps or returns
					// the card.
					AlignmentDeskUnit();
				}
			}

			// 移動したレイヤがSelectAreaでない場合はもとのレイヤに戻る
			if(!bReturn && m_Trans.parent == s_tGridArea)
			{
				bDeskLimit = true;
				bReturn = true;
			}

			// 移動したレイヤがSelectAreaでない場合はもとのレイヤに戻る
			if(bReturn == true)
			{
				// Same return as KeyDownInDrag: saved parent, scale one, spring to the saved
				// position and layer, then dictionary and count updates.
				m_Trans.parent = s_tBeforeParent;
				m_Trans.localScale = Vector3.one;

				StartCoroutine(coSpringPositionChange(s_vBeforeGrid, s_iBefoireDepth));
				if(s_tBeforeParent.name == s_tSelectScroll.name)
				{
					s_dicSelect[name] = this;
					switch(s_cCraft.m_eCraftState)
					{
					case CCraft.eCRAFTSTATE.DESTRUCTION:
						//@Update SIAC#522 ----- START
						SumSelectAreaMaterial();
						//@Update SIAC#522 ----- END

						s_cCraft.SetSelectAreaNum(s_dicSelect.Count);
						s_gridScroll.Reposition();

						m_cDragScrollView.enabled = true;
						m_cDragScrollView.scrollView = s_cScrollView;
						break;
					case CCraft.eCRAFTSTATE.GROWTH:
						s_cCraft.SetUnitPerformance(true);
						break;
					}
				}
				else
				{
					s_dicNoSelect[name] = this;

					if(s_dicSelect.ContainsKey(name))
						s_dicSelect.Remove(name);
				}

				// In the destruction state a refused drop shows one caveat: a troop unit's note
				// first, then a favorite's, and neither when the drop was refused for lying
				// outside the allowed desk region.
				switch(s_cCraft.m_eCraftState)
				{
				case CCraft.eCRAFTSTATE.DESTRUCTION:
					if(bSelectMax)
					{
						s_cCraft.StartCaveatSelectArea(TextManager.Instance.GetText(eTEXT.NOTE, 23));
					}
					else if(m_bTroops && !bDeskLimit)
					{
						s_cCraft.StartCaveatSelectArea(TextManager.Instance.GetText(eTEXT.NOTE, 19));
					}
					else if(m_bFavorite && !bDeskLimit)
					{
						s_cCraft.StartCaveatSelectArea(TextManager.Instance.GetText(eTEXT.NOTE, 21));
					}
					break;
				}
			}
			// Every outcome ends here: the parent change is announced, the material total and
			// count refreshed, rotation straightened and the drag state cleared.
			NGUITools.MarkParentAsChanged(gameObject);

			//@Update SIAC#522 ----- START
			SumSelectAreaMaterial();
			//@Update SIAC#522 ----- END
			
			m_Trans.localRotation = Quaternion.identity;

			s_gridItem = null;
			s_bDragScroll = false;
			m_bTouchNG = false;

			s_cCraft.SetSelectAreaNum(s_dicSelect.Count);
		}

		/// <summary>
		/// 現在表示されている建設候補の総和
		/// </summary>
		void SumSelectAreaMaterial()
		{
			// Material totals exist only in the destruction state.
			if(s_cCraft.m_eCraftState != CCraft.eCRAFTSTATE.DESTRUCTION)	return;

			// Sums, over every selected card, the point value for its EX potential count times the
			// rate from the challenge info; counts outside 0 to 4 add nothing. For example, two
			// cards with EX 2, an ex2 value of 30 and a rate of 1.5 give 45 + 45 = 90.
			float iCompoundingPoint = 0;
			foreach(CCraftUnit unit in s_dicSelect.Values)
			{
				switch(CUnitStoneUtil.GetExPotentialNum(unit.m_cUnitData.Potential))
				{
				case 0:
					iCompoundingPoint += unit.m_cUnitData.skindata.Expoint_def * CCLConnect.Listener.ChallengeInfo.ex_potential_point_rate;
					break;
				case 1:
					iCompoundingPoint += unit.m_cUnitData.skindata.Expoint_ex1 * CCLConnect.Listener.ChallengeInfo.ex_potential_point_rate;
					break;
				case 2:
					iCompoundingPoint += unit.m_cUnitData.skindata.Expoint_ex2 * CCLConnect.Listener.ChallengeInfo.ex_potential_point_rate;
					break;
				case 3:
					iCompoundingPoint += unit.m_cUnitData.skindata.Expoint_ex3 * CCLConnect.Listener.ChallengeInfo.ex_potential_point_rate;
					break;
				case 4:
					iCompoundingPoint += unit.m_cUnitData.skindata.Expoint_ex4 * CCLConnect.Listener.ChallengeInfo.ex_potential_point_rate;
					break;
				}
			}
			
			// The sum is floored before display, so 44.7 shows as 44.
			s_cCraft.SetDisassemblyMaterial(Mathf.FloorToInt(iCompoundingPoint));
		}

		/// <summary>
		/// Stops a running spring move at once, puts the card on its target and applies the goal
		/// depth; the dragged card is left alone.
		/// </summary>
		public void SpringPositionNonActive()
		{
			if(s_gridItem == this)
				return;

			if(s_bChangeSelect == true)
			{
				// If this card is the one a swap is waiting for, the swap is finished now: in
				// growth it is centred and the desk input areas come back, in destruction the
				// selected grid is reordered.
				if(s_sChangeSelectUnit == name)
				{
					switch(s_cCraft.m_eCraftStateBase)
					{
					case CCraft.eCRAFTSTATE.GROWTH:
						m_Trans.localPosition = Vector3.zero;
						s_cCraft.SetUnitPerformance(true);
						s_colNoSeleceAreaBar.enabled = true;
						s_viewNoSelectArea.enabled = true;
						break;
					case CCraft.eCRAFTSTATE.DESTRUCTION:
						s_gridSelectArea.Reposition();
						break;
					}

					s_sChangeSelectUnit = string.Empty;
					s_bChangeSelect = false;
				}
			}

			// The spring component is looked up on first need; either way an active spring is
			// switched off and the card jumps to its target.
			if(m_cSpringPosition == null)
			{
				if(GetComponent<SpringPosition>())
				{
					m_cSpringPosition = GetComponent<SpringPosition>();
					if(m_cSpringPosition.enabled == true)
					{
						m_cSpringPosition.enabled = false;
						m_Trans.localPosition = m_cSpringPosition.target;
						SetDepth(m_iGoalDepth);
					}
				}
			}
			else
			{
				if(m_cSpringPosition.enabled == true)
				{
					SetDepth(m_iGoalDepth);
					m_cSpringPosition.enabled = false;
					m_Trans.localPosition = m_cSpringPosition.target;
				}
			}
		}

		/// <summary>
		/// Snaps the dropped card to the nearest desk slot: it computes the slot from the local
		/// position, places the card there if the slot is free, otherwise swaps with or refuses
		/// against the occupant, and returns the card when the slot is off the desk.
		/// </summary>
		private void AlignmentDeskUnit()
		{
			// Rebuilt from current positions so the occupancy reflects any card that just moved.
			DeskUnitReset(true);

			Vector3 vPos = Vector3.zero;
			int iIndex_X, iIndex_Y;
			
			// Rounding happens before an integer division, which truncates toward zero. For
			// example, with an interval of 100 an offset of 260 gives column 2 and -50 gives 0, so
			// only offsets of -100 or less give a negative column.
			iIndex_X = (int)System.Math.Round(m_Trans.localPosition.x - CCraft.NOSELECTAREABASEX) / CDeckEdit.SORTINTERVAL_X;
			if(iIndex_X < 0)
			{
				ReturnUnit();
				return;
			}
			// The number of columns depends on the desk mode; a column past the last one sends the
			// card back.
			if(CCraft.s_bDeskScaleDown)
			{
				if(iIndex_X >= CDeckEdit.TABLELINE_MAX)
				{
					ReturnUnit();
					return;
				}
			}
			else
			{
				if(iIndex_X >= CDeckEdit.TABLELINE_MAX_ENLARGE)
				{
					ReturnUnit();
					return;
				}
			}

			// Rows grow downward from a base y that depends on base state and desk mode, hence the
			// division by a negative interval; a drop above row 0 is clamped to row 0.
			if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
			{
				if(CCraft.s_bDeskScaleDown == false)
				{
					iIndex_Y = (int)System.Math.Round(m_Trans.localPosition.y - CCraft.NOSELECTAREABASEY) / -CDeckEdit.SORTINTERVAL_Y;
				}
				else
				{
					iIndex_Y = (int)System.Math.Round(m_Trans.localPosition.y - CCraft.NOSELECTAREABASEY_SCALEDOWN) / -CDeckEdit.SORTINTERVAL_Y;
				}
			}
			else
			{
				if(CCraft.s_bDeskScaleDown == false)
				{
					iIndex_Y = (int)System.Math.Round(m_Trans.localPosition.y - CCraft.NOSELECTAREABASEY_GROWTH) / -CDeckEdit.SORTINTERVAL_Y;
				}
				else
				{
					iIndex_Y = (int)System.Math.Round(m_Trans.localPosition.y - CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN) / -CDeckEdit.SORTINTERVAL_Y;
				}
			}

			if(iIndex_Y < 0)
				iIndex_Y = 0;

			int iIndex;
			float fHankeiU, fHankeiD;
			//@Update SIAC-576 --//
			if(CCraft.s_bDeskScaleDown == false)
			{
				iIndex = iIndex_X + iIndex_Y * CDeckEdit.TABLELINE_MAX_ENLARGE;
				if(iIndex_X != CDeckEdit.TABLELINE_MAX_ENLARGE - 1)
				{
					fHankeiU = (iIndex_X * CDeckEdit.SORTINTERVAL_X + CCraft.NOSELECTAREABASEX) - m_Trans.localPosition.x;
					fHankeiD = ((iIndex_X + 1) * CDeckEdit.SORTINTERVAL_X + CCraft.NOSELECTAREABASEX) - m_Trans.localPosition.x;
					if(fHankeiU < 0)
						fHankeiU = -fHankeiU;
					if(fHankeiD < 0)
						fHankeiD = -fHankeiD;

					if(fHankeiU > fHankeiD)
					{
						iIndex = iIndex + 1;
						iIndex_X += 1;
					}
				}
				// The same nearest check for rows: the row below is taken when the drop is closer
				// to it.
				if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
				{
					fHankeiU = (-iIndex_Y * CDeckEdit.SORTINTERVAL_Y + CCraft.NOSELECTAREABASEY) - m_Trans.localPosition.y;
					fHankeiD = (-(iIndex_Y + 1) * CDeckEdit.SORTINTERVAL_Y + CCraft.NOSELECTAREABASEY) - m_Trans.localPosition.y;
				}
				else
				{
					fHankeiU = (-iIndex_Y * CDeckEdit.SORTINTERVAL_Y + CCraft.NOSELECTAREABASEY_GROWTH) - m_Trans.localPosition.y;
					fHankeiD = (-(iIndex_Y + 1) * CDeckEdit.SORTINTERVAL_Y + CCraft.NOSELECTAREABASEY_GROWTH) - m_Trans.localPosition.y;
				}
				if(fHankeiU < 0)
					fHankeiU = -fHankeiU;
				if(fHankeiD < 0)
					fHankeiD = -fHankeiD;

				if(fHankeiU > fHankeiD)
				{
					iIndex = iIndex + CDeckEdit.TABLELINE_MAX_ENLARGE;
					iIndex_Y += 1;
				}
			}
			else
			{
				iIndex = iIndex_X + iIndex_Y * CDeckEdit.TABLELINE_MAX;
				if(iIndex_X != CDeckEdit.TABLELINE_MAX - 1)
				{
					fHankeiU = (iIndex_X * CDeckEdit.SORTINTERVAL_X + CCraft.NOSELECTAREABASEX) - m_Trans.localPosition.x;
					fHankeiD = ((iIndex_X + 1) * CDeckEdit.SORTINTERVAL_X + CCraft.NOSELECTAREABASEX) - m_Trans.localPosition.x;
					if(fHankeiU < 0)
						fHankeiU = -fHankeiU;
					if(fHankeiD < 0)
						fHankeiD = -fHankeiD;

					if(fHankeiU > fHankeiD)
					{
						iIndex = iIndex + 1;
						iIndex_X += 1;
					}
				}
				if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
				{
					fHankeiU = (-iIndex_Y * CDeckEdit.SORTINTERVAL_Y + CCraft.NOSELECTAREABASEY_SCALEDOWN) - m_Trans.localPosition.y;
					fHankeiD = (-(iIndex_Y + 1) * CDeckEdit.SORTINTERVAL_Y + CCraft.NOSELECTAREABASEY_SCALEDOWN) - m_Trans.localPosition.y;
				}
				else
				{
					fHankeiU = (-iIndex_Y * CDeckEdit.SORTINTERVAL_Y + CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN) - m_Trans.localPosition.y;
					fHankeiD = (-(iIndex_Y + 1) * CDeckEdit.SORTINTERVAL_Y + CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN) - m_Trans.localPosition.y;
				}
				if(fHankeiU < 0)
					fHankeiU = -fHankeiU;
				if(fHankeiD < 0)
					fHankeiD = -fHankeiD;

				if(fHankeiU > fHankeiD)
				{
					iIndex = iIndex + CDeckEdit.TABLELINE_MAX;
					iIndex_Y += 1;
				}
			}

			// A slot beyond the array sends the card back.
			if(s_aryTransDeskUnit.Length - 1 < iIndex)
			{
				CLogMan.Log("index Out Of Range s_aryTransDeskUnit");
				ReturnUnit();
				return;
			}

			// A free slot, or the card's own slot, is taken directly: the card springs to the
			// slot's exact position on the desk layer and is recorded as unselected.
			if(s_aryTransDeskUnit[iIndex] == null || s_aryTransDeskUnit[iIndex] == m_Trans)
			{
				vPos.z = 0;

				vPos.x = (iIndex_X * CDeckEdit.SORTINTERVAL_X) + CCraft.NOSELECTAREABASEX;

				if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
				{
					if(CCraft.s_bDeskScaleDown == false)
					{

						vPos.y = (iIndex_Y * -CDeckEdit.SORTINTERVAL_Y) + CCraft.NOSELECTAREABASEY;
					}
					else
					{
						vPos.y = (iIndex_Y * -CDeckEdit.SORTINTERVAL_Y) + CCraft.NOSELECTAREABASEY_SCALEDOWN;
					}
				}
				else
				{
					if(CCraft.s_bDeskScaleDown == false)
					{
						vPos.y = (iIndex_Y * -CDeckEdit.SORTINTERVAL_Y) + CCraft.NOSELECTAREABASEY_GROWTH;
					}
					else
					{
						vPos.y = (iIndex_Y * -CDeckEdit.SORTINTERVAL_Y) + CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN;
					}
				}

				StartCoroutine(coSpringPositionChange(vPos, DEPTHNOSELECT));
				s_aryTransDeskUnit[iIndex] = m_Trans;
				s_dicNoSelect[name] = this;
				if(s_dicSelect.ContainsKey(name))
					s_dicSelect.Remove(name);

				// Drags on the desk area scroll the desk again.
				s_viewNoSelectArea.enabled = true;
			}
			else
			{
				//占拠されている
				Transform temp = s_aryTransDeskUnit[iIndex];
				CCraftUnit cc = temp.GetComponent<CCraftUnit>();

				// 建設上限に引っかかった場合は配置済のユニットを
				// 別の場所に移動する必要がないので、bDeskLimitフラグを追加

				bool bDeskLimit = false;
				// The card came from the selected list, so the occupant will be swapped into the
				// selection; the occupant's name is recorded so input comes back once its spring
				// move ends.
				if(s_tBeforeParent == s_tSelectScroll)
				{
					//リストから移動した場合ロックと選択済みチェックを行う
					s_sChangeSelectUnit = temp.name;
					s_bChangeSelect = true;

					switch(s_cCraft.m_eCraftStateBase)
					{
					case CCraft.eCRAFTSTATE.DESTRUCTION:
						// In destruction a troop or favorite occupant cannot be moved into the
						// selection; the caveat is shown and the dragged card goes back.
						if(cc.m_bTroops == true)
						{
							s_cCraft.StartCaveatSelectArea(TextManager.Instance.GetText(eTEXT.NOTE, 19));
							bDeskLimit = true;
						}
						else if(cc.m_bFavorite == true)
						{
							s_cCraft.StartCaveatSelectArea(TextManager.Instance.GetText(eTEXT.NOTE, 21));
							bDeskLimit = true;
						}
						break;
					case CCraft.eCRAFTSTATE.GROWTH:
						// During the growth tutorial swaps are refused; the dragged card becomes
						// the waited-for card so its return spring re-enables input.
						if(s_cCraft.IsGrowthTutorial)
						{
							bDeskLimit = true;
							s_sChangeSelectUnit = name;
						}

						// Desk scroll, scroll bar and desk input stay off until the swap's spring
						// moves end.
						s_cCraft.SetDeskScroll(false);

						s_barNoSelect.enabled = false;

						s_colNoSeleceAreaBar.enabled = false;
						s_viewNoSelectArea.enabled = false;
						break;
					}
				}
				else
				{
					//リストから移動していない場合は、選択済みをチェックしない
					if(s_cCraft.IsGrowthTutorial && s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.GROWTH)
					{
						bDeskLimit = true;
					}
				}

				if(bDeskLimit == true)
				{
					//戻る
					ReturnUnit();
					return;
				}

				s_dicNoSelect[name] = this;
	
				if(s_dicSelect.ContainsKey(name))
					s_dicSelect.Remove(name);
	
				// ドラッグしたユニットの位置を置換される側の位置にあわせる
				StartCoroutine(coSpringPositionChange(s_aryTransDeskUnit[iIndex].localPosition, DEPTHNOSELECT));

				if(s_tBeforeParent == s_tSelectScroll)
				{
					//移動する前は選択済みレイヤにあったので入れ替える
					if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
					{
						CSoundMan.Play("SE_m_0002");
					}

					// The occupant joins the selected list with its status shown and its
					// drag-scroll enabled, and springs near the dragged card's old selected spot
					// on the selected layer.
					cc.m_oStatus.SetActive(true);
					cc.m_Trans.parent = s_tSelectScroll;
					cc.m_Trans.localScale = Vector3.one;
	
					s_dicNoSelect.Remove(cc.name);
					s_dicSelect[cc.name] = cc;
					NGUITools.MarkParentAsChanged(cc.gameObject);
	
					// 元の位置のままだと置いたユニットが無いのに選択状態になるため，位置をずらす
					Vector3 vTmp = s_vBeforeGrid;
					//@Update SIAC-581 ----- START
					vTmp.x -= 5;
	//@Update SIAC-581 ----- END
					//Swap処理のために入れ替え
					cc.m_cDragScrollView.enabled = true;
					StartCoroutine(cc.coSpringPositionChange(vTmp, DEPTHSELECT));	//@SIAC-581
					
					//空欄は新たなユニットで埋められる
					s_aryTransDeskUnit[iIndex] = m_Trans;
					SumSelectAreaMaterial();
				}
				else
				{
					// Desk-to-desk swap: the occupant springs to the dragged card's old spot
					// rounded to whole units, for example (249.6, -120.2) becomes (250, -120).
					s_vBeforeGrid.x = (int)System.Math.Round(s_vBeforeGrid.x);
					s_vBeforeGrid.y = (int)System.Math.Round(s_vBeforeGrid.y);

					StartCoroutine(cc.coSpringPositionChange(s_vBeforeGrid, DEPTHNOSELECT));

					// AlignmentDeskUnit.iIndex を代入する
					s_aryTransDeskUnit[iIndex] = m_Trans;
				}
			}
		}

		/// <summary>
		/// Sends the dragged card back to its saved parent, position and layer and restores its
		/// dictionary membership; unlike the return in coDragEnd it does not recompute the material
		/// total.
		/// </summary>
		private void ReturnUnit()
		{
			m_Trans.parent = s_tBeforeParent;
			m_Trans.localScale = Vector3.one;

			StartCoroutine(coSpringPositionChange(s_vBeforeGrid, s_iBefoireDepth));
			if(s_tBeforeParent.name == s_tSelectScroll.name)
			{
				s_dicSelect[name] = this;
				switch(s_cCraft.m_eCraftState)
				{
				case CCraft.eCRAFTSTATE.DESTRUCTION:
					s_cCraft.SetSelectAreaNum(s_dicSelect.Count);
					s_gridScroll.Reposition();

					m_cDragScrollView.enabled = true;
					m_cDragScrollView.scrollView = s_cScrollView;
					break;
				case CCraft.eCRAFTSTATE.GROWTH:
					//なにもしない .
					break;
				}
			}
			else
			{
				s_dicNoSelect[name] = this;

				if(s_dicSelect.ContainsKey(name))
					s_dicSelect.Remove(name);
			}
		}
		
		/// <summary>
		/// ユニットの座標から、デスク上でのインデックス値を算出する処理
		/// <param name="ret">計算結果を返す</param>
		/// </summary>
		private void CalculateIndexValues(System.Action<int, int, int> ret)
		{
			// Same slot calculation as AlignmentDeskUnit with a shared row base, passing column,
			// row and slot index to the callback; when the column is off the desk the card is
			// returned and the callback is not called.
			int x, y, result;
			float fHankeiU, fHankeiD;
			float standardY = 0f;
			
			// 計算に必要な位置調整をする
			if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
			{
				standardY = CCraft.s_bDeskScaleDown ? CCraft.NOSELECTAREABASEY_SCALEDOWN : CCraft.NOSELECTAREABASEY;
			}
			else
			{
				standardY = CCraft.s_bDeskScaleDown ? CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN : CCraft.NOSELECTAREABASEY_GROWTH;
			}
			
			// 座標をインデックス値にして半端にならないようにする
			x = (int)System.Math.Round(m_Trans.localPosition.x - CCraft.NOSELECTAREABASEX) / CDeckEdit.SORTINTERVAL_X;
			if(x < 0)
			{
				ReturnUnit();
				return;
			}
			
			// デスクの拡張状態を見て上限を判定する
			if(CCraft.s_bDeskScaleDown && (x >= CDeckEdit.TABLELINE_MAX) || !CCraft.s_bDeskScaleDown && (x >= CDeckEdit.TABLELINE_MAX_ENLARGE))
			{
				ReturnUnit();
				return;
			}
			
			y = (int)System.Math.Round(m_Trans.localPosition.y - standardY) / -CDeckEdit.SORTINTERVAL_Y;
			if(y < 0)
			{
				y = 0;
			}
			
			// 超えてない判定中，半端なインデックス値は補正する
			float test = CCraft.s_bDeskScaleDown ? CDeckEdit.TABLELINE_MAX : CDeckEdit.TABLELINE_MAX_ENLARGE;
			result = x + y * (int)test;
			
			// 前後と計算して半端なインデックス値かを判定する処理
			if(x != (int)test - 1)
			{
				fHankeiU = (x * CDeckEdit.SORTINTERVAL_X + CCraft.NOSELECTAREABASEX) - m_Trans.localPosition.x;
				fHankeiD = ((x + 1) * CDeckEdit.SORTINTERVAL_X + CCraft.NOSELECTAREABASEX) - m_Trans.localPosition.x;
				
				if(fHankeiU < 0)
					fHankeiU = -fHankeiU;
				
				if(fHankeiD < 0)
					fHankeiD = -fHankeiD;
				
				if(fHankeiU > fHankeiD)
				{
					result = result + 1;
					x += 1;
				}
			}
			
			fHankeiU = (-y * CDeckEdit.SORTINTERVAL_Y + standardY) - m_Trans.localPosition.y;
			fHankeiD = (-(y + 1) * CDeckEdit.SORTINTERVAL_Y + standardY) - m_Trans.localPosition.y;
			
			if(fHankeiU < 0)
				fHankeiU = -fHankeiU;
			
			if(fHankeiD < 0)
				fHankeiD = -fHankeiD;
			
			// The row below is taken when it is nearer, which adds one full row of cards to the
			// index.
			if(fHankeiU > fHankeiD)
			{
				result = result + (int)test;
				y += 1;
			}
			ret(x, y, result);
		}
		
		/// <summary>
		/// ユニットの座標をセットして表示階層を「DEPHTGRIB」へ
		/// <param name="vTarget">ターゲット座標値</param>
		/// </summary>
		public System.Collections.IEnumerator coSpringPositionChange(Vector3 vTarget, int iGoalDepth)
		{
			// Kept so SpringPositionNonActive can apply the same layer if the move is cut short.
			m_iGoalDepth = iGoalDepth;
			
			// While moving the card is drawn above every other card.
			SetDepth(DEPHTGRIB);
			// Starts the spring on the card toward vTarget with strength 10.
			SpringPosition.Begin(m_Obj, vTarget, 10f);
			
			if(m_cSpringPosition == null)
			{
				m_cSpringPosition = GetComponent<SpringPosition>();			// 念のため
			}
			
			// Waits one frame at a time until the spring switches itself off on arrival, or is
			// switched off by SpringPositionNonActive.
			while(m_cSpringPosition.enabled)
			{
				yield return 0;
			}
			
			// If a swap was waiting for this card, the desk scroll, scroll bar and desk input
			// areas are enabled again.
			if(s_sChangeSelectUnit == name)
			{
				s_sChangeSelectUnit = string.Empty;
				s_bChangeSelect = false;
				s_cCraft.SetDeskScroll(true);
				s_barNoSelect.enabled = true;
				s_colNoSeleceAreaBar.enabled = true;
				s_viewNoSelectArea.enabled = true;
			}
			
			// A card that ended up selected is centred in growth with the performance display
			// refreshed, or reorders the selected grid in destruction.
			if(s_dicSelect.ContainsKey(name))
			{
				switch(s_cCraft.m_eCraftStateBase)
				{
				case CCraft.eCRAFTSTATE.GROWTH:
					CSoundMan.Play("SE_m_0004");
					m_Trans.localPosition = Vector3.zero;
					s_cCraft.SetUnitPerformance(true);
					s_viewNoSelectArea.enabled = false;
					break;
				case CCraft.eCRAFTSTATE.DESTRUCTION:
					if(s_gridScroll != null)
					{
						s_gridScroll.Reposition();
					}
					break;
				}
			}
			
			// The card takes its final layer and loses any rotation picked up while moving.
			SetDepth(m_iGoalDepth);
			
			m_Trans.localEulerAngles = Vector3.zero;
		}
		#endregion
		
		/// <summary>
		/// テーブル後ろの配列
		/// <param name="bForce">ソートをかける機能があるメソッドより先に呼ばれる場合は強制更新する</param>
		/// </summary>
		public static void DeskUnitReset(bool bForce = false)
		{
			// Skips the rebuild when not forced and the array already has the card count plus the
			// spare slots; in the destruction state the array is sized from s_iAll, so this only
			// matches when s_iAll equals s_dicAll.Count.
			if(!bForce && (s_aryTransDeskUnit != null) && (s_aryTransDeskUnit.Length == s_dicAll.Count + s_iTransDeskUnitComplement))
			{
				return;
			}

			if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
			{
				s_aryTransDeskUnit = new Transform[s_iAll + s_iTransDeskUnitComplement];
			}
			else
			{
				s_aryTransDeskUnit = new Transform[s_dicAll.Count + s_iTransDeskUnitComplement];
			}
			
			int iIndex_X, iIndex_Y, iStockIndex;
			
			// Each unselected card first has any spring move finished so its position is its
			// resting slot.
			foreach(CCraftUnit cc in s_dicNoSelect.Values)
			{
				cc.SpringPositionNonActive();
				iIndex_X = (int)System.Math.Round(cc.m_Trans.localPosition.x - CCraft.NOSELECTAREABASEX) / CDeckEdit.SORTINTERVAL_X;

				if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
				{
					if(CCraft.s_bDeskScaleDown == false)
					{
						iIndex_Y = (int)System.Math.Round(cc.m_Trans.localPosition.y - CCraft.NOSELECTAREABASEY) / -CDeckEdit.SORTINTERVAL_Y;
					}
					else
					{
						iIndex_Y = (int)System.Math.Round(cc.m_Trans.localPosition.y - CCraft.NOSELECTAREABASEY_SCALEDOWN) / -CDeckEdit.SORTINTERVAL_Y;
					}
				}
				else
				{
					if(CCraft.s_bDeskScaleDown == false)
					{
						iIndex_Y = (int)System.Math.Round(cc.m_Trans.localPosition.y - CCraft.NOSELECTAREABASEY_GROWTH) / -CDeckEdit.SORTINTERVAL_Y;
					}
					else
					{
						iIndex_Y = (int)System.Math.Round(cc.m_Trans.localPosition.y - CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN) / -CDeckEdit.SORTINTERVAL_Y;
					}
				}

				if(iIndex_Y < 0)
					iIndex_Y = 0;

				// Columns past the last are clamped to the last column instead of being rejected.
				if(CCraft.s_bDeskScaleDown == false)
				{
					if(iIndex_X >= CDeckEdit.TABLELINE_MAX_ENLARGE)
						iIndex_X = CDeckEdit.TABLELINE_MAX_ENLARGE - 1;
					iStockIndex = iIndex_X + iIndex_Y * CDeckEdit.TABLELINE_MAX_ENLARGE;
				}
				else
				{
					if(iIndex_X >= CDeckEdit.TABLELINE_MAX)
						iIndex_X = CDeckEdit.TABLELINE_MAX - 1;
					iStockIndex = iIndex_X + iIndex_Y * CDeckEdit.TABLELINE_MAX;
				}

				// The first card found for a slot keeps it; a second card on the same slot is only
				// logged.
				if(s_aryTransDeskUnit[iStockIndex] == null)
				{
					s_aryTransDeskUnit[iStockIndex] = cc.m_Trans;
				}
				else
				{
					Debug.LogError("もう占有されてるよ" + iStockIndex);
				}
			}
		}

		/// <summary>
		/// テーブル後ろの配列
		/// </summary>
		private static void AlignmentDeskRemove(Transform Trans)
		{
			// Makes sure the occupancy array exists and matches the card count before clearing a
			// slot.
			DeskUnitReset();

			int iIndex_X, iIndex_Y;
			
			// Uses the same truncating formula as DeskUnitReset, so it clears the slot that the
			// rebuild assigned to this position.
			iIndex_X = (int)System.Math.Round(Trans.localPosition.x - CCraft.NOSELECTAREABASEX) / CDeckEdit.SORTINTERVAL_X;

			if(s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.DESTRUCTION)
			{
				if(CCraft.s_bDeskScaleDown == false)
				{
					iIndex_Y = (int)System.Math.Round(Trans.localPosition.y - CCraft.NOSELECTAREABASEY) / -CDeckEdit.SORTINTERVAL_Y;
				}
				else
				{
					iIndex_Y = (int)System.Math.Round(Trans.localPosition.y - CCraft.NOSELECTAREABASEY_SCALEDOWN) / -CDeckEdit.SORTINTERVAL_Y;
				}
			}
			else
			{
				if(CCraft.s_bDeskScaleDown == false)
				{
					iIndex_Y = (int)System.Math.Round(Trans.localPosition.y - CCraft.NOSELECTAREABASEY_GROWTH) / -CDeckEdit.SORTINTERVAL_Y;
				}
				else
				{
					iIndex_Y = (int)System.Math.Round(Trans.localPosition.y - CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN) / -CDeckEdit.SORTINTERVAL_Y;
				}
			}

			if(iIndex_Y < 0)
				iIndex_Y = 0;

			int iStockIndex;
			if(CCraft.s_bDeskScaleDown == false)
			{
				iStockIndex = iIndex_X + iIndex_Y * CDeckEdit.TABLELINE_MAX_ENLARGE;
			}
			else
			{
				iStockIndex = iIndex_X + iIndex_Y * CDeckEdit.TABLELINE_MAX;
			}

			s_aryTransDeskUnit[iStockIndex] = null;
		}
		
		/// <summary>
		/// インデックス値からX,Yを返す処理
		/// <param name="ret">計算結果を返す</param>
		/// </summary>
		public static void GetIndexToXY(int index, bool isScaleDown, System.Action<int, int> ret)
		{
			// Splits a slot index into column and row; for example, with 6 cards per row index 14
			// gives column 2, row 2.
			int lineMax = isScaleDown ? CDeckEdit.TABLELINE_MAX : CDeckEdit.TABLELINE_MAX_ENLARGE;
			ret(index % lineMax, index / lineMax);
		}
		
		/// <summary>
		/// xy値からデスク状のユニットの絶対座標を返す処理
		/// <param name="result">計算結果を返す</param>
		/// </summary>
		public static Vector3 CalculatePosByXY(int x, int y, CCraft.eCRAFTSTATE state, bool isScaleDown)
		{
			// Inverse of the slot calculation: the desk-local position of column x, row y; states
			// other than destruction and growth use a row base of 0.
			Vector3 ret = Vector3.zero;
			
			float standardY = 0f;
			switch(state)
			{
			case CCraft.eCRAFTSTATE.DESTRUCTION:
				standardY = isScaleDown ? CCraft.NOSELECTAREABASEY_SCALEDOWN : CCraft.NOSELECTAREABASEY;
				break;
			case CCraft.eCRAFTSTATE.GROWTH:
				standardY = isScaleDown ? CCraft.NOSELECTAREABASEY_GROWTH_SCALEDOWN : CCraft.NOSELECTAREABASEY_GROWTH;
				break;
			}

			ret.x = (x * CDeckEdit.SORTINTERVAL_X) + CCraft.NOSELECTAREABASEX;
			ret.y = (y * -CDeckEdit.SORTINTERVAL_Y) + standardY;
			ret.z = 0f;
			return ret;
		}
		
		/// <summary>
		/// These return the live dictionaries, so callers see and cause changes directly.
		/// </summary>
		public static Dictionary<string, CCraftUnit> GetAllUnitDic()
		{
			return s_dicAll;
		}
		
		public static Dictionary<string, CCraftUnit> GetNoSelectUnitDic()
		{
			return s_dicNoSelect;
		}
		
		public static Dictionary<string, CCraftUnit> GetSelectUnitDic()
		{
			return s_dicSelect;
		}
		
		/// <summary>
		/// Returns the live slot array, not a copy.
		/// </summary>
		private static Transform[] GetAryTransDeskUnit()
		{
			return s_aryTransDeskUnit;
		}
		
		private static void SetAryTransDeskUnit(Transform[] newAry)
		{
			s_aryTransDeskUnit = newAry;
		}

		void Awake()
		{
			// The first card fetches the craft controller; all later cards share it.
			if(s_cCraft == null)
			{
				s_cCraft = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft").GetComponent<CCraft>();
			}
		}
		// 各コンポーネントの取得
		// ポインタ取得
		void Start()
		{
			// The drag-scroll component is fetched here, so it is null for any call made before
			// Start.
			m_cDragScrollView = GetComponent<UIDragScrollView>();	 // @SD538
			// In destruction and growth the scene objects are looked up once and shared, and the
			// card registers as unselected; in the other state the card only gets the tree scroll
			// view.
			switch(s_cCraft.m_eCraftStateBase)
			{
				case CCraft.eCRAFTSTATE.DESTRUCTION:
				{
					Transform tUnitDetail = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitDisassembly").transform;
					if(s_tNoSelectScroll == null)
					{
						s_tNoSelectScroll = tUnitDetail.FindChild("NoSelecetArea/NoSelectScrollView/TableSprite");
					}
		
					if(s_tNoSelectArea == null)
					{
						s_tNoSelectArea = tUnitDetail.FindChild("NoSelectArea");

						//@Update SIAC#519 ----- START
						s_viewNoSelectArea = s_tNoSelectArea.GetComponent<UIDragScrollView>();
						s_viewNoSelectArea.enabled = true;
						//@Update SIAC#519 ----- END
					}
		
					if(s_tNoSelectParent == null)
					{
						s_tNoSelectParent = s_tNoSelectArea.FindChild("NoSelectScrollView/TableSprite");
					}
		
					if(s_barNoSelect == null)
					{
						Transform tBar = s_tNoSelectArea.FindChild("ScrollBar/ScrollBarHeight_Base");
						s_barNoSelect = tBar.GetComponent<UIScrollBar>();
						s_colNoSeleceAreaBar = s_barNoSelect.GetComponent<BoxCollider>();
						s_colNoSeleceAreaBar.enabled = true;
					}
		
					if(s_tGridArea == null)
					{
						s_tGridArea = tUnitDetail.FindChild("GridArea");
					}
		
					if(s_tSelectScroll == null)
					{
						s_tSelectScroll = tUnitDetail.FindChild("SelectArea/SelectScrollView");
						// The selected grid is only set in this state; SpringPositionNonActive
						// uses it only on the destruction branch.
						s_gridSelectArea = s_tSelectScroll.GetComponent<UIGrid>();
					}
		
					if(s_gridScroll == null)
					{
						s_gridScroll = s_tSelectScroll.GetComponent<UIGrid>();
					}
		
					if(s_tSelectArea == null)
					{
						s_tSelectArea = tUnitDetail.FindChild("SelectArea");
					}
		
					if(s_cScrollView == null)
					{
						s_cScrollView = s_tSelectScroll.GetComponent<UIScrollView>();
					}

					m_Collider = GetComponent<Collider>();
		
					// Appending the current count makes names unique: the first card gets 0
					// appended, the next 1, and so on, which is what the dictionaries key on.
					name += s_dicAll.Count.ToString();
					s_dicAll[name] = this;
					s_dicNoSelect[name] = this;
					// Drag-scroll stays off until the card enters the selected scroll view.
					m_cDragScrollView.enabled = false;
				}
					break;
				case CCraft.eCRAFTSTATE.TREE:
					m_cDragScrollView.scrollView = s_cCraft.m_TreeScrollView;
					break;
				case CCraft.eCRAFTSTATE.GROWTH:
				{
					Transform tUnitGrowth = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitGrowth").transform;

					if(s_tNoSelectScroll == null)
					{
						s_tNoSelectScroll = tUnitGrowth.FindChild("NoSelectArea/NoSelectScrollView/TableSprite");
					}
		
					if(s_tNoSelectArea == null)
					{
						s_tNoSelectArea = tUnitGrowth.FindChild("NoSelectArea");

						//@Update SIAC#519 ----- START
						s_viewNoSelectArea = s_tNoSelectArea.GetComponent<UIDragScrollView>();
						s_viewNoSelectArea.enabled = true;
						//@Update SIAC#519 ----- END
					}
		
					if(s_tNoSelectParent == null)
					{
						s_tNoSelectParent = s_tNoSelectArea.FindChild("NoSelectScrollView/TableSprite");
					}
		
					if(s_barNoSelect == null)
					{
						Transform tBar = s_tNoSelectArea.FindChild("ScrollBarHeight_Base");
						s_barNoSelect = tBar.GetComponent<UIScrollBar>();
						s_colNoSeleceAreaBar = s_barNoSelect.GetComponent<BoxCollider>();
						s_colNoSeleceAreaBar.enabled = true;
					}
		
					if(s_tGridArea == null)
					{
						s_tGridArea = tUnitGrowth.FindChild("GridArea");
					}
		
					if(s_tSelectScroll == null)
					{
						// In growth the selected scroll view and the selected area are the same
						// transform.
						s_tSelectScroll = tUnitGrowth.FindChild("SelectArea");
					}
		
					if(s_gridScroll == null)
					{
						s_gridScroll = s_tSelectScroll.GetComponent<UIGrid>();
					}
		
					if(s_tSelectArea == null)
					{
						s_tSelectArea = tUnitGrowth.FindChild("SelectArea");
					}
					
					m_Collider = GetComponent<Collider>();
					
					name += s_dicAll.Count.ToString();
					s_dicAll[name] = this;
					s_dicNoSelect[name] = this;
					m_cDragScrollView.enabled = false;
				}
				break;
			}
			// Only fetches the child objects if UnitSet or another method has not done so already.
			if(m_Trans == null)
			{
				GetObjects();
			}
		}

		/// <summary>GetComponetの回数を減らすため、start()で呼ばれる</summary>
		void GetObjects()
		{
			// Caches transform, GameObject and child widgets by fixed child paths; the tween and
			// the special art mark start off.
			m_Trans = transform;								// @SIAC-1056
			m_Obj = gameObject;									// @SIAC-1056

			m_widget			= GetComponent<UIWidget>();
			m_oStatus			= m_Trans.FindChild("Status").gameObject;
			m_spFrame			= m_Trans.FindChild("Frame").GetComponent<UISprite>();
			m_spCost1			= m_Trans.FindChild("Status/Cost/Cost1").GetComponent<UISprite>();
			m_spCost10_1		= m_Trans.FindChild("Status/Cost/Cost10_1").GetComponent<UISprite>();
			m_spCost10_10		= m_Trans.FindChild("Status/Cost/Cost10_10").GetComponent<UISprite>();
			m_spSelect			= m_Trans.FindChild("Sprite").GetComponent<UISprite>();
			m_texIllust			= m_Trans.FindChild("Unit_Illust").GetComponent<UITexture>();
			m_spLock			= m_Trans.FindChild("Status/Rock").GetComponent<UISprite>();
			m_oCraftFrame		= m_Trans.FindChild("CrafFrame").gameObject;
			m_spCraftFrame		= m_oCraftFrame.GetComponent<UISprite>();
			m_oGrowthOK			= m_Trans.FindChild("GrowthOK").gameObject;
			m_oGrowthLvRoot		= m_Trans.FindChild("Status/GodLV").gameObject;
			m_lGrowthLv			= m_oGrowthLvRoot.transform.FindChild("Label").GetComponent<UILabel>();
			m_LvUpTween			= m_oGrowthLvRoot.GetComponent<UITweener>();
			m_LvUpTween.enabled = false;
			m_oExIcon			= m_Trans.FindChild("Status/Potential").gameObject;
			m_lExPotential		= m_oExIcon.transform.FindChild("Label").GetComponent<UILabel>();
			// The label's starting colour is kept so SetStatusFromUnitData can restore it after
			// showing red.
			m_colExPotential	= m_lExPotential.color;
			m_oInTroopIcon		= m_Trans.FindChild("Status/TroopsLabelS").gameObject;
			m_oSpecialArt		= m_Trans.FindChild("SpecialArt").gameObject;
			m_oSpecialArt.SetActive(false);
		}
		
		void Update()
		{
			// Applies a texture delivered later through GetIllust or set by UnitSet.
			if(m_GetTexture!=null && m_texIllust.mainTexture != m_GetTexture)
				m_texIllust.mainTexture = m_GetTexture;

			// Finishes a swap once the waited-for card's spring has stopped.
			if (s_bChangeSelect == true		&&
				s_sChangeSelectUnit == name	&&
				m_cSpringPosition != null	&&
				m_cSpringPosition.enabled == false)
			{
				SpringPositionNonActive();
			}
		}
		
		/// <summary>
		/// 子要素の表示深度を設定する
		/// </summary>
		public void SetDepth(int iDepth)
		{
			// Every child widget gets a depth relative to iDepth * 5. For example, depth 100 gives
			// Sprite and CrafFrame 500, Unit_Illust 501, Frame 502, names containing "num" or
			// "Label" 504 and all others 503.
			m_Depth = iDepth;
			int _iDepth = m_Depth * DEPTHUNIT;
			UIWidget[] aryWidget = transform.GetComponentsInChildren<UIWidget>(true);
			if(aryWidget.Length > 0)
			{
				for(int i = 0; i < aryWidget.Length; i++)
				{
					switch(aryWidget[i].name)
					{
					case "Sprite":
					case "CrafFrame":
						aryWidget[i].depth = _iDepth;
						break;
					case "Unit_Illust":
						aryWidget[i].depth = 1 + _iDepth;
						break;
					case "Frame":
						aryWidget[i].depth = 2 + _iDepth;
						break;
					default:
						if(aryWidget[i].name.Contains("num") || aryWidget[i].name.Contains("Label"))		// @SD522
							aryWidget[i].depth = 4 + _iDepth;
						else
							aryWidget[i].depth = 3 + _iDepth;
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// 選択済み／未選択の一覧を配置先の子要素から作り直す
		/// </summary>
		public static void AllDicSet()
		{
			// Rebuilds both lists from what actually sits under the two parents; every child name
			// must be a key of s_dicAll.
			s_dicSelect.Clear();
			s_dicNoSelect.Clear();

			Transform temp;

			for(int i = 0 ; i < s_tSelectScroll.childCount ; i++)
			{
				temp = s_tSelectScroll.GetChild(i);
				if(s_dicSelect.ContainsKey(temp.name) == false)
				{
					s_dicSelect[temp.name] = s_dicAll[temp.name];
				}
			}

			for(int i = 0 ; i < s_tNoSelectScroll.childCount ; i++)
			{
				temp = s_tNoSelectScroll.GetChild(i);
				//@Update SIAC-576
				if(s_dicNoSelect.ContainsKey(temp.name) == false && temp.name != "BG" && temp.name != "TableSprite")
				{
					s_dicNoSelect[temp.name] = s_dicAll[temp.name];

					if(s_dicSelect.ContainsKey(temp.name))
						s_dicSelect.Remove(temp.name);
				}
			}
		}
		
		/// <summary>
		/// 取得したイラストを保持する
		/// </summary>
		public void GetIllust(Object obj)
		{
			// Download callback; only stores the texture, which Update then shows.
			m_GetTexture = (Texture2D)obj;
		}
		
		/// <summary>
		/// お気に入りの切り替え
		/// </summary>
		/// <param name="flg">お気に入りの状態on/off</param>
		public void UnitFavorite(bool flg)
		{
			// The lock sprite mirrors the favorite state.
			m_bFavorite = flg;
			if(flg)
			{
				m_spLock.enabled = true;
			}
			else
			{
				m_spLock.enabled = false;
			}
		}
		
		/// <summary>
		/// ユニット素材選択の制御
		/// </summary>
		/// <param name="flg">素材選択不可の状態on/off</param>
		public void UnitCraftOK(bool flg, bool bSelect = false, bool bSprite = true)
		{
			// Stores the craft flag; bSelect shows the craft frame object and bSprite its sprite.
			m_bCraft = flg;
			m_oCraftFrame.SetActive(bSelect);
			m_spCraftFrame.enabled = bSprite;
		}
		
		/// <summary>
		/// 編成中ユニットかどうかを設定
		/// </summary>
		/// <param name="flg">有効化フラグ</param>
		public void UnitTroops(bool flg)
		{
			m_bTroops = flg;
		}
		
		/// <summary>
		/// グレーアウトの切り替え
		/// </summary>
		public void UnitGrayOut(bool flg, bool? ColliderEnabled = null)
		{
			// A greyed card is tinted grey; child widgets are fetched first if needed. A null
			// ColliderEnabled leaves the collider as it is.
			m_bGrayOut = flg;
			if(m_texIllust == null || m_spFrame == null)
			{
				GetObjects();
			}
			if(flg)
			{
				m_texIllust.color = Color.gray;
				m_spFrame.color = Color.gray;
			}
			else
			{
				m_texIllust.color = Color.white;
				m_spFrame.color = Color.white;
			}
			if(ColliderEnabled != null)
			{
				if(m_Collider == null)
					m_Collider = GetComponent<Collider>();
				m_Collider.enabled = (bool)ColliderEnabled;
			}
		}
		
		/// <summary>
		/// ユニットデータを設定する
		/// </summary>
		/// <param name="cUnitData">ユニットデータ</param>
		public void UnitSet(COneUnitDataEx cUnitData)
		{
			m_cUnitData = cUnitData;
			//@SIAC-587-->
			UnitSet(m_cUnitData.skindata.ID, m_cUnitData.ID, true);
			//<--
			
			int iExNum = 0;
			foreach(CPotentialData cPoteData in m_cUnitData.Potential)
			{
				if(cPoteData.ID > 1)
				{
					iExNum += 1;
				}
			}
			
			// お気に入り状況をセット
			if(System.Convert.ToBoolean(m_cUnitData.Status & (byte)eUNIT_EDIT_STATUS.FAVORITE))
			{
				m_bFavoriteFirst = true;
				UnitFavorite(true);
			}
			else
			{
				m_bFavoriteFirst = false;
				UnitFavorite(false);
			}
			
			MGrowthPotentialMasterData GrowthPotentialMasterData;
			MGrowthPotentialMaster.Instance.TryGetMasterData(m_UnitMasterData.Grow_pote_set, out GrowthPotentialMasterData);
			// Level and growth cap from the unit data and the growth potential set; while the
			// level is within the cap, level n loads the materials of step n + 1, e.g. level 0
			// uses Growth_1. Levels above 4 or past the cap leave the material record as it was.
			m_iLevel = m_cUnitData.Level;
			m_iMaxLevel = GrowthPotentialMasterData.Released_growth;
			if(m_iLevel <= m_iMaxLevel)
			{
				switch(m_iLevel)
				{
				case 0:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_1_material_num, out m_GrowthMaterialData);
					break;
				case 1:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_2_material_num, out m_GrowthMaterialData);
					break;
				case 2:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_3_material_num, out m_GrowthMaterialData);
					break;
				case 3:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_4_material_num, out m_GrowthMaterialData);
					break;
				case 4:
					MGrowthMaterialMaster.Instance.TryGetMasterData(GrowthPotentialMasterData.Growth_5_material_num, out m_GrowthMaterialData);
					break;
				}
			}
			// Updates the growth mark from the materials just loaded.
			GrowthCheck();
		}

		//GrowthCheckの為に他クラスからセットする必要があるため追加
		public static void SetItemData()
		{
			// Creates the shared item record on first call and refills it from the item data
			// received from the server.
			if (s_cItemData == null)
			{
				s_cItemData = new CItemData();
			}
			s_cItemData.SetPacket(CCLConnect.Listener.ItemData);
		}

		//GrowthCheckの為に他クラスからセットする必要があるため追加
		public static void SetItemData(int item_id, int num)
		{
			// Overwrites one item count; the parameterless overload must have created the record
			// first.
			s_cItemData.SetItemNumber(item_id,num);
		}

		/// <summary>
		/// グロース可能かどうかチェック
		/// </summary>
		public void GrowthCheck()
		{
			// Only the growth base state shows the growth mark.
			if( s_cCraft.m_eCraftStateBase != CCraft.eCRAFTSTATE.GROWTH )
			{
				return;
			}

			// 素材を比較
			int[] aiMat = new int[CCraftGrowth.GROWTH_MAT_MAX];
			int[] aiTemp = new int[CCraftGrowth.GROWTH_MAT_MAX];
			for(int ii = 0; ii < CCraftGrowth.GROWTH_MAT_MAX; ii++)
			{
				aiMat[ii] = CCraftGrowth.GetGrowthMatNum(ii + 1, m_GrowthMaterialData);
				int tempitemnum = s_cItemData.GetItemNumber((int)CCraftGrowth.GetGrowthMat(ii + 1, m_GrowthMaterialData));
				aiTemp[ii] = tempitemnum;//GrowthCheckに渡す個数はint[]
			}
			bool bFlg = CCraftGrowth.IsGrowth(m_iLevel, m_iMaxLevel, aiMat, aiTemp);

			ChangeActiveGrowthOKObj(bFlg);
		}

		/// <summary>
		/// 再取得防止のため、UnitDisp.cs:266から移動
		/// </summary>
		/// <param name="no">ユニットID</param>
		/// <param name="bStatus">設定機能にしない</param>
		public void UnitSet(int no, int iUniqueID = 0, bool bStatus = false)
		{
			// Does nothing unless the craft screen allows card setup.
			if (CCraft.s_bCraftUnit == false)
				return;
			
			if(m_Trans == null)
			{
				GetObjects();
			}
			// Frames, highlight, lock and growth mark start hidden; the growth mark is forced off
			// even during the tutorial.
			m_oCraftFrame.SetActive(false);
			m_spSelect.enabled = false;
			m_spLock.enabled = false;
			ChangeActiveGrowthOKObj(false, false);
			
			m_UniqueID = iUniqueID;
			
			SetDepth(DEPTHNOSELECT);
			
			// Each master lookup that finds nothing logs and stops, leaving the card with only the
			// reset visuals.
			MUnitListMaster.Instance.TryGetMasterData(no, out m_UnitDispMasterData);
			if(m_UnitDispMasterData == null)
			{
				Debug.Log("No = " + no);
				Debug.Log("NoData List");
				return;
			}
			
			MUnitMaster.Instance.TryGetMasterData(m_UnitDispMasterData.Id_from_unit_status, out m_UnitMasterData);
			if(m_UnitMasterData == null)
			{
				Debug.Log("No = " + no);
				Debug.Log("No2 = " + m_UnitDispMasterData.Id_from_unit_status);
				Debug.Log("NoData Data");
				return;
			}
			
			MCraftMaterialMaster.Instance.TryGetMasterData(no, out m_UnitMaterialData);
			if(m_UnitMaterialData == null)
			{
				Debug.Log("NoDataMaterial MaterialMaster = " + no);
				return;
			}
			
			// The unit type picks the highlight and craft frame sprites and the illustration mask
			// material.
			switch(m_UnitMasterData.Type)
			{
			case (int)(eUNIT_TYPE.ATTACKER):
				m_spSelect.spriteName = "Frame_light_Attack";
				m_spCraftFrame.spriteName = "Frame_light_Attack";
				m_texIllust.material = CCraft.s_matMaskAttack;
				break;
			case (int)(eUNIT_TYPE.RANGE):
				m_spSelect.spriteName = "Frame_light_Range";
				m_spCraftFrame.spriteName = "Frame_light_Range";
				m_texIllust.material = CCraft.s_matMaskRange;
				break;
			case (int)(eUNIT_TYPE.SUPPORT):
				m_spSelect.spriteName = "Frame_light_Support";
				m_spCraftFrame.spriteName = "Frame_light_Support";
				m_texIllust.material = CCraft.s_matMaskSupport;
				break;
			}

			var EnumType = (eUNIT_TYPE)m_UnitMasterData.Type;
			var EnumRarity = (eRARITY)m_UnitMasterData.Rarity;
			
			// The outer frame sprite depends on both type and rarity.
			m_spFrame.spriteName = CUnitStoneUtil.GetUnitFrameName(EnumType, EnumRarity);
			
			// Shows the shared card base texture until the illustration arrives; the download
			// reports through GetIllust, and an asset returned at once is used directly.
			m_GetTexture = CCraft.s_texCardBase;

			Object GetTempTarget = (Texture2D)CAssetBundleManager.Instance.DownloadAndGetAsset(m_UnitDispMasterData.Id_card, m_UnitDispMasterData.Id_card, GetIllust, 100f);
			if(GetTempTarget !=null)
			{
				m_GetTexture = (Texture2D)GetTempTarget;
			}
			
			if(bStatus)
			{
				m_spCost1.enabled = true;
				m_spCost10_1.enabled = true;
				m_spCost10_10.enabled = true;
				// Costs of 10 or more use the two-digit sprites, e.g. 12 shows "Cost_1" and
				// "Cost_2"; smaller costs use the single sprite, e.g. 7 shows "Cost_7".
				if(m_UnitMasterData.Cost >= 10)
				{
					m_spCost1.enabled = false;
					//下一桁
					int i = m_UnitMasterData.Cost % 10;
					m_spCost10_1.spriteName = COST_SPRITE_NAME_PREFIX + i.ToString();
					
					//十の位
					i = m_UnitMasterData.Cost / 10;
					m_spCost10_10.spriteName = COST_SPRITE_NAME_PREFIX + i.ToString();
				}
				else
				{
					m_spCost10_1.enabled = false;
					m_spCost10_10.enabled = false;
					
					int i = m_UnitMasterData.Cost;
					m_spCost1.spriteName = COST_SPRITE_NAME_PREFIX + i.ToString();
				}
				
				SetStatusFromUnitData(m_cUnitData);
			}
			else
			{
				// Without status the status panel and troop mark are hidden.
				m_oStatus.SetActive(false);
				m_oInTroopIcon.SetActive(false);
			}
		}

		public void SetSpecialArtIcon(bool bDisplay)
		{
			m_oSpecialArt.SetActive(bDisplay);
		}

		private void SetStatusFromUnitData(COneUnitDataEx unitData)
		{
			// A null record hides the level, troop and EX marks; otherwise the rest reads
			// m_cUnitData, which is the record passed in from UnitSet.
			if(unitData == null)
			{
				m_oGrowthLvRoot.SetActive(false);
				m_oInTroopIcon.SetActive(false);
				m_oExIcon.SetActive(false);
				return;
			}
			UpdateLvInfo();
			
			bool bInTroop = false;
			if(CCLConnect.Listener.TroopsData != null)
			{
				// The troop mark is shown only when troop data exists and contains this unit's ID.
				bInTroop = CUnitStoneUtil.IsUnitInTroops(m_cUnitData.ID, CCLConnect.Listener.TroopsData.aryTroopsUnitID);
			}
			m_oInTroopIcon.SetActive(bInTroop);

			bool bEnableExPotential = CUnitStoneUtil.IsHasExPotential(m_cUnitData.Potential);
			m_oExIcon.SetActive(bEnableExPotential);
			
			// The EX label turns red at the maximum EX potential and otherwise takes back its
			// starting colour.
			if(CUnitStoneUtil.IsHasMaxExPotential(m_cUnitData.Potential))
			{
				m_lExPotential.color = Color.red;
				m_lExPotential.effectColor = Color.red;
			}

			else
			{
				m_lExPotential.color = m_colExPotential;
				m_lExPotential.effectColor = m_colExPotential;
			}

			// Shows the EX count, for example "EX3".
			m_lExPotential.text = "EX" + CUnitStoneUtil.GetExPotentialNum(m_cUnitData.Potential);
		}

		public void UpdateLvInfo()
		{
			// The level badge is hidden at growth level 0 and otherwise reads, for example, "Lv2".
			int gLv = CUnitStoneUtil.GetUnitGrowthLv(m_cUnitData.Potential);
			bool bGrowthEnable = gLv != 0;
			
			m_oGrowthLvRoot.SetActive(bGrowthEnable);
			
			m_lGrowthLv.text = LV_STRING+gLv;
		}

		public void PlayLvUpTween()
		{
			// Restarts the level-up tween from its first frame.
			m_LvUpTween.ResetToBeginning();
			m_LvUpTween.PlayForward();
		}
		
		/// <summary>
		/// ユニットのユニークIDで検索をかける処理
		/// </summary>
		/// <param name="searchUID">ユニークID</param>
		/// <param name="unitDic">検索場所</param>
		/// <returns>検索結果のユニットのCCraftUnitを返す</returns>
		public static CCraftUnit FindUnit(int searchUID, Dictionary<string, CCraftUnit> unitDic)
		{
			// Linear search; returns the first card with the ID, or null when none has it.
			foreach(var unit in unitDic.Values)
			{
				if(unit.m_UniqueID == searchUID)
				{
					return unit;
				}
			}
			return null;
		}
		
		public void ChangeActiveGrowthOKObj(bool isEnabled, bool isForce = false)
		{
			var b = isEnabled;

			if(m_oGrowthOK == null)
			{
				GetObjects();
			}
			
			// チュートリアル処理中に、更新を無視する処理
			if(!isForce && (s_cCraft.m_eCraftStateBase == CCraft.eCRAFTSTATE.GROWTH) && s_cCraft.IsGrowthTutorial)
			{
				return;
			}

			m_oGrowthOK.SetActive(b);
		}
		
		/// <summary>
		/// DeskScale用の処理として追加した
		/// CCraft.cs内のChangeDeskScaleに制約を合わせるため
		/// </summary>
		/// <param name="isScaleDown">デスクの拡張状態の値</param>
		public void OnScaleChange(bool isScaleDown)
		{
			// The status panel is hidden on the shrunken desk and shown on the enlarged one.
			if(m_oStatus != null)
			{
				m_oStatus.SetActive(!isScaleDown);
			}
		}
	}
}
