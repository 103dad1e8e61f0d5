/*
 * Tower-type map gimmick that polls CRenderData.MapGimmickData at m_No each frame and reacts to
 * changes in belonging team, holding team and sealed state. A holding team of WEST_TEAM or
 * EAST_TEAM counts as held and plays the hold sound; any other value plays the release sound.
 * ResetData reapplies colours immediately, because Update only recolours on a change.
 */
using UnityEngine;
using Ord.Client.Sound;
using Ord.Common;
using Ord.Client.Render.Data;

namespace Ord.Client.Render
{
    public class CTowerGimmickController : CMapGimmickObjectColorChange
    {
        /// <summary>
        /// リセット
        /// </summary>
        public override void ResetData()
        {
            base.ResetData();

            //カラーリング
            SetGimmickObjectMaterial(m_eBelongTeam);
            // Without this, the reset colours would stay until the data next reported a different
            // belonging team.
            SetGimmickGettingEffectColor(m_eBelongTeam);
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            if (m_No < 0)
            {
                return;
            }
            if (m_eBelongTeam != CRenderData.MapGimmickData[m_No].m_eBelongTeam)
            {
                m_eBelongTeam = CRenderData.MapGimmickData[m_No].m_eBelongTeam;
                SetGimmickObjectMaterial(m_eBelongTeam);
                SetGimmickGettingEffectColor(m_eBelongTeam);
            }

            if (m_eHoldingTeam != CRenderData.MapGimmickData[m_No].m_HoldingTeam)
            {
                m_eHoldingTeam = CRenderData.MapGimmickData[m_No].m_HoldingTeam;
                SetHoldingTeamEffect(m_eHoldingTeam);
                // Example: a change from WEST_TEAM to NULL_TEAM plays the release sound, and a
                // change from NULL_TEAM to EAST_TEAM plays the hold sound.
                if (m_eHoldingTeam == eTEAMID.WEST_TEAM || m_eHoldingTeam == eTEAMID.EAST_TEAM)
                {
                    HoldingAction(true);
                }
                else
                {
                    HoldingAction(false);
                }

            }

            if (m_isSealed != CRenderData.MapGimmickData[m_No].m_bSealding)
            {
                m_isSealed = CRenderData.MapGimmickData[m_No].m_bSealding;
                // Uses m_eBelongTeam, which has already been updated earlier in the same frame if
                // it changed.
                SetSealedTeamEffect(m_eBelongTeam);
            }

        }

        /// <summary>
        /// 保持/保持解除した旨で音を鳴らす
        /// </summary>
        /// <param name="isHolding"></param>
        void HoldingAction(bool isHolding)
        {

            if (isHolding)
            {
                // Uses the inherited PlaySound, which has no visibility check.
                PlaySound("SE_b_0001");
            }
            else
            {
                PlaySound("SE_b_0003");
            }
        }
    }
}
