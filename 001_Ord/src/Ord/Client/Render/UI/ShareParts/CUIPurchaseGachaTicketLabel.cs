/*
 * Keeps a label showing the player's owned count, read from the connection's player data. OnEnable
 * forces an immediate read, and Update then rereads it every three seconds of frame time; when the
 * data is missing, the read is skipped until the next interval.
 */
using System;
using Ord.Client.Menu;
using UnityEngine;

namespace Ord.Client.Render.UI.ShareParts
{
    public class CUIPurchaseGachaTicketLabel : MonoBehaviour
    {
        [System.Serializable]
        public class AttachObject
        {
            public UILabel TicketCountLabel;
        }
        [SerializeField]
        private AttachObject attach;

        private static readonly float UpdateTime = 3.0f;
        private float updateCounter;

        /// <summary>
        /// Starts at int.MinValue so the first real count always differs and gets written.
        /// </summary>
        private int gachaTicketCntChache = int.MinValue;

        void OnEnable()
        {
            this.updateCounter = 0.0f;
            this.UpdateSummonStoneCount();
        }
        void Update()
        {
            this.UpdateSummonStoneCount();
        }

        private void UpdateSummonStoneCount()
        {
            this.updateCounter -= Time.deltaTime;
            if (this.updateCounter <= 0.0f)
            {
                if (this.IsExistData())
                    this.Set(CCLConnect.Listener.PlayerData.num_gacha_fragment.Value);

                this.updateCounter = CUIPurchaseGachaTicketLabel.UpdateTime;
            }
        }

        private bool IsExistData()
        {
            return CCLConnect.Listener != null && CCLConnect.Listener.PlayerData != null && CCLConnect.Listener.PlayerData.num_gacha_fragment.HasValue;
        }

        private void Set(int _ticketCnt)
        {
            if (this.gachaTicketCntChache != _ticketCnt)
            {
                CLogMan.Log("召喚石所持数　更新:" + _ticketCnt);
                // Formats with thousands separators, so 12345 becomes "12,345", and writes only
                // when the count changed since the last write.
                this.attach.TicketCountLabel.text = string.Format("{0:#,0}", _ticketCnt);
                this.gachaTicketCntChache = _ticketCnt;
            }
        }
    }
}
