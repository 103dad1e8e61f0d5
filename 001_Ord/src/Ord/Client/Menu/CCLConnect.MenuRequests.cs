/*
 * Turns each menu-side player-data operation into a public method that starts a Unity coroutine
 * and returns without a value. Most methods hand CoConnectAndRequest the player data server
 * address and service name, an optional completion callback, an error category, two error
 * handlers, and an ordered array of RequestAction entries. Each entry wraps either a Listener
 * request function that yields a PacketCode, with an optional per-request callback, or a
 * tutorial-progress coroutine flagged true. Write requests are usually followed in the same array
 * by read requests such as RequestItem, RequestPlayerData or RequestQuest. Completion callbacks
 * copy what Listener received into fields such as m_FaceIconData, m_EmotionData, m_NickNameData
 * and m_ResultOfTakeMaterial, which callers read once the coroutine has finished.
 */
namespace Ord.Client.Menu
{
    using PlayerData;
    using System;
    using UnityEngine;

    public partial class CCLConnect : CWrapBehaviour
    {
        /// <summary>
        /// Sends the name update first, then reads quest and own battle data. The lambda captures
        /// name, so the value sent is the argument given here. Both error handlers go through
        /// ErrorDisplay with the RESTART process under ERROR_NAME_ENTRY, unlike the later methods,
        /// which pass ErrorDisplay_HomeTown or ErrorDisplay_default_or_nosection.
        /// </summary>
        public void ConnectNameSignUp(string name)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_NAME_ENTRY, delegate (Ord.Common.Enum.eERROR_CATEGORY cate, Ord.Common.Enum.eERROR_ISSUE_B issue) {
                ErrorDisplay(cate, issue, Ord.Common.Enum.eERROR_PROCESS_B.RESTART);
            }, delegate (Ord.Common.Enum.eERROR_CATEGORY cate, Ord.Common.Enum.eERROR_ISSUE_B issue) {
                ErrorDisplay(cate, issue, Ord.Common.Enum.eERROR_PROCESS_B.RESTART);
            }, new RequestAction[] { new RequestAction(() => Listener.RequestPlayerNameUpdate(name), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestQuest), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestOwnBattleData), null) }));
        }

        /// <summary>
        /// Refreshes item and quest data under ERROR_SINGLE_MODE. The completion callback is null,
        /// so nothing in this class copies the results into a field.
        /// </summary>
        public void ConnectQuestMode()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_SINGLE_MODE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestItem), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestQuest), null) }));
        }

        /// <summary>
        /// The purchase request comes first and RequestQuest follows, so quest data is read again
        /// after the purchase in the same connection. questID is captured by the lambda.
        /// </summary>
        public void ConnectOpenQuestPurchaseMaterial(int questID)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_SINGLE_MODE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener.RequestOpenQuestPurcahse(questID), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestQuest), null) }));
        }

        public void ConnectGoQuest(int questID)
        {
            // Holds an extra tutorial step only for the quest equal to QUESTBT_NO; for any other
            // quest it stays null, and the array below then carries a null entry in its second
            // slot.
            RequestAction item = null;
            if (questID == QUESTBT_NO)
            {
                // Built from the tutorial-progress coroutine with the flag true, the same form
                // used by every tutorial step in this file.
                item = new RequestAction(this.CoTutorialProgressUpdate(0x13, null), true);
            }
            // Quest start is listed before the optional tutorial step, the reverse of
            // ConnectQuestClear, where the tutorial step comes first.
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_SINGLE_MODE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(() => Listener.RequestQuestStart(questID), null), item }));
        }

        /// <summary>
        /// Sends the quest score for questID, then reads item data, with default-or-no-section
        /// error display.
        /// </summary>
        public void ConnectQuestScoreUpDate(int questID, int score)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_SINGLE_MODE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(() => Listener.RequestQuestUpdate(questID, score), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestItem), null) }));
        }

        public void ConnectQuestClear(int questID, int score)
        {
            // Same tutorial-quest test as ConnectGoQuest, but with a different step value passed
            // to CoTutorialProgressUpdate.
            RequestAction item = null;
            if (questID == QUESTBT_NO)
            {
                item = new RequestAction(this.CoTutorialProgressUpdate(0x22, null), true);
            }
            RequestAction action = null;
            // The score packet is taken once, at call time, and the lambda keeps that reference. A
            // null packet leaves action null, so no score update is sent.
            Ord.Common.PlayerData.PlayerDataScore scorepacket = this.m_cScoreData.GetPacket();
            if (scorepacket != null)
            {
                action = new RequestAction(() => Listener.RequestScoreUpdate(scorepacket), null);
            }
            // Array order is: tutorial step or null, quest update, item read, score update or
            // null. For a non-tutorial quest with no score packet, two of the four slots are null.
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_SINGLE_MODE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { item, new RequestAction(() => Listener.RequestQuestUpdate(questID, score), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestItem), null), action }));
        }

        /// <summary>
        /// Only starts CoWaitLeavingGame. Waiting and any follow-up happen inside that coroutine.
        /// </summary>
        public void WaitLeavingGame()
        {
            base.StartCoroutine(this.CoWaitLeavingGame());
        }

        /// <summary>
        /// Sets the face icon to id, then reads player data. There is no completion callback, so
        /// m_FaceIconData is not rebuilt here.
        /// </summary>
        public void ConnectSetFaceIcon(int id)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_UNIT_COLLECTION, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener.RequestFaceIconUpdate(id), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null) }));
        }

        public void ConnectGetFaceIconData()
        {
            // On completion, builds a CCollectionData from Listener.CollectionData and keeps only
            // its UnitCollection as m_FaceIconData. Earlier contents are replaced, not merged.
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
                CCollectionData data = new CCollectionData();
                data.SetPacket(Listener.CollectionData);
                this.m_FaceIconData = data.UnitCollection;
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_UNIT_COLLECTION, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestCollection), null) }));
        }

        /// <summary>
        /// Sends the profile word, then reads player data. The completion callback is the same one
        /// ConnectGetFaceIconData uses, so it rebuilds m_FaceIconData from Listener.CollectionData.
        /// </summary>
        public void ConnectSetProfileWord(string word)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
                CCollectionData data = new CCollectionData();
                data.SetPacket(Listener.CollectionData);
                this.m_FaceIconData = data.UnitCollection;
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_UNIT_COLLECTION, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener.RequestMessageUpdate(word), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null) }));
        }

        /// <summary>
        /// Reads emotion data. On completion, m_EmotionData is replaced by the EmotionList parsed
        /// from Listener.EmotionData through a new CEmotionData.
        /// </summary>
        public void ConnectGetEmotionData()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
                CEmotionData data = new CEmotionData();
                data.SetPacket(Listener.EmotionData);
                this.m_EmotionData = data.EmotionList;
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_EMOTION_EDIT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestEmotionData), null) }));
        }

        /// <summary>
        /// Sends the three emotion slots in argument order, then reads player data. The completion
        /// callback refreshes m_EmotionData from Listener.EmotionData the same way
        /// ConnectGetEmotionData does.
        /// </summary>
        public void ConnectUpdateEmotion(int emotion1, int emotion2, int emotion3)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
                CEmotionData data = new CEmotionData();
                data.SetPacket(Listener.EmotionData);
                this.m_EmotionData = data.EmotionList;
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_EMOTION_EDIT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener.RequestEmotionUpdate(emotion1, emotion2, emotion3), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null) }));
        }

        /// <summary>
        /// Reads nickname data into m_NickNameData on completion. On either error, the
        /// CCollectionAnotherName component under "MenuPanel/AnotherName" is told first, then the
        /// hometown error display runs.
        /// </summary>
        public void ConnectGetAnotherNameData()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
                CNickNameData data = new CNickNameData();
                data.SetPacket(Listener.NickNameData);
                this.m_NickNameData = data.NickNameList;
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_UNIT_COLLECTION, delegate (Ord.Common.Enum.eERROR_CATEGORY cate, Ord.Common.Enum.eERROR_ISSUE_B issue) {
                // GetGUIParts must find that panel and it must carry CCollectionAnotherName, or
                // this handler throws before the error is shown.
                CMenuMan.Instance.GetGUIParts("MenuPanel/AnotherName").GetComponent<CCollectionAnotherName>().OnConnectFailed();
                this.ErrorDisplay_HomeTown(cate, issue);
            }, delegate (Ord.Common.Enum.eERROR_CATEGORY cate, Ord.Common.Enum.eERROR_ISSUE_B issue) {
                CMenuMan.Instance.GetGUIParts("MenuPanel/AnotherName").GetComponent<CCollectionAnotherName>().OnConnectFailed();
                this.ErrorDisplay_HomeTown(cate, issue);
            }, new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestNickName), null) }));
        }

        /// <summary>
        /// Reads organized troops, troops, nicknames and collection in one connection, each with
        /// its own callback instead of a completion callback. OnTroops goes straight into the
        /// RequestAction, as the null callbacks elsewhere do. OnAnotherName and OnFaceIcon are
        /// invoked inside lambdas, so passing null for either throws when its request finishes.
        /// </summary>
        public void ConnectOnMyPage(Action OnTroops, Action OnAnotherName, Action OnFaceIcon)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_UNIT_COLLECTION, delegate (Ord.Common.Enum.eERROR_CATEGORY cate, Ord.Common.Enum.eERROR_ISSUE_B issue) {
                this.ErrorDisplay_HomeTown(cate, issue);
            }, delegate (Ord.Common.Enum.eERROR_CATEGORY cate, Ord.Common.Enum.eERROR_ISSUE_B issue) {
                this.ErrorDisplay_HomeTown(cate, issue);
            }, new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestTroopsOrganized), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestTroops), OnTroops), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestNickName), delegate {
                // m_NickNameData is updated before OnAnotherName runs, so that callback can read
                // the new list.
                CNickNameData data = new CNickNameData();
                data.SetPacket(Listener.NickNameData);
                this.m_NickNameData = data.NickNameList;
                OnAnotherName();
            }), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestCollection), delegate {
                // Likewise, m_FaceIconData is refreshed before OnFaceIcon is called.
                CCollectionData data = new CCollectionData();
                data.SetPacket(Listener.CollectionData);
                this.m_FaceIconData = data.UnitCollection;
                OnFaceIcon();
            }) }));
        }

        /// <summary>
        /// Sends the chosen nickname id with no follow-up read and no completion callback. Failures
        /// notify the AnotherName panel before the hometown error display, as in
        /// ConnectGetAnotherNameData.
        /// </summary>
        public void ConnectSetAnotherNameChange(int id)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_UNIT_COLLECTION, delegate (Ord.Common.Enum.eERROR_CATEGORY cate, Ord.Common.Enum.eERROR_ISSUE_B issue) {
                CMenuMan.Instance.GetGUIParts("MenuPanel/AnotherName").GetComponent<CCollectionAnotherName>().OnConnectFailed();
                this.ErrorDisplay_HomeTown(cate, issue);
            }, delegate (Ord.Common.Enum.eERROR_CATEGORY cate, Ord.Common.Enum.eERROR_ISSUE_B issue) {
                CMenuMan.Instance.GetGUIParts("MenuPanel/AnotherName").GetComponent<CCollectionAnotherName>().OnConnectFailed();
                this.ErrorDisplay_HomeTown(cate, issue);
            }, new RequestAction[] { new RequestAction(() => Listener.RequestNickNameUpdate(id), null) }));
        }

        public void ConnectRequestMissionReward(int missionID)
        {
            // Logs the mission id before anything is sent.
            CLogMan.Log("ConnectRequestMissionReward:" + missionID.ToString());
            // AchivementData.RecieveReward is called only from the completion callback, so the
            // local reward state changes after the request sequence ends, not when this method is
            // called.
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
                this.AchivementData.RecieveReward(missionID);
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_CHALLENGE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener.RequestAchievementUpdate(missionID), null) }));
        }

        /// <summary>
        /// Same single player-data read as ConnectGetArcBerryData. The only difference is the error
        /// category, ERROR_MYPAGE here against ERROR_PRIZE there.
        /// </summary>
        public void ConnectGetPlayerData()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_MYPAGE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null) }));
        }

        public void ConnectGetArcBerryData()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_PRIZE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null) }));
        }

        /// <summary>
        /// Only starts CoConnectHometownInfoBase. That coroutine holds the request sequence.
        /// </summary>
        public void ConnectHometownInfoBase()
        {
            base.StartCoroutine(this.CoConnectHometownInfoBase());
        }

        public void ConnectTakeTankMaterial()
        {
            // Cleared before the coroutine starts, so the field stays null until the completion
            // callback copies Listener.ResultOfTakeMaterial into it. If that callback never runs,
            // it remains null.
            this.m_ResultOfTakeMaterial = null;
            // Order is: tutorial step, take material, then item and player data reads, so the
            // later reads come after the material has been taken.
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
                this.m_ResultOfTakeMaterial = Listener.ResultOfTakeMaterial;
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_MYPAGE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(this.CoTutorialProgressUpdate(0x35, null), true), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestTakeMaterial), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestItem), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null) }));
        }

        /// <summary>
        /// Unlike m_ResultOfTakeMaterial, m_ResultOfSeasonInfo is not cleared first. It keeps its
        /// previous value until the completion callback overwrites it with Listener.SeasonInfo.
        /// </summary>
        public void ConnectGetSeason()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, delegate {
                this.m_ResultOfSeasonInfo = Listener.SeasonInfo;
            }, Ord.Common.Enum.eERROR_CATEGORY.ERROR_MYPAGE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestSeasonInfo), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null) }));
        }

        /// <summary>
        /// Reads item data only, reported under ERROR_PRIZE.
        /// </summary>
        public void ConnectGetGrowthMaterial()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.ERROR_PRIZE, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestItem), null) }));
        }

        /// <summary>
        /// Refreshes six datasets for the craft screen under the CRAFT category: organized troops,
        /// troops, collection, items, player data and shop info.
        /// </summary>
        public void ConnectCraftUnit()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.CRAFT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestTroopsOrganized), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestTroops), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestCollection), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestItem), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestShopInfo), null) }));
        }

        /// <summary>
        /// Crafts the unit for skin_no, then reads the collection again so the new unit can be
        /// seen.
        /// </summary>
        public void ConnectCraftUnitMake(int skin_no)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.CRAFT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(() => Listener.RequestCraftUnit(skin_no), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestCollection), null) }));
        }

        /// <summary>
        /// Reads organized troops, troops, items and player data before disassembly. No destroy
        /// request is sent here; that is ConnectCraftDisassemblyUnit.
        /// </summary>
        public void ConnectCraftDisassembly()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.CRAFT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestTroopsOrganized), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestTroops), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestItem), null), new RequestAction(new Func<Ord.Common.Packet.PacketCode>(Listener.RequestPlayerData), null) }));
        }

        /// <summary>
        /// Sends the whole id array in one destroy request. The lambda captures the array
        /// reference, so changes made to it before the request is built would be sent.
        /// </summary>
        public void ConnectCraftDisassemblyUnit(int[] aryDisassemblyID)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.CRAFT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(() => Listener.RequestDestroyUnit(aryDisassemblyID), null) }));
        }

        /// <summary>
        /// The tutorial step is listed before the grow request for serialID, poteNo and level.
        /// </summary>
        public void ConnectCraftGrowthUnit(int serialID, int poteNo, int level)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.CRAFT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(this.CoTutorialProgressUpdate(0x5e, null), true), new RequestAction(() => Listener.RequestGrowUnit(serialID, poteNo, level), null) }));
        }

        /// <summary>
        /// Single request that adds an extra potential at lv to serialID, with no follow-up read.
        /// </summary>
        public void ConnectCraftAddExtraPotential(int serialID, int lv)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.CRAFT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(() => Listener.RequestAddExtraPotential(serialID, lv), null) }));
        }

        /// <summary>
        /// Sends the serial numbers and statuses as two arrays in one request. The pairing of
        /// entries by index is left to Listener.RequestSetUnitStatus.
        /// </summary>
        public void ConnectCraftEnd(int[] arySerialNo, byte[] aryStatus)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, Ord.Common.Enum.eERROR_CATEGORY.CRAFT, new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<Ord.Common.Enum.eERROR_CATEGORY, Ord.Common.Enum.eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(() => Listener.RequestSetUnitStatus(arySerialNo, aryStatus), null) }));
        }

        public void ConnectGroupEntry(int event_id, string group_pass = "", int group_status = 0)
        {
            // Reset runs before the group-entry coroutine starts. event_id, group_pass and
            // group_status are passed through unchanged, with the optional ones at their defaults
            // when omitted.
            this.Reset();
            base.StartCoroutine(this.CoGroupEntryProcess(event_id, group_pass, group_status));
        }

        /// <summary>
        /// Uses CoSendRequest instead of CoConnectAndRequest, so no connect step, error category or
        /// error handlers are passed.
        /// </summary>
        public void RequestGroupEntryTeam(Action callback, int teamID)
        {
            // The request is sent only when Listener.IsNoRequestedResponse returns true for the
            // team-entry packet code. Otherwise the call does nothing.
            if (Listener.IsNoRequestedResponse(Ord.Common.Packet.PacketCode.PC_C2_CL_GROUP_TEAM_ENRTRY))
            {
                base.StartCoroutine(this.CoSendRequest(() => Listener.RequestGroupEntryTeam(teamID), (Action) null, null));
            }
        }
    }
}
