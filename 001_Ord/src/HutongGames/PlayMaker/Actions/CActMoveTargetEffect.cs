/*
 * PlayMaker action that creates or deletes the destination object for one control number on the
 * field, or deletes all of them. All-delete wins over the other flags. Otherwise m_bCreate chooses
 * between creating at m_vCreatePos with the m_bFinger option and deleting the object for
 * m_iControllNo.
 */
using UnityEngine;
using Ord.Client.Render;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("目的地エフェクト作成")]
    public class CActMoveTargetEffect : CActBase
    {
        public int m_iControllNo;
        public bool m_bFinger;
        public bool m_bCreate;
        public Vector3 m_vCreatePos;

        // 全削除.
        public bool m_bAllDelete;

        // Reset
        public override void Reset()
        {
            // By default the action creates, at the origin, for control number 0.
            m_iControllNo = 0;
            m_bFinger = false;
            m_bCreate = true;
            m_vCreatePos = Vector3.zero;
            m_bAllDelete = false;
        }

        public override void OnEnter()
        {
            // Delete-all finishes and returns early.
            if (m_bAllDelete)
            {
                // 全削除.
                CRenderManager.FieldObject.AllDeleteMoveTargetObject();
                Finish();
                return;
            }

            if( m_bCreate )
            {
                //目的地エフェクト生成
                CRenderManager.FieldObject.CreateMoveTargetObject(m_iControllNo, m_vCreatePos, m_bFinger);
            }
            else
            {
                //目的地エフェクト削除
                CRenderManager.FieldObject.DeleteMoveTargetObject(m_iControllNo);
            }

            Finish();
        }
    }
}
