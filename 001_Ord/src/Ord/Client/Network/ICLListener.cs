/*
 * Declares the client's network facade: connection and online state, server and login details,
 * battle field and matching state, player data snapshots, and one Request method per server
 * operation. Every Request method except RequestConnect and RequestDisconnect returns a
 * PacketCode, the key type that GetRequestResponse, SetRequestResponse, GetErrorIssue and the
 * Is...RequestResponse checks take, so a caller can keep the code and poll its RequestState of
 * NoInput, Waiting, Success or Failed. Server-pushed events are tracked apart from requests, keyed
 * by EventCode with an EventState of NoInput or Raised. Apart from TimeUntilStart, every property
 * is read-only, so all other state changes go through methods.
 */
using com.garnorex.auth;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Network
{
	public interface ICLListener
	{
		/// <summary>
		/// Init takes the online flag, and SetOnline takes it again later; IsOnLine is the
		/// read-only property beside them.
		/// </summary>
		void Init(bool bIsOnline);

		void Update();

		void SetOnline(bool bIsOnline);

		bool IsOnLine { get; }

		void SetVersion(string version);

		/// <summary>
		/// Connected and Disconnected are two separate flags rather than one value and its
		/// negation, so check the one that matters; ICLPeer declares the same pair.
		/// </summary>
		bool Connected { get; }

		bool Disconnected { get; }

		string GameServerAddress { get; }

		string GameServerName { get; }

		string PlayerDataServerAddress { get; }

		string FriendServerAddress { get; }

		string FriendServerName { get; }

		string RankingServerAddress { get; }

		string RankingServerName { get; }

		string LoginPlayerID { get; }

		string LoginUserID { get; }

		string JoinPartyID { get; }

		eTEAMID JoinTeamID { get; }

		int JoinFieldNo { get; }

		int FieldRandomSeed { get; }

		bool IsInJoinPlayer { get; }

		bool MatchingComplete { get; }

		FieldState FieldState { get; }

		/// <summary>
		/// This is the only property on the interface with a setter, so callers can write it as
		/// well as read it.
		/// </summary>
		int TimeUntilStart { get; set; }

		GAME_RESULT GameResult { get; }

		List<string> AssignedParties { get; }

		Dictionary<string, PlayerDataBattleMember> BattleMember { get; }

		string[] WestUserIDs { get; }

		string[] EastUserIDs { get; }

		string[] BriefingUserIDs { get; }

		PlayerDataBattleMemberTroop[] BattleTroops { get; }

		int TroopNo { get; }

		int MapID { get; }

		int PartyMax { get; }

		FieldMode FieldMode { get; }

		ResFieldJoin ResFieldJoin { get; }

		int NewestFC { get; }

		int HaveFC { get; }

		int MaxAT { get; }

		Dictionary<int, COneFC> dtFC { get; }

		Dictionary<int, COneAT> dtAT { get; }

		/// <summary>
		/// Returns one COneAT for an int time, the same type dtAT holds; ResetRecvBuff takes and
		/// returns nothing, so it acts only on the implementation's own buffer.
		/// </summary>
		COneAT GetRecv(int time);

		void ResetRecvBuff();

		/// <summary>
		/// Takes a list of COneNotify, the same element type that RequestMoveParty sends.
		/// </summary>
		void SetInitPos(List<COneNotify> lsNotify);

		int StampID { get; }

		Vector3 StampPos { get; }

		int EmotionID { get; }

		int EmotionPartyID { get; }

		eFORCELEAVE_CAUSE ForceLeaveCause { get; }

		string GetGameLogSuffix();

		PlayerDataPlayer PlayerData { get; }

		PlayerDataTroops TroopsData { get; }

		PlayerDataTroopsOrganized TroopsOrganizedData { get; }

		PlayerDataAchievement AchievementData { get; }

		PlayerDataScore ScoreData { get; }

		PlayerDataQuest QuestData { get; }

		PlayerDataBattleMember OwnBattleData { get; }

		PlayerDataCollection CollectionData { get; }

		PlayerDataNickName NickNameData { get; }

		PlayerDataItem ItemData { get; }

		PlayerDataEmotion EmotionData { get; }

		PlayerDataUnitAura UnitAuraData { get; }

		int[] QuestReward { get; }

		ResDsCraftUnit ResultOfCraftUnit { get; }

		ResDsDestroyUnit ResultOfDestroyUnit { get; }

		ResDsGrowUnit ResultOfGrowUnit { get; }

		ResDsAddExtraPotential ResultOfAddExtraPotential { get; }

		bool IsNewAccount { get; }

		string GroupPassword { get; }

		List<GroupMember> GroupMemberList { get; }

		GROUP_NOTIFY ResultOfGroupEntry { get; }

		GROUP_NOTIFY GroupState { get; }

		List<int> GroupListBlue { get; }

		List<int> GroupListRed { get; }

		ResFsClRivalList RivalList { get; }

		ResFsClRivalDetail RivalDetail { get; }

		int FollowCount { get; }

		int FollowerCount { get; }

		int BlackCount { get; }

		int SearchUserID { get; }

		eRESULT_RIVAL RivalResult { get; }

		ResDsTakeMaterial ResultOfTakeMaterial { get; }

		eRESULT_UPGARADE ResultOfUpgradeTank { get; }

		ResC2ClOpenEventList EventBattleOpenList { get; }

		ResRsDailyRank DailyRank { get; }

		ResRsEventRank EventRank { get; }

		ResRsEventRankingRange EventRanking { get; }

		List<int> JoinOrder { get; }

		ResDsClUpdateStorebox UpdateStorebox { get; }

		ResDsClItemboxList ItemboxList { get; }

		ResDsClItemboxGet ItemboxGet { get; }

		ResDsNormalGachaInfo NormalGachaInfo { get; }

		ResDsNormalGacha ResultOfNormalGacha { get; }

		ResFsClFbSupportList SupportList { get; }

		ResDsClFbSupportRecv SupportRecv { get; }

		ResDsClChallengeInfo ChallengeInfo { get; }

		ResDsClSeasonInfo SeasonInfo { get; }

		ResDsClShopInfo ShopInfo { get; }

		bool ViewTwitterReward { get; }

		int[] MapList { get; }

		bool IsSelfLeave { get; }

		/// <summary>
		/// Like the request-state methods below, this lookup is keyed by the PacketCode a Request
		/// method returned.
		/// </summary>
		eERROR_ISSUE_B GetErrorIssue(PacketCode eCode);

		RequestState GetRequestResponse(PacketCode eCode);

		/// <summary>
		/// Writing the state lets a caller put a handled code back to NoInput, so a later poll does
		/// not see the earlier Success or Failed.
		/// </summary>
		void SetRequestResponse(PacketCode eCode, RequestState eState);

		/// <summary>
		/// These three checks return a bool for one PacketCode, sparing a caller from comparing
		/// RequestState values by hand.
		/// </summary>
		bool IsNoRequestedResponse(PacketCode eCode);

		bool IsWaitRequestResponse(PacketCode eCode);

		bool IsReceivedRequestResponse(PacketCode eCode);

		EventState GetEventState(EventCode eCode);

		void SetEventState(EventCode eCode, EventState eState);

		bool IsReceivedEvent(EventCode eCode);

		/// <summary>
		/// Pairs an EventCode with a System.Action callback; events use EventState, which has only
		/// NoInput and Raised, unlike the four request states.
		/// </summary>
		void SetEventAction(EventCode eCode, System.Action action);

		/// <summary>
		/// RequestConnect and RequestDisconnect return void rather than a PacketCode, so their
		/// outcome cannot be polled through GetRequestResponse and can instead be watched through
		/// Connected and Disconnected.
		/// </summary>
		void RequestConnect(string sIPAddr_PortNo, string sServiceName);

		void RequestDisconnect();

		PacketCode RequestPingPong();

		PacketCode RequestLogin();

		PacketCode RequestFieldJoin();

		PacketCode RequestFieldLeave();

		PacketCode RequestAnteJoin();

		PacketCode RequestFieldState();

		PacketCode RequestNewestUpdate();

		PacketCode RequestMoveParty(List<COneNotify> lsSendpartys, byte[] log);

		/// <summary>
		/// battlelog defaults to null, so a result can be submitted without a log.
		/// </summary>
		PacketCode RequestResultSubmit(GAME_RESULT result, byte[] battlelog = null);

		PacketCode RequestBattleMember();

		/// <summary>
		/// field_count is a short and each gauge is a byte, so the type limits each gauge to 0–255.
		/// </summary>
		PacketCode RequestFightGauge(short field_count, byte west_gauge, byte east_gauge);

		/// <summary>
		/// Sends the position as three floats, while StampPos exposes it as a Vector3 beside
		/// StampID.
		/// </summary>
		PacketCode RequestStamp(int stamp_id, float x, float y, float z);

		PacketCode RequestEmotion(int emotion_id);

		PacketCode RequestSelectTroop(int troop_no);

		/// <summary>
		/// gimmick_id is a byte, so only ids 0–255 fit.
		/// </summary>
		PacketCode RequestWeapon(float x, float y, byte gimmick_id);

		/// <summary>
		/// Only garnorex_id is required; region defaults to 1, and fb_id, invite_id and invite_fbid
		/// default to empty strings.
		/// </summary>
		PacketCode RequestC2Login(string garnorex_id, int region = 1, string fb_id = "", string invite_id = "", string invite_fbid = "");

		/// <summary>
		/// event_id defaults to 1 here and in RequestMatchingPoint.
		/// </summary>
		PacketCode RequestMatching(int event_id = 1);

		PacketCode RequestPlayerData();

		PacketCode RequestPlayerNameUpdate(string name);

		PacketCode RequestMatchingPoint(int event_id = 1);

		PacketCode RequestTutorialProgressUpdate(int progress);

		PacketCode RequestFaceIconUpdate(int id);

		PacketCode RequestMessageUpdate(string message);

		PacketCode RequestTroops();

		PacketCode RequestTroopsOrganized();

		PacketCode RequestTroopsUpdate(PlayerDataTroops troops);

		/// <summary>
		/// Unlike the Request methods, this returns void, so it yields no PacketCode to poll.
		/// </summary>
		void SetTroopsTraining(PlayerDataBattleMember battlemember);

		PacketCode RequestOwnBattleData();

		PacketCode RequestQuest();

		PacketCode RequestQuestUpdate(int questID, int score);

		PacketCode RequestQuestStart(int questID);

		PacketCode RequestOpenQuestPurcahse(int questID);

		PacketCode RequestAchievement();

		/// <summary>
		/// There are two overloads: one sends a whole PlayerDataAchievement, the other a single int
		/// id.
		/// </summary>
		PacketCode RequestAchievementUpdate(PlayerDataAchievement achievement);

		PacketCode RequestAchievementUpdate(int id);

		PacketCode RequestScore();

		PacketCode RequestScoreUpdate(PlayerDataScore score);

		PacketCode RequestCollection();

		PacketCode RequestNickName();

		PacketCode RequestNickNameUpdate(int nickname);

		PacketCode RequestEmotionData();

		PacketCode RequestEmotionUpdate(int emotion1, int emotion2, int emotion3);

		PacketCode RequestUnitAura();

		PacketCode RequestItem();

		PacketCode RequestCraftUnit(int skin_id);

		PacketCode RequestDestroyUnit(int[] serial_list);

		PacketCode RequestGrowUnit(int serial, int potential, int level);

		/// <summary>
		/// Takes serials and status bytes in two separate arrays; the byte type limits each status
		/// to 0–255.
		/// </summary>
		PacketCode RequestSetUnitStatus(int[] serial_list, byte[] status_list);

		PacketCode RequestAddExtraPotential(int serial, int lv);

		PacketCode RequestGroupEntry(int event_id, string pass, int group_status);

		PacketCode RequestGroupCancel();

		PacketCode RequestGroupEntryTeam(int team);

		PacketCode RequestRivalList(eRivalStatus status, int page_no);

		PacketCode RequestRivalUpdate(int target_user_id, eRivalStatus status);

		PacketCode RequestRivalDetail(int target_user_id);

		PacketCode RequestRivalCount();

		PacketCode RequestRivalSearch(string player_id);

		PacketCode RequestTakeMaterial();

		PacketCode RequestUpgradeTank();

		PacketCode RequestEventBattleOpenList();

		PacketCode RequestDailyRank();

		PacketCode RequestEventRank(int[] event_id);

		PacketCode RequestEventRankingRange(int event_id);

		/// <summary>
		/// All four parameters have defaults, so a bare call sends false and three zeros.
		/// </summary>
		PacketCode RequestUpdateStorebox(bool isSpecialGacha = false, int exchangeLevel = 0, int exchangeUnitSerial = 0, int exchangePotential = 0);

		PacketCode RequestItemboxList(int page_no);

		PacketCode RequestItemboxGet(int[] list_item_id);

		/// <summary>
		/// Takes only the count; the overload below adds a GachaID.
		/// </summary>
		PacketCode RequestNormalGacha(int count);

		PacketCode RequestNormalGachaInfo();

		PacketCode RequestNormalGacha(int count, int GachaID);

		PacketCode RequestSupportRecv();

		PacketCode RequestSupportSend(int target_user_id, string target_fb_id);

		PacketCode RequestSupportList();

		PacketCode RequestSupportDelete(string target_fb_id);

		PacketCode RequestChallengeInfo();

		PacketCode RequestSeasonInfo();

		PacketCode RequestShopInfo();

		PacketCode RequestLobiReward();

		PacketCode RequestTwitterReward();

		PacketCode RequestTokenShop(int id);

		PacketCode RequestExchangeGachaTicket();

		string GetDebugID();

		PacketCode RequestDToolFieldList();

		PacketCode RequestDToolFieldDetail(int fieldNo);

		ResDToolFieldList DebugDataFieldList { get; }

		ResDToolFieldDetail DebugDataFieldDetail { get; }

		/// <summary>
		/// DumpFC and DumpAT each take a file path and return void.
		/// </summary>
		void DumpFC(string path);

		void DumpAT(string path);

		string GetFCLog();

		/// <summary>
		/// Both replay methods return a bool; LoadReplayData needs a file name, while
		/// SaveReplayData takes none.
		/// </summary>
		bool SaveReplayData();

		bool LoadReplayData(string replayFile);

		string DebugInfo();
	}
}
