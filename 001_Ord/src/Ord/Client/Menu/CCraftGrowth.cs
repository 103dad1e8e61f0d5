/*
 * Drives the unit growth screen of the craft menu, where each unit picks one of two potentials on
 * each of up to five growth rows, paying materials for each growth. Setup must run first: it reads
 * the player's rank-based release level, caches scene objects, builds the nested lineup and detail
 * helpers, and stores the item-count callbacks that every later material check uses. Selecting a
 * unit fills the lineup, tapping a row fills and opens the detail panel, and the caller then runs
 * the server coroutine, the performance coroutine and the local data update. The selected unit,
 * the selected potential and the selected row are kept between these calls. A separate branch runs
 * a tutorial that steers the player to one specific unit.
 */
using Ord.Client.Common;
using Ord.Client.Sound;
using Ord.Common;
using Ord.Common.Enum;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CCraftGrowth
	{
		private const string PotentialButtonNameA = "A_Potential";

		private const string PotentialButtonNameB = "B_Potential";

		/// <summary>
		/// Number of material slots per growth row; GetGrowthMat and GetGrowthMatNum map only slots
		/// 1 to 3, and any other slot yields 0.
		/// </summary>
		public static readonly int GROWTH_MAT_MAX = 3;

		/// <summary>
		/// Enum arithmetic sets the unlock ranks: each later level needs a higher rank than the one
		/// before, 2 steps and then 3 steps further up.
		/// </summary>
		private static readonly eGOD_RANK_NAME ReleaseLv3Rank = eGOD_RANK_NAME.BRONZE_1 + 1;

		private static readonly eGOD_RANK_NAME ReleaseLv4Rank = CCraftGrowth.ReleaseLv3Rank + 2;

		private static readonly eGOD_RANK_NAME ReleaseLv5Rank = CCraftGrowth.ReleaseLv4Rank + 3;

		/// <summary>
		/// Seconds PlayPerformance waits after starting the tweens before it plays the performance
		/// sound.
		/// </summary>
		public static readonly float GROWTH_PERFORMANCE_SOUND_WAIT = 0.3f;

		private static readonly string PerformanceSEName = "SE_m_0015";

		private static readonly string ConnectErrorSEName = "SE_b_0082";

		private static readonly string GrowthFirstTutorialName = "UnitGrowthFirstTutorial";

		/// <summary>
		/// Never assigned, so it keeps the default 0: during the tutorial only the first row (index
		/// 0) turns on the decide-button tap finger.
		/// </summary>
		private static readonly int TurorialPotelDetailTapEffectOnNo;

		private UnityEngine.GameObject m_oSetUnitPerformance;

		/// <summary>
		/// Unique ID of the unit set by OnSetGrowthUnit; the server request and the local update
		/// both read it.
		/// </summary>
		private int m_iSelectUnitUID;

		private UILabel m_lGrowthPotential;

		private UILabel m_lExPotential;

		private UnityEngine.GameObject m_oGrowthPerformance;

		private UnityEngine.GameObject m_oExPerformance;

		private UnityEngine.GameObject m_oFlashAttack;

		private UnityEngine.GameObject m_oFlashRange;

		private UnityEngine.GameObject m_oFlashSupport;

		private CCraftGrowth.CGrowthPotentailLineup m_cGrowthPoteLineup;

		private CCraftGrowth.CGrowthPotentialDetail m_cGrowthPotentialDetail;

		private CCraftGrowthPotentialModeSelect m_cGrowthModeSelect;

		private CCraftGrowthExMenu m_cCraftGrowthExMenu;

		private CCraft m_cCraft;

		/// <summary>
		/// Release level from GetReleaseLevel, 1 to 4; rows whose 0-based index is at most this
		/// value are unlocked.
		/// </summary>
		private int m_iReleaseLevel;

		/// <summary>
		/// Zero means the first-growth tutorial has not been shown yet; InitFirstGrowth loads it
		/// and DoGrowthOperation sets it to 1.
		/// </summary>
		private int m_iFirstGrowth;

		private UnityEngine.Transform m_tSelectArea;

		private bool m_isGrowthTutorial;

		/// <summary>
		/// Until Setup replaces them, every item count reads as 0 and count writes do nothing.
		/// </summary>
		public Func<eITEM, int> GetItemCountFunc = (eITEM item) => 0;

		public Action<int, int> SetItemCountAct = delegate(int item, int count)
		{
		};

		public int ReleaseLv
		{
			get
			{
				return this.m_iReleaseLevel;
			}
		}

		public int FirstGrowth
		{
			get
			{
				return this.m_iFirstGrowth;
			}
			set
			{
				this.m_iFirstGrowth = value;
			}
		}

		public UnityEngine.Transform SelectArea
		{
			get
			{
				return this.m_tSelectArea;
			}
		}

		public bool IsGrowthTutorial
		{
			get
			{
				return this.m_isGrowthTutorial;
			}
		}

		public CCraftGrowth.CGrowthPotentialDetail GrowthPotentialDetail
		{
			get
			{
				return this.m_cGrowthPotentialDetail;
			}
		}

		/// <summary>
		/// Sets the localized texts of the sort buttons and the potential windows under
		/// root/UI_UnitGrowth. It is static and needs no instance, and both potential windows use
		/// the same cancel text id.
		/// </summary>
		public static void SetLabelText(UnityEngine.Transform root)
		{
			UnityEngine.Transform tGrowth = root.FindChild("UI_UnitGrowth");
			UnityEngine.Transform tSortMode = tGrowth.FindChild("UI_sort_mode");
			tSortMode.FindChild("Acquisition_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 18);
			tSortMode.FindChild("Type_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 19);
			tSortMode.FindChild("Upbringing_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 20);
			tSortMode.FindChild("Rare_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 21);
			tSortMode.FindChild("High_cost_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 22);
			tSortMode.FindChild("Low_cost_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 23);
			tSortMode.FindChild("Attack_point_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 24);
			tSortMode.FindChild("HP_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 25);
			tSortMode.FindChild("Return_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 29);
			tGrowth.FindChild("PotentialChoose/Title/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 94);
			UnityEngine.Transform tPotentialWindow = tGrowth.FindChild("PotentialChoose/PotentialChange");
			tPotentialWindow.FindChild("Cancel/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 66);
			tPotentialWindow.FindChild("Dismantling/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 600);
			tPotentialWindow = tGrowth.FindChild("PotentialChoose/PotentialDetail");
			tPotentialWindow.FindChild("Cancel/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 66);
			tPotentialWindow.FindChild("Dismantling/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 95);
		}

		/// <summary>
		/// Only the two plain helpers are made here; the scene references stay null until Setup
		/// runs.
		/// </summary>
		public CCraftGrowth()
		{
			this.m_cGrowthPoteLineup = new CCraftGrowth.CGrowthPotentailLineup();
			this.m_cGrowthPotentialDetail = new CCraftGrowth.CGrowthPotentialDetail();
		}

		/// <summary>
		/// The order matters: the release level must be known before GetCraftGrowthObjects, because
		/// the lineup uses it to show or hide the lock labels, and the objects must be cached
		/// before InitGrowthObjActive and the ex-menu assignment read them. The tutorial flag comes
		/// from the tutorialState argument, while the release level does not use it.
		/// </summary>
		public void Setup(CCraft craft, UnityEngine.Transform tParent, Func<eITEM, int> getItemCountFunc, Action<int, int> setItemCountAct, int tutorialState)
		{
			this.GetItemCountFunc = getItemCountFunc;
			this.SetItemCountAct = setItemCountAct;
			this.m_iReleaseLevel = CCraftGrowth.GetReleaseLevel((eFIRST_LANCH_FLAG)(CCLConnect.Instance.m_iTutorialState));
			CLogMan.Log<string>(string.Format("解放レベル:{0}", (CCraftGrowth.eGrowthLv)this.m_iReleaseLevel));
			this.GetCraftGrowthObjects(tParent);
			this.InitGrowthObjActive();
			this.m_isGrowthTutorial = CCraftGrowth.IsInitGrowthTutorial(tutorialState);
			this.m_cCraft = craft;
			// The ex-menu points are copied only when the listener, the player data and the
			// nullable value all exist; otherwise MyExp keeps its earlier value.
			if (CCLConnect.Listener != null && CCLConnect.Listener.PlayerData != null)
			{
				long? pt_ex_potential = CCLConnect.Listener.PlayerData.pt_ex_potential;
				if (pt_ex_potential != null)
				{
					this.m_cCraftGrowthExMenu.MyExp = CCLConnect.Listener.PlayerData.pt_ex_potential.Value;
				}
			}
		}

		/// <summary>
		/// Caches every scene object the class uses, by fixed child paths. A missing child throws
		/// here, so a renamed prefab node fails during Setup rather than later.
		/// </summary>
		private void GetCraftGrowthObjects(UnityEngine.Transform tParent)
		{
			UnityEngine.Transform tUnitSetBG = tParent.FindChild("Craft_Header/UnitSetBG");
			this.m_oSetUnitPerformance = tUnitSetBG.FindChild("Light").gameObject;
			this.m_oGrowthPerformance = tUnitSetBG.FindChild("Growth_Performance").gameObject;
			this.m_oExPerformance = tUnitSetBG.FindChild("Ex_Performance").gameObject;
			this.m_oFlashAttack = tUnitSetBG.FindChild("InstallationFlashAttack").gameObject;
			this.m_oFlashRange = tUnitSetBG.FindChild("InstallationFlashRange").gameObject;
			this.m_oFlashSupport = tUnitSetBG.FindChild("InstallationFlashSupport").gameObject;
			UnityEngine.Transform tPotentialChoose = tParent.FindChild("PotentialChoose");
			this.m_cGrowthPoteLineup.Setup(tPotentialChoose, this.m_iReleaseLevel);
			UnityEngine.Transform tPotentialDetail = tPotentialChoose.FindChild("PotentialDetail");
			UnityEngine.Transform tPotentialChange = tPotentialChoose.FindChild("PotentialChange");
			this.m_cGrowthPotentialDetail.Setup(tPotentialDetail, tPotentialChange);
			this.m_lGrowthPotential = this.m_oGrowthPerformance.transform.FindChild("Label").GetComponent<UILabel>();
			this.m_lExPotential = this.m_oExPerformance.transform.FindChild("Label").GetComponent<UILabel>();
			this.m_tSelectArea = tParent.FindChild("SelectArea");
			this.m_cGrowthModeSelect = tPotentialChoose.FindChild("CraftGrowthModeSelect").GetComponent<CCraftGrowthPotentialModeSelect>();
			this.m_cCraftGrowthExMenu = tPotentialChoose.FindChild("CraftGrowthExMenu").GetComponent<CCraftGrowthExMenu>();
		}

		/// <summary>
		/// Starts with the lineup hidden, the performances off and the three flash objects showing,
		/// which is the state before any unit is set.
		/// </summary>
		private void InitGrowthObjActive()
		{
			this.m_cGrowthPoteLineup.Show(false);
			this.m_cGrowthModeSelect.LightEnabled(false);
			this.m_oGrowthPerformance.SetActive(false);
			this.m_oExPerformance.SetActive(false);
			this.m_oFlashAttack.SetActive(true);
			this.m_oFlashRange.SetActive(true);
			this.m_oFlashSupport.SetActive(true);
		}

		/// <summary>
		/// Maps the highest reached rank score to a release level by testing the highest threshold
		/// first. A rank at or above ReleaseLv5Rank gives 4, at or above ReleaseLv4Rank gives 3, at
		/// or above ReleaseLv3Rank gives 2, and anything lower gives 1. For example a score equal
		/// to ReleaseLv4Rank fails the first test and returns 3. The eFirstLanchFlag argument is
		/// not read.
		/// </summary>
		public static int GetReleaseLevel(eFIRST_LANCH_FLAG eFirstLanchFlag)
		{
			int score = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 41);
			CLogMan.Log<string>(string.Format("最高到達ランク:{0}", (eGOD_RANK_NAME)score));
			if (CCraftGrowth.ReleaseLv5Rank <= (eGOD_RANK_NAME)score)
			{
				return 4;
			}
			if (CCraftGrowth.ReleaseLv4Rank <= (eGOD_RANK_NAME)score)
			{
				return 3;
			}
			if (CCraftGrowth.ReleaseLv3Rank <= (eGOD_RANK_NAME)score)
			{
				return 2;
			}
			return 1;
		}

		/// <summary>
		/// Stores the unit's unique ID for the later server call and local update, then fills the
		/// lineup and ex menu; during the growth tutorial the row tap fingers are also shown.
		/// </summary>
		public void OnSetGrowthUnit(CCraftUnit unit, PlayerData.COneUnitDataEx unitData)
		{
			this.m_iSelectUnitUID = unit.m_UniqueID;
			CCraftGrowth.SetGrowthUnit(unit, unitData, this.m_cGrowthPoteLineup, this.m_cCraftGrowthExMenu, this, this.m_cCraft, this.m_iReleaseLevel);
			if (this.m_isGrowthTutorial)
			{
				this.m_cGrowthPoteLineup.EnableTapFinger(true);
			}
		}

		/// <summary>
		/// Shows the lineup and the mode select when a unit is set and the flash objects when none
		/// is. While the debug tutorial is on and the tutorial state is below 99, the mode select
		/// is forced to Growth and stays hidden, so only growth is reachable. The detail panel is
		/// closed in every case.
		/// </summary>
		public void OnSetUnitWhenChangeActiveObj(bool isSetUnit)
		{
			this.m_cGrowthPoteLineup.Show(isSetUnit);
			if (!CDebugParam.Instance.Tutorial.TutorialOn || CCLConnect.Instance.m_iTutorialState >= 99)
			{
				this.m_cGrowthModeSelect.Show(isSetUnit);
			}
			else
			{
				this.m_cGrowthModeSelect.ChangeMode(CCraftGrowthPotentialModeSelect.DispMode.Growth);
				this.m_cGrowthModeSelect.Show(false);
			}
			this.ChangeActiveFlashObjects(!isSetUnit);
			this.m_cGrowthModeSelect.LightEnabled(isSetUnit);
			this.m_cGrowthPotentialDetail.Show(false, false, false);
		}

		/// <summary>
		/// If the unit's potential set has no master data, it logs and returns before touching the
		/// lineup or ex menu, so both keep showing the previous unit.
		/// </summary>
		public static void SetGrowthUnit(CCraftUnit setUnit, PlayerData.COneUnitDataEx unitData, CCraftGrowth.CGrowthPotentailLineup cPoteLineup, CCraftGrowthExMenu cExMenu, CCraftGrowth cGrowth, CCraft cCraft, int iReleaseLv)
		{
			MGrowthPotentialMasterData mstData;
			MGrowthPotentialMaster.Instance.TryGetMasterData(setUnit.m_UnitMasterData.Grow_pote_set, out mstData);
			if (mstData == null)
			{
				CLogMan.Log<string>("NoMGrowthPotentialMaster = " + setUnit.m_UnitMasterData.Grow_pote_set);
				return;
			}
			cPoteLineup.SetData(unitData, mstData, iReleaseLv);
			cExMenu.Setup(setUnit, cGrowth, cCraft);
		}

		/// <summary>
		/// growthLv is a one-based growth level; any value outside 1 to 5 falls back to level 1 data.
		/// The result goes to the callback, and the material data may be null if the lookup fails.
		/// </summary>
		public static void GetGrowthSelectData(int growthLv, MGrowthPotentialMasterData poteMasterData, Action<int, int, MGrowthMaterialMasterData> ret)
		{
			int poteNoA;
			int poteNoB;
			MGrowthMaterialMasterData growMaterialData;
			switch (growthLv)
			{
			case 1:
				poteNoA = poteMasterData.Growth_1_a;
				poteNoB = poteMasterData.Growth_1_b;
				MGrowthMaterialMaster.Instance.TryGetMasterData(poteMasterData.Growth_1_material_num, out growMaterialData);
				break;
			case 2:
				poteNoA = poteMasterData.Growth_2_a;
				poteNoB = poteMasterData.Growth_2_b;
				MGrowthMaterialMaster.Instance.TryGetMasterData(poteMasterData.Growth_2_material_num, out growMaterialData);
				break;
			case 3:
				poteNoA = poteMasterData.Growth_3_a;
				poteNoB = poteMasterData.Growth_3_b;
				MGrowthMaterialMaster.Instance.TryGetMasterData(poteMasterData.Growth_3_material_num, out growMaterialData);
				break;
			case 4:
				poteNoA = poteMasterData.Growth_4_a;
				poteNoB = poteMasterData.Growth_4_b;
				MGrowthMaterialMaster.Instance.TryGetMasterData(poteMasterData.Growth_4_material_num, out growMaterialData);
				break;
			case 5:
				poteNoA = poteMasterData.Growth_5_a;
				poteNoB = poteMasterData.Growth_5_b;
				MGrowthMaterialMaster.Instance.TryGetMasterData(poteMasterData.Growth_5_material_num, out growMaterialData);
				break;
			default:
				poteNoA = poteMasterData.Growth_1_a;
				poteNoB = poteMasterData.Growth_1_b;
				MGrowthMaterialMaster.Instance.TryGetMasterData(poteMasterData.Growth_1_material_num, out growMaterialData);
				break;
			}
			ret(poteNoA, poteNoB, growMaterialData);
		}

		/// <summary>
		/// Opens the detail panel for a tapped potential. A_Potential and any name other than
		/// B_Potential use set 0, and B_Potential uses set 1. The detail data is filled before Show
		/// so that the decide button state is current when the panel appears.
		/// </summary>
		public void SelectGrowthPotential(int selNo, string buttonName)
		{
			CCraftGrowth.cGrowthPotentialSelect cGrowthPotentialSelect = this.m_cGrowthPoteLineup.AryGrowthSelect[selNo];
			MPotentialMasterData potentialData;
			if (!(buttonName == "A_Potential"))
			{
				if (!(buttonName == "B_Potential"))
				{
					potentialData = cGrowthPotentialSelect.aryGrowthSet[0].mPotential;
				}
				else
				{
					potentialData = cGrowthPotentialSelect.aryGrowthSet[1].mPotential;
				}
			}
			else
			{
				potentialData = cGrowthPotentialSelect.aryGrowthSet[0].mPotential;
			}
			this.m_cGrowthPotentialDetail.SetData(potentialData, cGrowthPotentialSelect, selNo, this.m_iReleaseLevel, this.GetItemCountFunc);
			// UnitGrowthLv is Level minus 1, so a row index at or below it is already grown.
			// Tapping the potential the row already has opens the growth panel with only a cancel
			// button. Tapping the other one opens the change panel, and a row that is not yet
			// grown opens the growth panel with decide and cancel.
			if (this.m_cGrowthPoteLineup.UnitGrowthLv >= selNo)
			{
				if (cGrowthPotentialSelect.selPoteNo == potentialData.ID)
				{
					this.m_cGrowthPotentialDetail.Show(true, true, true);
				}
				else
				{
					this.m_cGrowthPotentialDetail.Show(true, false, false);
				}
			}
			else
			{
				this.m_cGrowthPotentialDetail.Show(true, true, false);
			}
			if (this.m_isGrowthTutorial)
			{
				this.m_cGrowthPoteLineup.EnableTapFinger(false);
				bool isEnabled = selNo == CCraftGrowth.TurorialPotelDetailTapEffectOnNo;
				this.m_cGrowthPotentialDetail.EnableTapFinger(isEnabled);
			}
			// The mode select buttons are disabled while the detail is open; OnBackSelectPotential
			// and GrowthPerformance enable them again.
			this.m_cGrowthModeSelect.ButtonEnabled(false);
		}

		/// <summary>
		/// Fills one panel's material icons and "owned / needed" labels. Slot numbers are 1-based,
		/// so array index i is slot i+1, and the slot's byte item ID doubles as the eITEM key for
		/// the owned count.
		/// </summary>
		public static void SetGrowthMatObjectInfo(MGrowthMaterialMasterData mGrowthMaterial, CCraftGrowth.GrowthMatObjects[] artGrowthMatObj, Func<eITEM, int> getItemNumber)
		{
			for (int i = 0; i < artGrowthMatObj.Length; i++)
			{
				CCraftGrowth.GrowthMatObjects growthMatObjects = artGrowthMatObj[i];
				byte growthMat = CCraftGrowth.GetGrowthMat(i + 1, mGrowthMaterial);
				growthMatObjects.DLAndSetTexture(growthMat);
				int growthMatNum = CCraftGrowth.GetGrowthMatNum(i + 1, mGrowthMaterial);
				int iPossession = getItemNumber((eITEM)growthMat);
				growthMatObjects.SetItemNumLabel(iPossession, growthMatNum);
			}
		}

		/// <summary>
		/// Returns false as soon as any of the three slots has fewer items owned than needed. For
		/// example, owning 2 of an item that needs 3 gives 2 - 3 = -1, so the result is false.
		/// </summary>
		public static bool IsFillMat(MGrowthMaterialMasterData mGrowthMat, Func<eITEM, int> getItemNumber)
		{
			for (int i = 0; i < CCraftGrowth.GROWTH_MAT_MAX; i++)
			{
				byte growthMat = CCraftGrowth.GetGrowthMat(i + 1, mGrowthMat);
				int growthMatNum = CCraftGrowth.GetGrowthMatNum(i + 1, mGrowthMat);
				int iPossession = getItemNumber((eITEM)growthMat);
				if (iPossession - growthMatNum < 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The sprite name is cleared first, so an unknown item ID leaves the icon blank instead of
		/// showing the previous material.
		/// </summary>
		public static void SetGrowthMatSprite(UISprite spriteGrowthMat, int growthMat)
		{
			spriteGrowthMat.spriteName = string.Empty;
			MItemMasterData mstData;
			if (MItemMaster.Instance.TryGetMasterData(growthMat, out mstData))
			{
				spriteGrowthMat.spriteName = mstData.Matz_sprite_id;
			}
		}

		/// <summary>
		/// The texture is cleared first. The asset manager's return value is set at once, and the
		/// callback also passes the downloaded object to SetDownloadTex when it arrives.
		/// </summary>
		public static void SetGrowthMatTexture(UITexture texGrowthMat, int growthMat)
		{
			texGrowthMat.mainTexture = null;
			MItemMasterData mItemMasterData;
			if (MItemMaster.Instance.TryGetMasterData(growthMat, out mItemMasterData) && CAssetBundleManager.Instance != null)
			{
				texGrowthMat.mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(mItemMasterData.Matz_sprite_id, mItemMasterData.Matz_sprite_id, delegate(UnityEngine.Object obj)
				{
					CCraftGrowth.SetDownloadTex(obj, texGrowthMat);
				}, 100f, true);
			}
		}

		/// <summary>
		/// Ignores a null object or target, and a loaded object that is not a Texture, so the
		/// texture keeps its current value in those cases.
		/// </summary>
		public static void SetDownloadTex(UnityEngine.Object obj, UITexture tex)
		{
			if (obj == null || tex == null)
			{
				return;
			}
			Texture texture = obj as Texture;
			if (texture != null)
			{
				tex.mainTexture = texture;
			}
		}

		/// <summary>
		/// A needed count of 0 leaves the label empty. The colour is red only when owned is below
		/// needed; for example 5 owned and 3 needed gives "5 / 3" in white.
		/// </summary>
		public static void SetGrowthMatLabel(UILabel label, int iPossession, int matNum)
		{
			if (matNum != 0)
			{
				label.text = iPossession.ToString() + " / " + matNum.ToString();
			}
			else
			{
				label.text = string.Empty;
			}
			if (iPossession - matNum >= 0)
			{
				label.color = Color.white;
				return;
			}
			label.color = Color.red;
		}

		/// <summary>
		/// Turning the collider off blocks taps. Enabling restores the label colour captured at
		/// setup, because a disabled button's label is repainted gray.
		/// </summary>
		public static void EnableDecisionButton(Collider collider, Color orgLabelColor, UILabel label, UISprite sprite, bool enabled)
		{
			collider.enabled = enabled;
			if (enabled)
			{
				sprite.color = Color.white;
				label.color = orgLabelColor;
				return;
			}
			sprite.color = Color.gray;
			label.color = Color.gray;
		}

		/// <summary>
		/// Sends the growth request with the selected row as a 1-based level (index 2 is sent as
		/// 3), then yields one frame at a time until the connection leaves its online state. A
		/// transport error reports (true, FAILED); a server result other than SUCCEEDED is logged
		/// and reported with its code as (false, result); only SUCCEEDED calls the success action.
		/// </summary>
		public IEnumerator coConnectGrowthUnit(Action<bool, eRESULT_GROW_UNIT> OnConnectErrAct, Action OnSucessAct)
		{
			CCLConnect.Instance.ConnectCraftGrowthUnit(this.m_iSelectUnitUID, this.m_cGrowthPotentialDetail.SelectPotentialID, this.m_cGrowthPotentialDetail.SelectPotentialLv + 1);
			while (CCLConnect.Instance.IsOnline)
			{
				yield return 0;
			}
			if (CCLConnect.Instance.m_bConnectError)
			{
				OnConnectErrAct(true, eRESULT_GROW_UNIT.FAILED);
			}
			else
			{
				eRESULT_GROW_UNIT grow_result = CCLConnect.Listener.ResultOfGrowUnit.grow_result;
				if (grow_result != eRESULT_GROW_UNIT.SUCCEEDED)
				{
					CLogMan.Log<eRESULT_GROW_UNIT>(grow_result);
					OnConnectErrAct(false, grow_result);
				}
				else
				{
					OnSucessAct();
				}
			}
			yield break;
		}

		/// <summary>
		/// A transport error only brings the header back. A server refusal shows an OK dialog, with
		/// one message for lacking materials and one for any other result, and plays the error
		/// sound.
		/// </summary>
		public void OnConnectGrowthUnitError(bool isConnectError, eRESULT_GROW_UNIT result)
		{
			if (isConnectError)
			{
				CMenuMan.Header.RootObj.SetActive(true);
			}
			else
			{
				if (result == eRESULT_GROW_UNIT.FAILED_LACK_OF_MATERIAL)
				{
					CUIYesNoOkWindow.Instance.OpenOk("素材が足りませんDDD", null, string.Empty);
					CSoundMan.Play(CCraftGrowth.ConnectErrorSEName);
				}
				else
				{
					CUIYesNoOkWindow.Instance.OpenOk("失敗しましたDDD", null, string.Empty);
					CSoundMan.Play(CCraftGrowth.ConnectErrorSEName);
				}
			}
		}

		/// <summary>
		/// Blocks taps on the selected units, closes the detail panel and plays the growth
		/// performance with the selected potential's formatted name. Afterwards it marks the chosen
		/// potential on its row, lights it and grays out the other.
		/// </summary>
		public IEnumerator GrowthPerformance(Dictionary<string, CCraftUnit> selectDic, Action<CriAtomExPlayback> retCriAtomPlayBack, Action onFinishAct)
		{
			foreach (CCraftUnit craftUnit in selectDic.Values)
			{
				craftUnit.m_Collider.enabled = false;
			}
			this.m_cGrowthPotentialDetail.Show(false, false, false);
			MPotentialMasterData potentialData;
			MPotentialMaster.Instance.TryGetMasterData(this.m_cGrowthPotentialDetail.SelectPotentialID, out potentialData);
			string _poteName = string.Format(TextManager.Instance.GetText(eTEXT.POTE, potentialData.Potential_name), potentialData.Potential_number_ability, potentialData.Targe_numeric_value_max_p, potentialData.Targe_numeric_value_min_p);
			IEnumerator perf = this.PlayPerformance(_poteName, CCraftGrowthPotentialModeSelect.DispMode.Growth, retCriAtomPlayBack);
			while (perf.MoveNext())
			{
				yield return null;
			}
			// Row index and potential ID come from the detail panel, so SelectGrowthPotential must
			// have filled it before this coroutine starts.
			int selPoteID = this.m_cGrowthPotentialDetail.SelectPotentialID;
			int selPoteLv = this.m_cGrowthPotentialDetail.SelectPotentialLv;
			CCraftGrowth.cGrowthPotentialSelect poteSel = this.m_cGrowthPoteLineup.AryGrowthSelect[selPoteLv];
			bool isSelect = poteSel.aryGrowthSet[0].mPotential.ID == selPoteID;
			if (isSelect)
			{
				poteSel.Select(isSelect, poteSel.aryGrowthSet[0].mPotential.ID);
			}
			else
			{
				poteSel.Select(isSelect, poteSel.aryGrowthSet[1].mPotential.ID);
			}
			// When the selected row is at or above the lineup's recorded growth index, the next
			// row is ungrayed if it exists, is below 5 and is within the release level. For
			// example, with release level 2 a growth on row 1 opens row 2, but a growth on row 2
			// leaves row 3 gray.
			if (this.m_cGrowthPoteLineup.UnitGrowthLv <= selPoteLv)
			{
				int nextLv = selPoteLv + 1;
				if (nextLv < this.m_cGrowthPoteLineup.AryGrowthSelect.Length && nextLv < 5 && this.m_iReleaseLevel >= nextLv)
				{
					poteSel = this.m_cGrowthPoteLineup.AryGrowthSelect[nextLv];
					poteSel.AllGrayOut(false);
				}
			}
			// Colliders are turned back on one unit per frame, and each unit's rotation is reset
			// after its yield.
			foreach (CCraftUnit craftUnit in selectDic.Values)
			{
				craftUnit.m_Collider.enabled = true;
				yield return 0;
				craftUnit.m_Trans.eulerAngles = Vector3.zero;
			}
			this.m_cGrowthModeSelect.ButtonEnabled(true);
			onFinishAct();
			yield break;
		}

		/// <summary>
		/// Plays the growth or ex performance. If the mode is neither, the root stays null and
		/// SetActive throws. It restarts every tween under the root, including inactive children,
		/// and remembers the delay and duration of the tween with the largest delay. It waits
		/// GROWTH_PERFORMANCE_SOUND_WAIT, plays the sound and passes its playback out, then waits
		/// that delay plus duration before hiding the root. For example, tweens with delay/duration
		/// 0.2/0.5 and 1.0/0.8 give 0.3 + 1.0 + 0.8 = 2.1 seconds in all.
		/// </summary>
		public IEnumerator PlayPerformance(string _poteName, CCraftGrowthPotentialModeSelect.DispMode _dispMode, Action<CriAtomExPlayback> _retCriAtomPlayBack)
		{
			UnityEngine.GameObject performRoot = null;
			UILabel nameLabel = null;
			switch (_dispMode)
			{
			case CCraftGrowthPotentialModeSelect.DispMode.Growth:
				performRoot = this.m_oGrowthPerformance;
				nameLabel = this.m_lGrowthPotential;
				break;
			case CCraftGrowthPotentialModeSelect.DispMode.Ex:
				performRoot = this.m_oExPerformance;
				nameLabel = this.m_lExPotential;
				break;
			}
			performRoot.SetActive(true);
			nameLabel.text = _poteName;
			float baseDelay = 0f;
			float duration = 0f;
			UITweener[] Tweener = performRoot.GetComponentsInChildren<UITweener>(true);
			for (int i = 0; i < Tweener.Length; i++)
			{
				Tweener[i].ResetToBeginning();
				Tweener[i].PlayForward();
				// Only a strictly larger delay replaces the stored pair, so when no tween has a
				// positive delay both stay 0 and the root is hidden as soon as the sound starts.
				if (baseDelay < Tweener[i].delay)
				{
					baseDelay = Tweener[i].delay;
					duration = Tweener[i].duration;
				}
			}
			float time = CCraftGrowth.GROWTH_PERFORMANCE_SOUND_WAIT;
			while (0f < time)
			{
				time -= Time.deltaTime;
				yield return null;
			}
			_retCriAtomPlayBack(CSoundMan.Play(CCraftGrowth.PerformanceSEName));
			time = baseDelay + duration;
			while (0f < time)
			{
				time -= Time.deltaTime;
				yield return null;
			}
			performRoot.SetActive(false);
			yield break;
		}

		/// <summary>
		/// Applies a successful growth to local data without reloading. Each slot's owned count is
		/// lowered by the needed amount and written both through SetItemCountAct and to
		/// CCraftUnit's item data. The units not in the selection are then checked again against
		/// the new counts.
		/// </summary>
		public void UpdateLocalData(PlayerData.CTroopsOrganizedDataManager troopData, Dictionary<string, CCraftUnit> selectDic, Dictionary<string, CCraftUnit> noSelectDic)
		{
			int selectPotentialID = this.m_cGrowthPotentialDetail.SelectPotentialID;
			int selectPotentialLv = this.m_cGrowthPotentialDetail.SelectPotentialLv;
			CCraftGrowth.cGrowthPotentialSelect cGrowthPotentialSelect = this.m_cGrowthPoteLineup.AryGrowthSelect[selectPotentialLv];
			MGrowthMaterialMasterData growMaterialData = cGrowthPotentialSelect.mGrowMaterialData;
			for (int i = 0; i < CCraftGrowth.GROWTH_MAT_MAX; i++)
			{
				int growthMat = CCraftGrowth.GetGrowthMat(i + 1, growMaterialData);
				int growthMatNum = CCraftGrowth.GetGrowthMatNum(i + 1, growMaterialData);
				int iPossession = this.GetItemCountFunc((eITEM)growthMat);
				int iRemain = iPossession - growthMatNum;
				this.SetItemCountAct(growthMat, iRemain);
				CCraftUnit.SetItemData(growthMat, iRemain);
			}
			foreach (CCraftUnit current in noSelectDic.Values)
			{
				current.GrowthCheck();
			}
			// The spent amounts are added per item to the item score category and their sum is
			// added to one total counter, so a row needing 3, 2 and 0 adds 5 to the total.
			int iSpendTotal = 0;
			for (int j = 0; j < CCraftGrowth.GROWTH_MAT_MAX; j++)
			{
				int growthMat2 = CCraftGrowth.GetGrowthMat(j + 1, growMaterialData);
				int growthMatNum2 = CCraftGrowth.GetGrowthMatNum(j + 1, growMaterialData);
				CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_SPEND_ITEMS, growthMat2, growthMatNum2);
				iSpendTotal += growthMatNum2;
			}
			CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_ALL_SUM, 88, iSpendTotal);
			PlayerData.COneUnitDataEx unit = troopData.GetUnit(this.m_iSelectUnitUID);
			CCraftUnit craftUnitData = CCraftUnit.FindUnit(this.m_iSelectUnitUID, selectDic);
			// A unit whose Level is above the row index already has that row, so the potential is
			// swapped. Otherwise the row is new: the potential is set and the unit's display gains
			// a level. For example, with Level 2, row 1 is a swap and row 2 is a new growth. The
			// lineup's growth index is then synced to the possibly raised Level.
			if (unit.Level > selectPotentialLv)
			{
				selectPotentialLv = this.m_cGrowthPotentialDetail.SelectPotentialLv;
				unit.ChangeGrowthUnitPotential(selectPotentialLv, selectPotentialID);
			}
			else
			{
				unit.SetGrowthUnitPotential(selectPotentialLv, selectPotentialID);
				craftUnitData.PlusPotential();
				craftUnitData.UpdateLvInfo();
				craftUnitData.PlayLvUpTween();
			}
			this.m_cGrowthPoteLineup.SetGrowthUnitLv(unit.Level);
		}

		/// <summary>
		/// After a change paid with an item, only the unit's potential on the selected row is
		/// swapped; materials, scores and the lineup are left as they are.
		/// </summary>
		public void UpdateLoaclDataAfterChangeItem(PlayerData.CTroopsOrganizedDataManager troopData)
		{
			int selectPotentialID = this.m_cGrowthPotentialDetail.SelectPotentialID;
			int selectPotentialLv = this.m_cGrowthPotentialDetail.SelectPotentialLv;
			PlayerData.COneUnitDataEx unit = troopData.GetUnit(this.m_iSelectUnitUID);
			unit.ChangeGrowthUnitPotential(selectPotentialLv, selectPotentialID);
		}

		/// <summary>
		/// Restores the decide label colours and ends the growth tutorial flag; OnBackSelectMode
		/// does the same.
		/// </summary>
		public void OnBackHome()
		{
			if (this.m_cGrowthPotentialDetail != null)
			{
				this.m_cGrowthPotentialDetail.InitButtonColor();
			}
			this.m_isGrowthTutorial = false;
		}

		/// <summary>
		/// Closes the detail panel and enables the mode buttons again, undoing
		/// SelectGrowthPotential; in the tutorial the row tap fingers come back.
		/// </summary>
		public void OnBackSelectPotential()
		{
			this.m_cGrowthPotentialDetail.Show(false, false, false);
			this.m_cGrowthModeSelect.ButtonEnabled(true);
			if (this.m_isGrowthTutorial)
			{
				this.m_cGrowthPoteLineup.EnableTapFinger(true);
			}
		}

		public void OnBackSelectMode()
		{
			if (this.m_cGrowthPotentialDetail != null)
			{
				this.m_cGrowthPotentialDetail.InitButtonColor();
			}
			this.m_isGrowthTutorial = false;
		}

		/// <summary>
		/// Loads the first-growth counter from the total score data; DoGrowthOperation reads it.
		/// </summary>
		public void InitFirstGrowth()
		{
			this.m_iFirstGrowth = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 90);
		}

		/// <summary>
		/// Starts the first-growth tutorial only while the counter is 0, then sets it to 1 locally
		/// so later calls in this session skip it.
		/// </summary>
		public void DoGrowthOperation()
		{
			if (this.m_iFirstGrowth == 0)
			{
				CTutorial.Instance.StartPlaymakerFSM(CCraftGrowth.GrowthFirstTutorialName, null, true, true);
				this.m_iFirstGrowth = 1;
			}
		}

		/// <summary>
		/// True for tutorial states 91, 92 and 93; 94 and above, or 90 and below, give false.
		/// </summary>
		public static bool IsInitGrowthTutorial(int tutorialState)
		{
			return 91 <= tutorialState && tutorialState < 94;
		}

		/// <summary>
		/// Grays out every unit in the list and hides their growth-OK marks, then ungrays only the
		/// oldest unit found by FindOldestIAN and runs its growth check again. An empty result
		/// leaves every unit gray.
		/// </summary>
		public void UnitGrayOutIgnoreOldestIAN(List<CCraftUnit> craftUnitList)
		{
			foreach (CCraftUnit current in craftUnitList)
			{
				current.UnitGrayOut(true, new bool?(false));
				current.ChangeActiveGrowthOKObj(false, true);
			}
			CCraftUnit oldestIAN = CCraftGrowth.FindOldestIAN(craftUnitList);
			if (oldestIAN != null)
			{
				oldestIAN.UnitGrayOut(false, new bool?(true));
				oldestIAN.GrowthCheck();
			}
		}

		/// <summary>
		/// Returns the unit with master ID 14 that has the earliest creation date, or null if none
		/// has that ID. The strict comparison keeps the first one seen when two dates are equal.
		/// </summary>
		public static CCraftUnit FindOldestIAN(List<CCraftUnit> unitList)
		{
			CCraftUnit result = null;
			DateTime oldestDate = DateTime.MaxValue;
			foreach (CCraftUnit current in unitList)
			{
				if (current.m_cUnitData.masterdata.ID == 14 && current.m_cUnitData.CreateDate < oldestDate)
				{
					result = current;
					oldestDate = current.m_cUnitData.CreateDate;
				}
			}
			return result;
		}

		/// <summary>
		/// Same search over unit IDs resolved through the troop data; every ID in the list must
		/// resolve to a unit, because the result of GetUnit is read directly.
		/// </summary>
		public static PlayerData.COneUnitDataEx FindOldestIAN(List<int> unitIDList, PlayerData.CTroopsOrganizedDataManager cTroopData)
		{
			PlayerData.COneUnitDataEx result = null;
			DateTime oldestDate = DateTime.MaxValue;
			for (int i = 0; i < unitIDList.Count; i++)
			{
				int key = unitIDList[i];
				PlayerData.COneUnitDataEx unit = cTroopData.GetUnit(key);
				if (unit.masterdata.ID == 14 && unit.CreateDate < oldestDate)
				{
					result = unit;
					oldestDate = unit.CreateDate;
				}
			}
			return result;
		}

		/// <summary>
		/// Ends the tutorial: clears the flag, ungrays all units and checks them again, hides both
		/// tap fingers, starts the follow-up help with OnTutorialAfter as its callback and reports
		/// progress 95 to the server.
		/// </summary>
		public void EndGrowthTutorial(Dictionary<string, CCraftUnit> craftDic)
		{
			this.m_isGrowthTutorial = false;
			foreach (CCraftUnit current in craftDic.Values)
			{
				current.UnitGrayOut(false, new bool?(true));
				current.GrowthCheck();
			}
			this.m_cGrowthPoteLineup.EnableTapFinger(false);
			this.m_cGrowthPotentialDetail.EnableTapFinger(false);
			CTutorial.Instance.StartPlaymakerFSMTutorial("BackHomeTownHelp", new Action(this.OnTutorialAfter));
			CCLConnect.Instance.ConnectTutorialProgressUpdate(95);
		}

		public void OnTutorialAfter()
		{
			CMenuMan.Header.HomeFingerTapObj.SetActive(true);
		}

		/// <summary>
		/// Moves the oldest unit with master ID 14 to the front of a copy of the list. When there
		/// is none, the original list instance is returned unchanged instead of a copy.
		/// </summary>
		public static List<int> SortDeskGrowthTutorial(List<int> orgUnitIDList, PlayerData.CTroopsOrganizedDataManager troopData)
		{
			List<int> lsUnitID = new List<int>(orgUnitIDList);
			PlayerData.COneUnitDataEx oldestIAN = CCraftGrowth.FindOldestIAN(lsUnitID, troopData);
			if (oldestIAN == null)
			{
				return orgUnitIDList;
			}
			lsUnitID.Remove(oldestIAN.ID);
			lsUnitID.Insert(0, oldestIAN.ID);
			return lsUnitID;
		}

		/// <summary>
		/// Maps a 1-based slot number to its material item ID; any slot outside 1 to 3 returns 0.
		/// </summary>
		public static byte GetGrowthMat(int slotNo, MGrowthMaterialMasterData growthMatMasterDat)
		{
			byte result = 0;
			switch (slotNo)
			{
			case 1:
				result = growthMatMasterDat.Growth_material_1;
				break;
			case 2:
				result = growthMatMasterDat.Growth_material_2;
				break;
			case 3:
				result = growthMatMasterDat.Growth_material_3;
				break;
			}
			return result;
		}

		/// <summary>
		/// Maps a 1-based slot number to its needed count; any slot outside 1 to 3 returns 0.
		/// </summary>
		public static int GetGrowthMatNum(int slotNo, MGrowthMaterialMasterData growthMatMasterDat)
		{
			int result = 0;
			switch (slotNo)
			{
			case 1:
				result = growthMatMasterDat.Grouth_material_num_1;
				break;
			case 2:
				result = growthMatMasterDat.Grouth_material_num_2;
				break;
			case 3:
				result = growthMatMasterDat.Grouth_material_num_3;
				break;
			}
			return result;
		}

		/// <summary>
		/// False when the release level has reached maxLv, or when any owned count is below its
		/// needed count. aryOwnMatNum must be at least as long as aryNeedMatNum.
		/// </summary>
		public static bool IsGrowth(int realeaseLv, int maxLv, int[] aryNeedMatNum, int[] aryOwnMatNum)
		{
			if (realeaseLv >= maxLv)
			{
				return false;
			}
			for (int i = 0; i < aryNeedMatNum.Length; i++)
			{
				if (aryOwnMatNum[i] < aryNeedMatNum[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Shows or hides all three flash objects together; they are shown when no unit is set.
		/// </summary>
		public void ChangeActiveFlashObjects(bool isAcitive)
		{
			this.m_oFlashAttack.SetActive(isAcitive);
			this.m_oFlashRange.SetActive(isAcitive);
			this.m_oFlashSupport.SetActive(isAcitive);
		}

		/// <summary>
		/// Names the level values for the release-level log in Setup.
		/// </summary>
		private enum eGrowthLv
		{
			Lv1,
			Lv2,
			Lv3,
			Lv4,
			Lv5,
			Max
		}

		/// <summary>
		/// One growth row with two potential choices, index 0 for A and index 1 for B. It tracks
		/// whether the row is open for growth (bGrowth) and which potential ID it currently has
		/// (selPoteNo, 0 when none).
		/// </summary>
		public class cGrowthPotentialSelect
		{
			private UnityEngine.GameObject m_oMenuBar;

			private MGrowthMaterialMasterData m_mGrowMaterialData;

			private CCraftGrowth.cGrowthPotentialSet[] m_aryGrowthSet;

			private bool m_bGrowth;

			private int m_selPoteNo;

			public MGrowthMaterialMasterData mGrowMaterialData
			{
				get
				{
					return this.m_mGrowMaterialData;
				}
			}

			public CCraftGrowth.cGrowthPotentialSet[] aryGrowthSet
			{
				get
				{
					return this.m_aryGrowthSet;
				}
			}

			public bool bGrowth
			{
				get
				{
					return this.m_bGrowth;
				}
			}

			public int selPoteNo
			{
				get
				{
					return this.m_selPoteNo;
				}
			}

			public void SetMenuBarActive(bool isActive)
			{
				this.m_oMenuBar.SetActive(isActive);
			}

			public cGrowthPotentialSelect()
			{
				this.m_aryGrowthSet = new CCraftGrowth.cGrowthPotentialSet[2];
			}

			public void Init(UnityEngine.GameObject oBase)
			{
				this.m_oMenuBar = oBase;
				// The child names match the button names that SelectGrowthPotential checks, which
				// keeps set 0 paired with A and set 1 paired with B.
				UnityEngine.GameObject oPotentialSet = oBase.transform.FindChild("A_Potential").gameObject;
				this.m_aryGrowthSet[0] = new CCraftGrowth.cGrowthPotentialSet();
				this.m_aryGrowthSet[0].Init(oPotentialSet);
				oPotentialSet = oBase.transform.FindChild("B_Potential").gameObject;
				this.m_aryGrowthSet[1] = new CCraftGrowth.cGrowthPotentialSet();
				this.m_aryGrowthSet[1].Init(oPotentialSet);
			}

			/// <summary>
			/// The material data is kept for the detail panel and UpdateLocalData, and each
			/// potential ID is looked up in the master before it is passed to its set.
			/// </summary>
			public void SetInfo(int iPoteNoA, int ipoteNoB, MGrowthMaterialMasterData mGrowMaterialData)
			{
				this.m_mGrowMaterialData = mGrowMaterialData;
				MPotentialMasterData mstData;
				MPotentialMaster.Instance.TryGetMasterData(iPoteNoA, out mstData);
				this.m_aryGrowthSet[0].SetInfo(mstData);
				MPotentialMaster.Instance.TryGetMasterData(ipoteNoB, out mstData);
				this.m_aryGrowthSet[1].SetInfo(mstData);
			}

			/// <summary>
			/// Clears the selection and tints both frames. Graying out closes the row (bGrowth
			/// false) and ungraying opens it, so the detail panel's decide button follows this
			/// call.
			/// </summary>
			public void AllGrayOut(bool flg)
			{
				this.m_selPoteNo = 0;
				this.m_aryGrowthSet[0].SetGrayout(flg);
				this.m_aryGrowthSet[1].SetGrayout(flg);
				if (flg)
				{
					this.m_bGrowth = false;
					return;
				}
				this.m_bGrowth = true;
			}

			/// <summary>
			/// Removes the highlight and particles from both sets; it does not change the gray
			/// state or bGrowth.
			/// </summary>
			public void NoSelect()
			{
				this.m_selPoteNo = 0;
				CCraftGrowth.cGrowthPotentialSet[] aryGrowthSet = this.m_aryGrowthSet;
				for (int i = 0; i < aryGrowthSet.Length; i++)
				{
					CCraftGrowth.cGrowthPotentialSet cGrowthPotentialSet = aryGrowthSet[i];
					cGrowthPotentialSet.EnableLightSprite(false);
					cGrowthPotentialSet.SetParticle(false);
				}
			}

			/// <summary>
			/// Marks the row as grown with the given potential: the chosen set is lit, emits
			/// particles and is ungrayed, while the other set is unlit and grayed.
			/// </summary>
			public void Select(bool bAPote, int selectPoteNo)
			{
				this.m_bGrowth = true;
				this.m_selPoteNo = selectPoteNo;
				if (bAPote)
				{
					this.m_aryGrowthSet[0].EnableLightSprite(true);
					this.m_aryGrowthSet[0].SetParticle(true);
					this.m_aryGrowthSet[0].SetGrayout(false);
					this.m_aryGrowthSet[1].EnableLightSprite(false);
					this.m_aryGrowthSet[1].SetParticle(false);
					this.m_aryGrowthSet[1].SetGrayout(true);
					return;
				}
				this.m_aryGrowthSet[0].EnableLightSprite(false);
				this.m_aryGrowthSet[0].SetParticle(false);
				this.m_aryGrowthSet[0].SetGrayout(true);
				this.m_aryGrowthSet[1].EnableLightSprite(true);
				this.m_aryGrowthSet[1].SetParticle(true);
				this.m_aryGrowthSet[1].SetGrayout(false);
			}

			public void OffSelectParticle()
			{
				CCraftGrowth.cGrowthPotentialSet[] aryGrowthSet = this.m_aryGrowthSet;
				for (int i = 0; i < aryGrowthSet.Length; i++)
				{
					CCraftGrowth.cGrowthPotentialSet cGrowthPotentialSet = aryGrowthSet[i];
					cGrowthPotentialSet.SetParticle(false);
				}
			}

			public void EnableTapFinger(bool isEnabled)
			{
				for (int i = 0; i < this.m_aryGrowthSet.Length; i++)
				{
					this.m_aryGrowthSet[i].EnableTapFinger(isEnabled);
				}
			}
		}

		/// <summary>
		/// The five growth rows of the lineup. It keeps the unit's growth index (Level minus 1),
		/// which SelectGrowthPotential and GrowthPerformance compare with row indexes.
		/// </summary>
		public class CGrowthPotentailLineup
		{
			private UnityEngine.Transform m_tRoot;

			private CCraftGrowth.cGrowthPotentialSelect[] m_aryGrowthSelect;

			private int m_UnitGrowthLv;

			public CCraftGrowth.cGrowthPotentialSelect[] AryGrowthSelect
			{
				get
				{
					return this.m_aryGrowthSelect;
				}
			}

			public int UnitGrowthLv
			{
				get
				{
					return this.m_UnitGrowthLv;
				}
			}

			/// <summary>
			/// Builds the five rows from MenuLv1 to MenuLv5. Only rows 3 to 5 have a lock label,
			/// shown when the row's 0-based index is above the release level. For example, release
			/// level 2 unlocks MenuLv3 (index 2) and keeps MenuLv4 and MenuLv5 locked.
			/// </summary>
			public void Setup(UnityEngine.Transform tRoot, int releaseLv)
			{
				this.m_tRoot = tRoot;
				UnityEngine.Transform tLineup = this.m_tRoot.FindChild("PotentialLineup");
				this.m_aryGrowthSelect = new CCraftGrowth.cGrowthPotentialSelect[5];
				for (int i = 0; i < 5; i++)
				{
					string sMenuName = "MenuLv" + (i + 1);
					UnityEngine.GameObject oMenuBar = tLineup.FindChild(sMenuName).gameObject;
					this.m_aryGrowthSelect[i] = new CCraftGrowth.cGrowthPotentialSelect();
					this.m_aryGrowthSelect[i].Init(oMenuBar);
					if (this.IsExistNotOpenLabel(sMenuName))
					{
						bool bLocked = !this.IsUnlockLv(sMenuName, releaseLv);
						oMenuBar.transform.FindChild("NotOpenLabel").gameObject.SetActive(bLocked);
					}
				}
			}

			/// <summary>
			/// Unknown names log an error and return false, so no lock label is touched for them.
			/// </summary>
			private bool IsExistNotOpenLabel(string _searchName)
			{
				switch (_searchName)
				{
				case "MenuLv1":
				case "MenuLv2":
					return false;
				case "MenuLv3":
				case "MenuLv4":
				case "MenuLv5":
					return true;
				}
				Debug.LogError("未定義の名前" + _searchName, null);
				return false;
			}

			private bool IsUnlockLv(string _targetLvName, int _releaseLv)
			{
				int targetLv = this.MenuItemName2GrowthLvVal(_targetLvName);
				CLogMan.Log<string>(string.Format("targetLv:{0} releaseLv:{1}", targetLv, _releaseLv));
				return targetLv <= _releaseLv;
			}

			/// <summary>
			/// Turns a row name into its 0-based index; an unknown name logs an error and falls
			/// back to 0.
			/// </summary>
			private int MenuItemName2GrowthLvVal(string _itemName)
			{
				switch (_itemName)
				{
				case "MenuLv1":
					return 0;
				case "MenuLv2":
					return 1;
				case "MenuLv3":
					return 2;
				case "MenuLv4":
					return 3;
				case "MenuLv5":
					return 4;
				}
				Debug.LogError("未定義の名前" + _itemName, null);
				return 0;
			}

			public void Show(bool isShow)
			{
				this.m_tRoot.gameObject.SetActive(isShow);
			}

			/// <summary>
			/// Hides all five rows, then shows and fills only as many as the potential set's
			/// Released_growth, which must not exceed 5. Rows below the unit's Level show the
			/// potential the unit already has; its growth potentials are stored from Potential
			/// index 4 on, so row j reads Potential[4 + j]. The remaining rows are cleared.
			/// </summary>
			public void SetData(PlayerData.COneUnitDataEx unitData, MGrowthPotentialMasterData mGrowthPote, int iReleaseLv)
			{
				this.SetGrowthUnitLv(unitData.Level);
				MGrowthMaterialMasterData mGrowMaterial = null;
				for (int i = 0; i < 5; i++)
				{
					this.m_aryGrowthSelect[i].SetMenuBarActive(false);
				}
				for (int j = 0; j < mGrowthPote.Released_growth; j++)
				{
					int poteA = 0;
					int poteB = 0;
					CCraftGrowth.cGrowthPotentialSelect cGrowthPotentialSelect = this.m_aryGrowthSelect[j];
					cGrowthPotentialSelect.SetMenuBarActive(true);
					CCraftGrowth.GetGrowthSelectData(j + 1, mGrowthPote, delegate(int potentialA, int potentialB, MGrowthMaterialMasterData GrowMat)
					{
						poteA = potentialA;
						poteB = potentialB;
						mGrowMaterial = GrowMat;
					});
					cGrowthPotentialSelect.SetInfo(poteA, poteB, mGrowMaterial);
					if (j < unitData.Level)
					{
						bool bAPote = unitData.Potential[4 + j].ID == poteA;
						cGrowthPotentialSelect.Select(bAPote, unitData.Potential[4 + j].ID);
					}
					else
					{
						// Only the row right after the last grown one can open, and only when the
						// release level reaches its index. For example, with Level 2 and release
						// level 1, row 2 stays gray because 1 < 2, and rows 3 and 4 stay gray
						// because they are not the next row.
						bool flg = unitData.Level != j || iReleaseLv < j;
						this.m_aryGrowthSelect[j].AllGrayOut(flg);
						this.m_aryGrowthSelect[j].NoSelect();
					}
				}
			}

			/// <summary>
			/// Stores Level minus 1, so a unit at Level 0 gets -1 and every row counts as not yet
			/// grown.
			/// </summary>
			public void SetGrowthUnitLv(int growthLv)
			{
				this.m_UnitGrowthLv = growthLv - 1;
			}

			public void EnableTapFinger(bool isEnabled)
			{
				for (int i = 0; i < this.m_aryGrowthSelect.Length; i++)
				{
					this.m_aryGrowthSelect[i].EnableTapFinger(isEnabled);
				}
			}
		}

		/// <summary>
		/// One potential choice in a row. It holds the potential's master data, the frame texture
		/// and light, the particles and an optional tap finger.
		/// </summary>
		public class cGrowthPotentialSet
		{
			private UnityEngine.ParticleSystem[] m_aryParticle;

			private UISprite m_spLight;

			private UITexture m_texFrame;

			private UnityEngine.GameObject m_oTapFinger;

			private MPotentialMasterData m_mPotential;

			private bool m_bGrayout;

			public UnityEngine.GameObject TapFingerObj
			{
				get
				{
					return this.m_oTapFinger;
				}
			}

			public MPotentialMasterData mPotential
			{
				get
				{
					return this.m_mPotential;
				}
			}

			public void Init(UnityEngine.GameObject oBase)
			{
				// Particles are collected including inactive children, so SetParticle also reaches
				// emitters that are currently hidden.
				this.m_aryParticle = oBase.GetComponentsInChildren<UnityEngine.ParticleSystem>(true);
				this.m_spLight = oBase.transform.FindChild("Frame/Light").GetComponent<UISprite>();
				this.m_texFrame = oBase.transform.FindChild("Frame").GetComponent<UITexture>();
				// Not every choice has a tap finger, so a missing child leaves the reference null
				// and EnableTapFinger skips it.
				UnityEngine.Transform tTapFinger = oBase.transform.FindChild("UI_FingerTap");
				if (tTapFinger != null)
				{
					this.m_oTapFinger = tTapFinger.gameObject;
				}
			}

			public void EnableLightSprite(bool enabled)
			{
				this.m_spLight.enabled = enabled;
			}

			/// <summary>
			/// The gray state is kept so SetPoteIcon can apply it again after a late download.
			/// </summary>
			public void SetGrayout(bool isGrayout)
			{
				this.m_bGrayout = isGrayout;
				if (this.m_texFrame != null)
				{
					this.m_texFrame.color = ((!isGrayout) ? Color.white : Color.gray);
				}
			}

			/// <summary>
			/// An icon named "none" skips the download, so the frame keeps whatever texture it had
			/// before.
			/// </summary>
			public void SetInfo(MPotentialMasterData mPotential)
			{
				this.m_mPotential = mPotential;
				if (mPotential.Potential_icon == "none")
				{
					return;
				}
				this.m_texFrame.mainTexture = (UnityEngine.Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(mPotential.Potential_icon, mPotential.Potential_icon, new Action<UnityEngine.Object>(this.SetPoteIcon), 100f, true);
			}

			public void SetParticle(bool flg)
			{
				UnityEngine.ParticleSystem[] aryParticle = this.m_aryParticle;
				for (int i = 0; i < aryParticle.Length; i++)
				{
					UnityEngine.ParticleSystem particleSystem = aryParticle[i];
					UnityEngine.ParticleSystem.EmissionModule emission = particleSystem.emission;
					emission.enabled = flg;
				}
			}

			/// <summary>
			/// Download callback: sets the icon and applies the stored gray state again, so the
			/// tint matches the last SetGrayout call.
			/// </summary>
			public void SetPoteIcon(UnityEngine.Object obj)
			{
				this.m_texFrame.mainTexture = (UnityEngine.Texture)obj;
				this.SetGrayout(this.m_bGrayout);
			}

			public void EnableTapFinger(bool isEnabled)
			{
				if (this.m_oTapFinger != null)
				{
					this.m_oTapFinger.SetActive(isEnabled);
				}
			}
		}

		/// <summary>
		/// The two detail panels for a tapped potential: a growth panel for a new growth and a
		/// change panel for swapping an existing one with materials or an item. It records which
		/// potential and row were chosen, which the server request and the local updates read
		/// later.
		/// </summary>
		public class CGrowthPotentialDetail
		{
			private UnityEngine.Transform m_tRootGrowth;

			private UILabel m_lGrowthPotentialExplanation;

			private UILabel m_GrowthlPotentialName;

			private CCraftGrowth.GrowthMatObjects[] m_aryGrowthGrowthMatObject;

			private UISprite m_spGrowthDecision;

			private Collider m_colliderGrowthDecision;

			private UILabel m_lGrowthDecision;

			private Color m_colGrowthDecisionLabel;

			private UnityEngine.GameObject m_oGrowthTapFinger;

			private UnityEngine.GameObject m_oGrowthDecision;

			private UnityEngine.GameObject m_oGrowthCancel;

			private UnityEngine.GameObject m_oGrowthCancelOnly;

			private UnityEngine.Transform m_tRootChange;

			private UILabel m_lChangePotentialExplanation;

			private UILabel m_ChangelPotentialName;

			private CCraftGrowth.GrowthMatObjects[] m_aryChangeGrowthMatObject;

			private UISprite m_spChangeDecision;

			private Collider m_colliderChangeDecision;

			private UILabel m_lChangeDecision;

			private Color m_colChangeDecisionLabel;

			private UILabel m_lChangeItem;

			private int m_iSelectPotentialID;

			private int m_iSelectPotentialLevel;

			private CWebAPIAccess.CGrowthChangeItem.CGrowthChangeItemInfo m_GrowthItemInfo;

			public int SelectPotentialID
			{
				get
				{
					return this.m_iSelectPotentialID;
				}
			}

			public int SelectPotentialLv
			{
				get
				{
					return this.m_iSelectPotentialLevel;
				}
			}

			public CWebAPIAccess.CGrowthChangeItem.CGrowthChangeItemInfo GrowthItemInfo
			{
				get
				{
					return this.m_GrowthItemInfo;
				}
			}

			public void Setup(UnityEngine.Transform tRootGrowth, UnityEngine.Transform tRootChange)
			{
				this.m_tRootGrowth = tRootGrowth;
				this.m_GrowthlPotentialName = this.m_tRootGrowth.FindChild("PotentialDescription/Name").GetComponent<UILabel>();
				this.m_lGrowthPotentialExplanation = this.m_tRootGrowth.FindChild("PotentialDescription/Explanation").GetComponent<UILabel>();
				this.m_spGrowthDecision = this.m_tRootGrowth.FindChild("Dismantling").GetComponent<UISprite>();
				this.m_colliderGrowthDecision = this.m_tRootGrowth.FindChild("Dismantling").GetComponent<Collider>();
				this.m_lGrowthDecision = this.m_tRootGrowth.FindChild("Dismantling/Label").GetComponent<UILabel>();
				// The label colour from the scene is saved so EnableDecisionButton and
				// InitButtonColor can restore it after graying.
				this.m_colGrowthDecisionLabel = this.m_lGrowthDecision.color;
				this.m_aryGrowthGrowthMatObject = new CCraftGrowth.GrowthMatObjects[CCraftGrowth.GROWTH_MAT_MAX];
				for (int i = 0; i < this.m_aryGrowthGrowthMatObject.Length; i++)
				{
					string name = string.Format("Material/Icon{0}", i + 1);
					UISprite sp = this.m_tRootGrowth.FindChild(name).GetComponent<UISprite>();
					name = string.Format("Material/Number{0}", i + 1);
					UILabel label = this.m_tRootGrowth.FindChild(name).GetComponent<UILabel>();
					// Calling Set on the array element changes the struct inside the array;
					// copying the element to a local first would drop the assignment.
					this.m_aryGrowthGrowthMatObject[i] = default(CCraftGrowth.GrowthMatObjects);
					this.m_aryGrowthGrowthMatObject[i].Set(sp, label);
				}
				this.m_oGrowthTapFinger = this.m_tRootGrowth.FindChild("Dismantling/UI_FingerTap").gameObject;
				// The buttons call the current menu section by method name, so the section must
				// define Growth, Cancel and UseChangeItem.
				EventDelegate.Set(this.m_tRootGrowth.FindChild("Dismantling").GetComponent<UIButton>().onClick, delegate
				{
					CMenuMan.Instance.CurrentSect.CallMethod("Growth");
				});
				EventDelegate.Set(this.m_tRootGrowth.FindChild("Cancel").GetComponent<UIButton>().onClick, delegate
				{
					CMenuMan.Instance.CurrentSect.CallMethod("Cancel");
				});
				EventDelegate.Set(this.m_tRootGrowth.FindChild("Cancel_2").GetComponent<UIButton>().onClick, delegate
				{
					CMenuMan.Instance.CurrentSect.CallMethod("Cancel");
				});
				this.m_oGrowthDecision = this.m_tRootGrowth.FindChild("Dismantling").gameObject;
				this.m_oGrowthCancel = this.m_tRootGrowth.FindChild("Cancel").gameObject;
				this.m_oGrowthCancelOnly = this.m_tRootGrowth.FindChild("Cancel_2").gameObject;
				this.m_tRootChange = tRootChange;
				this.m_ChangelPotentialName = this.m_tRootChange.FindChild("PotentialDescription/Name").GetComponent<UILabel>();
				this.m_lChangePotentialExplanation = this.m_tRootChange.FindChild("PotentialDescription/Explanation").GetComponent<UILabel>();
				this.m_spChangeDecision = this.m_tRootChange.FindChild("Dismantling").GetComponent<UISprite>();
				this.m_colliderChangeDecision = this.m_tRootChange.FindChild("Dismantling").GetComponent<Collider>();
				this.m_lChangeDecision = this.m_tRootChange.FindChild("Dismantling/Label").GetComponent<UILabel>();
				this.m_colChangeDecisionLabel = this.m_lChangeDecision.color;
				this.m_aryChangeGrowthMatObject = new CCraftGrowth.GrowthMatObjects[CCraftGrowth.GROWTH_MAT_MAX];
				for (int j = 0; j < this.m_aryChangeGrowthMatObject.Length; j++)
				{
					string name = string.Format("Material/Icon{0}", j + 1);
					UISprite sp2 = this.m_tRootChange.FindChild(name).GetComponent<UISprite>();
					name = string.Format("Material/Number{0}", j + 1);
					UILabel label2 = this.m_tRootChange.FindChild(name).GetComponent<UILabel>();
					this.m_aryChangeGrowthMatObject[j] = default(CCraftGrowth.GrowthMatObjects);
					this.m_aryChangeGrowthMatObject[j].Set(sp2, label2);
				}
				EventDelegate.Set(this.m_tRootChange.FindChild("Dismantling").GetComponent<UIButton>().onClick, delegate
				{
					CMenuMan.Instance.CurrentSect.CallMethod("Growth");
				});
				EventDelegate.Set(this.m_tRootChange.FindChild("Cancel").GetComponent<UIButton>().onClick, delegate
				{
					CMenuMan.Instance.CurrentSect.CallMethod("Cancel");
				});
				EventDelegate.Set(this.m_tRootChange.FindChild("RewardViewButton").GetComponent<UIButton>().onClick, delegate
				{
					CMenuMan.Instance.CurrentSect.CallMethod("UseChangeItem");
				});
				this.m_lChangeItem = this.m_tRootChange.FindChild("RewardViewButton/Label").GetComponent<UILabel>();
			}

			/// <summary>
			/// Shows at most one panel. isGrowth picks the growth panel, where isCancelOnly leaves
			/// only the second cancel button; otherwise the change panel opens, and its item button
			/// appears only from tutorial state 99 on. isShow false hides both panels.
			/// </summary>
			public void Show(bool isShow, bool isGrowth = false, bool isCancelOnly = false)
			{
				if (isShow)
				{
					if (isGrowth)
					{
						this.m_tRootGrowth.gameObject.SetActive(true);
						this.m_tRootChange.gameObject.SetActive(false);
						if (isCancelOnly)
						{
							this.m_oGrowthDecision.SetActive(false);
							this.m_oGrowthCancel.SetActive(false);
							this.m_oGrowthCancelOnly.SetActive(true);
						}
						else
						{
							this.m_oGrowthDecision.SetActive(true);
							this.m_oGrowthCancel.SetActive(true);
							this.m_oGrowthCancelOnly.SetActive(false);
						}
					}
					else
					{
						if (CCLConnect.Instance.m_iTutorialState >= 99)
						{
							this.m_tRootChange.FindChild("RewardViewButton").gameObject.SetActive(true);
						}
						else
						{
							this.m_tRootChange.FindChild("RewardViewButton").gameObject.SetActive(false);
						}
						this.m_tRootGrowth.gameObject.SetActive(false);
						this.m_tRootChange.gameObject.SetActive(true);
					}
				}
				else
				{
					this.m_tRootGrowth.gameObject.SetActive(false);
					this.m_tRootChange.gameObject.SetActive(false);
				}
			}

			/// <summary>
			/// Must run before Show, GrowthPerformance and the local updates, because it records
			/// the potential ID and the 0-based row. Both panels get the same formatted name,
			/// description and materials. The change item is looked up by the 1-based row (row 0
			/// asks for 1), and its label is blank when there is no such item.
			/// </summary>
			public void SetData(MPotentialMasterData mPoteData, CCraftGrowth.cGrowthPotentialSelect poteSel, int selNo, int iReleaseLv, Func<eITEM, int> GetItemCntFunc)
			{
				this.m_iSelectPotentialID = mPoteData.ID;
				this.m_iSelectPotentialLevel = selNo;
				this.m_GrowthlPotentialName.text = string.Format(TextManager.Instance.GetText(eTEXT.POTE, mPoteData.Potential_name), mPoteData.Potential_number_ability, mPoteData.Targe_numeric_value_max_p, mPoteData.Targe_numeric_value_min_p);
				this.m_lGrowthPotentialExplanation.text = string.Format(TextManager.Instance.GetText(eTEXT.POTE_EFFECT, mPoteData.Potential_info), mPoteData.Potential_number_ability, mPoteData.Targe_numeric_value_max_p, mPoteData.Targe_numeric_value_min_p);
				this.m_ChangelPotentialName.text = string.Format(TextManager.Instance.GetText(eTEXT.POTE, mPoteData.Potential_name), mPoteData.Potential_number_ability, mPoteData.Targe_numeric_value_max_p, mPoteData.Targe_numeric_value_min_p);
				this.m_lChangePotentialExplanation.text = string.Format(TextManager.Instance.GetText(eTEXT.POTE_EFFECT, mPoteData.Potential_info), mPoteData.Potential_number_ability, mPoteData.Targe_numeric_value_max_p, mPoteData.Targe_numeric_value_min_p);
				this.m_GrowthItemInfo = CWebAPIAccess.Instance.m_SingleItem.growthChangeItem.GetGrowthItemInfo(selNo + 1);
				if (this.m_GrowthItemInfo != null)
				{
					this.m_lChangeItem.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 598), this.m_GrowthItemInfo.Price);
				}
				else
				{
					this.m_lChangeItem.text = string.Empty;
				}
				MGrowthMaterialMasterData mGrowthMaterial = poteSel.mGrowMaterialData;
				CCraftGrowth.SetGrowthMatObjectInfo(mGrowthMaterial, this.m_aryGrowthGrowthMatObject, GetItemCntFunc);
				CCraftGrowth.SetGrowthMatObjectInfo(mGrowthMaterial, this.m_aryChangeGrowthMatObject, GetItemCntFunc);
				bool bFillMat = CCraftGrowth.IsFillMat(mGrowthMaterial, GetItemCntFunc);
				// Both decide buttons are enabled only when the row is open, all materials are
				// owned, the row is within the release level and the potential is not the one the
				// row already has.
				bool enabled = poteSel.bGrowth && bFillMat && iReleaseLv >= selNo && poteSel.selPoteNo != mPoteData.ID;
				CCraftGrowth.EnableDecisionButton(this.m_colliderGrowthDecision, this.m_colGrowthDecisionLabel, this.m_lGrowthDecision, this.m_spGrowthDecision, enabled);
				CCraftGrowth.EnableDecisionButton(this.m_colliderChangeDecision, this.m_colChangeDecisionLabel, this.m_lChangeDecision, this.m_spChangeDecision, enabled);
			}

			/// <summary>
			/// Restores only the label colours; colliders and sprite tints keep their state until
			/// the next SetData.
			/// </summary>
			public void InitButtonColor()
			{
				if (this.m_lGrowthDecision != null)
				{
					this.m_lGrowthDecision.color = this.m_colGrowthDecisionLabel;
				}
				if (this.m_lChangeDecision != null)
				{
					this.m_lChangeDecision.color = this.m_colChangeDecisionLabel;
				}
			}

			public void EnableTapFinger(bool isEnable)
			{
				this.m_oGrowthTapFinger.SetActive(isEnable);
			}
		}

		/// <summary>
		/// The icon sprite and count label of one material slot; both panels keep three of them.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
		public struct GrowthMatObjects
		{
			public UISprite Sprite
			{
				get;
				private set;
			}

			public UILabel Label
			{
				get;
				private set;
			}

			public void Set(UISprite sp, UILabel label)
			{
				this.Sprite = sp;
				this.Label = label;
			}

			/// <summary>
			/// Despite its name, this sets the sprite name from the item master and does not
			/// download anything.
			/// </summary>
			public void DLAndSetTexture(byte growthMat)
			{
				CCraftGrowth.SetGrowthMatSprite(this.Sprite, (int)growthMat);
			}

			public void SetItemNumLabel(int iOwnMatNum, int iNeedMatNum)
			{
				CCraftGrowth.SetGrowthMatLabel(this.Label, iOwnMatNum, iNeedMatNum);
			}
		}
	}
}
