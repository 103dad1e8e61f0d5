/*
 * Shows one ranking-reward row as rank, name and score labels, green for the viewer's own row and
 * white otherwise. The labels are found under fixed child names on first use and cached in a
 * holder that is created lazily.
 */
using Ord.Client.Render.UI.SharePanel;
using Ord.Common;
using System;
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary>
    /// ホーム連合戦ランキング報酬アイテム
    /// </summary>
    public class CHomeRankingRewardItem : MonoBehaviour
    {
        [Serializable]
        public class CAttachObject
        {
            public UILabel m_lRank;
            public UILabel m_lName;
            public UILabel m_lScore;
        }

        private CAttachObject m_cAttach;
        /// <summary>
        /// Created on first access, so Init can fill it whether or not Awake has already run.
        /// </summary>
        private CAttachObject Attach
        {
            get
            {
                if (m_cAttach == null)
                {
                    m_cAttach = new CAttachObject();
                }
                return m_cAttach;
            }
        }

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            // Finding the children only while the rank label is missing lets Init run repeatedly,
            // from Awake and from every SetInfo, at the cost of one null check.
            if (Attach.m_lRank == null)
            {
                Attach.m_lRank = transform.FindChild("Label").GetComponent<UILabel>();
                Attach.m_lName = transform.FindChild("Label 2").GetComponent<UILabel>();
                Attach.m_lScore = transform.FindChild("Label 3").GetComponent<UILabel>();
            }
        }

        public void SetInfo(int rank, string name, int score, bool isMine)
        {
            Init();
            SetLabelInfo(rank.ToString(), name, score.ToString());
            Color color = (isMine ? Color.green : Color.white);
            SetLabelColor(color);
        }

        public void ClearLabel()
        {
            // Clears only the text; the colour last set by SetInfo stays.
            SetLabelInfo(string.Empty, string.Empty, string.Empty);
        }

        private void SetLabelInfo(string rankText, string nameText, string scoreText)
        {
            Attach.m_lRank.text = rankText;
            Attach.m_lName.text = nameText;
            Attach.m_lScore.text = scoreText;
        }

        private void SetLabelColor(Color color)
        {
            Attach.m_lRank.color = color;
            Attach.m_lName.color = color;
            Attach.m_lScore.color = color;
        }
    }
}
