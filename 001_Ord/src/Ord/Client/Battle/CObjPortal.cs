/*
 * Implements a team portal. On enable it registers itself in a static per-team table and reads its
 * "Center" child and its gate children named "G" plus two digits. It then derives a territory
 * radius, a ground height from a downward raycast and a facing toward the world origin. Other code
 * asks it for the gate position for a party ID or whether a point lies inside its territory.
 * OnDisable reverses the registration and detaches the gates.
 */
using System;
using UnityEngine;

using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;
using Ord.Client.Menu;


namespace Ord.Client.Battle
{
    public class CObjPortal : CFixBehaviour
    {
        /// <summary>
        /// Holds one gate child object, its transform and the owning team.
        /// </summary>
        public class CGate
        {
            public GameObject m_oBody;
            public Transform m_tBody;
            public eTEAMID m_eTeam;

            public CGate(GameObject oBody, eTEAMID eTeam, string sText)
            {
                OnBind(oBody, eTeam, sText);
            }

            public void OnBind(GameObject oBody, eTEAMID eTeam, string sText)
            {
                m_oBody = oBody;
                m_tBody = m_oBody.transform;
                m_eTeam = eTeam;
            }
            public void OnSeparate()
            {
                m_oBody = null;
            }
            public Vector3d WorldPosition()
            {
                // The position is read live from the transform cached at bind time.
                return new Vector3d(m_tBody.position);
            }
            public void DisplayPrim()
            {

            }
        }

        /// <summary>
        /// Indexed by (int)eTEAMID, one portal per team slot. s_iPortalNum rises and falls with
        /// each enable and disable.
        /// </summary>
        public static CObjPortal[] s_pPortal = new CObjPortal[6];
        public static int s_iPortalNum = 0;
        public static CObjPortal GetPortal(eTEAMID eTeam)
        {
            return s_pPortal[(int)eTeam];
        }
        public static int GetPortalNum()
        {
            return s_iPortalNum;
        }

        public eTEAMID m_eTeam;
        public int m_iUseIndex;
        public CGate[] m_pGates = new CGate[15];

        private Vector3d m_vCenterPos;
        private double m_fBorderRadius;
        private double m_fSqBorderRadius;

        //パーティクルに足場の高さを反映させる。
        public double m_fWorldGroundY; //CenterPosのY値を、地底まで降ろした位置。ワールドで見た実際のY値
        public double m_fDirection; //初期向き。
        private GameObject m_oDisplayModel;
        private bool m_bDisplay;

        #region //  //======================
        public override void OnEnable()
        {
            if (CMenuMan.BootSection() == false)
            {
                return;
            }
            s_pPortal[(int)m_eTeam] = this;
            s_iPortalNum++;
            base.OnEnable();
            // The portal is snapped onto the terrain first, so the child world positions read
            // below already reflect the corrected height.
            ReSetPositionData();

            Array.Clear(m_pGates, 0, 15);
            m_iUseIndex = 0;
            m_fBorderRadius = 0;
            m_bDisplay = true;
            // The "Center" child supplies the centre, the starting ground Y and the display model,
            // which is its first child.
            foreach (Transform tTrs in m_tTransform)
            {
                if (string.Compare(tTrs.name, "Center") == 0)
                {
                    m_vCenterPos = new Vector3d(tTrs.position);
                    m_fWorldGroundY = m_vCenterPos.y;
                    m_oDisplayModel = tTrs.GetChild(0).gameObject;

                }
            }

            foreach (Transform tTrs in m_tTransform)
            {
                // The two characters after "G" give the slot, e.g. "G03" goes to slot 3. The
                // farthest gate's XZ distance from the centre becomes the border radius.
                if (string.Compare(tTrs.name, 0, "G", 0, 1) == 0)
                {
                    m_pGates[int.Parse(tTrs.name.Substring(1, 2))] = new CGate(tTrs.gameObject, m_eTeam, tTrs.name);

                    double fLen = CMath.DistanceXZ((new Vector3d(tTrs.position)), m_vCenterPos);
                    if (m_fBorderRadius < fLen)
                    {
                        m_fBorderRadius = fLen;
                    }
                }
            }
            // The radius gets a padding of 6.25, so a farthest gate at 20 gives 26.25. Its square,
            // 689.0625, is kept so IsInnerTerritory needs no square root.
            m_fBorderRadius = m_fBorderRadius + 6.25; //所属認定範囲を広めにしておく。
            m_fSqBorderRadius = m_fBorderRadius * m_fBorderRadius;

            {
                // The ray starts 1 above CollisionMaxY at the centre's XZ and points straight
                // down. The first hit sets the ground Y; with no hit the centre's Y stays.
                Vector3d vWorldY = m_vCenterPos;
                vWorldY.y = CMenuMan.Instance.CollisionMaxY + 1.0;

                Ray ray = new Ray(Vector3d.ToF(vWorldY), Vector3.down);
                RaycastHit hit;
                hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit))
                {
                    m_fWorldGroundY = hit.point.y;
                }
            }

