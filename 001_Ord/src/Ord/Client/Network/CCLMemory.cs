/*
 * Holds the client's session and match state in one mutable object: server addresses, login and
 * matching values, group and team lists, player-data snapshots and the latest response objects.
 * The constructor runs Init, which creates the collections that Reset later clears, so Init has to
 * run before Reset. Reset prepares each new field by restarting counters and, on first use,
 * preallocating the FC and AT dictionaries. LerpATBuff then spreads each FC entry across ten AT
 * slots as interpolated party positions. SetBriefingUser and the party index helpers convert user
 * and party identifiers into the layouts the rest of the client reads.
 */
namespace Ord.Client.Network
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    using Ord.Component;
    using Ord.Common;
    using Ord.Common.PlayerData;
    using Ord.Common.Packet;

    public class CCLMemory
    {
        public RequestState[] RequestState = new RequestState[255];
        /// <summary>
        /// Reset swaps in a fresh EventState array for each field; RequestState, EventAction,
        /// RequestRetryCount and ErrorIssue keep their contents across fields.
        /// </summary>
        public EventState[] EventState = new EventState[255];
        public Action[] EventAction = new Action[255];
        public byte[] RequestRetryCount = new byte[255];
        public Ord.Common.Enum.eERROR_ISSUE_B[] ErrorIssue = new Ord.Common.Enum.eERROR_ISSUE_B[255];

        public string m_gsvAddress;         /*!< 接続先ゲームサーバアドレス */
        public string m_c2svAddress;         /*!< 接続先C2サーバアドレス */
        public string m_pdsvAddress;         /*!< 接続先PDSサーバアドレス */     
        public string m_fsvAddress;         /*!< 接続先フレンドサーバアドレス */
        public string m_rsvAddress;         /*!< 接続先ランキングサーバアドレス */

        public string m_gsvPort;            /*!< 接続先ゲームサーバポート */
        public string m_gsvName;            /*< 接続先ゲームなまえん */
        public string m_fsvName;            /*!< 接続先フレンドサーバ名 */
        public string m_rsvName;            /*!< 接続先ランキンなまえん */
        #region フィールド情報
        public int m_haveFC;                /*!< Player起こしたAFCの番号 */
        public int m_newestFC;                /*!< Playerが受け取ったFC番号 */
        public int m_absMaxTime;            /*!< ゲーム終了予定絶対時刻 */

        /// <summary>
        /// Keyed 0 to 900 once Reset has preallocated it; LerpATBuff reads entry n as the source
        /// for AT slots n*10 through n*10+9.
        /// </summary>
        public Dictionary<int, COneFC> m_dtFC;          /*!< Playerの操作適応FCの格納場所--------FCCE */
        /// <summary>
        /// LerpATBuff treats m_iFC - 1 as the newest FC entry it may read, so this works as a count
        /// of usable entries; Reset sets it to 0.
        /// </summary>
        public int    m_iFC;                        /*!< Playerの操作適応FCカウンタ--------FCCE */
        /// <summary>
        /// Keyed 0 to 9000, ten slots per FC entry, so FC 900 maps to slot 9000 and both
        /// dictionaries end together.
        /// </summary>
        public Dictionary<int, COneAT> m_dtAT;          /*!< ゲームの絶対時刻格納用バッファ */
        /// <summary>
        /// Next AT slot LerpATBuff will fill; after a call that fills anything it equals (m_iFC -
        /// 1) * 10 + 1.
        /// </summary>
        public int    m_iAT;                        /*!< ゲームの絶対時刻格納用バッファカウンタ */

        public eTEAMID           m_joinTeamID;            /*!< join_power.e_teamID */
        public int m_loginUserID;        /*!< login_power.ID */
        public string m_loginPlayerID;        /*!< login_power.PLAYER_ID */
        public string m_sessionKey;        /*!< login_power.session_key */
        public string   m_entryPass;        /*!< ゲームにログインするためのパス */
        public string   m_mKeyPoint;        /*!< ロビーに入る前にテストに入るため */
        public int      m_joinPartyID;      /*!< 自分のPartyID */
        public int      m_joinFieldNo;      /*!< DroolsTestMatch_PowerMap.room_no */
        public int      m_fieldRandomSeed;      /*!< DroolsTestMatch_PowerMap.random_seed */
        public bool     m_isInJoinPlayer;      /*!< a_listInJoinPlayer内にあるか */
        public FieldState m_fieldState; /*!< DroolsTestMatch_power.n_status */
        public int      m_timeUntilStart;      /*!< DroolsTestMatch_power.n_second */
        public bool     m_matchingComplete;    /*!< マッチング完了フラグ */
        public FieldMode m_FieldMode;         /*!< フィールドモード */

        public GAME_RESULT m_gameResult;

        public List<string> m_assignedParties;      /*!< ゲーム内に割り当てられているPartyIDリスト(DS受渡用) */
        public int m_stampID;
        public Vector3 m_stampPos;

        public int m_emotionID;
        public int m_emotionPartyID;

        public ResDToolFieldList m_debugFieldList;
        public string m_debugID = string.Empty;
        public ResDToolFieldDetail m_debugFieldDetail;

        public eFORCELEAVE_CAUSE m_forceLeaveCause;
        public string m_gameStartTime;

        /// <summary>
        /// Init only creates this dictionary; Reset fills keys 0 to 29 with empty strings.
        /// </summary>
        public Dictionary<int, string> m_currentUser;

        /// <summary>
        /// Filled by SetBriefingUser only while m_bEndGrouping is set; Reset sets both team arrays
        /// back to null.
        /// </summary>
        public string[] m_eastUser;
        public string[] m_westUser;
        /// <summary>
        /// Holds the interleaved pair layout SetBriefingUser builds before grouping ends; in the
        /// other branch it is allocated with all entries null.
        /// </summary>
        public string[] m_aryUser;

        public int m_mapID;
        public bool m_bEndGrouping;
        public List<int> m_joinOrder = new List<int>();

        #endregion

        #region S→Cバラ受信パラメータ保存用
        public string m_groupPass;
        public int m_groupMaxUser;
        public int m_groupMapNo;
        public int m_groupNpcLv;

        public List<GroupMember> m_groupMemberList = null;
        public GROUP_NOTIFY m_resultOfGroupEntry = GROUP_NOTIFY.GN_UNKNOWN;
        public GROUP_NOTIFY m_groupState = GROUP_NOTIFY.GN_UNKNOWN;
        public List<int> m_groupLstBlue = new List<int>();
        public List<int> m_groupLstRed = new List<int>();
        public PlayerDataBattleMemberTroop[] m_aryBattleTroops = null;
        #endregion

        public int m_troop_no;        // 編成トループ番号

        public int m_nPartyMin;
        public int m_nPartyMax;

        public Dictionary<string, PlayerDataBattleMember> m_dictBattleMember;
        public eTeamAllocType m_eTeamAllocType;
        
        // プレームデータ
        public PlayerDataTroops           m_troops;
        public PlayerDataTroopsOrganized  m_troopsOrganized;        // 編成
        public PlayerDataPlayer           m_playerData;
        public PlayerDataAchievement      m_achievement = null;
        public PlayerDataScore            m_score = null;
        public PlayerDataQuest            m_quest = null;
        public int[]                      m_questReward = null;
		public PlayerDataCollection       m_collection = null;
        public PlayerDataNickName         m_nickname;
        public PlayerDataItem             m_item;
        public PlayerDataEmotion          m_emotion;
        public ResDsCraftUnit             m_resCraftUnit;
        public ResDsDestroyUnit           m_resDestroyUnit;
        public ResDsGrowUnit              m_resGrowUnit;
        public ResDsAddExtraPotential     m_resAddExtraPotential;
        public ResFsClRivalList           m_resRivalList = null;        
        public ResFsClRivalDetail         m_resRivalDetail = null;
        public int                        m_followCount = 0;
        public int                        m_followerCount = 0;
        public int                        m_blackCount = 0;
        public int                        m_searchUserID = 0;
        public eRESULT_RIVAL              m_rivalResult;
        public ResDsTakeMaterial          m_resTakeMaterial = null;
        public eRESULT_UPGARADE           m_resUpgradeTank;        
		public ResC2ClOpenEventList	      m_resOpenEventList;	
		public ResRsDailyRank		      m_resDailyRank;	
		public ResRsEventRank		      m_resEventRank;		
		public ResRsEventRankingRange     m_resEventRanking;		
		public ResDsClUpdateStorebox      m_resUpdateStoreBox;		
		public ResDsClItemboxList         m_resItemBoxList;	
		public ResDsClItemboxGet		  m_resItemBoxGet;	
		public ResDsNormalGacha           m_resNormalGacha;
		public ResDsNormalGachaInfo       m_resNormalGachaInfo;
		public bool     			      m_bSelfLeave;
		public ResFsClFbSupportList		  m_resSupportList;
		public ResDsClFbSupportRecv		  m_resSupportRecv;
		public ResDsClChallengeInfo       m_resChallengeInfo;
		public ResDsClSeasonInfo		  m_resSeasonInfo;
        public ResDsClShopInfo            m_resShopInfo;	
		public ResDsClExchangeGachaTicket m_resExchangeGachaTicket;
		public bool					      m_bViewTwitterReward;
		public int[]					  m_mapList;

        public int function_disable_status;    // ゲーム開始時に、ツール持ちの停止している機能状態を格納  0010：ガチャ有効無効 0100：ミッション有効無効 1000：デイリーボーナス有効無効

        public PlayerDataUnitAura         m_unitaura;

        public ResFieldJoin		m_resFieldJoin;
        public ResAnteroomJoin	m_resAnteroomJoin;

        public int[]	list_purchase_shop_id = null;
        public long[]	list_purchase_update_date = null;

		public bool m_isNewAccount = false;

        /// <summary>
        /// Runs Init so the collections that Reset clears exist from construction onward.
        /// </summary>
        public CCLMemory()
        {
            Init();
        }
                
        /// <summary>
        /// マッチ成立からフィールド入場までの間のみ必要な初期化
        /// </summary>
        public void Init()
        {
            // Creates fresh collections and clears login and matching values only; the FC/AT
            // buffers and their counters are left to Reset.
            m_gsvAddress = string.Empty;
            m_gsvName = string.Empty;
            m_currentUser = new Dictionary<int, string>();
            m_loginUserID = 0;
            m_sessionKey = string.Empty;
            m_entryPass = string.Empty;
            m_mKeyPoint = string.Empty;
            m_joinFieldNo = -1;
            m_matchingComplete = false;
            m_assignedParties = new List<string>();
            m_dictBattleMember = new Dictionary<string, PlayerDataBattleMember>();
        }

        /// <summary>
        /// フィールドに入場した後の毎フィールドの初期化
        /// </summary>
        public void Reset()
        {
            
            m_haveFC = -1;            /*!< Player起こしたAFCの番号 */
            m_newestFC = -1;          /*!< Playerが受け取ったFC番号 */
            // The dictionaries are built only on the first Reset, or when either is null; later
            // calls reuse the same COneFC and COneAT objects, so LerpATBuff overwrites AT slots in
            // place instead of allocating.
            if (m_dtAT == null || m_dtFC == null)
            {
                // 生成時は最大全部予め確保しておく
                m_dtFC = new Dictionary<int, COneFC>();
                // Inclusive bound: 901 entries, keys 0 to 900.
                for (int i=0; i<= 900; ++i)
                {
                    m_dtFC[i] = new COneFC(i);
                }

                m_dtAT = new Dictionary<int, COneAT>();
                // 9001 entries, keys 0 to 9000, matching the highest FC key times ten.
                for (int i=0; i <= 9000; ++i)
                {
                    m_dtAT[i] = new COneAT(i);
                }
            }
            // Restarting both counters at 0 makes the next LerpATBuff begin at AT slot 0.
            m_iFC = 0;
            m_iAT = 0;
            m_fieldState = FieldState.NO_ENTRY;
            m_absMaxTime = -1;        /*!< ゲーム終了予定絶対時刻 */
            m_timeUntilStart = 0;            /*!< DroolsTestMatch_power.n_second */

            
            m_joinTeamID = eTEAMID.WEST_TEAM;       /*!< join_power.e_teamID */
            m_joinPartyID = -1;   /*!< join_power.n_no */
            m_fieldRandomSeed = 0;      /*!< DroolsTestMatch_PowerMap.random_seed */
            m_isInJoinPlayer = false;      /*!< a_listInJoinPlayer内にあるか */
            m_FieldMode = FieldMode.Unknown;           /*!< フィールドモード */

            // After Clear the Count is 0, so the loop adds keys 0 through 29, each mapped to an
            // empty string.
            m_currentUser.Clear();
            for (int i = m_currentUser.Count; i < 30; i++)
            {
                m_currentUser.Add(i, string.Empty);
            }

            m_gameResult = new GAME_RESULT();

            m_assignedParties.Clear();
            m_dictBattleMember.Clear();
            
            m_stampID = 0;
            m_stampPos = Vector3.zero;

            m_gameStartTime = string.Empty;

            m_westUser = null;
            m_eastUser = null;

            m_mapID = 1;

            #region S→Cバラ受信パラメータ保存用
            m_groupMemberList = null;
            m_resultOfGroupEntry = GROUP_NOTIFY.GN_UNKNOWN;
            m_groupState = GROUP_NOTIFY.GN_UNKNOWN;
            m_groupLstBlue.Clear();
            m_groupLstRed.Clear();
            m_aryBattleTroops = null;
            #endregion

            m_bEndGrouping = false;

            m_joinOrder.Clear();
            
            m_resAnteroomJoin = null;
            m_resFieldJoin = null;

            // A new array drops every event state from the previous field.
            this.EventState = new EventState[255];

        	m_bSelfLeave = false;
        }

        /// <summary>
        /// Fills AT slots from m_iAT up to (m_iFC - 1) * 10 by blending each party between FC entry
        /// i/10 and the next one, advancing m_iAT past the filled range. For example, with m_iFC =
        /// 3 and m_iAT = 0 it fills slots 0 to 20: slots 0-9 blend FC 0 into FC 1 at offsets 0.0 to
        /// 0.9, slots 10-19 blend FC 1 into FC 2, and slot 20 copies FC 2, leaving m_iAT at 21.
        /// Nothing happens once m_iAT is past that bound.
        /// </summary>
        public void LerpATBuff()
        {
            // 絶対時間を取得 カウンタがまだ最新の受信したFC/10を超えていない場合
            if ((m_iFC - 1) * 10 + 1 > m_iAT)
            {
                int iDtAtStart = m_iAT;
                int iDtAtNum = ((m_iFC - 1) * 10 - m_iAT);
                // iDtAtEnd works out to (m_iFC - 1) * 10, the AT slot aligned with the newest
                // usable FC entry.
                int iDtAtEnd = iDtAtStart + iDtAtNum;
                for (int i = iDtAtStart; i <= iDtAtEnd; ++i)
                {
                    m_iAT++;
                    int iFcNo = i / 10;
                    int iFcNo2 = iFcNo + 1;

                    // まだ受信してない場合のみ 次のFCを見る
                    if (iFcNo2 > (m_iFC - 1))
                    {
                        // The newest FC has no successor yet, so it is blended with itself, which
                        // amounts to a copy.
                        iFcNo2 = (m_iFC - 1);
                    }

                    // Position within the FC step: slot 27 gives 7 / 10 = 0.7, and slot 30 gives
                    // 0.0.
                    float fFcOfs = ((i % 10) / 10f);
                    COneAT rAT = m_dtAT[i];
                    rAT.m_iAbsTime = i;
                    // Walks the parties of the source FC; each key must also exist in the AT slot
                    // and in the next FC, because the dictionary indexers throw
                    // KeyNotFoundException otherwise.
                    foreach (string rKey in m_dtFC[iFcNo].m_dtParties.Keys)
                    {
                        COneNotify rONeLerp = rAT.m_dtParties[rKey];
                        COneNotify rONe1 = m_dtFC[iFcNo].m_dtParties[rKey];
                        COneNotify rONe2 = m_dtFC[iFcNo2].m_dtParties[rKey];

                        rONeLerp.m_sPartyID = rONe1.m_sPartyID;
                        rONeLerp.m_sOwnerUserID = rONe1.m_sOwnerUserID;
                        rONeLerp.m_iLagCompensation = rONe1.m_iLagCompensation;

                        // Blending is skipped when the NoLerpAT debug flag is set or when bit 8 of
                        // either side's tap state is set; the earlier FC's values are then copied
                        // unchanged.
                        if (!CDebugParam.Instance.NoLerpAT
                            && ((rONe1.m_iTapStateRecv & (0x1 << 8))== 0)
                            && ((rONe2.m_iTapStateRecv & (0x1 << 8))== 0))
                        {
                            rONeLerp.m_fAbsX = Mathd.Lerp(rONe1.m_fAbsX, rONe2.m_fAbsX, fFcOfs);
                            rONeLerp.m_fAbsZ = Mathd.Lerp(rONe1.m_fAbsZ, rONe2.m_fAbsZ, fFcOfs);
                            // LerpAngleType 0 blends the angle through CMath.LerpAngle; any other
                            // value takes the next FC's angle directly.
                            if (CGameParam.Instance.Party.LerpAngleType == 0)
                            {
                                rONeLerp.m_fAbsAngle = CMath.LerpAngle(rONe1.m_fAbsAngle, rONe2.m_fAbsAngle, fFcOfs);
                            }
                            else
                            {
                                rONeLerp.m_fAbsAngle = rONe2.m_fAbsAngle;
                            }
                            rONeLerp.m_iTapStateRecv =  rONe1.m_iTapStateRecv;
                            // Bits in CDef.TAPSTATE_MASK survive only on the slot aligned with an
                            // FC (offset 0), so they appear once per FC rather than on all ten
                            // slots.
                            if (!CMath.IsInfiniteZero(fFcOfs))
                            {
                                rONeLerp.m_iTapStateRecv = (int)CMath.CLR_BIT((UInt32)rONeLerp.m_iTapStateRecv, CDef.TAPSTATE_MASK);
                            }
                        }
                        else
                        {
                            rONeLerp.m_fAbsX = rONe1.m_fAbsX;
                            rONeLerp.m_fAbsZ = rONe1.m_fAbsZ;
                            rONeLerp.m_fAbsAngle = rONe1.m_fAbsAngle;
                            rONeLerp.m_iTapStateRecv = rONe1.m_iTapStateRecv;
                            if (!CMath.IsInfiniteZero(fFcOfs))
                            {
                                rONeLerp.m_iTapStateRecv = (int)CMath.CLR_BIT((UInt32)rONeLerp.m_iTapStateRecv, CDef.TAPSTATE_MASK);
                            }
                        }
                    }

                    COneFC rFC = m_dtFC[iFcNo];
                    // A weapon change is attached only to the aligned slot, so it appears once per
                    // FC rather than ten times.
                    if (rFC.m_weapon != null && CMath.IsInfiniteZero(fFcOfs))
                    {
                        rAT.m_pWeaponChange = rFC.m_weapon;
                    }
                }
            }
        }        

        /// <summary>
        /// UserID(INT)をUserID(STRING)3桁形式に変更し格納
        /// </summary>
        public void SetBriefingUser(int[] list_user, byte[] list_player_type)
        {
            // After grouping ends, the first half of list_user is the west team and the second
            // half the east team; six users give west from indexes 0-2 and east from 3-5. With an
            // odd length the last user is not used.
            if (m_bEndGrouping)
            {
                int nUserCnt = list_user.Length / 2;
                m_westUser = new string[nUserCnt];
                m_eastUser = new string[nUserCnt];

                for (int i=0; i < nUserCnt; ++i)
                {
                    m_westUser[i] = CDef.UserID_ItoS( list_user[i]
										, (ePLAYERTYPE)(list_player_type[i]));
                }
                for (int i=0; i < nUserCnt; ++i)
                {
                    m_eastUser[i] = CDef.UserID_ItoS( list_user[nUserCnt+i]
										, (ePLAYERTYPE)(list_player_type[nUserCnt+i]));
                }

                // Only allocated here; its entries stay null in this branch.
                m_aryUser = new string[list_user.Length];
            }
            else
            {
                // Otherwise users are interleaved in pairs: index i and its counterpart
                // nHalfUserCnt + i fill slots 2i and 2i+1. With four users, slots 0 and 1 take
                // users 0 and 2 in the order chosen below. list_player_type must be at least as
                // long as list_user.
                int nUserCnt = list_user.Length;
                int nHalfUserCnt = nUserCnt / 2;
                m_aryUser = new string[nUserCnt];
                for (int i = 0; i < nHalfUserCnt; ++i)
		        {
                    // User i goes first only when it is a real player and its counterpart is
                    // NULL_PLAYER; in every other case the counterpart takes slot 2i.
                    if (list_player_type[i] != (int)ePLAYERTYPE.NULL_PLAYER
                            && list_player_type[nHalfUserCnt + i] == (int)ePLAYERTYPE.NULL_PLAYER)
                    {
                        m_aryUser[i * 2] 
                            = CDef.UserID_ItoS( list_user[i]
								, (ePLAYERTYPE)(list_player_type[i]));
                        m_aryUser[i * 2 + 1] 
                            = CDef.UserID_ItoS( list_user[nHalfUserCnt+i]
								, (ePLAYERTYPE)(list_player_type[nHalfUserCnt+i]));
                    }
                    else
                    {
                        m_aryUser[i * 2] 
                            = CDef.UserID_ItoS( list_user[nHalfUserCnt+i]
								, (ePLAYERTYPE)(list_player_type[nHalfUserCnt+i]));
                        m_aryUser[i * 2 + 1] 
                            = CDef.UserID_ItoS( list_user[i]
								, (ePLAYERTYPE)(list_player_type[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Maps a zero-based party index to an ID: the first half of m_nPartyMax keeps its index
        /// and the second half is shifted to start at 15. With m_nPartyMax = 10, indexes 0-4 stay
        /// 0-4 and 5-9 become 15-19.
        /// </summary>
        public int PartyIndexToID(int index)
        {
            int nPartyCntHalf = m_nPartyMax / 2;

            if (index < nPartyCntHalf)
            {
                return index;
            }
            else
            {
                return index - nPartyCntHalf + 15;
            }
        }

        /// <summary>
        /// Inverse of PartyIndexToID: with m_nPartyMax = 10, ID 15 gives 15 + 5 - 15 = 5 and ID 17
        /// gives 7. Round trips hold while m_nPartyMax / 2 is at most 15, since shifted IDs then
        /// stay at or above the half and reach the else branch.
        /// </summary>
        public int PartyIDToIndex(int id)
        {
            int nPartyCntHalf = m_nPartyMax / 2;

            if (id < nPartyCntHalf)
            {
                return id;
            }
            else
            {
                return id + nPartyCntHalf - 15;
            }
        }

    }
}
