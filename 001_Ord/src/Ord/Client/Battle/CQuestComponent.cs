/*
 * Components that scene scripting triggers through OnCallPlayMaker, each doing its work only while
 * active and enabled. A subclass first calls the base check and returns false if the component is
 * inactive. The fade component starts a quest fade, and the party component applies groups of
 * override settings to the party whose ID it holds. The rule component sets the opening
 * battle-point gauges and registers the missions.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;

namespace Ord.Client.Battle
{
public class CQuestComponent : CWrapBehaviour
{
	// コンポーネント有効判定
	public virtual bool OnCallPlayMaker()
	{
		return isActiveAndEnabled;
	}
}

public class CQuestFadeInOut : CQuestComponent
{
	public bool m_bFadeOut = true;
	public bool m_bFadeIn = true;
	public float m_fFadeOutTime = 0.5f;
	public float m_fFadeWaitTime = 0.1f;
	public float m_fFadeInTime = 0.5f;

	public override bool OnCallPlayMaker()
	{
		if(!base.OnCallPlayMaker()) return false;

		// A disabled phase passes a duration of 0, while the wait time between the phases is
		// always passed.
		CMenuMan.Instance.QuestSetting.StartFade(
			(m_bFadeOut) ? m_fFadeOutTime : 0.0f,
			m_fFadeWaitTime, 
			(m_bFadeIn) ? m_fFadeInTime : 0.0f);
		return true;
	}
}

public class CQuestPartySetting : CQuestComponent
{
	public CPartySetting m_cSet;

	// 出力専用. 何か座標指定があるならこれを参照
	public ePARTYSETTINGPOSITION m_ePositionOverride;

	public bool m_bDeckUseSkill;
	public eDECKSELECT m_eDeckUseSkillSelect;
	public float m_fDeckUseSkillGaugeAdd;

	public bool m_bUnitUseSkill;
	public eUNITSELECT m_eUnitUseSkillSelect;
	public float m_fUnitUseSkillGaugeAdd;

	public bool m_bRequestSkill;
	public eUNITSELECT m_eUnitSelect;

	public override void Reset()
	{
		m_cSet.m_iPartyID = 0;
		base.Reset();
	}

	/// <summary>
	/// Each group in m_cSet is applied only when its own override flag is set, and nothing happens
	/// if no party has m_cSet.m_iPartyID.
	/// </summary>
	public override bool OnCallPlayMaker()
	{
		if(!base.OnCallPlayMaker()) return false;

		var cTarget = CPartyAgent.GetParty(m_cSet.m_iPartyID);
		if((bool)cTarget){
			// 配置更新
			if(m_cSet.m_bPositionOverride)
			{
				if(m_ePositionOverride == ePARTYSETTINGPOSITION.BIRTHPOS || m_ePositionOverride == ePARTYSETTINGPOSITION.ALLPOS)
				{
					cTarget.m_cQuestSet.m_bBirthPortal = false;
					// The birth point is taken from this component's own transform, and the portal
					// start is switched off.
					cTarget.m_cQuestSet.m_vBirthPos = transform.position;
					cTarget.m_cQuestSet.m_fBirthAngle = transform.rotation.eulerAngles.y;
				}
				if(m_ePositionOverride == ePARTYSETTINGPOSITION.CURRENTPOS || m_ePositionOverride == ePARTYSETTINGPOSITION.ALLPOS)
				{
					cTarget.Warp(new Vector3d(transform.position), transform.rotation.eulerAngles.y);
				}
			}
			// 管理系更新
			if(m_cSet.m_bControlOverride)
			{
				cTarget.m_cQuestSet.m_bZeroAttack = m_cSet.m_bZeroAttack;
				cTarget.m_cQuestSet.m_bZeroDamage = m_cSet.m_bZeroDamage;
				cTarget.m_cQuestSet.m_bAutoSortie = m_cSet.m_bAutoSortie;
				cTarget.m_cQuestSet.m_bNoAutoMove = m_cSet.m_bNoAutoMove;
				cTarget.m_cQuestSet.m_bNoNormalAttack = m_cSet.m_bNoNormalAttack;
				cTarget.m_cQuestSet.m_bNoNPCSkillDelay = m_cSet.m_bNoNPCSkillDelay;
				cTarget.m_cQuestSet.m_bNoNPCSummonDelay = m_cSet.m_bNoNPCSummonDelay;
				cTarget.m_cQuestSet.m_bNoBoids = m_cSet.m_bNoBoids;
			}
			// 目標更新
			if(m_cSet.m_bGoalOverride)
			{
				cTarget.m_cQuestSet.m_eGoal = m_cSet.m_eGoal;
				cTarget.m_cQuestSet.m_iGoalParty = m_cSet.m_iGoalParty;
				cTarget.m_cQuestSet.m_cGoalGimmick = m_cSet.m_cGoalGimmick;
				cTarget.m_cQuestSet.m_vGoalPosition = m_cSet.m_vGoalPosition;
				cTarget.m_cQuestSet.m_fGoalRadius = m_cSet.m_fGoalRadius;
				cTarget.m_cQuestSet.m_fPartyTargetRange = m_cSet.m_fPartyTargetRange;
				cTarget.m_cQuestSet.m_bPartySeparationDist = m_cSet.m_bPartySeparationDist;
				cTarget.m_cQuestSet.m_bPartyPriority = m_cSet.m_bPartyPriority;
			}
			// マナ更新
			if(m_cSet.m_bManaOverride)
			{
				cTarget.m_cQuestSet.m_fInitialMana = m_cSet.m_fInitialMana;
				cTarget.m_cQuestSet.m_fManaMax = m_cSet.m_fManaMax;
				cTarget.m_cQuestSet.m_fManaFactor = m_cSet.m_fManaFactor;
				cTarget.m_cQuestSet.m_fManaAdd = m_cSet.m_fManaAdd;
				cTarget.m_cQuestSet.m_fManaAddSpeed = m_cSet.m_fManaAddSpeed;
				cTarget.m_cQuestSet.m_bManaCrystalAdd = m_cSet.m_bManaCrystalAdd;
				// 初期値だけ即時反映
				cTarget.SetCost(m_cSet.m_fInitialMana);
			}
			// デッキのスキルフラグ
			if(m_bDeckUseSkill)
			{
				for(int i=0; i<15; i++)
				{
					// Bit i of the mask selects deck slot i; a selected slot gets the gauge bonus,
					// others are turned off with 0. Example: mask 5 (binary 101) enables slots 0
					// and 2.
					var flag = ((int)m_eDeckUseSkillSelect & (1<<i)) != 0;
					SetSkillInDeck(i, flag, (flag) ? m_fDeckUseSkillGaugeAdd : 0.0f);
				}
			}
			// ユニットのスキルフラグ
			if(m_bUnitUseSkill)
			{
				for(int i=0; i<4; i++)
				{
					// Bits 0 to 3 select the four unit slots, and each unit maps to its deck entry
					// in SetSkillInUnit.
					var flag = ((int)m_eUnitUseSkillSelect & (1<<i)) != 0;
					SetSkillInUnit(i, flag, (flag) ? m_fUnitUseSkillGaugeAdd : 0.0f);
				}
			}
			// スキルを使う
			if(m_bRequestSkill)
			{
				// 位置が異なる場合はスキップ
				if((m_eUnitSelect & eUNITSELECT.UNIT0) != eUNITSELECT.NONE){
					UseSkillInUnit(0);
				}
				if((m_eUnitSelect & eUNITSELECT.UNIT1) != eUNITSELECT.NONE){
					UseSkillInUnit(1);
				}
				if((m_eUnitSelect & eUNITSELECT.UNIT2) != eUNITSELECT.NONE){
					UseSkillInUnit(2);
				}
				if((m_eUnitSelect & eUNITSELECT.UNIT3) != eUNITSELECT.NONE){
					UseSkillInUnit(3);
				}
			}
			// デッキ変更
			if(m_cSet.m_bDeckOverride)
			{
				cTarget.m_cQuestSet.m_bUseMasterDataDeck = m_cSet.m_bUseMasterDataDeck;
				cTarget.m_cQuestSet.m_iRefMasterDataDeck = m_cSet.m_iRefMasterDataDeck;

				for(int i=0; i<15; i++)
				{
					// All 15 deck entries are copied, whatever m_iInDeckNum says.
					cTarget.m_cQuestSet.m_peUnitID[i] = m_cSet.m_peUnitID[i];
					cTarget.m_cQuestSet.m_pcUnitSet[i] = m_cSet.m_pcUnitSet[i];
				}

				cTarget.m_cQuestSet.m_iInDeckNum = m_cSet.m_iInDeckNum;
				cTarget.m_cQuestSet.m_bDeckFix = m_cSet.m_bDeckFix;
				// 部隊設定前に生成されるのでここでは再生成
				CPartyAgent.ReBirth(cTarget.gameObject, cTarget.m_sPartyID, cTarget.m_sUserID, cTarget.m_tTransform, cTarget.m_eTeam, cTarget.IsPlayer(), false);
			}
		}

		return true;
	}

	// ユニット単位でスキル使用する
	private void UseSkillInUnit(int iUnitNo){
		var cTarget = CPartyAgent.GetParty(m_cSet.m_iPartyID);
		if(cTarget == null) return;

		// Empty unit slots are skipped; the provisional skill target is updated before the skill
		// is requested.
		CUnitBase agent = cTarget.m_pUnits[iUnitNo];
		if(agent == null) return;

		agent.UpdateSkillTargetProvisional();
		agent.RequestSkill();
	}

	// ユニット単位でスキル使用と、クリアしてアイドル再開
	private void SetSkillInUnit(int iUnitNo, bool bUse, float fGauge)
	{
		var cTarget = CPartyAgent.GetParty(m_cSet.m_iPartyID);
		if(cTarget == null) return;

		CUnitBase agent = cTarget.m_pUnits[iUnitNo];
		if(agent == null) return;

		// Stores the flag under the unit's deck index, then adds the gauge to the unit itself.
		cTarget.m_cQuestSet.SetDeckUseSkill(agent.m_iDeckIndex, bUse, fGauge);
		agent.RecoverSkillGauge(fGauge);
	}

	// デッキ単位でスキル使用と、クリアしてアイドル再開
	private void SetSkillInDeck(int iDeckNo, bool bUse, float fGauge)
	{
		var cTarget = CPartyAgent.GetParty(m_cSet.m_iPartyID);
		if(cTarget == null) return;

		cTarget.m_cQuestSet.SetDeckUseSkill(iDeckNo, bUse, fGauge);
	}
}

// ゲームのルール設定
public class CQuestRuleSetting : CQuestComponent
{
	// バトルポイントゲージ初期値設定
	public bool m_bAllyBPGaugeInitialSet;
	public int m_iAllyBPGaugeInitialValue;
	public bool m_bAllyBPGaugeNoAdd;
	// エネミーポイントゲージ初期値設定
	public bool m_bBPGaugeInitialSet;
	public int m_iBPGaugeInitialValue;
	public bool m_bBPGaugeNoAdd;
	// ミッション
	public int m_iMaxMission;
	public CMissionSetting[] m_peMissions = new CMissionSetting[3];

	public override void Reset()
	{
		base.Reset();
	}

	public override bool OnCallPlayMaker()
	{
		if(!base.OnCallPlayMaker()) return false;

		// BP設定
		if(m_bAllyBPGaugeInitialSet){
			// Current and last gauge are both set for the team so that the two start out equal.
			CMapMan.Instance.m_pfFightGauge[(int)eTEAMID.WEST_TEAM] = CMapMan.Instance.m_pfLastFightGauge[(int)eTEAMID.WEST_TEAM] = m_iAllyBPGaugeInitialValue;
			CMenuMan.Instance.QuestSetting.m_bAllyBPGaugeNoAdd = m_bAllyBPGaugeNoAdd;
		}
		if(m_bBPGaugeInitialSet){
			CMapMan.Instance.m_pfFightGauge[(int)eTEAMID.EAST_TEAM] = CMapMan.Instance.m_pfLastFightGauge[(int)eTEAMID.EAST_TEAM] = m_iBPGaugeInitialValue;
			CMenuMan.Instance.QuestSetting.m_bBPGaugeNoAdd = m_bBPGaugeNoAdd;
		}

		// ミッション登録
		CMenuMan.Instance.QuestSetting.m_iMaxMission = m_iMaxMission;
		// Only the first m_iMaxMission entries are copied and started with OnEnterParam(false);
		// the array holds 3 by default.
		for(int i = 0; i < m_iMaxMission; i++){
			CMenuMan.Instance.QuestSetting.m_peMissions[i] = m_peMissions[i];
			CMenuMan.Instance.QuestSetting.m_peMissions[i].OnEnterParam(false);
		}

		return true;
	}
}

}
