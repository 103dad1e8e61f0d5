/*
 * Thin wrappers that each start one server request through ConnectAnnounce, passing a label
 * string, a lambda that calls the matching Listener or Listener2 request, and sometimes an error
 * handler taking a category and an issue. Any further lambdas come after these, and several of
 * them copy packet data from Listener into this class's fields or into menu UI parts. For example,
 * ConnectDataFollowList refreshes the rival icon and follow list, then raises the stored follow
 * and follower count records. The methods share state only through Listener, Listener2, ScoreData
 * and the m_ fields of this partial class.
 */
using UnityEngine;
using Garnorex.Packet;
using Ord.Client;
using PlayerData = Ord.Client.PlayerData;
using Bas = Ord.Common.Basis;
using Enum = Ord.Common.Enum;
using xlsx = Ord.Common.Xlsx.MasterData;

namespace Ord.Client.Menu
{
    public partial class CCLConnect : CWrapBehaviour
    {
        #region ホログラム 00000211_00
                /// <summary>
                /// Forwards skin_no unchanged to RequestCraftUnit and passes no error handler or
                /// follow-up lambda of its own.
                /// </summary>
                public void ConnectDataCraftUpdate(int skin_no)
        {
            ConnectAnnounce("ホログラム 開始",
                () => Listener.RequestCraftUnit(skin_no));
        }
        #endregion

        public void ConnectTokenShopReset()
        {
            ConnectAnnounce("掲示板 リセット",
                () => Listener.RequestTokenShopReset());
        }


        /// <summary>
        /// TokenShopID reaches RequestTokenShop unchanged, and no error handler is passed.
        /// </summary>
        public void ConnectTokenShopUpdate(int TokenShopID)
        {
            ConnectAnnounce("掲示板 更新",
                () => Listener.RequestTokenShop(TokenShopID));
        }


        #region 決済 00000146_00
        public void ConnectPaymentAllUpdate()
        {
            ConnectAnnounce("ストアボックス 要求",
                () => Listener.RequestPaymentAll());
        }
        /// <summary>
        /// The three arguments reach RequestPaymentActivateOnce in the same order they arrive.
        /// </summary>
        public void ConnectPaymentActivateUpdateOnce(int no, bool is_test, bool is_credit)
        {
            ConnectAnnounce("ストアボックス 処理",
                () => Listener.RequestPaymentActivateOnce(no, is_test, is_credit));
        }
        #endregion

        #region トレジャーガシャ 00000215_00
        /// <summary>
        /// All four exchange arguments are forwarded in their declared order, so callers must keep
        /// that order.
        /// </summary>
        public void ConnectStoreboxUpdate(bool isSpecialGacha, int exchangeLevel, int exchangeUnitSerial, int exchangePotential)
        {
            ConnectAnnounce("ガチャボックス	受け取り",
                () => Listener.RequestUpdateStorebox(isSpecialGacha, exchangeLevel, exchangeUnitSerial, exchangePotential));
        }
        #endregion

        #region アイテムボックス検索 00000216_00
        /// <summary>
        /// The array reference is captured by the lambda, so changes the caller makes before the
        /// request runs are seen by it.
        /// </summary>
        public void ConnectItemboxGet(int[] arySubject)
        {
            ConnectAnnounce("アイテムボックス情報	取得",
                () => Listener.RequestItemboxGet(arySubject));
        }
        #endregion

        #region 対戦履歴検索 00000217_00
        /// <summary>
        /// This request goes through Listener2, as do rival detail and rival search, while every
        /// other wrapper here uses Listener.
        /// </summary>
        public void ConnectMatchHistory()
        {
            ConnectAnnounce("対戦履歴検索 取得",
                () => Listener2.RequestMatchHistory());
        }
        #endregion

        #region プレイヤー名更新
        public void ConnectDataPlayerNameUpdate(string name)
        {
            // Unlike the home-town wrappers, this passes its own error handler to ErrorDisplay
            // with DELETE_WINDOW as the process.
            ConnectAnnounce("プレイヤー名更新 開始",
                () => Listener.RequestPlayerNameUpdate(name),
                (cate, issue) => ErrorDisplay(cate, issue, Enum.eERROR_PROCESS_B.DELETE_WINDOW));
        }
        #endregion

        #region クエストシステム追加による仕様変更 00000122_00
        public void ConnectDataQuestPurchaseSet(int questID)
        {
            ConnectAnnounce("クエスト購入所 開始",
                () => Listener.RequestOpenQuestPurcahse(questID));
        }
        #endregion

