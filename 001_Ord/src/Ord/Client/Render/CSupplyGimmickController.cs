/*
 * Bridges the shared map gimmick data to a supply gimmick on the same GameObject. Update polls the
 * CRenderData.MapGimmickData entry at m_No every frame and acts only when the belonging or holding
 * team differs from the cached copy. Recolouring, reset, resupply and occupation completion are
 * forwarded to the CSupplyGimmickObjectBase found in Awake, so that component must be present
 * before any of those calls.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Sound;
using Ord.Client.Render.Data;

namespace Ord.Client.Render
{
	/// <summary>
	/// 供給ギミック
	/// </summary>
	public class CSupplyGimmickController : CMapGimmickObjectColorChange
	{
		//供給ギミックのベースクラス
		CSupplyGimmickObjectBase m_SupplyObject;
		/// <summary>
		/// 使用オブジェクトの出し分け, 未設定の場合デフォルト
		/// </summary>
		int m_UseSupplyObjectNo = 1;


		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
			m_SupplyObject = GetComponent<CSupplyGimmickObjectBase> ();
		}

		/// <summary>
		/// リセット
		/// </summary>
		public override void ResetData()
		{
			base.ResetData ();

			m_SupplyObject.ResetData ();
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update ()
		{
            // m_No stays -1 until the No setter runs; until then no shared data is read.
            if (m_No < 0)
            {
                return;
            }

			// Comparing with the cached team means the material and effect change only on a
			// transition, not every frame.
			if( m_eBelongTeam != CRenderData.MapGimmickData[m_No].m_eBelongTeam )
			{
				m_eBelongTeam = CRenderData.MapGimmickData[m_No].m_eBelongTeam;

				SetGimmickObjectMaterial( m_eBelongTeam );

				SetGimmickGettingEffectColor(m_eBelongTeam);

			}

			if( m_eHoldingTeam != CRenderData.MapGimmickData[m_No].m_HoldingTeam ) {

				m_eHoldingTeam = CRenderData.MapGimmickData[m_No].m_HoldingTeam;

				SetHoldingTeamEffect(m_eHoldingTeam);
			}

		}
			
		/// <summary>
		/// カラー変更
		/// </summary>
		/// <param name="team">Team.</param>
		protected override void SetGimmickObjectMaterial(eTEAMID team) {

			m_SupplyObject.SetGimmickObjectMaterial (team);

		}

		/// <summary>
		/// 再供給
		/// </summary>
		public override float PlayRefleshAction()
		{
			base.PlayRefleshAction ();

			// Clears the last holding team recorded by SetHoldingTeamEffect, so the new supply
			// cycle starts without one.
			m_LastHoldingTeam = eTEAMID.NULL_TEAM;

			// Passes this gimmick's number so the supply object can act for the right entry.
			m_SupplyObject.PlayRefleshAction (m_No);

			// The action reports a duration of zero.
			return 0;
		}

		/// <summary>
		/// 占領完了
		/// </summary>
		public override void PlayCompleteOccupationAction()
		{
			base.PlayCompleteOccupationAction ();

			m_SupplyObject.PlayCompleteOccupationAction ();
		}

	}
}
