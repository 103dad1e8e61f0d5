/*
 * Drives the craft screen's detail view of one unit: a swipeable row of three stone objects that
 * shows the unit's base art and its special arts, next to panels for stats, skill, potentials,
 * recommended units and craft materials. SetInfo must run first, because it builds the three-stone
 * array that Update, InitStoneDisp and the drag handlers all index. InitStoneDisp then reads
 * master data into the art list and the labels. NGUI drag messages move this object and, once it
 * passes a small threshold, step the selected art and move the illustrations between the stones.
 * The two coroutines animate the view opening from a tapped point and closing back to it. The
 * special-art table is static, so all instances share it, and it is built only once.
 */
using System.Collections;
using System.Collections.Generic;
using Ord.Client.PlayerData;
using Ord.Client.Sound;
using UnityEngine;
using Ord;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	public class CCraftUnitStoneMain : MonoBehaviour
	{
		/// <summary>
		/// Three unit potentials plus five extra potentials; sizes the star and detail arrays and
		/// the array passed to CPotentialExplanation.
		/// </summary>
		private static int POTENTIAL_NUM_TREE = 8;
		/// <summary>
		/// Local positions given to cloned stones 1 and 2 in SetInfo: 140 units either side of the
		/// center stone, at the same depth.
		/// </summary>
		private static Vector3 LEFTPOS = new Vector3(-140f, 0f, 300f);
		private static Vector3 RIGHTPOS = new Vector3(140f, 0f, 300f);
		/// <summary>
		/// Keyed by Id_from_unit_status, then by Id_skin, giving a unit list ID. It is filled by
		/// MakeSPArtDic only while empty and is never cleared in this class.
		/// </summary>
		public static Dictionary<int, Dictionary<int, int>> s_dicSPArt = new Dictionary<int, Dictionary<int, int>>();
		/// <summary>
		/// One entry per art, built by InitStoneDisp. bSpecial is false only for entry 0, the base
		/// art.
		/// </summary>
		public class CCraftTreeUnitStoneInfo
		{
			public string sUnitName;
			public string sUnitIllustName;
			public int iUnitID;
			public bool bSpecial;
			public string sUnitEffect;
		}
		/// <summary>
		/// Tells which stone is drawn in front during a drag; ChangeLocation turns it into z
		/// depths.
		/// </summary>
		enum eCRAFTUNITSTONELOCATION
		{
			CENTER,
			LEFT,
			RIGHT
		}
		private Transform m_Trans;
		/// <summary>
		/// Index into m_arycUnitInfo of the art in the center stone, kept in 0..m_iMaxUnitStone-1
		/// by the drag handlers.
		/// </summary>
		public int m_iSelectUnitStone;
		/// <summary>
		/// Holds 5 only until InitStoneDisp sets it to the number of arts.
		/// </summary>
		public int m_iMaxUnitStone = 5;
		private bool m_bNoDrag;
		/// <summary>
		/// Set once a swipe passes the threshold, so the rest of that gesture's OnDrag calls are
		/// ignored until OnDragStart or a release clears it.
		/// </summary>
		public bool m_bDragEnd;
		private Transform m_tRoot;
		private GameObject m_oDetailsUnitStone;
		/// <summary>
		/// Slot 0 is the center stone, slot 1 sits left and shows the previous art, slot 2 sits
		/// right and shows the next art.
		/// </summary>
		private CCraftUnitStone[] m_arycUnitStone;
		/// <summary>
		/// Depth for stones pushed to the back: 200 beyond the local z of the root's "gray" child.
		/// </summary>
		private float m_fBackUnitZ;
		private eCRAFTUNITSTONELOCATION m_eLocation;
		private SpringPosition m_cSpringPosition;
		CCraft	m_cCraft;
		private CUIEffectAssetBundle m_cEffectAssetBundle;
		private UILabel m_lUnitName;
		private GameObject m_oMaterial;
		private GameObject m_oGodPower;
		private UILabel m_lMaterial1;
		private UILabel m_lMaterial2;
		private UILabel m_lMaterial3;
		private UILabel m_lGodPower;
		public int m_iSelectBaseSkinUnitID;
		/// <summary>
		/// Entry 0 is always the base art. GetMakeUnitNo and the material costs read entry 0
		/// whatever art is selected.
		/// </summary>
		private CCraftTreeUnitStoneInfo[] m_arycUnitInfo;

        private CCollectionData m_cCollectionData;

		//Detail
		private UILabel m_lDetailsAttack;
		private UILabel m_lDetailsHp;
		private UILabel m_lDetailsPotential;
		private UILabel m_lDetailsPotentialEx;
		private UISprite m_spriteDetailsCost10;
		private UISprite m_spriteDetailsCost1;
		private UILabel m_lDetailsFamily;
		private UISprite m_spriteDetailsName;
		private UILabel m_lSkillCoolTime;
		private UILabel m_lSkillName;
		private UILabel m_lSkillExplanation;
		private UITexture m_texSkillIcon;

		private GameObject[] m_oPotentialStar;
		private UISprite[] m_arySpPotentialDetail;

		private GameObject m_oSpecialArt;
		private GameObject m_oSpecialArtDescription;

		private GameObject m_oBaseStatus;
		private GameObject m_oFamily;
		private GameObject m_oPotential;
		private GameObject m_oPotentialEx;
		private UILabel m_lType;
		
		/// <summary>
		/// Unit list IDs of the recommended units, passed to CCraft when their buttons are clicked.
		/// </summary>
		private int m_iCompatibilityUnit1;
		private int m_iCompatibilityUnit2;
		private int m_iCompatibilityUnit3;
		
		private UITexture m_texCompatibilityUnit1;
		private UITexture m_texCompatibilityUnit2;
		private UITexture m_texCompatibilityUnit3;
		
		private UISprite m_spCompatibilityUnit1;
		private UISprite m_spCompatibilityUnit2;
		private UISprite m_spCompatibilityUnit3;
		
		GameObject m_oDetailsAttack;
		GameObject m_oDetailsHp;
		GameObject m_oDetailsCost;
		
		/// <summary>
		/// False shows the BaseStatus page; true shows the Family and both potential pages.
		/// DetailInfoChange toggles it.
		/// </summary>
		bool m_bDetailsStatus = false;
		Transform m_tBaseStatus;
		/// <summary>
		/// Where the scale-up began, with z zeroed; the scale-down springs back to it.
		/// </summary>
		Vector3 m_vDetailsBegin;
		Transform m_tMaterial;

		/// <summary>
		/// Kept so UnitStoneScaleDown can stop a scale-up that is still running.
		/// </summary>
		IEnumerator m_CoScaleUp = null;
		/// <summary>
		/// True while either animation runs. The scale-up clears it before its final 0.3 s wait.
		/// </summary>
		public bool m_bDetailsAct = false;

		/// <summary>
		/// Needs SetInfo to have run, since slot 0 comes from the stone array.
		/// </summary>
		public UITexture GetIllust()
		{
			return m_arycUnitStone[0].m_texDetailsIllust;
		}

		/// <summary>
		/// Returns the base art's ID, not the selected one; needs InitStoneDisp to have run.
		/// </summary>
		public int GetMakeUnitNo()
		{
			return m_arycUnitInfo[0].iUnitID;
		}
		/// <summary>
		/// Caches UI references by fixed hierarchy paths. If a child is renamed, FindChild returns
		/// null and the following GetComponent or gameObject call throws.
		/// </summary>
		private void Awake()
		{
			m_cCraft = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft").GetComponent<CCraft>();
			m_cCollectionData = new CCollectionData();
            m_Trans = transform;
			
		m_cSpringPosition = m_Trans.GetComponent<SpringPosition>();
			m_lUnitName = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/BaseStatus/UnitName/Label").GetComponent<UILabel>();
			m_oGodPower = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/Material/GP");
			m_oMaterial = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/Material/Material");
			m_lGodPower = m_oGodPower.transform.FindChild("GP_point").GetComponent<UILabel>();
			m_lMaterial1 = m_oMaterial.transform.FindChild("Number1").GetComponent<UILabel>();
			m_lMaterial2 = m_oMaterial.transform.FindChild("Number2").GetComponent<UILabel>();
			m_lMaterial3 = m_oMaterial.transform.FindChild("Number3").GetComponent<UILabel>();

			m_tRoot = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2").transform;	
			m_tMaterial = m_tRoot.FindChild("Material");
			m_tBaseStatus = m_tRoot.FindChild("BaseStatus");
			m_lDetailsAttack = m_tBaseStatus.FindChild("num_Attack/Label").GetComponent<UILabel>();
			m_lDetailsHp = m_tBaseStatus.FindChild("num_HP/Label").GetComponent<UILabel>();
			// Potential, ExPotential, Cost and Family are found under this object's own transform.
			// Attack, HP, name and skill are found under BaseStatus of the details root.
			m_lDetailsPotential = m_Trans.FindChild("Potential/Potential_Details").GetComponent<UILabel>();
			m_lDetailsPotentialEx = m_Trans.FindChild("ExPotential/Potential_Details").GetComponent<UILabel>();
			m_spriteDetailsCost10 = m_Trans.FindChild("Cost/Cost10").GetComponent<UISprite>();
			m_spriteDetailsCost1 = m_Trans.FindChild("Cost/Cost1").GetComponent<UISprite>();
			m_lDetailsFamily = m_Trans.FindChild("Family/Label").GetComponent<UILabel>();
			m_spriteDetailsName = m_tBaseStatus.FindChild("UnitName").GetComponent<UISprite>();
			m_lSkillCoolTime = m_tBaseStatus.FindChild("SkillExplanation/Frame/Unit_CoolTimeLabel").GetComponent<UILabel>();
			m_lSkillName = m_tBaseStatus.FindChild("SkillExplanation/Explanation/SkillName").GetComponent<UILabel>();
			m_lSkillExplanation = m_tBaseStatus.FindChild("SkillExplanation/Explanation/SkillExplanation").GetComponent<UILabel>();
			m_texSkillIcon = m_tBaseStatus.FindChild("SkillExplanation/Explanation/SkillIcon").GetComponent<UITexture>();
			m_oPotentialStar = new GameObject[POTENTIAL_NUM_TREE];
			m_arySpPotentialDetail = new UISprite[POTENTIAL_NUM_TREE];
			m_oBaseStatus = m_tBaseStatus.gameObject;
			m_oFamily = m_Trans.FindChild("Family").gameObject;
			m_oPotential = m_Trans.FindChild("Potential").gameObject;
			m_oPotentialEx = m_Trans.FindChild("ExPotential").gameObject;
			m_oDetailsAttack = m_tBaseStatus.FindChild("num_Attack").gameObject;
			m_oDetailsHp = m_tBaseStatus.FindChild("num_HP").gameObject;
			m_oDetailsCost = m_Trans.FindChild("Cost").gameObject;
			m_lType = m_tBaseStatus.FindChild("TypeLabel/Label").GetComponent<UILabel>();
            m_oSpecialArt = m_tBaseStatus.FindChild("SpecialArt").gameObject;
            m_oSpecialArtDescription = m_tBaseStatus.FindChild("SpecialArtDescription").gameObject;
            // The special-art markers stay hidden until SetMaterial selects a special art.
            m_oSpecialArt.SetActive(false);
            m_oSpecialArtDescription.SetActive(false);
            m_texCompatibilityUnit1 = m_tMaterial.FindChild("CompatibilityUnit/Unit1/Unit_Illust").GetComponent<UITexture>();
            m_texCompatibilityUnit2 = m_tMaterial.FindChild("CompatibilityUnit/Unit2/Unit_Illust").GetComponent<UITexture>();
            m_texCompatibilityUnit3 = m_tMaterial.FindChild("CompatibilityUnit/Unit3/Unit_Illust").GetComponent<UITexture>();
            m_spCompatibilityUnit1 = m_tMaterial.FindChild("CompatibilityUnit/Unit1/Frame").GetComponent<UISprite>();
            m_spCompatibilityUnit2 = m_tMaterial.FindChild("CompatibilityUnit/Unit2/Frame").GetComponent<UISprite>();
            m_spCompatibilityUnit3 = m_tMaterial.FindChild("CompatibilityUnit/Unit3/Frame").GetComponent<UISprite>();

            // EventDelegate.Set replaces any delegates already on the button's onClick list.
            EventDelegate.Set(m_tMaterial.FindChild("CompatibilityUnit/Unit1").GetComponent<UIButton>().onClick, OnClickRecommendUnit1);
            EventDelegate.Set(m_tMaterial.FindChild("CompatibilityUnit/Unit2").GetComponent<UIButton>().onClick, OnClickRecommendUnit2);
            EventDelegate.Set(m_tMaterial.FindChild("CompatibilityUnit/Unit3").GetComponent<UIButton>().onClick, OnClickRecommendUnit3);

			Transform tPotential = m_oPotential.transform;
			string sTextureName;
			string sDetailName;
			// Indexes 0-2 come from Potential's Texture_01..03 and Detail_01..03.
			for(int i = 0; i < 3; i++)
			{
				sTextureName = "Texture_0" + (i + 1).ToString();
				sDetailName = "Detail_0" + (i + 1).ToString();
				m_oPotentialStar[i] = tPotential.FindChild(sTextureName).gameObject;
				m_arySpPotentialDetail[i] = tPotential.FindChild(sDetailName).GetComponent<UISprite>();
			}
			
			tPotential = m_oPotentialEx.transform;
			// Indexes 3-7 come from ExPotential. For example, i = 2 looks up "Texture_06" and
			// stores it at index 5, which keeps index equal to number minus one.
			for(int i = 0; i < 5; i++)
			{
				sTextureName = "Texture_0" + (i + 4).ToString();
				sDetailName = "Detail_0" + (i + 4).ToString();
				m_oPotentialStar[i + 3] = tPotential.FindChild(sTextureName).gameObject;
				m_arySpPotentialDetail[i + 3] = tPotential.FindChild(sDetailName).GetComponent<UISprite>();
			}
		}
		
		/// <summary>
		/// Closes any open potential explanation when this view is disabled.
		/// </summary>
		private void OnDisable()
		{
			CPotentialExplanation.CloseExplanation();
		}
		
		/// <summary>
		/// Every frame, hides the left stone at the first art and the right stone at the last art
		/// by scaling it to zero. With one art both are hidden; with three arts and selection 2,
		/// only the right stone is hidden.
		/// </summary>
		private void Update()
		{
			if(m_iSelectUnitStone == 0)
			{
				SetStoneScaleZero(1);
			}else
			{
				SetStoneScaleOne(1);
			}
			if(m_iSelectUnitStone == m_iMaxUnitStone - 1)
			{
				SetStoneScaleZero(2);
			}else
			{
				SetStoneScaleOne(2);
			}
		}
		
		/// <summary>
		/// Each recommend button forwards the ID stored by InitStoneDisp.
		/// </summary>
		private void OnClickRecommendUnit1()
		{
            m_cCraft.ClickRecommendUnit(m_iCompatibilityUnit1);
		}
		
		private void OnClickRecommendUnit2()
		{
			m_cCraft.ClickRecommendUnit(m_iCompatibilityUnit2);
		}
		
		private void OnClickRecommendUnit3()
		{
			m_cCraft.ClickRecommendUnit(m_iCompatibilityUnit3);
		}

		/// <summary>
		/// Fills the stone view for a tree unit: slot 0 is that unit, the next slots its other
		/// special arts; the details, potentials, recommended units and materials follow slot 0.
		/// </summary>
		public void InitStoneDisp(MUnitListMasterData mUnitDispData)
		{
			m_iSelectBaseSkinUnitID = mUnitDispData.ID;
			// The returned list can already contain the base ID in any position. Remove and then
			// Insert(0) make it appear once, first; for example [12, 10, 15] with base 10 becomes
			// [10, 12, 15]. If the base is not in the list, Remove does nothing and it is still
			// added.
			List<int> listArt = BaseArttoSPArt(mUnitDispData.ID);
			listArt.Remove(mUnitDispData.ID);
			listArt.Insert(0, mUnitDispData.ID);
			m_arycUnitInfo = new CCraftTreeUnitStoneInfo[listArt.Count];
			for(int i = 0; i < listArt.Count; i++)
			{
				MUnitListMasterData cArt;
				MUnitListMaster.Instance.TryGetMasterData(listArt[i], out cArt);
				m_arycUnitInfo[i] = new CCraftTreeUnitStoneInfo();
				m_arycUnitInfo[i].iUnitID = cArt.ID;
				m_arycUnitInfo[i].sUnitName = TextManager.Instance.GetText(eTEXT.UNIT_NAME, cArt.ID);
				m_arycUnitInfo[i].sUnitIllustName = cArt.Id_card;
				m_arycUnitInfo[i].bSpecial = i != 0;
				m_arycUnitInfo[i].sUnitEffect = cArt.Card_effect;
			}
			// Every new unit starts on its base art.
			m_iSelectUnitStone = 0;
			m_iMaxUnitStone = m_arycUnitInfo.Length;
			// With one art there is nothing to swipe to.
			m_bNoDrag = m_iMaxUnitStone == 1;

			MUnitMasterData md;
			MUnitMaster.Instance.TryGetMasterData(mUnitDispData.Id_from_unit_status, out md);
			// All three stones get the same status data; only the illustration differs between
			// arts.
			foreach(CCraftUnitStone cStone in m_arycUnitStone)
			{
				cStone.InitDisp(md);
			}
			// Shown before the art is asked for: the stones' downloads run on their own (active) objects.
			StoneDisp(true);
			// The left stone gets no art here because art 0 has no previous one, and Update hides
			// it.
			m_arycUnitStone[0].SetIllust(m_arycUnitInfo[0].sUnitIllustName);
			if(m_iMaxUnitStone > 1)
			{
				m_arycUnitStone[2].SetIllust(m_arycUnitInfo[1].sUnitIllustName);
			}
			m_lUnitName.text = m_arycUnitInfo[0].sUnitName;

			m_lDetailsAttack.text = md.Attack.ToString();
			m_lDetailsHp.text = md.Hp.ToString();
			// Cost 12 enables the tens sprite as "Cost_1" with ones "Cost_2". Cost 7 hides the
			// tens sprite and shows "Cost_7".
			m_spriteDetailsCost10.enabled = md.Cost >= 10;
			m_spriteDetailsCost10.spriteName = "Cost_" + (md.Cost / 10).ToString();
			m_spriteDetailsCost1.spriteName = "Cost_" + (md.Cost % 10).ToString();
			m_lType.text = TextManager.Instance.GetText(eTEXT.TYPE, md.Type);
			// Tribe bit (i-1) is race i, as the battle unit reads it.
			m_lDetailsFamily.text = string.Empty;
			for(int i = 1; i < (int)eRACE.NUM; i++)
			{
				// Tribe 5 (bits 0 and 2) lists race 1 and race 3 on separate lines. Races at or
				// above eRACE.NUM are never listed.
				if((md.Tribe & (1U << (i - 1))) != 0U)
					m_lDetailsFamily.text += (m_lDetailsFamily.text.Length > 0 ? "\n" : "") + TextManager.Instance.GetText(eTEXT.RACE, i);
			}

			MSkillMasterData skill;
			// If the skill lookup fails, the skill labels and icon keep whatever they showed
			// before.
			if(MSkillMaster.Instance.TryGetMasterData(md.Skill_no, out skill))
			{
				m_lSkillName.text = TextManager.Instance.GetText(eTEXT.SKILL_NAME, skill.ID);
				// The text's placeholders {0}, {1} and {2} receive Ef1_max, Ef2_max and their sum.
				m_lSkillExplanation.text = string.Format(TextManager.Instance.GetText(eTEXT.SKILL_INFO, skill.ID), skill.Ef1_max, skill.Ef2_max, skill.Ef1_max + skill.Ef2_max);
				m_lSkillCoolTime.text = skill.Charge_coefficient.ToString();
				// The immediate return is shown at once. GetSkillTex, passed as the callback, sets
				// the icon again and asks the manager to unload it.
				m_texSkillIcon.mainTexture = CAssetBundleManager.Instance.DownloadAndGetAsset(skill.Skill_icon, skill.Skill_icon, GetSkillTex) as Texture2D;
			}

			// Three potentials of the unit, then the five of its extra set; ID 1 is an empty slot.
			MExtraPotentialMasterData mEx;
			MExtraPotentialMaster.Instance.TryGetMasterData(md.Ex_pote_set, out mEx);
			// The order matches the star and detail arrays: 0-2 unit potentials, 3-7 extra
			// potentials.
			int[] aryPoteNo = { md.Pote1_no, md.Pote2_no, md.Pote3_no, mEx.Ex_potential_1, mEx.Ex_potential_2, mEx.Ex_potential_3, mEx.Ex_potential_4, mEx.Ex_potential_5 };
			MPotentialMasterData[] aryPote = new MPotentialMasterData[POTENTIAL_NUM_TREE];
			m_lDetailsPotential.text = string.Empty;
			m_lDetailsPotentialEx.text = string.Empty;
			for(int i = 0; i < POTENTIAL_NUM_TREE; i++)
			{
				MPotentialMasterData mPote;
				MPotentialMaster.Instance.TryGetMasterData(aryPoteNo[i], out mPote);
				// An empty slot hides its star and detail sprite and leaves aryPote[i] null, so
				// the array passed on can have null holes.
				bool bHave = mPote.ID != 1;
				m_oPotentialStar[i].SetActive(bHave);
				m_arySpPotentialDetail[i].enabled = bHave;
				if(!bHave)
					continue;
				aryPote[i] = mPote;
				// The first three go to the Potential label and the rest to the ExPotential label.
				// Each line is formatted with the ability number, then the max value, then the min
				// value.
				UILabel lDetails = i < 3 ? m_lDetailsPotential : m_lDetailsPotentialEx;
				lDetails.text += string.Format(TextManager.Instance.GetText(eTEXT.POTE, mPote.Potential_name) + "\n",
					mPote.Potential_number_ability, mPote.Targe_numeric_value_max_p, mPote.Targe_numeric_value_min_p);
			}
			CPotentialExplanation.SetUnitPotential(aryPote);

			// おすすめユニット
			m_iCompatibilityUnit1 = mUnitDispData.Recommend_unit_1;
			m_iCompatibilityUnit2 = mUnitDispData.Recommend_unit_2;
			m_iCompatibilityUnit3 = mUnitDispData.Recommend_unit_3;
			int[] aryRecommend = { m_iCompatibilityUnit1, m_iCompatibilityUnit2, m_iCompatibilityUnit3 };
			UISprite[] aryFrame = { m_spCompatibilityUnit1, m_spCompatibilityUnit2, m_spCompatibilityUnit3 };
			System.Action<UnityEngine.Object>[] aryTexLoaded = { OnTextureLoaded1, OnTextureLoaded2, OnTextureLoaded3 };
			System.Action<UnityEngine.Object>[] aryMatLoaded = { OnMaterialLoaded1, OnMaterialLoaded2, OnMaterialLoaded3 };
			for(int i = 0; i < aryRecommend.Length; i++)
			{
				MUnitListMasterData cList;
				// Initialised because the && can skip the second lookup, and the compiler needs
				// cUnit definitely assigned.
				MUnitMasterData cUnit = null;
				bool bFound = MUnitListMaster.Instance.TryGetMasterData(aryRecommend[i], out cList) && MUnitMaster.Instance.TryGetMasterData(cList.Id_from_unit_status, out cUnit);
				// Both lookups must succeed, otherwise the whole recommend slot (the frame's
				// parent) is hidden.
				aryFrame[i].transform.parent.gameObject.SetActive(bFound);
				if(!bFound)
					continue;
				aryFrame[i].spriteName = CUnitStoneUtil.GetUnitFrameName((eUNIT_TYPE)cUnit.Type, (eRARITY)cUnit.Rarity);
				// Each callback is called directly with the immediate result and is also passed to
				// the download, so the texture or mask is set whichever way it arrives.
				aryTexLoaded[i](CAssetBundleManager.Instance.DownloadAndGetAsset(cList.Id_card, cList.Id_card, aryTexLoaded[i]));
				aryMatLoaded[i](CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", CUnitStoneUtil.GetUnitMaskName((eUNIT_TYPE)cUnit.Type), aryMatLoaded[i]));
			}

			// Reloads collection data first, so the first-craft discount check sees current
			// counts.
			SetMaterial();
		}

		/// <summary>
		/// Builds the stone array and hides the details root until InitStoneDisp shows it.
		/// </summary>
		public void SetInfo(CUIEffectAssetBundle cEffectAssetBundle)
		{
			m_cEffectAssetBundle = cEffectAssetBundle;

            m_fBackUnitZ = m_tRoot.FindChild("gray").localPosition.z + 200;
            // Destroys clones from an earlier call so repeated SetInfo calls do not pile up
            // stones.
            CleanUpCraftTree();
			m_Trans = transform;
			m_oDetailsUnitStone = m_Trans.FindChild("UnitStone").gameObject;
			// Slot 0 is the existing UnitStone child; slots 1 and 2 are clones of it.
			m_arycUnitStone = new CCraftUnitStone[3];
			{
				GameObject oCopyObject;
				for(int i=0; i<3; i++)
				{
					if(i == 0)
					{
						m_arycUnitStone[0] = m_oDetailsUnitStone.GetComponent<CCraftUnitStone>();
					}else
					{
						oCopyObject = GameObject.Instantiate(m_oDetailsUnitStone) as GameObject;
						m_arycUnitStone[i] = oCopyObject.GetComponent<CCraftUnitStone>();
					}
				}
			}
			// Instantiate without a parent leaves the clone at the scene root, so it is reparented
			// first. Setting the parent keeps world values, so local position and scale are set
			// afterwards.
			m_arycUnitStone[1].m_Trans.parent = m_Trans;
			m_arycUnitStone[1].m_Trans.localPosition = LEFTPOS;
			m_arycUnitStone[1].m_Trans.localScale = Vector3.one;
			
			m_arycUnitStone[2].m_Trans.parent = m_Trans;
			m_arycUnitStone[2].m_Trans.localPosition = RIGHTPOS;
			m_arycUnitStone[2].m_Trans.localScale = Vector3.one;
			
            // Shown again by StoneDisp(true) in InitStoneDisp.
            m_tRoot.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Writes only when the scale differs, so Update's per-frame calls cost little.
		/// </summary>
		public void SetStoneScaleZero(int no)
		{
			if(m_arycUnitStone[no].m_Trans.localScale != Vector3.zero)
			{
				m_arycUnitStone[no].m_Trans.localScale = Vector3.zero;
			}
		}
		
		public void SetStoneScaleOne(int no)
		{
			if(m_arycUnitStone[no].m_Trans.localScale != Vector3.one)
			{
				m_arycUnitStone[no].m_Trans.localScale = Vector3.one;
			}
		}
		
		/// <summary>
		/// Destroys slots 1 and up and nulls them, keeping slot 0 because it is the original child.
		/// GameObject.Destroy takes effect at the end of the frame.
		/// </summary>
		public void CleanUpCraftTree()
		{
			if(m_arycUnitStone != null)
			{
				for(int i=1; i<m_arycUnitStone.Length; i++)
				{
					if(m_arycUnitStone[i] != null)
					{
						GameObject.Destroy(m_arycUnitStone[i].gameObject);
						m_arycUnitStone[i] = null;
					}
				}
			}
		}

		/// <summary>
		/// Returns the unlocked unit list IDs that share baseID's status ID, in the inner
		/// dictionary's enumeration order; returns an empty list if there are none.
		/// </summary>
		public List<int> BaseArttoSPArt(int baseID)
		{
			MakeSPArtDic();
			List<int> lSP = new List<int>();
			MUnitListMasterData cMasterD;
			MUnitListMaster.Instance.TryGetMasterData(baseID, out cMasterD);
			if(s_dicSPArt.ContainsKey(cMasterD.Id_from_unit_status))
			{
				foreach(int i in s_dicSPArt[cMasterD.Id_from_unit_status].Values)
				{
					lSP.Add(i);
				}
			}
			return lSP;
		}

		/// <summary>
		/// Runs only while the table is empty. Entries with Flag_unloked 0 are skipped, and for a
		/// repeated Id_skin under one status the first ID met is kept. For example, IDs 10 (status
		/// 100, skin 0), 12 (skin 1) and 13 (skin 1) give {100: {0: 10, 1: 12}}.
		/// </summary>
		public void MakeSPArtDic()
		{
			if(s_dicSPArt.Count == 0)
			{
				MUnitListMasterData cMasterD;
				Dictionary<int,int> dic;
				foreach(int i in MUnitListMaster.Instance.GetIDs())
				{
					MUnitListMaster.Instance.TryGetMasterData(i, out cMasterD);
					if(cMasterD.Flag_unloked == 0)
					{
						continue;
					}
					if(s_dicSPArt.ContainsKey(cMasterD.Id_from_unit_status))
					{
						if(s_dicSPArt[cMasterD.Id_from_unit_status].ContainsKey((int)cMasterD.Id_skin) == false)
						{
							s_dicSPArt[cMasterD.Id_from_unit_status].Add((int)cMasterD.Id_skin,cMasterD.ID);
						}
					}
					else
					{
						dic = new Dictionary<int, int>();
						dic.Add((int)cMasterD.Id_skin,cMasterD.ID);
						s_dicSPArt.Add(cMasterD.Id_from_unit_status,dic);
					}
				}
			}
		}
			
			/// <summary>
			/// Toggles the details root, not this object.
			/// </summary>
			public void StoneDisp(bool bDisp)
			{
				m_tRoot.gameObject.SetActive(bDisp);
			}
			/// <summary>
			/// Returns to the BaseStatus page without a sound, but only when another page is
			/// showing.
			/// </summary>
			public void DetailInfoReset()
			{
				if(m_bDetailsStatus)
				{
					DetailInfoChange(false);
				}
			}
			/// <summary>
			/// Flips between the BaseStatus page and the Family/potential pages; pass false to skip
			/// the sound. Any open potential explanation is closed on every flip.
			/// </summary>
			public void DetailInfoChange(bool bSE = true)
			{
				if(bSE)
				{
					CSoundMan.Play("SE_c_0002");
				}
				CPotentialExplanation.CloseExplanation();
				if(m_bDetailsStatus)
				{
					m_bDetailsStatus = false;
					m_oBaseStatus.SetActive(true);
					m_oFamily.SetActive(false);
					m_oPotential.SetActive(false);
					m_oPotentialEx.SetActive(false);
				}else
				{
					m_bDetailsStatus = true;
					m_oBaseStatus.SetActive(false);
					m_oFamily.SetActive(true);
					m_oPotential.SetActive(true);
					m_oPotentialEx.SetActive(true);
				}
			}
				
				/// <summary>
				/// Download callback for the skill icon. A null result is ignored; otherwise the
				/// icon is set and the manager is asked to unload the asset by its name.
				/// </summary>
				public void GetSkillTex(UnityEngine.Object obj)
				{
					if(obj != null)
					{
						m_texSkillIcon.mainTexture = obj as Texture2D;
						CAssetBundleManager.Instance.Unload(obj.name, false);
					}
				}
				
				/// <summary>
				/// The coroutine is stored so UnitStoneScaleDown can stop it.
				/// </summary>
				public void UnitStoneScaleUp(Vector2 vBegin, Vector3 vTreeParent)
				{
					m_CoScaleUp = coDetailUnitScaleUp(vBegin,vTreeParent);
					StartCoroutine(m_CoScaleUp);
				}
				
				/// <summary>
				/// Starts at scale 0.2 at the tapped point (vBegin plus the tree parent offset, z
				/// zeroed) while the spring pulls toward the local origin. Scale then grows by 0.2
				/// each frame. BaseStatus is scaled on x only, so it widens while its height stays
				/// the same.
				/// </summary>
				IEnumerator coDetailUnitScaleUp(Vector2 vBegin, Vector3 vTreeParent)
				{
					m_bDetailsAct = true;
					CSoundMan.Play("SE_m_0006");
					m_tBaseStatus.gameObject.SetActive(true);
					m_vDetailsBegin = (Vector3)vBegin + vTreeParent;
					Vector3 vScale = Vector3.zero;
					Vector3 vMatScale = Vector3.one;

					vScale.x = 0.2f;
					vScale.y = 0.2f;
					vScale.z = 0.2f;
					m_Trans.localScale = vScale;
					m_vDetailsBegin.z = 0f;
					m_Trans.localPosition = m_vDetailsBegin;
					m_tMaterial.localScale = vScale;
					
					m_cSpringPosition.target = Vector3.zero;
					m_cSpringPosition.enabled = true;
					
					m_texSkillIcon.enabled = false;
					m_texSkillIcon.enabled = true;
					
					do
					{
						yield return 0;
						vScale.x += 0.2f;
						vScale.y += 0.2f;
						vScale.z += 0.2f;
						m_Trans.localScale = vScale;
						m_tMaterial.localScale = vScale;
						vMatScale.x = (float)vScale.x;
						m_tBaseStatus.localScale = vMatScale;
					}while(vScale.x <= 1f);
					vScale.x = 1f;
					vScale.y = 1f;
					vScale.z = 1f;
					m_Trans.localScale = vScale;
					m_tMaterial.localScale = vScale;
					m_tBaseStatus.localScale = vScale;
					
					m_bDetailsAct = false;
					
					m_texSkillIcon.enabled = false;
					m_texSkillIcon.enabled = true;
					
					// After 0.3 s the position snaps to the origin and the spring stops, so the
					// view settles exactly centered.
					yield return new WaitForSeconds(0.3f);
					
					m_Trans.localPosition = Vector3.zero;
					m_cSpringPosition.enabled = false;
				}
				
				/// <summary>
				/// Stops a running scale-up first, so the two animations do not fight over the
				/// scale.
				/// </summary>
				public void UnitStoneScaleDown()
				{
					StopCoroutine(m_CoScaleUp);
					StartCoroutine(coDetailUnitScaleDown());
					m_CoScaleUp = null;
				}
				
				/// <summary>
				/// Shrinks x by 0.2 per frame while springing back to m_vDetailsBegin. When x
				/// reaches 0 or less, the whole scale is zeroed, which ends the loop. The first
				/// step runs before the first yield.
				/// </summary>
				IEnumerator coDetailUnitScaleDown()
				{
					m_bDetailsAct = true;
					CSoundMan.Play("SE_m_0007");
					StopCoroutine(m_CoScaleUp);
					m_tBaseStatus.gameObject.SetActive(false);
					Vector3 vScale = Vector3.one;
					Vector3 vMatScale = Vector3.one;
					m_Trans.localScale = vScale;
					m_tMaterial.localScale = vScale;
					
					m_cSpringPosition.target = m_vDetailsBegin;
					m_cSpringPosition.enabled = true;
					do
					{
						vScale.x -= 0.2f;
						if(vScale.x <= 0f)
						{
							vScale = Vector3.zero;
						}else
						{
							vScale.y -= 0.2f;
							vScale.z -= 0.2f;
						}
						m_Trans.localScale = vScale;
						m_tMaterial.localScale = vScale;
						vMatScale.x = (float)vScale.x;
						m_tBaseStatus.localScale = vMatScale;
						yield return 0;
					}while(vScale.x > 0f);
					// The details root is hidden only after the shrink finishes.
					m_tRoot.gameObject.SetActive(false);
					m_bDetailsAct = false;
				}

					/// <summary>
					/// Loads the collection packet from CCLConnect.Listener.CollectionData, then
					/// fills the labels for the current selection.
					/// </summary>
					public void SetMaterial()
					{
						m_cCollectionData.SetPacket(CCLConnect.Listener.CollectionData);
						SetMaterial(m_iSelectUnitStone);
					}

					/// <summary>
					/// Costs always come from the base art (entry 0); No only decides whether the
					/// special-art markers show.
					/// </summary>
					private void SetMaterial(int No)
					{
						MCraftMaterialMasterData cMasterD;
						MCraftMaterialMaster.Instance.TryGetMasterData(m_arycUnitInfo[0].iUnitID,out cMasterD);
						
						if(m_arycUnitInfo[No].bSpecial)
						{
							m_oSpecialArt.SetActive(true);
							m_oSpecialArtDescription.SetActive(true);
						}else
						{
							m_oSpecialArt.SetActive(false);
							m_oSpecialArtDescription.SetActive(false);
						}

						m_oGodPower.SetActive(false);
						m_oMaterial.SetActive(true);
						// A base unit never crafted before gets the first-unit discount. The
						// "{0:#,0}" format adds group separators, for example 12345 becomes
						// "12,345" under an English culture.
						if(m_cCollectionData.GetCreateCount(m_arycUnitInfo[0].iUnitID) == 0)
						{
							m_lMaterial1.text = string.Format("{0:#,0}", MasterDataUtility.DiscountFirstUnit(cMasterD, cMasterD.Craft_material_num_1));
							m_lMaterial2.text = string.Format("{0:#,0}", MasterDataUtility.DiscountFirstUnit(cMasterD, cMasterD.Craft_material_num_2));
							m_lMaterial3.text = string.Format("{0:#,0}", MasterDataUtility.DiscountFirstUnit(cMasterD, cMasterD.Craft_material_num_3));
						}else
						{
							m_lMaterial1.text = string.Format("{0:#,0}",cMasterD.Craft_material_num_1);
							m_lMaterial2.text = string.Format("{0:#,0}",cMasterD.Craft_material_num_2);
							m_lMaterial3.text = string.Format("{0:#,0}",cMasterD.Craft_material_num_3);
							
						}
					}
						
						/// <summary>
						/// Each label is red when its flag is set and white otherwise,
						/// independently of the other two.
						/// </summary>
						public void SetMaterialLabelColor(bool RedMaterial1,bool RedMaterial2, bool RedMaterial3)
						{
							if(RedMaterial1)
							{
								m_lMaterial1.color = Color.red;
							}		
							else
							{
								m_lMaterial1.color = Color.white;
							}
							
							if(RedMaterial2)
							{
								m_lMaterial2.color = Color.red;
							}		
							else
							{
								m_lMaterial2.color = Color.white;
							}
							
							if(RedMaterial3)
							{
								m_lMaterial3.color = Color.red;
							}		
							else
							{
								m_lMaterial3.color = Color.white;
							}		
							
						}
							
							/// <summary>
							/// NGUI message. On release the spring is re-enabled to pull the view
							/// back, and the center depth order is restored.
							/// </summary>
							void OnPress(bool press)
							{
								if(!press)
								{
									m_bDragEnd = false;
									m_cSpringPosition.enabled = true;
									ChangeLocation(eCRAFTUNITSTONELOCATION.CENTER);
								}
							}
							
							/// <summary>
							/// Attack, cost and HP are hidden while dragging and shown again by
							/// OnDragEnd.
							/// </summary>
							void OnDragStart()
							{
								if(m_bNoDrag)
								{
									return;
								}
								m_bDragEnd = false;
								m_eLocation = eCRAFTUNITSTONELOCATION.CENTER;
								m_oDetailsAttack.SetActive(false);
								m_oDetailsCost.SetActive(false);
								m_oDetailsHp.SetActive(false);
							}
							
							/// <summary>
							/// Follows the touch's world x. Past ±0.2 the swipe completes once;
							/// exactly ±0.2 matches no branch and changes nothing.
							/// </summary>
							void OnDrag(Vector2 delta)
							{
								if(m_bDragEnd || m_bNoDrag)
								{
									return;
								}
								
								Vector3 vZero;
								Vector2 v = UICamera.lastTouchPosition;
								Vector2 vMatPoint = UICamera.currentCamera.ScreenToWorldPoint(v);
								m_Trans.position = new Vector3(vMatPoint.x,m_Trans.position.y,m_Trans.position.z);
								
								if(m_Trans.position.x < 0.2f && m_Trans.position.x > -0.2f)
								{
									ChangeLocation(eCRAFTUNITSTONELOCATION.CENTER);
								}else if(m_Trans.position.x < -0.2f)
								{
									// Dragging left brings the right stone, which holds the next
									// art, to the front.
									ChangeLocation(eCRAFTUNITSTONELOCATION.RIGHT);
									if(m_Trans.position.x < -0.2f)
									{
										m_bDragEnd = true;
										// At the last art the swipe ends with no change, and the
										// spring returns the view.
										if(m_iSelectUnitStone != m_iMaxUnitStone - 1)
										{
											vZero = Vector3.zero;
											// Adds the right stone's local x (140) to the current
											// offset, so the newly centered art starts where the
											// right stone was drawn and the spring slides it in.
											vZero.x = m_arycUnitStone[2].m_Trans.localPosition.x + m_Trans.localPosition.x;
											m_Trans.localPosition = vZero;
											// Illustrations shift one place. For example, with
											// three arts and selection 0 to 1: left shows art 0,
											// center art 1, right art 2.
											m_arycUnitStone[1].SetIllust(m_arycUnitInfo[m_iSelectUnitStone].sUnitIllustName);
											m_iSelectUnitStone++;
											m_arycUnitStone[0].SetIllust(m_arycUnitInfo[m_iSelectUnitStone].sUnitIllustName);
											m_lUnitName.text = m_arycUnitInfo[m_iSelectUnitStone].sUnitName;

											SetMaterial(m_iSelectUnitStone);
											
											if(m_iSelectUnitStone != m_iMaxUnitStone - 1)
											{
												m_arycUnitStone[2].SetIllust(m_arycUnitInfo[m_iSelectUnitStone + 1].sUnitIllustName);
											}
											CSoundMan.Play("SE_c_0005");
										}
										// Both swipe directions finish the same way: spring on,
										// labels back, center depth restored.
										m_cSpringPosition.enabled = true;
										OnDragEnd();
										ChangeLocation(eCRAFTUNITSTONELOCATION.CENTER);
									}
								}else if(m_Trans.position.x > 0.2f)
								{
									ChangeLocation(eCRAFTUNITSTONELOCATION.LEFT);
									if(m_Trans.position.x > 0.2f)
									{
										m_bDragEnd = true;
										// Mirror of the left swipe: the previous art moves into
										// the center and the left stone's offset is used.
										if(m_iSelectUnitStone != 0)
										{
											vZero = Vector3.zero;
											vZero.x = m_arycUnitStone[1].m_Trans.localPosition.x + m_Trans.localPosition.x;
											m_Trans.localPosition = vZero;
											m_arycUnitStone[2].SetIllust(m_arycUnitInfo[m_iSelectUnitStone].sUnitIllustName);
											m_iSelectUnitStone--;
											m_arycUnitStone[0].SetIllust(m_arycUnitInfo[m_iSelectUnitStone].sUnitIllustName);

											SetMaterial(m_iSelectUnitStone);


											m_lUnitName.text = m_arycUnitInfo[m_iSelectUnitStone].sUnitName;
											if(m_iSelectUnitStone != 0)
											{
												m_arycUnitStone[1].SetIllust(m_arycUnitInfo[m_iSelectUnitStone - 1].sUnitIllustName);
											}
											CSoundMan.Play("SE_c_0005");
										}
										m_cSpringPosition.enabled = true;
										OnDragEnd();
										ChangeLocation(eCRAFTUNITSTONELOCATION.CENTER);
									}
								}
							}
							
							/// <summary>
							/// Also received from NGUI when a drag ends.
							/// </summary>
							void OnDragEnd()
							{
								m_oDetailsAttack.SetActive(true);
								m_oDetailsCost.SetActive(true);
								m_oDetailsHp.SetActive(true);
							}
							
							/// <summary>
							/// Does nothing if the location is unchanged. The front stone gets z 0,
							/// back stones get m_fBackUnitZ, and when a side stone is in front the
							/// center stone sits at m_fBackUnitZ - 100.
							/// </summary>
							void ChangeLocation(eCRAFTUNITSTONELOCATION eLocation)
							{
								if(m_eLocation != eLocation)
								{
									m_eLocation = eLocation;
									switch(eLocation)
									{
									case eCRAFTUNITSTONELOCATION.CENTER:
										Vector3 vMat = m_arycUnitStone[0].m_Trans.localPosition;
										vMat.z = 0;
										m_arycUnitStone[0].m_Trans.localPosition = vMat;
										vMat = m_arycUnitStone[1].m_Trans.localPosition;
										vMat.z = m_fBackUnitZ;
										m_arycUnitStone[1].m_Trans.localPosition = vMat;
										vMat = m_arycUnitStone[2].m_Trans.localPosition;
										vMat.z = m_fBackUnitZ;
										m_arycUnitStone[2].m_Trans.localPosition = vMat;
										break;
									case eCRAFTUNITSTONELOCATION.LEFT:
										vMat = m_arycUnitStone[0].m_Trans.localPosition;
										vMat.z = m_fBackUnitZ - 100;
										m_arycUnitStone[0].m_Trans.localPosition = vMat;
										vMat = m_arycUnitStone[1].m_Trans.localPosition;
										vMat.z = 0;
										m_arycUnitStone[1].m_Trans.localPosition = vMat;
										vMat = m_arycUnitStone[2].m_Trans.localPosition;
										vMat.z = m_fBackUnitZ;
										m_arycUnitStone[2].m_Trans.localPosition = vMat;
										break;
									case eCRAFTUNITSTONELOCATION.RIGHT:
										vMat = m_arycUnitStone[0].m_Trans.localPosition;
										vMat.z = m_fBackUnitZ - 100;
										m_arycUnitStone[0].m_Trans.localPosition = vMat;
										vMat = m_arycUnitStone[1].m_Trans.localPosition;
										vMat.z = m_fBackUnitZ;
										m_arycUnitStone[1].m_Trans.localPosition = vMat;
										vMat = m_arycUnitStone[2].m_Trans.localPosition;
										vMat.z = 0;
										m_arycUnitStone[2].m_Trans.localPosition = vMat;
										break;
									}
								}
							}
							
							/// <summary>
							/// Called both directly with the immediate result and later as the
							/// download callback for recommend slot 1; slots 2 and 3 work the same
							/// way.
							/// </summary>
							private void OnTextureLoaded1(UnityEngine.Object texture)
							{
								m_texCompatibilityUnit1.mainTexture = texture as Texture;
							}
							
							private void OnMaterialLoaded1(UnityEngine.Object material)
							{
								m_texCompatibilityUnit1.material = material as Material;
							}
							
							private void OnTextureLoaded2(UnityEngine.Object texture)
							{
								m_texCompatibilityUnit2.mainTexture = texture as Texture;
							}
							
							private void OnMaterialLoaded2(UnityEngine.Object material)
							{
								m_texCompatibilityUnit2.material = material as Material;
							}
							
							private void OnTextureLoaded3(UnityEngine.Object texture)
							{
								m_texCompatibilityUnit3.mainTexture = texture as Texture;
							}
							
							private void OnMaterialLoaded3(UnityEngine.Object material)
							{
								m_texCompatibilityUnit3.material = material as Material;
					}
				}
				}
