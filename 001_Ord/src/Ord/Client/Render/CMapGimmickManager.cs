/*
 * Registry mapping gimmick numbers to their scene components, with writes of game state into the
 * shared CRenderData.MapGimmickData table. The components read that table in their own Update.
 * SetGimmickData has to register a number before any other call uses it. The action methods index
 * both dictionaries directly, while the UpdateGimmick overloads silently skip unknown numbers.
 * BriefingStart, ResetData and Render fan out to every registered component.
 */
using System.Runtime.InteropServices;

namespace Ord.Client.Render
{
    using Ord.Client.Render.Data;
    using Ord.Client.Render.Data.RenderClass;
    using Ord.Common.Enum;
    using System.Collections.Generic;
    using Ord.Common;
    using UnityEngine;

    public class CMapGimmickManager : MonoBehaviour
    {

        /// <summary>
        /// Keyed by the same number as the entries in CRenderData.MapGimmickData.
        /// </summary>
        private Dictionary<int, CMapGimmickObjectColorChange> m_dicGimmicks;

        private void Awake()
        {
            this.m_dicGimmicks = new Dictionary<int, CMapGimmickObjectColorChange>();
        }

        public void BriefingStart()
        {
            foreach (CMapGimmickObjectColorChange change in this.m_dicGimmicks.Values)
            {
                change.BriefingStart();
            }
        }

        public void DataClear()
        {
            // Clears only the local component map. Entries in CRenderData.MapGimmickData remain,
            // so a later SetGimmickData for the same number hits its ContainsKey check and does
            // not register the component again.
            this.m_dicGimmicks.Clear();
        }

        public float PlayAttackAnimation(int no, int animID)
        {
            // Passes Vector3.zero as the position.
            return this.PlayAttackAnimation(no, animID, Vector3.zero);
        }

        public float PlayAttackAnimation(int no, int animID, Vector3 pos)
        {
            return this.m_dicGimmicks[no].PlayAttackAnimation(animID, pos);
        }

        public void PlayAttackDamageEffect(int no, int animID)
        {
            this.m_dicGimmicks[no].PlayAttackDamageEffect(animID);
        }

        public void PlayCompleteOccupationAction(int no)
        {
            // The object plays its action first, then the shared entry is marked occupied and its
            // count increased. CCrystalGimmickObject reads that count on its next refresh.
            this.m_dicGimmicks[no].PlayCompleteOccupationAction();
            CRenderData.MapGimmickData[no].m_Occupied = true;
            CRenderData.MapGimmickData[no].m_OccupationCount++;
        }

        public void PlayIdle(int no)
        {
            this.m_dicGimmicks[no].PlayIdle();
        }

        public float PlayRefleshAction(int no)
        {
            // Clears the occupied flag before the object refreshes. The return value is the
            // object's reported refresh duration.
            CRenderData.MapGimmickData[no].m_Occupied = false;
            return this.m_dicGimmicks[no].PlayRefleshAction();
        }

        public void ResetData()
        {
            foreach (CMapGimmickObjectColorChange change in this.m_dicGimmicks.Values)
            {
                change.ResetData();
            }
        }

        /// <summary>
        /// The first registration for a number wins, and later calls with the same number do
        /// nothing. go must carry a CMapGimmickObjectColorChange component. The attributes make
        /// teamId optional with NEUTRAL as its default.
        /// </summary>
        public void SetGimmickData(int no, eMAP_GIMMICK eGimmick, GameObject go, [Optional, DefaultParameterValue(eTEAMID.NEUTRAL)] eTEAMID teamId)
        {
            if (!CRenderData.MapGimmickData.ContainsKey(no))
            {
                CMapGimmickData data = new CMapGimmickData();
                data.SetObjectData(no, go, teamId);
                data.m_eGimmickType = eGimmick;
                CRenderData.MapGimmickData.Add(no, data);
                CMapGimmickObjectColorChange component = go.GetComponent<CMapGimmickObjectColorChange>();
                // Setting No lets the component find its own entry in the shared table.
                component.No = no;
                this.m_dicGimmicks.Add(no, component);
            }
        }

        /// <summary>
        /// The overloads differ only in the fields they write: this one also sets the angle, the
        /// next leaves the angle alone, and the last leaves position and angle alone. bPlayerHold
        /// and bSeal default to false, so omitting them overwrites those flags with false.
        /// </summary>
        public void UpdateGimmick(int no, Vector3 pos, float degAngle, eTEAMID belongTeam, eTEAMID holdingTeam, bool bPlayerHold = false, bool bSeal = false)
        {
            if (CRenderData.MapGimmickData.ContainsKey(no))
            {
                if (CRenderData.MapGimmickData[no] != null)
                {
                    CRenderData.MapGimmickData[no].m_eBelongTeam = belongTeam;
                    CRenderData.MapGimmickData[no].m_HoldingTeam = holdingTeam;
                    CRenderData.MapGimmickData[no].m_bPlayerHolding = bPlayerHold;
                    CRenderData.MapGimmickData[no].m_bSealding = bSeal;
                    CRenderData.MapGimmickData[no].m_WorldPosition = pos;
                    CRenderData.MapGimmickData[no].m_DegAngle = degAngle;
                }
            }
        }

        public void UpdateGimmick(int no, Vector3 pos, eTEAMID belongTeam, eTEAMID holdingTeam, bool bPlayerHold = false, bool bSeal = false)
        {
            if (CRenderData.MapGimmickData.ContainsKey(no))
            {
                if (CRenderData.MapGimmickData[no] != null)
                {
                    CRenderData.MapGimmickData[no].m_eBelongTeam = belongTeam;
                    CRenderData.MapGimmickData[no].m_HoldingTeam = holdingTeam;
                    CRenderData.MapGimmickData[no].m_bPlayerHolding = bPlayerHold;
                    CRenderData.MapGimmickData[no].m_bSealding = bSeal;
                    CRenderData.MapGimmickData[no].m_WorldPosition = pos;
                }
            }
        }

        public void UpdateGimmick(int no, eTEAMID belongTeam, eTEAMID holdingTeam, bool bPlayerHold = false, bool bSeal = false)
        {
            if (CRenderData.MapGimmickData.ContainsKey(no))
            {
                if (CRenderData.MapGimmickData[no] != null)
                {
                    CRenderData.MapGimmickData[no].m_eBelongTeam = belongTeam;
                    CRenderData.MapGimmickData[no].m_HoldingTeam = holdingTeam;
                    CRenderData.MapGimmickData[no].m_bPlayerHolding = bPlayerHold;
                    CRenderData.MapGimmickData[no].m_bSealding = bSeal;
                }
            }
        }

        /// <summary>
        /// Write-only; assigning it sets Render on every registered component.
        /// </summary>
        public bool Render
        {
            set
            {
                foreach (CMapGimmickObjectColorChange change in this.m_dicGimmicks.Values)
                {
                    change.Render = value;
                }
            }
        }
    }
}
