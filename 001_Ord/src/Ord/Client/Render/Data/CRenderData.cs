/*
 * Keeps one static set of render-side records (parties, characters, towers, map gimmicks, camera,
 * cost, victory gauge, portals, stone slots, party scores and the skill window) that other code
 * reads through the getters and fills in through the returned objects' public fields. The static
 * constructor builds the arrays, the single records and eleven towers once with fixed counts, then
 * calls ResetAllData. ResetAllData sets those same objects back to their start values instead of
 * replacing them, so references taken from the getters stay usable across resets. The party and
 * party status arrays share the player's party index, and the boss party index is found on demand
 * and cached.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render.Data.RenderClass;

namespace Ord.Client.Render.Data
{
    public static class CRenderData
    {
        #region private member

        //-- 配列データ --//
        private static CCharacterData[] m_cCharacterData;   //キャラクターデータ
        private static CPartyData[] m_cPartyData;           //パーティデータ
        
        //-- 単体データ --//
        private static CDestinationData m_DestinationData;  //デスティネーションデータ
        private static CCameraData      m_cCameraData;      //カメラデータ
        private static CCostData        m_cCostData;        //コストデータ
        private static CVictoryGuageData    m_cVictoryGuageData;//勝利条件ゲージデータ

        // 拠点データ
        private static SortedDictionary<int, CTowerData> m_dicTowerData = null;

        // マップのギミックデータ
        private static Dictionary<int, CMapGimmickData> m_dicMapGimmickData = null;

        private static CPortalData      m_cPortalData;      //ポータルデータ

        // ゲームパラメーター
        private static CGameParamater   m_cGameParamater;
        // パーティーのステータス
        private static CPartyStatusData[] m_cPartyStatusData;
        //-- Stoneデータ --//
        private static CUIStoneData[]    m_cUIStoneData;
        //-- スキルウィンドウ --//
        private static CSkillExplanationData    m_cSkillExplanationData;
        #endregion

        // 自分のパーティ番号
        public static int m_PlayerPartyDataNo;
        // ボスのパーティ番号
        private static int  m_BossPartyDataNo;

        #region get property

        /// <summary>
        /// Both arrays are fixed-size pools of 30 parties and 120 characters, and each element's
        /// m_No is set to its index when it is created.
        /// </summary>
        public static CCharacterData[] CharacterData { get { return m_cCharacterData; } }
        public static CPartyData[] PartyData { get { return m_cPartyData; } }

        public static CDestinationData DestinationData { get { return m_DestinationData; } }
        public static CCameraData CameraData { get { return m_cCameraData; } }
        public static CCostData CostData { get { return m_cCostData; } }
        public static CVictoryGuageData VictoryGuageData { get { return m_cVictoryGuageData; } }

        public static CGameParamater GameParameter { get { return m_cGameParamater; } }

        public static CUIStoneData[] StoneData { get { return m_cUIStoneData; } }
        /// <summary>
        /// Keys 0 to 10 are created up front, and because the dictionary is sorted by key,
        /// enumeration visits towers in number order.
        /// </summary>
        public static SortedDictionary<int, CTowerData> TowerData { get { return m_dicTowerData; } }
        /// <summary>
        /// Starts empty, and ResetAllData empties it again, so any gimmick entries added through
        /// this getter are dropped at the next reset.
        /// </summary>
        public static Dictionary<int, CMapGimmickData> MapGimmickData { get { return m_dicMapGimmickData; } }
        public static CPortalData PortalData { get { return m_cPortalData; } }
        public static CSkillExplanationData SkillExplanationData { get { return m_cSkillExplanationData; } }

        // パーティのステータス
        public static CPartyStatusData[] PartyStatus
        {
            get
            {
                return m_cPartyStatusData;
            }
        }
        // 自パーティのデータ
        public static CPartyData PlayerPartyData
        {
            get
            {
                // Expects m_PlayerPartyDataNo in 0 to 29, because the array has 30 entries; any
                // other value makes the access throw IndexOutOfRangeException.
                return m_cPartyData[m_PlayerPartyDataNo];
            }
        }
        // ボスパーティのデータ
        public static CPartyData BossPartyData
        {
            get
            {
                // Fast path: the cached index, which is 0 until a boss is first found, is reused
                // as long as that party is still flagged as boss.
                if (m_cPartyData[m_BossPartyDataNo].m_isBoss)
                    return m_cPartyData[m_BossPartyDataNo];

                // Otherwise the scan starts at index 0. The bound test follows the increment, so
                // the loop never reads past the last entry, and null means no party is flagged.
                // Example: with only party 3 flagged, indices 0, 1 and 2 fail, the scan stops at 3
                // and caches it, and the next call returns party 3 through the fast path.
                int no = 0;
                while (!m_cPartyData[no].m_isBoss)
                {
                    no += 1;
                    if (no >= m_cPartyData.Length)
                    {
                        return null;
                    }
                }
                m_BossPartyDataNo = no;
                return m_cPartyData[m_BossPartyDataNo];
            }
        }

        // コスト
        public static int NowCost
        {
            get
            {
                return CostData.m_CostNum;
            }
        }
        // 自分のスコアデータ
        public static CPartyStatusData PlayerScoreData
        {
            get
            {
                // Indexes the status array with the player's party number; this works because that
                // array has the same 30 slots as m_cPartyData, and the same 0 to 29 range applies.
                return m_cPartyStatusData[m_PlayerPartyDataNo];
            }
        }

        #endregion

        /// <summary>
        /// Runs once, before any member is first used. Each record's constructor already runs its
        /// Init through RenderDataBase, and the closing ResetAllData call runs Init once more over
        /// the whole set.
        /// </summary>
        static CRenderData()
        {
            // 配列データ初期化
            m_cPartyData = new CPartyData[30];
            for (int cnt = 0; cnt < 30; ++cnt)
            {
                CPartyData cPartyData = new CPartyData();
                // m_No is assigned after construction and Object3DBase.Init does not touch it, so
                // each pool index survives every later reset.
                cPartyData.m_No = cnt;
                m_cPartyData[cnt] = cPartyData;
            }
            m_cCharacterData = new CCharacterData[120];
            for (int cnt = 0; cnt < 120; ++cnt)
            {
                CCharacterData cCharacterData = new CCharacterData();
                cCharacterData.m_No = cnt;
                m_cCharacterData[cnt] = cCharacterData;
            }
            //-- 単体データ初期化 --//
            m_DestinationData = new CDestinationData();
            m_cCameraData = new CCameraData();
            m_cCostData = new CCostData();
            m_cVictoryGuageData = new CVictoryGuageData();
            m_dicTowerData = new SortedDictionary<int, CTowerData>();
            for (int cnt= 0; cnt < 11; ++cnt)
            {
                CTowerData cTowerData = new CTowerData();
                cTowerData.m_No = cnt;
                m_dicTowerData.Add(cnt, cTowerData);
            }
            m_dicMapGimmickData = new Dictionary<int, CMapGimmickData>();
            m_cPortalData = new CPortalData();
            // ゲームのパラメータ
            m_cGameParamater = new CGameParamater();
            m_cPartyStatusData = new CPartyStatusData[30];
            for (int i = 0; i < 30; i++)
            {
                m_cPartyStatusData[i] = new CPartyStatusData();
            }
            m_cUIStoneData = new CUIStoneData[4];
            for (int cnt = 0; cnt < 4; ++cnt)
            {
                m_cUIStoneData[cnt] = new CUIStoneData();
            }
            //-- スキルウィンドウ --//
            m_cSkillExplanationData = new CSkillExplanationData();
            // 全体初期化
            ResetAllData();
        }
        /// <summary>
        /// Puts every pooled object back to its start values in place by calling its Init, so a new
        /// round can begin without reallocating anything.
        /// </summary>
        public static void ResetAllData()
        {
            // 配列データ初期化
            for (int cnt = 0; cnt < m_cPartyData.Length; ++cnt)
            {
                m_cPartyData[cnt].Init();
            }
            for (int cnt = 0; cnt < m_cCharacterData.Length; ++cnt)
            {
                m_cCharacterData[cnt].Init();
            }

            //-- 単体データ初期化 --//
            m_DestinationData.Init();
            m_cCameraData.Init();
            m_cCostData.Init();
            m_cVictoryGuageData.Init();
            // Every tower keyed 0 to 10 is reset here.
            foreach (CTowerData tower in m_dicTowerData.Values)
            {
                tower.Init();
            }
            // Each gimmick is reinitialised before the dictionary is cleared, so an outside
            // reference still held to an entry sees reset values after the entry is gone.
            foreach(CMapGimmickData data in m_dicMapGimmickData.Values)
            {
                data.Init();
            }
            m_dicMapGimmickData.Clear();
            m_cPortalData.Init();
            for (int i = 0; i < m_cPartyStatusData.Length; i++)
            {
                m_cPartyStatusData[i].Init();
            }
            m_cGameParamater.Init();

            for (int cnt = 0; cnt < 4; ++cnt)
            {
                m_cUIStoneData[cnt].Init();
            }
            m_cSkillExplanationData.Init();
        }
    }
}