        #region クエストシステム追加処理
        public void ConnectDataQuestUpdate(int questID, int score)
        {
            ConnectAnnounce("クエスト	更新 開始",
                () => Listener.RequestQuestUpdate(questID, score));
        }
        #endregion
        #region 00000213_00スコアボード処理
        public void ConnectDataScoreUpdate(Ord.Common.PlayerData.PlayerDataScore scorepacket, int questID, int score)
        {
            // Two lambdas follow the label: the score packet request first, then the quest update
            // with questID and score; scorepacket is used only by the first.
            ConnectAnnounce("スコア更新 開始",
                () => Listener.RequestScoreUpdate(scorepacket),
                () => Listener.RequestQuestUpdate(questID, score));
        }
        #endregion
        public void ConnectDataFaceIconUpdate(int id)
        {
            ConnectAnnounce("ドロップアイコン 開始",
                () => Listener.RequestFaceIconUpdate(id));
        }

        #region 引数wordを使用させる部分の処理

        public void ConnectDataMessageUpdate(string word)
        {
            // The first lambda rebuilds m_FaceIconData from Listener.CollectionData, and the
            // second sends word; word is used nowhere else.
            ConnectAnnounce("吹き出し更新 開始",
                () =>
                {
                    PlayerData.CCollectionData data = new PlayerData.CCollectionData();
                    data.SetPacket(Listener.CollectionData);
                    m_FaceIconData = data.UnitCollection;
                },
                () => Listener.RequestMessageUpdate(word));
        }

        #endregion

        #region 新オナーカラー処理
        public void ConnectDataEmotionUpdate(int emotion1, int emotion2, int emotion3)
        {
            // Follows the same pattern as the message wrapper: m_EmotionData is rebuilt from
            // Listener.EmotionData, then the three emotion values are sent in order.
            ConnectAnnounce("エモーション更新 開始",
                () =>
                {
                    PlayerData.CEmotionData data = new PlayerData.CEmotionData();
                    data.SetPacket(Listener.EmotionData);
                    m_EmotionData = data.EmotionList;
                },
                () => Listener.RequestEmotionUpdate(emotion1, emotion2, emotion3));
        }
        #endregion

        public void ConnectDataIconUpdate(int id)
        {
            ConnectAnnounce("アイコン更新開始",
                () => Listener.RequestIconUpdate(id));
        }


        /// <summary>
        /// Of the five callbacks, only OnAnotherName and OnFaceIcon are invoked in this method,
        /// each after its field has been refreshed.
        /// </summary>
        public void ConnectDataHomeTown(System.Action OnName, System.Action OnMessage, System.Action OnAnotherName,
                                        System.Action OnEmotion, System.Action OnFaceIcon)
        {
            ConnectAnnounce("ユーザー更新 開始",
                () => Listener.RequestPlayerHomeTown(),
                (cate, issue) => ErrorDisplay_HomeTown(cate, issue),
                () =>
                {
                    // The nickname list is copied into m_NickNameData before OnAnotherName runs,
                    // so the callback sees the new data.
                    PlayerData.CNickNameData data = new PlayerData.CNickNameData();
                    data.SetPacket(Listener.NickNameData);
                    m_NickNameData = data.NickNameList;
                    OnAnotherName();
                },
                () =>
                {
                    // m_FaceIconData is refreshed from Listener.CollectionData before OnFaceIcon
                    // is called.
                    PlayerData.CCollectionData data = new PlayerData.CCollectionData();
                    data.SetPacket(Listener.CollectionData);
                    m_FaceIconData = data.UnitCollection;
                    OnFaceIcon();
                });
        }
        public void ConnectDataPlayerCheck()
        {
            ConnectAnnounce("ユーザー更新 開始",
                () => Listener.RequestPlayerCheck());
        }

        public void ConnectDataCelo()
        {
            ConnectAnnounce("セロウォレット更新",
                () => Listener.RequestCelo());
        }

        public void ConnectDataButtefly()
        {
            // The label is passed as written and only RequestButterflyAction is sent.
            ConnectAnnounce("0606接続",
                () => Listener.RequestButterflyAction());
        }

        public void ConnectDataFollowListNum()
        {
            ConnectAnnounce("フォロー一覧 開始",
                () => Listener.RequestFollowListNum(),
                (cate, _) => ErrorDisplay_HomeTown(cate, Enum.eERROR_ISSUE.NONE),
                () =>
                {
                    // The follow count shown on the home-town rival icon is read from
                    // Listener.FollowCount.
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().SetFollowNum(Listener.FollowCount);
                }
            );
        }