            // The initial facing is the angle of the vector from the portal toward the world
            // origin.
            m_fDirection = CMath.Vec3toDeg(Vector3d.zero - m_vPositiond);
        }
        public override void OnDisable()
        {
            if (CMenuMan.BootSection() == false)
            {
                return;
            }
            base.OnDisable();

            // Each bound gate drops its object before the array is cleared and the team slot is
            // freed.
            for (int iCnt = 0; iCnt < m_pGates.Length; iCnt++)
            {
                if (m_pGates[iCnt] != null)
                {
                    m_pGates[iCnt].OnSeparate();
                }
            }
            Array.Clear(m_pGates, 0, 15);
            s_pPortal[(int)m_eTeam] = null;
            s_iPortalNum--;
        }
        #endregion
        #region 通常 挙動 //======================
        public override void Update()
        {
            base.Update();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
        }
        #endregion
        #region ゲート獲得 //======================
        public bool GetVacantGate(int iPartyID, out Vector3d vRetPos)
        {
            // IDs of 15 and up fold down by 15, so 17 uses gate slot 2. The returned Y is replaced
            // by the ground height, and the result is always true.
            if (iPartyID >= 15)
            {
                iPartyID -= 15;
            }
            vRetPos = m_pGates[iPartyID].WorldPosition();
            vRetPos.y = m_fWorldGroundY;

            return true;
        }
        #endregion

        public double Direction()
        {
            return m_fDirection;
        }
        public Vector3d CenterPos()
        {
            return m_vCenterPos;
        }

        public bool IsInnerTerritory(Vector3d vPos)
        {
            // Only XZ distance counts; a point exactly on the padded border is outside.
            if (CMath.sqDistanceXZ(m_vCenterPos, vPos) < m_fSqBorderRadius)
            {
                return true;
            }
            return false;
        }

        public bool IsDisplay()
        {
            return m_bDisplay;
        }
        public GameObject GetDisplayModel()
        {
            return m_oDisplayModel;
        }
        public void SetDisplay(bool bDisplay)
        {
            //モデルを表示する方法
            if (this.m_eTeam == eTEAMID.WEST_TEAM)
            {
                CRenderManager.SetRenderBluePortal(bDisplay);
            }
            else
            {
                CRenderManager.SetRenderRedPortal(bDisplay);
            }
            m_bDisplay = bDisplay;
        }
        //---

        public void ReSetPositionData()
        {
            //JPD作成、設置用に実際の地形から高さを補正して、場所を決める。
            RaycastHit hit = new RaycastHit();
            Transform tMe = this.transform;
            if (tMe != null)
            {
                // A ray cast down from 5 above CollisionMaxY at the object's X and Z moves it to
                // the first surface hit. With no hit it stays where it is.
                Vector3d vTemp = new Vector3d(tMe.localPosition.x, CMenuMan.Instance.CollisionMaxY + 5.0, tMe.localPosition.z);
                Ray ray = new Ray(Vector3d.ToF(vTemp), Vector3.down);
                if (Physics.Raycast(ray, out hit))
                {
                    tMe.localPosition = hit.point;
                }
            }
        }
    }
}
