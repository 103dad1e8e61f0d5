/*
 * Base class for battle actors. Enabled actors are registered in a static list that FirstStepAll
 * walks; FirstStep builds the ignore masks that the FindNearest searches pass to the map tree.
 * Each actor owns a CTotalActorEffect collection, which StartEffectSetOne fills with effect data
 * looked up by set name and slot and which Update advances every frame, even on draw-skip frames.
 * A follower joins an owner through StartFollow, the owner is told through OnStartFollow, and
 * FixedUpdate then pins the follower to an offset in the owner's frame while CanFollow is true.
 * Most queries here return fixed defaults that subclasses override. The position and rotation
 * captured on enable are restored on disable.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;
using Ord.Client.Render.Effect;
using Ord.Client.Menu;

namespace Ord.Client.Battle // 名前空間宣言.
{
	public class CBaseActor : CFixBehaviour
	{
		// 解説：CFixBehaviourはUpdate()、FixedUpdate()がフレームレート処理になる


		//-----------------------------------------------------
		public eTEAMID m_eTeam;
		/// <summary>
		/// Integer form of m_eTeam.
		/// </summary>
		public int m_iTeam { get { return (int)m_eTeam; } }


		// フォローの親
		protected CBaseActor m_cOwner;
		// フォロワー
		protected CBaseActor m_cFollower;
		// フォロー相手の位置
		public Vector3 m_vFollowOfs = Vector3.zero;

		/// <summary>
		/// Set by UpdateFollow to the last pinned position. TargetPos prefers it over the ground
		/// position until ReturnFirstPos or FirstStep clears the flag.
		/// </summary>
		protected bool m_bFollowed;
		protected Vector3d m_vFollowedPos;

		/// <summary>
		/// Captured in OnEnable, and written back to the transform by OnDisable and ReturnFirstPos.
		/// </summary>
		protected Vector3d m_vWorldGroundPos;
		protected Quaternion m_qInitial;

		public CTakeDamageBase m_cDamageInfo;

		// バッドステータス（込み）、アビリティで現在付いているエフェクト
		protected CTotalActorEffect m_cEffectsTotal = new CTotalActorEffect();


		// ターゲット限定技の範囲マスク
		public BitArray m_cIgnoreMine;
		/// <summary>
		/// Like m_cIgnoreMine, these masks are null until MakeBitMasks runs in FirstStep.
		/// </summary>
		public BitArray m_cIgnoreFriends;
		public BitArray m_cIgnoreEnemies;
		public BitArray m_cIgnoreMineFriends;
		public BitArray m_cIgnoreMineEnemies;

		/// <summary>
		/// Icon shown on the owning party's 2D object while this actor follows it.
		/// </summary>
		public string m_sGimmickIconName = "Gimmick_GetIcon_00";


		/// <summary>
		/// Holds actors between OnEnable and OnDisable.
		/// </summary>
		private static List<CBaseActor> s_lsAllActors = new List<CBaseActor>();

		public static void FirstStepAll()
		{
			foreach (var a in s_lsAllActors)
			{
				a.FirstStep();
			}
		}
		//-----------------------------------------------------

		//-----------------------------------------------------
		public override void OnEnable()
		{
			// Outside the boot section, nothing is captured or registered, and base.OnEnable is
			// not called.
			if (!CMenuMan.BootSection())
			{
				return;
			}

			// The pose is captured before base.OnEnable, so OnDisable can put the transform back
			// where it was at enable time.
			m_vWorldGroundPos = m_vPositiond;
			m_qInitial = m_tTransform.rotation;

			m_bFollowed = false;
			m_vFollowedPos = m_vPositiond;
			m_cOwner = null;
			m_cFollower = null;

			s_lsAllActors.Add(this);

			base.OnEnable();

			// Called after base.OnEnable; the base version leaves no damage info.
			SetTakeDamageInfo();
		}

		public override void OnDisable()
		{
			m_tTransform.position = Vector3d.ToF(m_vWorldGroundPos);
			m_tTransform.rotation = m_qInitial;

			s_lsAllActors.Remove(this);

			base.OnDisable();
		}

		public virtual void OnSpawned()
		{
			// Clears any effects left on the actor.
			m_cEffectsTotal.ClearAll();
		}

		public virtual void OnDespawned()
		{
			// Also stops coroutines before clearing effects.
			StopAllCoroutines();
            m_cEffectsTotal.ClearAll();
		}

		public virtual void FirstStep()
		{
			// Builds the masks that FindNearestActor, FindNearestFriend and FindNearestEnemy
			// depend on.
			MakeBitMasks();

			m_cOwner = null;
			m_cFollower = null;

			m_bFollowed = false;
			m_vFollowedPos = m_vPositiond;
		}

		public override void Awake()
		{
			base.Awake();
		}

		//------------------------------------------------
		public override void Update()
		{
			// Effects are advanced first so they keep running on draw-skip frames; only base
			// Update and the gimmick icon are skipped.
			m_cEffectsTotal.Update(false);

			if (CFixTime.IsDrawSkip())
			{
				return;
			}

			base.Update();
			UpdateGimmickIcon();
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			UpdateFollow();
		}
		//------------------------------------------------

		//-----------------------------------------------
		public virtual bool IsVisible()
		{
			return true;
		}
		//-----------------------------------------------

		//------------------------------------------------
		public bool EndEffectSetOne(int iEffectNo)
		{
			// The return value comes straight from CTotalActorEffect.
			return (m_cEffectsTotal.RemoveOne(iEffectNo));
		}

		public bool EndEffectSetOne(string sEffectName)
		{
			return (m_cEffectsTotal.RemoveOne(sEffectName));
		}

		/// <summary>
		/// Returns -1 when the set, slot or effect asset is missing; otherwise returns AddOne's
		/// result, with this actor as the target.
		/// </summary>
		public int StartEffectSetOne(string sEffSetName, eEFFECTSET eSet, CBaseActor cAttacker, CBaseActor cInfluenceActor = null)
		{
			CSkillEffectSet.CSkillEffectData cEffData = GetEffectSetOne(sEffSetName, eSet);
			if (cEffData == null)
			{
				return -1;
			}

			return (m_cEffectsTotal.AddOne(cEffData, cAttacker, this, cInfluenceActor));
		}

		public CSkillEffectSet.CSkillEffectData GetEffectSetOne(string sEffSetName, eEFFECTSET eSet)
		{
			CSkillEffectSet cEffSet = CRenderManager.GetSkillEffectSet(sEffSetName);
			if (cEffSet == null)
			{
				return (null);
			}
			// The eEFFECTSET value is used directly as the slot index.
			CSkillEffectSet.CSkillEffectData cEffData = cEffSet.SkillEffectData[(int)eSet];
			if (cEffData == null)
			{
				return (null);
			}
			if (cEffData.m_Effect == null)
			{
				return (null);
			}

			return (cEffData);
		}

		public bool IsEffectSetOneSticked(CSkillEffectSet.CSkillEffectData cEffData)
		{
			return (m_cEffectsTotal.IsSticked(cEffData, this));
		}

		//------------------------------------------------
		public virtual void DispHPGauge()
		{
		}

		public virtual void ClearHPGauge()
		{
		}

		public virtual void UpdateGimmickIcon()
		{
			// Needs CanFollow, an owner, and an owner that is a CPartyAgent. The icon is reapplied
			// on every drawn frame, visible according to the party's IsViewSprite.
			if (!CanFollow()) return;
			if (m_cOwner == null) return;

			CPartyAgent cPAgt = m_cOwner as CPartyAgent;
			if (cPAgt != null)
			{
				CRenderManager.FieldObject.Field2DObjectMan.SetGimmickIcon(cPAgt.m_iPartyID, m_sGimmickIconName, cPAgt.IsViewSprite ? true : false);
			}
		}

		//------------------------------------------------
		public virtual CBaseActor GetOwner()
		{
			return (m_cOwner);
		}

		public virtual CBaseActor GetFollower()
		{
			return (m_cFollower);
		}

		/// <summary>
		/// Any current owner is released first, so its follower link and icon are cleared. The new
		/// owner is dereferenced, and its previous follower is overwritten without being notified.
		/// </summary>
		public virtual void StartFollow(CBaseActor cOwner)
		{
			// 同時につき下記の限りでない
			if (m_cOwner != null) EndFollow();

			m_cOwner = cOwner;
			m_cOwner.OnStartFollow(this);
		}

		public virtual void EndFollow()
		{
			// Does nothing when there is no owner. Otherwise it blanks the party icon, notifies
			// the owner and drops the link.
			if (m_cOwner != null)
			{
				CPartyAgent cPAgt = m_cOwner as CPartyAgent;
				if (cPAgt != null)
					CRenderManager.FieldObject.Field2DObjectMan.SetGimmickIcon(cPAgt.m_iPartyID, string.Empty, false);

				m_cOwner.OnEndFollow(this);
				m_cOwner = null;
			}
		}
		//------------------------------------------------
		public virtual void OnStartFollow(CBaseActor cFollower)
		{
			m_cFollower = cFollower;
		}

		/// <summary>
		/// Clears the follower regardless of which actor is passed.
		/// </summary>
		public virtual void OnEndFollow(CBaseActor cFollower)
		{
			m_cFollower = null;
		}
		//------------------------------------------------
		public virtual void UpdateFollow()
		{
			// For example, with m_vFollowOfs (0,0,1), the actor is placed one local unit in front
			// of the owner, scaled and rotated by the owner's transform.
			if (CanFollow() && m_cOwner != null)
			{
				m_tTransform.position = m_cOwner.m_tTransform.TransformPoint(m_vFollowOfs);
				m_bFollowed = true;
				m_vFollowedPos = new Vector3d(m_tTransform.position);
			}
		}

		/// <summary>
		/// Priority order: the follower's position, then the last pinned position, then the ground
		/// position.
		/// </summary>
		public virtual Vector3d TargetPos()
		{
			if (GetFollower() != null)
			{
				return GetFollower().m_vPositiond;
			}

			if (m_bFollowed)
			{
				return m_vFollowedPos;
			}

			return m_vWorldGroundPos;
		}

		/// <summary>
		/// Only the position and flag are reset. The owner link stays, so the next FixedUpdate can
		/// pin the actor again.
		/// </summary>
		public virtual void ReturnFirstPos()
		{
			m_tTransform.position = Vector3d.ToF(m_vWorldGroundPos);
			m_bFollowed = false;
		}
		//------------------------------------------------
		public virtual bool IsFighting()
		{
			return false;
		}

		public virtual bool IsRelationLocalPlayer()
		{
			return false;
		}

		public virtual bool IsPlayer()
		{
			return false;
		}

		public virtual bool IsParty()
		{
			return (false);
		}

		public virtual bool IsUnit()
		{
			return false;
		}

		public virtual bool IsGimmick()
		{
			return false;
		}

		public virtual bool IsGimmick(eMAP_GIMMICK eGimmick)
		{
			return false;
		}

		public virtual bool IsLocalPlayer()
		{
			return false;
		}

		public virtual bool IsValidTarget()
		{
			return false;
		}

		public virtual bool IsInSafetyArea()
		{
			return false;
		}

		public virtual bool CanFollow()
		{
			return false;
		}

		public virtual CBaseActor Vehicle()
		{
			return this;
		}

		public virtual CBaseActor Crew(int iIndex = 0)
		{
			return (this);
		}

		public virtual int CrewNum()
		{
			return (1);
		}

		public virtual bool IsInMyTerritory()
		{
			return (false);
		}

		public virtual bool IsInEnemyTerritory()
		{
			return (false);
		}

		public virtual bool IsOutMyTerritory()
		{
			return (false);
		}

		public virtual int ControlID()
		{
			return (0);
		}
		public virtual int ControlIDOfs()
		{
			return (0);
		}

		public virtual int GetSkillConformBodys(CBaseActor cAttacker, int iFactor, bool bNotOne = false)
		{
			return (0);
		}

		public virtual CBaseActor GetConformBodyOne(CBaseActor cAttacker, int iFactor)
		{
			return (null);
		}

		/// <summary>
		/// Returns this actor when it is fighting, and null otherwise.
		/// </summary>
		public virtual CBaseActor GetRandOne()
		{
			if (IsFighting())
			{
				return this;
			}

			return (null);
		}
		//------------------------------------------------------

		//------------------------------------------------------
		protected virtual void SetTakeDamageInfo()
		{
			m_cDamageInfo = null;
		}

		public virtual double RecoverHP(double fValue, CBaseActor cCaster, bool bIsRegene = false)
		{
			return (0);
		}
		public virtual void OnPreAttack(CBaseActor cAttacker)
		{
		}
		//------------------------------------------------------

		//----------------------------------------------------------
		public void MakeBitMasks()
		{
			m_cIgnoreMine = MakeIgnoreBits(eIGNOREBIT.MINE);
			m_cIgnoreFriends = MakeIgnoreBits(eIGNOREBIT.FRIEND);
			m_cIgnoreEnemies = MakeIgnoreBits(eIGNOREBIT.ENEMY);
			m_cIgnoreMineFriends = MakeIgnoreBits(eIGNOREBIT.MINE | eIGNOREBIT.FRIEND);
			m_cIgnoreMineEnemies = MakeIgnoreBits(eIGNOREBIT.MINE | eIGNOREBIT.ENEMY);
		}

		protected virtual BitArray MakeIgnoreBits(eIGNOREBIT eIgnore)
		{
			// The base version returns 33 cleared bits for any input, so it masks nothing;
			// subclasses decide which bits to set.
			BitArray cBitArray = new BitArray(33);
			return cBitArray;
		}
		//------------------------------------------------------

		//------------------------------------------------------
		public CBaseActor FindNearestActor(out double fSqDist)
		{
			// The out value is a squared distance. The three searches differ only in which mask
			// they pass.
			return CMapMan.FindNearestInTree(m_vPositiond, m_cIgnoreMine, out fSqDist);
		}

		public CBaseActor FindNearestFriend(out double fSqDist)
		{
			return CMapMan.FindNearestInTree(m_vPositiond, m_cIgnoreMineEnemies, out fSqDist);
		}

		public CBaseActor FindNearestEnemy(out double fSqDist)
		{
			return CMapMan.FindNearestInTree(m_vPositiond, m_cIgnoreMineFriends, out fSqDist);
		}
	} // Class : CBaseActor
} // namespace
