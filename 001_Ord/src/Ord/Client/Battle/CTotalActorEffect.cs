/*
 * Keeps the repeatable actor effects of a battle, with at most one CActorEffect for each pair of
 * effect asset name and target game object name. AddOne either refreshes an existing entry with
 * OverWrite or creates and initialises a new one, and returns its effect number. RemoveOne only
 * marks an entry with Suicide. The entry stays in the dictionary until the next Update, which
 * plays its ending through EndEffective and drops it, while live entries get UpdateEffective.
 * DrawPrim and Dump walk the same dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ord.Client.Render.Effect;

namespace Ord.Client.Battle
{
	/// <summary> 攻撃ボタン連打、スキルキャッチ用エフェクト。攻撃2連撃以上かつ"DispCharge"表示指定した攻撃に使われる </summary>
	public class CTotalActorEffect
	{
		/// <summary>
		/// Keyed by effect name, an underscore and the target object name; holds the live effects
		/// that Update, DrawPrim and Dump walk.
		/// </summary>
		private Dictionary<string, CActorEffect> m_dtActorEffects = new Dictionary<string, CActorEffect>();		// データのみ
		/// <summary>
		/// Scratch list of keys to drop, cleared at the start of each Update and kept as a field so
		/// the same list is reused across calls.
		/// </summary>
		private List<string> m_lsRemoveKeys = new List<string>();

		#region public メソッド

		public CTotalActorEffect() {}
		
		public void Dispose() { ClearAll(); }


		/// <summary>
		/// Disposes every entry and empties the dictionary without calling EndEffective, unlike
		/// removal through Update.
		/// </summary>
		public void ClearAll()
		{
			foreach (CActorEffect cEff in m_dtActorEffects.Values)
			{
				cEff.Dispose();
			}
			m_dtActorEffects.Clear();
		}
		

		// --- 新規データ登録
		/// <summary>
		/// 新規データ登録。
		/// 重複以下を自動処理して、登録エフェクト番号を返す。
		/// 重複：同一エフェクト、同一インフルーのマージ
		/// </summary>
		public int AddOne(CSkillEffectSet.CSkillEffectData cEffData, CBaseActor cCastActor, CBaseActor cTargetActor, CBaseActor cInfluenceActor)
		{
			// Returns -1 without registering when the data has no effect or is marked single, so
			// callers get no effect number for those.
			int iResult = -1;
			if (cEffData.m_Effect == null) {
				return iResult;
			}
			if (cEffData.m_isSingle) {
				return iResult;
			}
						// The influence actor takes no part in the key, so the same effect on the
						// same target maps to one entry: an effect named A on a target named B
						// gives the key "A_B".
						string sEffTargetInffKey = cEffData.m_Effect.name + "_" + cTargetActor.gameObject.name;

				
			if (m_dtActorEffects.ContainsKey(sEffTargetInffKey))
			{
				// A duplicate refreshes the existing effect and returns its number instead of
				// adding a second entry.
				m_dtActorEffects[sEffTargetInffKey].OverWrite();
				iResult = (int)m_dtActorEffects[sEffTargetInffKey].m_iEffectNo;
			}
			else
			{
				CActorEffect cNewAE = new CActorEffect();
				cNewAE.Init(cEffData, cCastActor, cTargetActor, cInfluenceActor);
				iResult = (int)cNewAE.m_iEffectNo;
				m_dtActorEffects.Add(sEffTargetInffKey, cNewAE);
			}
			
			return iResult;
		}

		/// <summary>
		/// Builds the same key as AddOne, so it answers whether this effect is already registered
		/// on this target.
		/// </summary>
		public bool IsSticked(CSkillEffectSet.CSkillEffectData cEffData, CBaseActor cTargetActor)
		{
			if (cEffData.m_Effect == null) {
				return false;
			}
			string sEffTargetInffKey = cEffData.m_Effect.name + "_" + cTargetActor.gameObject.name;
			if (m_dtActorEffects.ContainsKey(sEffTargetInffKey))
			{
				return true;
			}
			
			return false;
		}


		/// <summary>
		/// 登録しているエフェクトを1つ消去。
		/// </summary>
		/// <param name="iEffectNo">消去したいエフェクト番号</param>
		/// <returns>指定エフェクトが見つからない場合、false</returns>
		public bool RemoveOne(int iEffectNo)
		{
			// Only the first entry with a matching number is marked; it leaves the dictionary on
			// the next Update.
			foreach (CActorEffect cEffect in m_dtActorEffects.Values)
			{
				if (iEffectNo == cEffect.m_iEffectNo)
				{
					cEffect.Suicide();
					return true;
				}
			}
			return false;
		}

		public bool RemoveOne(string sEffectName)
		{
			foreach (CActorEffect cEffect in m_dtActorEffects.Values)
			{
				// Matches on the effect asset name alone, so when several targets carry that
				// effect only the first entry found is marked.
				if (cEffect.m_cEffData.m_Effect.name == sEffectName)
				{
					cEffect.Suicide();
					return true;
				}
			}
			return false;
		}


		

		/// <summary>アップデート</summary>
		public void Update(bool bForceClear = false)
		{
			m_lsRemoveKeys.Clear();
			
			foreach (string sKey in m_dtActorEffects.Keys) {
				// With bForceClear set, every entry is removed in this pass, and each one still
				// gets EndEffective.
				if (bForceClear ||  m_dtActorEffects[sKey].IsSuicide()) {
					// 登録削除
					m_lsRemoveKeys.Add(sKey);
				} else {
					m_dtActorEffects[sKey].UpdateEffective();
				}
			}
			// 登録削除
			foreach (string sKey in m_lsRemoveKeys)
			{
				// Removal happens after the loop because a Dictionary cannot be changed while its
				// keys are being enumerated; EndEffective runs before the entry is dropped.
				m_dtActorEffects[sKey].EndEffective();		// 消去時のエフェクト再生
				m_dtActorEffects.Remove(sKey);
			}
		}
		
		public void DrawPrim()
		{
			foreach (CActorEffect cAE in m_dtActorEffects.Values)
			{
				cAE.DrawPrim();
			}
		}

		public string Dump()
		{
			// The first line is the entry count, followed by each effect's own dump text.
			string sLogStr = string.Format("{0}\n", m_dtActorEffects.Count);
			
			foreach (CActorEffect cAE in m_dtActorEffects.Values)
			{
				sLogStr += cAE.Dump();
			}

			return sLogStr;
		}


		#endregion public メソッド
	}


}