        public void ConnectDataFollowList(ePlayerPageMode mode)
        {
            ConnectAnnounce("ライバル一覧 開始",
                () => Listener.RequestFollowList(mode),
                (cate, _) => ErrorDisplay_HomeTown(cate, Enum.eERROR_ISSUE.NONE),
                () =>
                {
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().SetFollowNum(Listener.FollowCount);
                    // The count used for nowListNum depends on mode: FOLLOWS uses FollowCount,
                    // FOLLOWER uses FollowerCount and BLACK uses BlackCount. BLACK updates no
                    // number on the rival icon.
                    switch (mode)
                    {
                        case ePlayerPageMode.FOLLOWS:
                            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().nowListNum = Listener.FollowCount;
                            CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().SetFollowNum(Listener.FollowCount);
                            break;
                        case ePlayerPageMode.FOLLOWER:
                            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().nowListNum = Listener.FollowerCount;
                            CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().SetFollowerNum(Listener.FollowerCount);
                            break;
                        case ePlayerPageMode.BLACK:
                            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().nowListNum = Listener.BlackCount;
                            break;
                    }
                    // Entries are copied only for these three modes, and any other mode skips
                    // straight to OnFollowerCheckEnd.
                    if (mode == ePlayerPageMode.FOLLOWS || mode == ePlayerPageMode.FOLLOWER || mode == ePlayerPageMode.BLACK)
                    {
                        PlayerData.CRivalDataManager dataFL = new PlayerData.CRivalDataManager();
                        dataFL.SetPacketFollowList(Listener.RivalList);
                        // Entries are appended to the existing list only when that list already
                        // exists. The list is not cleared here, so each call adds after what is
                        // already stored.
                        if (CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().m_RivalDataList != null)
                        {
                            foreach (PlayerData.CRivalData d in dataFL.FollowList)
                            {
                                CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().m_RivalDataList.Add(d);
                            }
                        }
                    }
                    // This runs for every mode, after the counts and lists have been updated.
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().OnFollowerCheckEnd();

                    //フォロー数記録更新
                    if (ScoreData.GetScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, (int)Enum.eREFER_FOLLOW.FOLLOW_COUNT) < Listener.FollowCount)
                    {
                        // The stored value only ever rises. For example, a stored 10 with
                        // FollowCount 12 becomes 12, while a FollowCount of 8 leaves it at 10.
                        ScoreData.SetScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, (int)Enum.eREFER_FOLLOW.FOLLOW_COUNT, Listener.FollowCount);
                    }
                    if (ScoreData.GetScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, (int)Enum.eREFER_FOLLOW.FOLLOWER_COUNT) < Listener.FollowerCount)
                    {
                        // The follower record uses the same rule as the follow record, keeping the
                        // highest FollowerCount seen.
                        ScoreData.SetScore(Enum.eREFER_CATEGORY.COUNT_ALL_SUM, (int)Enum.eREFER_FOLLOW.FOLLOWER_COUNT, Listener.FollowerCount);
                    }
                });
        }

        public void ConnectDataRivalUpdate(int id)
        {
            ConnectAnnounce("ライバル登録 開始",
                () => Listener.RequestRivalUpdate(id, Common.eRivalStatus.FOLLOW),
                (cate, issue) => ErrorDisplay_HomeTown(cate, issue));
        }

        public void ConnectDataRivalDelete(int id)
        {
            ConnectAnnounce("ライバル解除 開始",
                () => Listener.RequestRivalUpdate(id, Common.eRivalStatus.NONE),
                (cate, issue) => ErrorDisplay_HomeTown(cate, issue));
        }
        public void ConnectDataRivalDetail(int id)
        {
            // Passes no error handler, unlike the other rival wrappers.
            ConnectAnnounce("ライバル詳細 開始",
                () => Listener2.RequestRivalDetail(id));
        }

        public void ConnectDataRivalSearch(string id)
        {
            ConnectAnnounce("ライバル検索 開始",
                () => Listener2.RequestRivalSearch(id),
                (cate, issue) =>
                {
                    // On failure, the search panel receives Listener.RivalResult first, and the
                    // general home-town error display runs after it.
                    CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_PlayerSearch").GetComponent<CRivalPlayerSearch>().Failed(Listener.RivalResult);
                    ErrorDisplay_HomeTown(cate, issue);
                });
        }

    }
}
