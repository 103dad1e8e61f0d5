/*
 * Each frame, copies one party member's stored world position from CRenderData.PartyData into this
 * object's local position, so the object follows that member.
 */
using UnityEngine;
using Ord.Client.Render.Data;

namespace Ord.Client.Render.UI
{
    /// <summary>
    /// 他パーティメンバーの位置をセットするスクリプト.
    /// </summary>
    public class CSetPartyPos : MonoBehaviour
    {
        /// <summary>
        /// 座標計算用のトランスフォーム.
        /// </summary>
        private Transform trans;

        /// <summary>
        /// 追従するキャラのパーティ番号.
        /// </summary>
        [HideInInspector]
        public int TargetPartyNo = -1;

        /// <summary>
        /// 初期化.
        /// </summary>
        private void Awake()
        {
            // Cached once here so that Update can reuse it every frame.
            trans = this.transform;
        }

        /// <summary>
        /// ローカル座標更新.
        /// </summary>
        private void Update()
        {
            // The default of -1 means no member is assigned, and the object stays put.
            if (TargetPartyNo >= 0)
            {
                trans.localPosition = CRenderData.PartyData[TargetPartyNo].m_WorldPosition;
            }
        }
    }
}
