/*
 * Owns the battlefield markers under the "3DObject" child: the destination flag and march lines
 * through a CDestinationPointController instantiated from a prefab, the target lines, numbered
 * move-target effects, enemy skill-range meshes, and the player attack-range circle. Awake must
 * run before the other calls, because it finds every child, creates the destination object and
 * calls ResetData. The draw methods return early when rendering is off or the matching
 * CRenderSetting flag is set, while the width, colour and done-rate setters pass straight through.
 * Effects come from the "FieldObjectPool" pool through CPrefabLoader; move targets are tracked in
 * a dictionary and despawned here, and skill ranges get a CAutoPoolDespawner aimed at the pool.
 */
using Ord.Client.Render;
using Ord.Client.Render.Data;
using Ord.Common.Enum;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ord.Client.Render.UI
{
    public class CBattleField3DObjectsManager : MonoBehaviour
    {
        private Transform m_RMCommonFieldObjectTrans_3D;

        public GameObject m_DestinationPointFlag;
        private GameObject m_goDestinationPoint;
        private CDestinationPointController m_DestinationPointController;
        [HideInInspector]
        public CTargetLineController m_TargetLine;

        public GameObject m_goMoveTarget;
        private Dictionary<int, GameObject> m_dicMoveTargets;

        public GameObject m_goEnemySkillRange;
        private Transform m_EnemySkillRangeTrans;

        private CPlayerAttackRangeRender m_cPlayerAttackRange;

        private GameObject m_FieldObjectPool;
        /// <summary>
        /// True while markers are drawn; it is set true at the end of Awake, after the first
        /// ResetData. The NoRender setter stores its inverse.
        /// </summary>
        private bool m_isRender;

        /// <summary>
        /// The setter changes nothing when rendering already matches the requested state. Otherwise it
        /// stores the inverse and clears every marker through ResetData.
        /// </summary>
        public bool NoRender { set { if (m_isRender == value) { m_isRender = !value; ResetData(); } } }
        public bool NoDestinationLine { set { m_goDestinationPoint.SetActive(!value); } }
        public bool NoPlayerAttackRange { set { m_cPlayerAttackRange.gameObject.SetActive(!value); } }
        /// <summary>
        /// Setting either value also deletes all existing target lines.
        /// </summary>
        public bool NoTargetLine { set { m_TargetLine.gameObject.SetActive(!value); m_TargetLine.DeleteAllLine(); } }

        void Awake()
        {
            m_FieldObjectPool = transform.FindChild("2DObject/CommonFieldObjectPool").gameObject;

            m_RMCommonFieldObjectTrans_3D = transform.FindChild("3DObject").transform;

            // The prefab copy is parented under 3DObject, and its controller serves every
            // destination and march-line call below.
            m_goDestinationPoint = Instantiate(m_DestinationPointFlag) as GameObject;
            m_goDestinationPoint.transform.parent = m_RMCommonFieldObjectTrans_3D;
            m_goDestinationPoint.name = "DestinationPoint";
            m_DestinationPointController = m_goDestinationPoint.GetComponent<CDestinationPointController>();

            m_TargetLine = m_RMCommonFieldObjectTrans_3D.FindChild("TargetLine").GetComponent<CTargetLineController>();

            m_dicMoveTargets = new Dictionary<int, GameObject>();

            m_EnemySkillRangeTrans = m_RMCommonFieldObjectTrans_3D.FindChild("EnemySkillRange").transform;

            m_cPlayerAttackRange = m_RMCommonFieldObjectTrans_3D.FindChild("PlayerAttackRangeCircle/UI_PlayerAttackRangeCircle").GetComponent<CPlayerAttackRangeRender>();

            // ResetData uses all of the references found above, so it must stay after them.
            ResetData();

            m_isRender = true;
        }

        void Update()
        {

        }

        public void ResetData()
        {
            m_DestinationPointController.ResetData();

            m_TargetLine.InitTargetLine();

            AllDeleteMoveTargetObject();

            m_cPlayerAttackRange.DrawPlayerAttackRange(0, false, false);
        }

        public void GameStartSetting()
        {
        }

        public int CreateTargetLine(Vector3 from, Vector3 to, eBELONGPARTY belongParty)
        {
            return m_TargetLine.CreateLine(belongParty, from, to);
        }

        public void UpdateTargetLine(int updateNo, Vector3 from, Vector3 to)
        {
            m_TargetLine.UpdateLine(updateNo, from, to);
        }

        public void DeleteTargetLine(int deleteNo)
        {
            m_TargetLine.DeleteLine(deleteNo);
        }

        public void ClearAllTargetLine()
        {
            m_TargetLine.DeleteAllLine();
        }

        public void SetDestinationPoint(Vector3[] fromPos, Vector3 toPos)
        {
            if (!m_isRender || CRenderSetting.Instance.NoDestination)
            {
                return;
            }

            // The object is reactivated here in case NoDestinationLine hid it.
            if (!m_goDestinationPoint.activeSelf)
            {
                m_goDestinationPoint.SetActive(true);
            }

            m_DestinationPointController.SetDestinationPoint(fromPos, toPos);
        }

        public void SetSubMarchLinePoint(Vector3[] PosArray)
        {
            if (!m_isRender || CRenderSetting.Instance.NoDestination)
            {
                return;
            }

            m_DestinationPointController.SetSubMarchLinePoint(PosArray);
        }

        /// <summary>
        /// Unlike its neighbours, this method has no render or setting check.
        /// </summary>
        public void SetSubmarchLineDoneRate(float rate)
        {
            m_DestinationPointController.SetSubMarchLineDoneRate(rate);
        }

        public void HideSubMarchLine()
        {
            if (!m_isRender || CRenderSetting.Instance.NoDestination)
            {
                return;
            }

            m_DestinationPointController.HideSubMarchLine();
        }

        public void SetMarchLineWidth(float width)
        {
            m_DestinationPointController.SetMarchLineWidth(width);
        }

        public void SetSubMarchLineWidth(float width)
        {
            m_DestinationPointController.SetSubMarchLineWidth(width);
        }

        public void SetSubMarchLineColor(Color color)
        {
            m_DestinationPointController.SetSubMarchLineColor(color);
        }

        public void CreateMoveTargetObject(int no, Vector3 pos, bool isFingerMode)
        {
            // A duplicate number is logged and ignored, so the first object for that number stays
            // until DeleteMoveTargetObject removes it.
            if(m_dicMoveTargets.ContainsKey(no))
            {
                CLogMan.Log("既に存在します。MoveTargetNoを確認して下さい：" + no);
                return;
            }

            if (m_goMoveTarget == null)
            {
                CLogMan.Log("ここへ行け！のエフェクトがありません。");
                return;
            }
            var obj = Spawn(m_goMoveTarget);
            Transform moveTarget = obj.transform;

            // Position, rotation and scale are all set relative to the 3D root, so pos is in that
            // root's local space.
            moveTarget.parent = m_RMCommonFieldObjectTrans_3D.transform;
            moveTarget.localPosition = pos;
            moveTarget.localRotation = Quaternion.identity;
            moveTarget.localScale = Vector3.one;

            // Both branches set both children, so exactly one of Finger and Arrow shows, whatever
            // state the spawned object had.
            if (isFingerMode)
            {
                moveTarget.FindChild("Focus/Finger").gameObject.SetActive(true);
                moveTarget.FindChild("Focus/Arrow").gameObject.SetActive(false);
            }
            else
            {
                moveTarget.FindChild("Focus/Arrow").gameObject.SetActive(true);
                moveTarget.FindChild("Focus/Finger").gameObject.SetActive(false);
            }

            // 作成したエフェクトをDictionaryに登録する
            m_dicMoveTargets.Add(no,obj);
        }

        public void DeleteMoveTargetObject(int no)
        {
            if(m_dicMoveTargets.ContainsKey(no))
            {
                // An unknown number only logs, so deleting twice despawns once.
                CPrefabLoader.Instance.Despawn("FieldObjectPool",m_dicMoveTargets[no]);
                m_dicMoveTargets.Remove(no);
            }
            else
            {
                CLogMan.Log("削除失敗。MoveTargetNoを確認して下さい：" + no);
            }
        }

        public void AllDeleteMoveTargetObject()
        {
            // Every tracked object is despawned before the dictionary is emptied in a single
            // Clear.
            List<int> keys = m_dicMoveTargets.Keys.ToList();
            foreach (var key in keys)
            {
                CPrefabLoader.Instance.Despawn("FieldObjectPool", m_dicMoveTargets[key]);
            }

            m_dicMoveTargets.Clear();
        }

        public void CreateEnemySkillRangeMesh(int unitNo, eSHAPE shape, float param1, float param2, Vector3 offVector)
        {
            // Only the NoSkillArea setting is checked here, not m_isRender.
            if (CRenderSetting.Instance.NoSkillArea)
            {
                return;
            }

            var obj = Spawn(m_goEnemySkillRange);

            // 作ったオブジェクトを登録する
            DespawnRegistration(obj);

            // The mesh is placed at the unit's world position and rotated about Y by its
            // m_DegAngle; unitNo indexes CRenderData.CharacterData.
            CRenderDef.AddChild(m_EnemySkillRangeTrans, obj.transform, "EnemySkillRangeMesh",
                CRenderData.CharacterData[unitNo].m_WorldPosition,
                Quaternion.Euler(new Vector3(0, CRenderData.CharacterData[unitNo].m_DegAngle, 0)),
                Vector3.one);

            CEnemySkillRangeRender skillRange = obj.GetComponent<CEnemySkillRangeRender>();
            skillRange.CreateSkillRangeMesh(shape,param1,param2,offVector);
        }

        public void UpdatePlayerAttackRangeCircle(float range, bool isEnemyIn,bool isRender = true)
        {
            if (!m_isRender || CRenderSetting.Instance.NoPlayerAttackRange)
            {
                return;
            }

            // The circle is moved to the player party's current position on each call before it is
            // redrawn.
            m_cPlayerAttackRange.transform.localPosition = CRenderData.PlayerPartyData.m_WorldPosition;
            m_cPlayerAttackRange.DrawPlayerAttackRange(range, isEnemyIn,isRender);
        }

        public GameObject Spawn(GameObject spawnObj)
        {
            return CPrefabLoader.Instance.Spawn("FieldObjectPool", spawnObj);
        }

        public void DespawnRegistration(GameObject despawnObj)
        {
            // The spawned object must carry a CAutoPoolDespawner, which is given both the pool
            // object and its name.
            Ord.Client.Common.CAutoPoolDespawner ap = despawnObj.GetComponent<Ord.Client.Common.CAutoPoolDespawner>();
            ap.m_TargetPoolObject = m_FieldObjectPool;
            ap.m_PoolName = "FieldObjectPool";
        }
    }
}
