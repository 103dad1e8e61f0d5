/*
 * Runs one battle room as a tick-driven state machine. Loop calls Update every m_interval
 * milliseconds, and the room moves from WAIT (troops, slots and NPC assignment are fixed) to GAME
 * (each tick's unit positions are recorded into m_history) to RESULT (submitted results are
 * tallied, scored, ranked and logged) and then back to WAIT for the next round. Players reserve a
 * place, enter the anteroom through AnteroomJoinUser and then take a party slot through
 * FieldJoinUser. The slots live in m_currentParty: the first m_centerUser slots are west and the
 * rest east, and any slot without a human is filled by a ghost from SetupGhost. Client requests
 * write into the shared state that the tick reads, and GetNewestUpdate sends recorded ticks back
 * to clients. Loop's tick and most public entry points take m_sync, so the dictionaries and the
 * party array are changed by one thread at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ord.Common;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Ord.Component.GameSystem
{
    /// <summary>
    /// The field user list m_lstUser holds user IDs in join order and is used by index throughout.
    /// Its first entry is the user who must supply initial positions. The anteroom keeps the
    /// reserved and waiting users separately, until FieldJoinUser moves a user into the field list.
    /// </summary>
    public class Field : RoomBase
    {
        /// <summary>
        /// One gauge report: the west and east gauge values a client saw at a given field count.
        /// DecideFightGauge groups reports that are Equal, and UpdateFightGauge compares late
        /// reports against the decided gauge for the same count.
        /// </summary>
        private class FightGauge
        {
            public int field_count;
            public int west_gauge;
            public int east_gauge;

            /// <summary>
            /// All three fields are compared, so reports for different field counts never agree. A
            /// null argument (no decided gauge) never counts as agreement.
            /// </summary>
            public bool Equal(FightGauge sg)
            {
                if (sg == null)
                {
                    return false;
                }
                return (this.west_gauge == sg.west_gauge && this.east_gauge == sg.east_gauge && this.field_count == sg.field_count);
            }
        }

        /// <summary>
        /// Per-user record created by FieldJoinUser and held in m_dictUserData until the user
        /// leaves or Clean runs. PartyID is the slot index in m_currentParty. JoinTime is the field
        /// count at joining if the game was already running, and 0 for users who joined during
        /// WAIT. Scoring subtracts JoinTime from m_endTime to get the ticks played.
        /// </summary>
        public class FieldUserData
        {
            public int UserID;
            public int PartyID;
            public eTEAMID TeamID;
            public int JoinTime;
            public int Level;
            public DateTime JoinDateTime;
        }

        private readonly int m_fieldNo;

        /// <summary>
        /// Compared against m_fieldCount, which advances once per tick, so in practice this limit
        /// is a tick count: with the default 333 ms interval, 900 ticks last about 300 seconds.
        /// </summary>
        private int m_gameTime = 900;   // フィールドの経過時間(対戦時間)(秒)
        /// <summary>
        /// WaitUpdate counts this in ticks too. Offline rooms set it to 0 in the constructor, so
        /// their game can start as soon as initial positions arrive.
        /// </summary>
        private int m_waitTime = 50;    // 第一戦のみの待ち時間(秒)
        /// <summary>
        /// ResultUpdate waits at most this many ticks for missing results, then scores whatever has
        /// arrived.
        /// </summary>
        private int m_resultTime = 50;  // フィールドの経過時間(リザルト時間)(秒)
        /// <summary>
        /// Tick length in milliseconds for Loop. Scoring turns tick counts into seconds with
        /// m_interval / 1000, e.g. 900 ticks * 0.333 = 299.7, cast to 299.
        /// </summary>
        private int m_interval = 333;
        /// <summary>
        /// Total number of party slots. The constructor may replace it with the event's cap, then
        /// sets m_centerUser to half of it, so m_currentParty, the assignor and all per-slot arrays
        /// have this length.
        /// </summary>
        private int m_maxUser = 30;
        private int m_minUser = 1;
        /// <summary>
        /// Split point between the teams: slots 0 to m_centerUser-1 are west, the rest east. With
        /// 31 slots the integer halving gives 15 west and 16 east.
        /// </summary>
        private int m_centerUser = 15;
        /// <summary>
        /// GameUpdate forces a gauge decision every this many ticks, for the count one interval
        /// back. For example, at field count 300 it decides count 200, unless client reports have
        /// already caused a decision at or after 200.
        /// </summary>
        private int m_gaugeInterval = 100;
        private int m_enterableGauge = 60;
        /// <summary>
        /// IsAvailable refuses new users once a running game's field count is past this value. The
        /// constructor argument overrides the setting's value unless that argument is negative.
        /// </summary>
        private int m_enterableTime = 540;
        /// <summary>
        /// Number of ticks without a new submission that GameUpdate tolerates after the first
        /// result arrives. When the limit is reached, the users who already submitted are forced
        /// out with OVER_RESULT.
        /// </summary>
        private int m_resultWaitLimit = 30;
        /// <summary>
        /// LotTicket does nothing for a player whose ticket count is already at or above this cap.
        /// </summary>
        private int m_maxTicket = 100;   // チケット所持数上限
        /// <summary>
        /// WaitUpdate fixes troops and slots once the wait count exceeds m_waitTime - m_readyTime.
        /// With the defaults 50 and 15, that happens at tick 36.
        /// </summary>
        private int m_readyTime = 15;    // メンバー確定までの秒数

        /// <summary>
        /// Tick counter shared by all three states: wait ticks in WAIT, game ticks in GAME, result
        /// ticks in RESULT. Each state change resets it to 0. During GAME it equals
        /// m_history.Count, which is what lets ticks be used as history indexes.
        /// </summary>
        private int m_fieldCount;       // フィールド(画面移動)カウント

        /// <summary>
        /// Comes from the match range's id_alloc_type, or is Normal when there is none. It decides
        /// how SetupGhost lays out ghosts and which team FieldJoinUser gives a new human.
        /// </summary>
        private eTeamAllocType m_eTeamAllocType;

        /// <summary>
        /// Regenerated for each game in SetNextGameParam and handed to clients in AnteroomJoinUser.
        /// </summary>
        private int m_fieldSeed;    // フィールド同期用乱数のシード

        private readonly FieldMode m_fieldMode;
        private readonly bool m_isOffline;
        /// <summary>
        /// When false, gauge mismatches are only logged and nobody is forced out.
        /// </summary>
        private bool m_bOnForceLeaveByFightGauge;
        /// <summary>
        /// Left null for offline rooms, so their MapID never changes.
        /// </summary>
        private IMapChanger m_MapChanger;
        /// <summary>
        /// Setting queued by ChangeFieldSetting. ResultUpdate applies it between rounds, so a
        /// running game keeps its timings.
        /// </summary>
        private FieldSetting m_ChangeFieldSetting;
        /// <summary>
        /// Only created when an event is given. Without it, ConvertTroops leaves troops unchanged.
        /// </summary>
        private DeckRule m_deckRule;
        /// <summary>
        /// Ends Loop. It is set by Close, by a close after the current battle in ResultUpdate, and
        /// by Loop itself on the way out.
        /// </summary>
        private bool m_bEnd;
        /// <summary>
        /// Becomes true when the first field user sends initial positions during WAIT. WaitUpdate
        /// will not start GAME until it is set, and Clean clears it for every round.
        /// </summary>
        private bool m_bInitPos;
        /// <summary>
        /// True once WaitUpdate has applied troop changes and broadcast the slot list for this
        /// round. FieldJoinUser then puts a returning user back into their own ghost slot, and
        /// SelectTroop stops accepting changes.
        /// </summary>
        private bool m_bEndGrouping;
        /// <summary>
        /// Set by CloseAfterCurrentBattle. ResultUpdate checks it after scoring, forces everyone
        /// out and ends the loop.
        /// </summary>
        private bool m_bClose;
        /// <summary>
        /// Per-slot live state. InitPartyArray writes fields into fresh array elements without
        /// constructing them, so UNIT_POSITION must be a value type. That is why the Clone in
        /// GameUpdate is a real snapshot that later tap resets do not touch.
        /// </summary>
        private UNIT_POSITION[] m_currentParty;
        /// <summary>
        /// Set when a human joins or leaves a slot. GameUpdate copies it into m_changeHistory each
        /// tick and then clears it.
        /// </summary>
        private bool m_bUserChange;
        /// <summary>
        /// Packets for the ghosts SetupGhost placed, one per slot. They are sent with human packets
        /// in GetBattleMember and added to the battle log player data.
        /// </summary>
        private Dictionary<byte, object>[] m_aryGhostBattleMemberPacket;
        /// <summary>
        /// Built when a game ends (SetNextGameParam, or Loop if the room stops mid-game) from the
        /// human and ghost packets. SaveBattleLog fills potentials into it and passes it to
        /// BattleLogDelegate.
        /// </summary>
        private PlayerDataBattleMember[] m_aryBattleLogPlayerData;

        /// <summary>
        /// 同期結果記録
        /// </summary>
        private List<UNIT_POSITION[]> m_history = new List<UNIT_POSITION[]>();

        /// <summary>
        /// Runs parallel to m_history: entry i tells whether slot owners changed in tick i, so
        /// GetNewestUpdate can resend the full owner list for that tick.
        /// </summary>
        private List<bool> m_changeHistory = new List<bool>();
        /// <summary>
        /// 対戦員詳細情報記録(PlayerDataDetail型だとG2行列サイズ制限超えてしまうので形を変える)
        /// </summary>
        private Dictionary<int, Dictionary<byte, object>> m_dictBattleMemberPacket = new Dictionary<int, Dictionary<byte, object>>();
        /// <summary>
        /// 行った同部隊変更記録
        /// </summary>
        private Dictionary<int, int> m_dictChangeTroops = new Dictionary<int, int> { };
        /// <summary>
        /// ゲージ記録
        /// </summary>
        private FightGauge m_currentGauge = new FightGauge();

        /// <summary>
        /// フィールド回数ごとのゲージ記録
        /// </summary>
        private Dictionary<int, Dictionary<int, FightGauge>> m_historyGauge = new Dictionary<int, Dictionary<int, FightGauge>>();
        /// <summary>
        /// フィールド回数ごとの決定済みゲージ(戦績用に保存しとく。)
        /// </summary>
        private Dictionary<int, FightGauge> m_dictDecidedGauge = new Dictionary<int, FightGauge>();

        /// <summary>
        /// カレント武器情報記録
        /// </summary>
        private List<ReqWeapon> m_currentWeapon = new List<ReqWeapon>();
        /// <summary>
        /// 武器情報記録
        /// </summary>
        private Dictionary<int, Dictionary<byte, object>[]> m_historyWeapon = new Dictionary<int, Dictionary<byte, object>[]>();

        /// <summary>
        /// Raw battle-log bytes per user. UnitUpdate and SubmitResult append to them, and
        /// SaveBattleLog compares their contents. FieldJoinUser replaces a user's stream and Clean
        /// closes them all.
        /// </summary>
        private Dictionary<int, MemoryStream> m_dictBattleLog = new Dictionary<int, MemoryStream>();
        /// <summary>
        /// Header of the round's battle log. A new one is made in Clean, and date_wait, date_start
        /// and the end fields are filled as the states change.
        /// </summary>
        private clsBattleLog m_clsBattleLog = new clsBattleLog();
        /// <summary>
        /// Per-user battle-log row keyed by user ID, holding join and leave ticks, result, rank and
        /// ticket flag.
        /// </summary>
        private Dictionary<int, clsBattleLogPlayer> m_dictBattleLogPlayer = new Dictionary<int, clsBattleLogPlayer>();

        /// <summary>
        /// Holds reserved and waiting users before they join the field, and receives the same ready
        /// and result broadcasts as the field.
        /// </summary>
        private Anteroom m_anteroom = new Anteroom();

        /// <summary>
        /// Static hooks shared by all Field instances and set by the hosting code. Most call sites
        /// check for null and then skip the step or fall back to a default: pick count 2, empty
        /// deck rule, no bonus time.
        /// </summary>
        public static BattleLogDelegate BattleLogDelegate;
        public static CheckChallengeDelegate CheckChallengeDelegate;
        public static CheckChallengeBeforeBattleDelegate CheckChallengeBeforeBattleDelegate;
        public static Func<SeasonData> GetSeasonDelegate;
        public static Action<PlayerDataSet, SeasonData> CheckSeasonDelegate;
        public static Func<DateTime, DateTime, bool> CheckBonusTimeDelegate;
        public static Func<int, string> GetDeckRuleDelegate;
        public static Func<int> GetBonusPickNumberDelegate;

        /// <summary>
        /// One result per user, keyed by user ID. SubmitResult keeps only the first submission, and
        /// the number of entries drives the end of GAME and the end of RESULT.
        /// </summary>
        private Dictionary<int, GAME_RESULT> m_dictResult = new Dictionary<int, GAME_RESULT>();
        /// <summary>
        /// Room-wide outcome produced by CalcResult, or a NULL_TEAM result when no usable
        /// submissions remain. Prize picks are written into it.
        /// </summary>
        private GAME_RESULT m_result;
        /// <summary>
        /// Ticks since the last result submission. SubmitResult resets it to 0 and GameUpdate
        /// compares it with m_resultWaitLimit.
        /// </summary>
        private int m_resultWaitCount;

        /// <summary>
        /// Used for ticket draws and prize picks, both of which run under m_sync.
        /// </summary>
        private Random m_rand = new Random();

        private FieldState m_fieldState;

        private string m_strGameStartTime = "";
        /// <summary>
        /// Field count at which the last game ended. Scoring subtracts JoinTime from it to get the
        /// ticks a user played, and it becomes fc_leave for users still present at the end.
        /// </summary>
        private int m_endTime;

        private Dictionary<int, FieldUserData> m_dictUserData = new Dictionary<int, FieldUserData>();
        /// <summary>
        /// Counts ticks during which a reserved user had no peer. CheckConnections removes the user
        /// once the count reaches 30.
        /// </summary>
        private Dictionary<int, int> m_dictDisConnCount = new Dictionary<int, int>();

        public int FieldNo { get { return this.m_fieldNo; } }
        private int MapID { get; set; }
        /// <summary>
        /// The previous game's map. RoomLog uses it during RESULT and SaveBattleLog uses it because
        /// SetNextGameParam has already moved MapID on to the next map when a game ends.
        /// </summary>
        private int LastMapID { get; set; }
        private clsEmMatchRange m_emMatchRange { get; set; }
        private clsEmEvent m_emEvent { get; set; }
        /// <summary>
        /// Text of the match range's point bounds, such as "100-200", used only in room logs.
        /// </summary>
        private string m_strMatchRange { get; set; }

        public int EventID { get; private set; }
        public FieldMode FieldMode { get { return this.m_fieldMode; } }
        public int GameCount { get; private set; }
        public int WestWinCount { get; private set; }
        public int EastWinCount { get; private set; }
        public bool IsStarting { get { return (m_fieldState == FieldState.GAME); } }
        /// <summary>
        /// Game generation number. It starts at 1 and grows in SetNextGameParam. AnteroomJoinUser
        /// hands it out, and FieldJoinUser rejects a join whose echoed check_id does not match,
        /// which turns away users who entered the anteroom for an earlier game.
        /// </summary>
        public int CheckID { get; private set; }
        /// <summary>
        /// Reset in SetNextGameParam when a game ends, so after that point it holds the end time of
        /// the previous game rather than the start of the next one.
        /// </summary>
        public DateTime GameStartTime { get; private set; }


        /// <summary>
        /// Season fetched by CalcGodLevel and read by CreateDailyRankingPacket in the same result
        /// step. It keeps the last value when no season is returned.
        /// </summary>
        private SeasonData m_season;

        /// <summary>
        /// Maps slots to the human slot that controls them. Clean rebuilds it each round, and
        /// FieldJoinUser and leaveUser add and remove players. UnitUpdate uses it to decide whose
        /// positions a sender may write.
        /// </summary>
        private INPCAssignor m_assignor;

        protected object m_sync = new object();

        // NPCアサイン
        private void NPCAssignBroadCast()
        {
            // Only slots held by humans get an event. Each receives the NPC list the assignor
            // holds for that slot. Callers run this after grouping, after a late join and after
            // each leave, so every remaining human hears about reassignments.
            foreach (UNIT_POSITION party in this.m_currentParty)
            {
                if (ePLAYERTYPE.HUMAN_PLAYER != party.player_type)
                    continue;

                EvNPCAssign ev = new EvNPCAssign();
                ev.list_npc = this.m_assignor.GetNPCList(party.party_id);
                // Users without a live peer are skipped silently. They still get the current list
                // the next time this method runs.
                IOrdPeer peer = ServerData.Instance.m_GameParamMgr.GetPeer(party.user_id);
                if (null != peer)
                {
                    peer.SendEvent(ev);
                }
            }
        }

        private void NotifyInitPosEvent(int userID)
        {
            // Asks the user to send initial unit positions. FieldJoinUser sends it only to the
            // first user of a waiting room, and that user's UnitUpdate then sets m_bInitPos.
            IOrdPeer peer = ServerData.Instance.m_GameParamMgr.GetPeer(userID);
            if (null != peer)
            {
                EvInitPos ev = new EvInitPos();
                peer.SendEvent(ev);
            }
        }

        private void ResultBroadCast(bool bSelfLeave = false)
        {
            // Each field user first gets the room-wide result. Users with an entry in m_dictResult
            // instead see the victory team and type they submitted, plus the points computed for
            // them.
            for (int i = 0; i < m_lstUser.Count; i++)
            {
                EvResult ev = new EvResult
                {
                    victory_team = this.m_result.VictoryTeam,
                    victory_type = this.m_result.VictoryType,
                    field_mode = this.m_fieldMode,
                    prizewinner_pid = this.m_result.prizewinner_pid,
                    bSelfLeave = bSelfLeave
                };

                int id = m_lstUser[i];
                if (this.m_dictResult.ContainsKey(id))
                {
                    GAME_RESULT result = this.m_dictResult[id];
                    ev.victory_team = result.VictoryTeam;
                    ev.victory_type = result.VictoryType;
                    ev.SetPoint(result);
                }

                IOrdPeer peer = ServerData.Instance.m_GameParamMgr.GetPeer(id);
                if (null != peer)
                {
                    peer.SendEvent(ev);
                }
            }
        }

        private void ForceLeave(int userID, eFORCELEAVE_CAUSE cause, bool sendEvent = true)
        {
            try
            {
                // Logs first, so the cause is recorded even if a later step throws.
                FieldInfoLog(string.Format("Field::ForceLeave - field_no={0}, user_id={1}, cause={2}", this.m_fieldNo, userID, cause), userID);

                // Removes the user from the field, anteroom, results and slot, so the remaining
                // steps only deal with the connection.
                this.leaveUser(userID);

                if (sendEvent)
                {
                    IOrdPeer peer = ServerData.Instance.m_GameParamMgr.GetPeer(userID);
                    if (null != peer)
                    {
                        // Clears the peer's user ID before the event is sent, which detaches the
                        // connection from this user.
                        peer.UserID = 0;
                        EvForcedLeave ev = new EvForcedLeave();
                        ev.cause = cause;
                        peer.SendEvent(ev);
                    }
                }
                // Registered with the server after every forced leave, whether or not an event was
                // sent.
                ServerData.Instance.AddRemoveUser(userID);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so callers that loop over many users go on to
                // the next one.
                Log.Error("Exception=>Field::ForceLeave " + this.FieldNo.ToString());
                Log.Error(e.Message + e.StackTrace);
            }
        }

        private eTEAMID GetTeamID(int UserID)
        {
            // Users without field data get NULL_TEAM, so Stamp and Emotion from them reach nobody.
            eTEAMID team = eTEAMID.NULL_TEAM;

            FieldUserData data;
            if (this.m_dictUserData.TryGetValue(UserID, out data))
            {
                team = data.TeamID;
            }

            return team;
        }

        private eTEAMID DecideTeam()
        {
            // Counts are of HUMAN_PLAYER slots only: ghosts and NPCs do not make a team fuller.
            int westCount = this.GetUserCount(0, this.m_centerUser);
            int eastCount = this.GetUserCount(this.m_centerUser, this.m_maxUser);

            // West wins ties, e.g. 3 west and 3 east goes west, while 4 and 3 goes east. NULL_TEAM
            // means both halves are full.
            if (westCount <= eastCount && westCount < m_centerUser)
                return eTEAMID.WEST_TEAM;
            else if (eastCount < m_centerUser)
                return eTEAMID.EAST_TEAM;
            else
                return eTEAMID.NULL_TEAM;
        }

        private eTEAMID DecideTeamByAverageLevel(int level)
        {
            int westCount = this.GetUserCount(0, this.m_centerUser);
            int eastCount = this.GetUserCount(this.m_centerUser, this.m_maxUser);

            // Only equal head counts are balanced by level. Otherwise the smaller team takes the
            // user, as the later branches show.
            if (westCount == eastCount && westCount < this.m_centerUser)
            {
                // With both teams empty there is no average to compare, and dividing by eastCount
                // would fail, so west is used.
                if (westCount == 0)
                    return eTEAMID.WEST_TEAM;
                // Level sums come from m_dictUserData by team, while the head counts come from
                // human slots, so both describe the players currently registered in the field.
                int westLvSum = this.m_dictUserData.Where(x => x.Value.TeamID == eTEAMID.WEST_TEAM).Sum(x => x.Value.Level);
                int eastLvSum = this.m_dictUserData.Where(x => x.Value.TeamID == eTEAMID.EAST_TEAM).Sum(x => x.Value.Level);

                // Each diff is the gap between team averages if the newcomer joined that side.
                // Example: west has 2 players with sum 20, east 2 with sum 30, newcomer level 12.
                // diffWest = |32/3 - 15| = 4.33 and diffEast = |42/3 - 10| = 4, so the user goes
                // east.
                float diffWest = Math.Abs((float)(westLvSum + level) / (westCount + 1) - (float)eastLvSum / eastCount);
                float diffEast = Math.Abs((float)(eastLvSum + level) / (eastCount + 1) - (float)westLvSum / westCount);

                FieldInfoLog(string.Format("Field::DecideTeamByAverageLevel - DiffInCaseWest={0}, DiffInCaseEast{1}", diffWest, diffEast));

                if (diffWest == diffEast)
                {
                    return eTEAMID.WEST_TEAM; // 共にレベル差なし=>どちらのチームに入っても同じなのでウエストチームにしとく
                }

                return diffWest < diffEast ? eTEAMID.WEST_TEAM : eTEAMID.EAST_TEAM;
            }
            else if (westCount < eastCount && westCount < this.m_centerUser)
            {
                return eTEAMID.WEST_TEAM;
            }
            else if (eastCount < this.m_centerUser)
            {
                return eTEAMID.EAST_TEAM;
            }
            else
            {
                return eTEAMID.NULL_TEAM;
            }
            
        }

        private void RoomLog(string action, string log = "")
        {
            // During RESULT the game that just ended played on LastMapID, because MapID has
            // already moved on.
            int mapId = (m_fieldState == FieldState.RESULT) ? LastMapID : MapID;
            GMLog.RoomLog(this.FieldNo, this.GameCount, mapId, this.EventID, m_strMatchRange, action, log);
        }
        private void SaveBattleLog()
        {
            // Offline rooms never write battle logs.
            if (m_isOffline)
            {
                return;
            }
            try
            {
                // Each user's log bytes go to the checker, and the index CheckData returns for
                // that content is stored as the player's log_index, so players with identical logs
                // share an index.
                BattleLogChecker checker = new BattleLogChecker();
                foreach (var dat in m_dictBattleLog)
                {
                    MemoryStream memStream = dat.Value;
                    Int32 uid = dat.Key;
                    byte data_no = (byte)checker.CheckData(memStream.ToArray());

                    clsBattleLogPlayer bp;
                    if (m_dictBattleLogPlayer.TryGetValue(uid, out bp))
                    {
                        bp.log_index = data_no;
                    }
                }
                // Index of the log content that most players sent.
                int mostIndex = (byte)checker.GetMostIndex();
                List<byte[]> listData = checker.GetUniquDataList();

                // Puts the most common log at position 0 and remaps indexes to match. Example:
                // logs B, A, A give indexes 0, 1, 1 and mostIndex 1. After the swap, A is at 0:
                // players that had 1 get 0, and the player that had 0 gets 1.
                if (mostIndex > 0)
                {
                    //先頭になるのが最多で送信するデータ。log_indexを0に統一する。
                    byte[] temp = listData[mostIndex];
                    listData[mostIndex] = listData[0];
                    listData[0] = temp;
                    foreach (var item in m_dictBattleLogPlayer.Values)
                    {
                        if (item.log_index == 0)
                        {
                            item.log_index = (byte)mostIndex;
                        }
                        else if (item.log_index == mostIndex)
                        {
                            item.log_index = 0;
                        }
                    }
                }

                m_clsBattleLog.map_id = LastMapID;
                m_clsBattleLog.cnt_join = m_dictBattleLogPlayer.Count;
                // m_result can be null if the room stops before any result was calculated. The
                // victory byte is then left unset.
                if (m_result != null)
                    m_clsBattleLog.victory = (byte)m_result.VictoryTeam;
                m_clsBattleLog.date_end = DateTime.Now;

                // Users still in the field at the end get fc_leave = m_endTime. Users who left
                // earlier already had fc_leave set by leaveUser. This runs before Clean, so
                // m_dictUserData is still filled.
                foreach (int user_id in m_dictUserData.Keys)
                {
                    int uid = (int)user_id;
                    clsBattleLogPlayer player;
                    if (m_dictBattleLogPlayer.TryGetValue(uid, out player))
                    {
                        player.fc_leave = m_endTime;
                    }
                }

                foreach (PlayerDataBattleMember pdbm in m_aryBattleLogPlayerData)
                {
                    // One potential triple per collected unit, read from the unit master. A unit
                    // missing from the master leaves a null entry in the array.
                    pdbm.aryInitPotential = new short[pdbm.aryCollectNo.Length][];
                    for (int i = 0; i < pdbm.aryCollectNo.Length; i++)
                    {
                        MUnitMasterData unitMaster;
                        if (MUnitMaster.Instance.TryGetMasterData((int)pdbm.aryCollectNo[i], out unitMaster))
                        {
                            pdbm.aryInitPotential[i] = new short[] { 
                                (short)unitMaster.Pote1_no, 
                                (short)unitMaster.Pote2_no, 
                                (short)unitMaster.Pote3_no 
                            };
                        }
                    }
                }

                // The log is handed to the hook only. Without a hook, nothing is stored.
                if (BattleLogDelegate != null)
                {
                    BattleLogDelegate(m_clsBattleLog, m_dictBattleLogPlayer.Select(x => x.Value).ToArray(), checker.GetUniquDataList(), m_aryBattleLogPlayerData);
                }

            }
            catch (Exception e)
            {
                Log.Error(e.Message + e.StackTrace);
            }
        }

        private void FieldInfoLog(string message)
        {
            // Appends field number, game count and current field count to every info line, so
            // lines from different rooms and rounds can be told apart.
            Log.Info(message + string.Format(" [field_no={0}, game_count={1}, fc={2}]", this.m_fieldNo, this.GameCount, this.m_fieldCount));
        }

        private void FieldInfoLog(string message, int user_id)
        {
            Log.Info(message + string.Format(" [field_no={0}, game_count={1}, fc={2} user_id={3}]", this.m_fieldNo, this.GameCount, this.m_fieldCount, user_id));
        }

        /// <summary>
        /// Settings are applied in a fixed order, and each step can overwrite the one before: the
        /// FieldSetting, then enterable_time (unless negative), then min_user, then the event's min
        /// and max user counts. Only after that are m_centerUser, the assignor and the party array
        /// sized from the final m_maxUser, so the order must be kept.
        /// </summary>
        public Field(int fieldNo, ref Dictionary<int, clsEmMapCycle> dic_map, bool offline = false, FieldSetting setting = null,
            Ord.Common.FieldMode mode = FieldMode.GodLevel, int event_id = 0, clsEmEvent emEvent = null, clsEmMatchRange matchRange = null, int max_user = 0,
            int enterable_time = 540 /*60秒短縮*/, int min_user = 1)
        {
            this.m_fieldNo = fieldNo;

            this.SetFieldSetting(setting);

            // The default argument of 540 is not negative, so a setting's EnterableTime only
            // survives when the caller passes a negative value.
            if (enterable_time >= 0)
            {
                this.m_enterableTime = enterable_time;
            }

            // Always overwrites the MinUser just copied from the setting.
            this.m_minUser = min_user;

            this.m_fieldState = FieldState.WAIT;

            this.m_fieldMode = mode;

            this.EventID = event_id;

            m_emMatchRange = matchRange;
            if (m_emMatchRange != null)
            {
                m_strMatchRange = m_emMatchRange.pt_lower + "-" + m_emMatchRange.pt_upper;
                m_eTeamAllocType = (eTeamAllocType)m_emMatchRange.id_alloc_type;
            }
            else
            {
                m_eTeamAllocType = eTeamAllocType.Normal;
            }

            bool IsMapRandom = false;
            // Map used when no event names one.
            int mapID = 2;

            if (emEvent != null)
            {
                this.m_minUser = emEvent.cnt_room_min_user;
                this.m_maxUser = emEvent.cnt_room_max_user;
                // A max_user of 0 means the event's own cap is used.
                if (max_user != 0)
                {
                    this.m_maxUser = max_user;
                }

                IsMapRandom = emEvent.is_map_random;
                // Parsing throws on a non-numeric default map, and that stops construction.
                mapID = Int32.Parse(emEvent.default_map);
                m_emEvent = emEvent;
                FieldInfoLog("Field m_emEvent!=null");
                // Without a deck-rule hook an empty rule is built, so event rooms always have a
                // m_deckRule object.
                if (GetDeckRuleDelegate != null)
                {
                    this.m_deckRule = new DeckRule(GetDeckRuleDelegate(m_emEvent.id_deck));
                }
                else
                {
                    this.m_deckRule = new DeckRule("");
                }
            }

            // Must follow every change to m_maxUser, e.g. 30 slots give 15 per team.
            this.m_centerUser = this.m_maxUser / 2;

            this.m_assignor = new NPCAssignor(this.m_maxUser);

            this.m_isOffline = offline;
            // Offline rooms skip the wait time. Further down they also skip the map changer,
            // ghosts, challenge checks, ranking packets and battle logs.
            if (offline)
            {
                this.m_waitTime = 0;
            }

            // Builds the empty slot array; SetupGhost then fills it.
            this.InitPartyArray();

            // Seed for the first game. Later games get a new one in SetNextGameParam.
            this.MakeRandomSeedValue();

            this.CheckID = 1;

            

            this.GameStartTime = DateTime.Now;
            this.m_strGameStartTime = this.GameStartTime.ToString("yyyyMMdd_HHmmss");

            

            // ログ生成
            this.m_clsBattleLog.date_wait = DateTime.Now;
            int matchRangeID = 0;
            if (matchRange != null)
            {
                matchRangeID = matchRange.id;
                FieldInfoLog(string.Format("mr={0},{1},{2},{3},{4},{5},{6},{7}", matchRange.id,
                    matchRange.id_alloc_type, matchRange.id_evd_base, matchRange.id_range, matchRange.pt_lower, matchRange.pt_upper, matchRange.date_start, matchRange.date_end
                    ));
            }
            if (dic_map != null)
            {
                foreach (var item in dic_map)
                {
                    FieldInfoLog(string.Format("mc={0},{1},{2},{3},{4},{5}", (int)item.Key, item.Value.id, item.Value.id_evd_base, item.Value.id_evd_matching_range, (string)item.Value.map_cycle, item.Value.target_range));
                }
            }

            if (!offline)
            {
                // The map changer gets its first map here and a new one at the end of each game.
                // Only online rooms have one.
                this.m_MapChanger = new EventMapChanger(event_id, mapID, ref dic_map, IsMapRandom, matchRangeID);
                this.MapID = this.m_MapChanger.GetNextMapId();
                FieldInfoLog(string.Format("NextMap={0}, FieldNo={1}", this.MapID, fieldNo));
            }

            // Runs after the party array exists. Online rooms read the match range's point bounds
            // here, so they rely on matchRange being given.
            SetupGhost();

            FieldInfoLog(string.Format("Field - mode={0}", this.m_fieldMode));
        }

        private void SetFieldSetting(FieldSetting setting)
        {
            // A null setting keeps all current values. m_maxUser is never changed here, so the
            // slot layout stays fixed for the life of the room.
            if (setting != null)
            {
                this.m_gameTime = setting.GameTime;
                this.m_waitTime = setting.WaitTime;
                this.m_resultTime = setting.ResultTime;
                this.m_interval = setting.Interval;
                this.m_gaugeInterval = setting.GaugeInterval;
                this.m_enterableGauge = setting.EnterableGauge;
                this.m_enterableTime = setting.EnterableTime;
                // Any non-zero value turns on forced leaving for gauge mismatches.
                this.m_bOnForceLeaveByFightGauge = setting.ForceLeaveByFightGauge != 0;
                this.m_readyTime = setting.ReadyTime;
                this.m_maxTicket = setting.MaxTicket;
                this.m_minUser = setting.MinUser;
            }
        }

        public void Loop()
        {
            // Time subtracted from each sleep, so Loop wakes a little before the next tick is due.
            long sleepTime = 15;  // ループ内軽量化処理を吸収(ms)

            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Between ticks Loop spins with Sleep(0) until the stopwatch reaches m_interval.
                // It then restarts the stopwatch, runs one tick and connection check, and sleeps
                // m_interval - 15 ms. With 333 ms it sleeps 318 ms and spins for the rest.
                while (!this.m_bEnd)
                {
                    if (sw.ElapsedMilliseconds >= this.m_interval)
                    {
                        sw.Stop();
                        // The stopwatch is restarted before the tick's work, so the time spent in
                        // Update counts toward the next interval and ticks keep a steady pace.
                        sw.Reset();
                        sw.Start();

                        this.Update();
                        this.CheckConnections();
                        Thread.Sleep((int)(this.m_interval - sleepTime));
                    }
                    else
                    {
                        Thread.Sleep(0);
                    }
                }

                // A room stopped in the middle of a game still builds its log player data and
                // saves the partial battle log.
                if (this.m_fieldState == FieldState.GAME)
                {
                    try
                    {
                        if ((m_aryGhostBattleMemberPacket != null) && (m_dictBattleMemberPacket != null))
                        {
                            m_aryBattleLogPlayerData = new PlayerDataBattleMember[m_aryGhostBattleMemberPacket.Length + m_dictBattleMemberPacket.Count];
                            // Human packets come first and ghost packets after them, the same
                            // order SetNextGameParam uses.
                            m_aryBattleLogPlayerData = m_dictBattleMemberPacket.Select(x => new PlayerDataBattleMember(x.Value, (byte)0)).Concat(m_aryGhostBattleMemberPacket.Select(x => new PlayerDataBattleMember(x, (byte)0))).ToArray();
                        }
                        this.SaveBattleLog();
                    }
                    catch (Exception e)
                    {
                        Log.Error("Exception=>Field::Loop - End - SaveBattleLog - field_no=" + this.FieldNo);
                        Log.Error(e.Message + "\r\n" + e.StackTrace);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Fatal("Exception=>Field::Loop - field_no=" + this.FieldNo);
                Log.Fatal(e.Message + "\r\n" + e.StackTrace);

                // Failure path: the room is marked ended and every reserved user is forced out
                // with INTERNAL_ERROR.
                lock (this.m_sync)
                {
                    this.m_bEnd = true;
                    foreach (int id in m_anteroom.GetReservedUserArray())
                    {
                        this.ForceLeave(id, eFORCELEAVE_CAUSE.INTERNAL_ERROR, true);
                    }
                }
            }

            // Runs on every exit path, so even after a normal Close, users still reserved receive
            // an INTERNAL_ERROR forced leave.
            lock (this.m_sync)
            {
                this.m_bEnd = true;
                foreach (int id in m_anteroom.GetReservedUserArray())
                {
                    this.ForceLeave(id, eFORCELEAVE_CAUSE.INTERNAL_ERROR, true);
                }
            }
            
        }
        public void Update()
        {
            // The whole tick runs under m_sync, so request handlers never see a state change
            // halfway through.
            lock (this.m_sync)
            {
                switch (this.m_fieldState)
                {
                    case FieldState.GAME:
                        this.GameUpdate();
                        break;

                    case FieldState.RESULT:
                        this.ResultUpdate();
                        break;

                    case FieldState.WAIT:
                        this.WaitUpdate();
                        break;
                }
            }
        }

        private void GameUpdate()
        {
            // The game runs through field counts 0 to m_gameTime inclusive, which gives 901
            // snapshots. The next tick goes to the timeout branch.
            if (m_fieldCount <= m_gameTime)
            {
                // Snapshot is taken before the per-tick flags are cleared. Its index in m_history
                // equals the current m_fieldCount.
                this.m_history.Add((UNIT_POSITION[])this.m_currentParty.Clone());
                for (int i = 0; i < m_currentParty.Length; i++)
                {
                    // UnitUpdate ORs tap and lag bits into the slots, so they are cleared each
                    // tick to start the next one fresh.
                    m_currentParty[i].tap = 0;
                    m_currentParty[i].lag_compensation = 0;
                }
                this.m_changeHistory.Add(this.m_bUserChange);
                this.m_bUserChange = false;

                if (m_currentWeapon.Count > 0)
                {
                    // Weapon requests received since the last tick are filed under this tick's
                    // count, the same index as the snapshot just stored.
                    m_historyWeapon.Add(m_fieldCount, m_currentWeapon.Select(x => (Dictionary<byte, object>)x.GetPacket()).ToArray());
                    m_currentWeapon = new List<ReqWeapon>();
                }

                // Decides the gauge one interval back, for clients that never sent enough reports.
                // It is skipped at count 0 and at the first interval, and skipped when a
                // report-driven decision already reached that count.
                if (m_fieldCount % m_gaugeInterval == 0)
                {
                    if (m_fieldCount > m_gaugeInterval)
                    {
                        int fc = m_fieldCount - m_gaugeInterval;
                        if (m_currentGauge.field_count < fc)
                        {
                            try
                            {
                                this.DecideFightGauge(fc);
                            }
                            catch (Exception e)
                            {
                                Log.Error("Exception=>Field::GameUpdate - DecideSpiritGauge - fc=" + fc);
                                Log.Error(e.Message + e.StackTrace);
                            }
                        }
                    }
                }

                this.m_fieldCount++;

                // More than half of the field users must have submitted: 3 of 5, or 3 of 4.
                if (this.m_dictResult.Count > (m_lstUser.Count / 2))
                {
                    this.ChangeFieldState(FieldState.RESULT);
                    // Next-game values (map, seed, check ID, start time) are prepared as soon as
                    // the game ends. m_endTime is taken before the counter is reset.
                    SetNextGameParam();
                    this.m_endTime = m_fieldCount;
                    this.m_fieldCount = 0;
                    this.m_resultWaitCount = 0;
                }

                // After the first result, count ticks without a new one. When m_resultWaitLimit is
                // reached, the users who already submitted are forced out, which also removes
                // their results.
                if (this.m_dictResult.Count > 0)
                {
                    if (this.m_resultWaitCount < m_resultWaitLimit)
                    {
                        this.m_resultWaitCount++;
                    }
                    else
                    {
                        foreach (int uid in this.m_dictResult.Keys.ToList())
                        {
                            this.ForceLeave(uid, eFORCELEAVE_CAUSE.OVER_RESULT, true);
                        }
                        this.m_resultWaitCount = 0;
                    }
                }
            }
            else
            {
                // Time is up: results that arrive later are handled in RESULT.
                this.ChangeFieldState(FieldState.RESULT);
                SetNextGameParam();
                this.m_endTime = m_fieldCount;
                this.m_fieldCount = 0;
                this.m_resultWaitCount = 0;
            }
        }

        private void ResultUpdate()
        {
            // Waits until every field user has submitted or m_resultTime ticks have passed,
            // whichever comes first.
            if ((this.m_dictResult.Count >= this.m_lstUser.Count) || (m_fieldCount >= m_resultTime))
            {
                // 回線切断などの原因で結果を送ってこないユーザーは削除
                this.CheckResult();
                // Scoring only runs when at least one result with a team is left.
                if (this.m_dictResult.Count > 0)
                {
                    this.CalcResult();
                    // Bonus winners are drawn only in world battles, and only when the bonus hook
                    // accepts the time window. That window starts at GameStartTime, which was
                    // reset when the game ended.
                    if (IsWorldBattle() && CheckBonusTimeDelegate != null && CheckBonusTimeDelegate(GameStartTime, DateTime.Now))
                    {
                        PickPrizeWinner(ref m_result);
                    }
                    switch (m_fieldMode)
                    {
                        // マラソンと神バトルはシステム的に同じ
                        case FieldMode.GodLevel:
                        case FieldMode.Marathon:
                            this.CalcGodLevel();
                            break;

                        case FieldMode.GodRank:
                            this.CalcGodRankPoint();
                            break;

                        case FieldMode.BestPoint3:
                            this.CalcBestPoint();
                            break;
                        case FieldMode.BestPoint5:
                            this.CalcBestPoint(true);
                            break;
                    }

                    if (!m_isOffline)
                    {
                        // シーズンランキングや神バトルランキングにスコアを飛ばす
                        if (IsWorldBattle())
                        {
                            // World battles feed the daily ranking and other events feed the event
                            // ranking. Offline rooms feed neither.
                            CreateDailyRankingPacket();
                        }
                        else
                        {
                            CreateEventRankingPacket();
                        }
                    }
                }
                else
                {
                    // Nobody gave a usable result: no winner and no scoring.
                    this.m_result = new GAME_RESULT{VictoryTeam = eTEAMID.NULL_TEAM, VictoryType = eVICTORY_TYPE.VICTORY};
                }

                // ロビーにリザルトを伝える
                EvResult ev = new EvResult { victory_team = this.m_result.VictoryTeam, victory_type = this.m_result.VictoryType, field_mode = this.m_fieldMode };
                // The anteroom gets only the bare outcome, while field users also get their points
                // through ResultBroadCast.
                this.m_anteroom.BroadCast(ev);

                bool bSelfLeave = false;

                // Fewer users are waiting for the next round than the room needs, and clients are
                // told so through bSelfLeave.
                if (this.m_minUser > this.m_anteroom.ResevedCount)
                {
                    Log.Info(string.Format("ResultUpdate DestroyRoom m_anteroom min={0} ResevedCount={1}", this.m_minUser, this.m_anteroom.ResevedCount));
                    bSelfLeave = true;
                }

                this.ResultBroadCast(bSelfLeave);

                this.RoomLog("game_end", ((int)this.m_result.VictoryTeam) + "," + ((int)this.m_result.VictoryType));


                // Must come before Clean, which closes the log streams and replaces the log
                // objects.
                SaveBattleLog();

                // リザルト終了
                this.ChangeFieldState(FieldState.WAIT);
                this.m_fieldCount = 0;
                // Clean empties the field user list and slot data. Only anteroom users carry over
                // to the next round.
                this.Clean();
                m_clsBattleLog.date_wait = DateTime.Now;

                if (this.m_bClose)
                {
                    this.ForceLeaveAllUser(eFORCELEAVE_CAUSE.CLOSE);
                    this.m_bEnd = true;
                    return;
                }

                // A queued setting takes effect from the next wait onward.
                if (this.m_ChangeFieldSetting != null)
                {
                    this.SetFieldSetting(this.m_ChangeFieldSetting);
                    this.m_ChangeFieldSetting = null;
                }
                // Clean rebuilt an empty party array, so ghosts are placed again for the new
                // round.
                this.SetupGhost();

                this.m_anteroom.UpdateRemovableList();

                this.GameCount++;

                // A NULL_TEAM result counts for neither side.
                switch (this.m_result.VictoryTeam)
                {
                    case eTEAMID.WEST_TEAM:
                        this.WestWinCount++;
                        break;

                    case eTEAMID.EAST_TEAM:
                        this.EastWinCount++;
                        break;
                }
            }
            else
            {
                this.m_fieldCount++;
            }
        }

        private void WaitUpdate()
        {
            if (!this.m_bEndGrouping)
            {
                // Grouping runs once per round, on the first wait tick past m_waitTime -
                // m_readyTime.
                if (m_fieldCount > (this.m_waitTime - m_readyTime))
                {
                    // Troop choices made through SelectTroop are applied first, so the packets
                    // sent below reflect them.
                    this.ChangeTroops();

                    this.NPCAssignBroadCast();

                    EvReadyGame ev = new EvReadyGame
                    {
                        list_user = m_currentParty.Select(x => x.user_id).ToArray(),
                        list_player_type = m_currentParty.Select(x => (byte)x.player_type).ToArray()
                    };

                    if (this.m_dictChangeTroops.Count > 0)
                    {
                        // Only users who changed troops get their member packet resent in the
                        // ready event.
                        ev.player_data = this.m_dictChangeTroops.Keys.Select(x => this.m_dictBattleMemberPacket[x]).ToArray();
                    }

                    this.FieldBroadCast(ev);
                    // Both the field and the anteroom learn the final slot owners and player
                    // types.
                    this.m_anteroom.BroadCast(ev);
                    this.m_bEndGrouping = true;
                }

            }

            if (m_fieldCount < m_waitTime)
            {
                this.m_fieldCount++;
            }
            else
            {
                // When the wait ends, online rooms drop anteroom users that the anteroom marks as
                // removable.
                if (!this.m_isOffline)
                {
                    // 途中離脱した異常なユーザーを削除
                    foreach (int uid in this.m_anteroom.GetRemovableList())
                    {
                        this.ForceLeave(uid, eFORCELEAVE_CAUSE.CLOSE, true);
                    }
                }

                // Nobody has joined: the wait starts over without starting a game. m_bEndGrouping
                // stays set, so grouping does not run again in this round.
                if (m_lstUser.Count == 0)
                {
                    this.m_fieldCount = 0;
                    this.m_anteroom.UpdateRemovableList();
                }
                else if (this.m_bInitPos)
                {
                    this.ChangeFieldState(FieldState.GAME);
                    // ログ用に開始時間を記録する
                    this.m_clsBattleLog.date_start = DateTime.Now;
                    this.m_fieldCount = 0;
                }
            }
        }

        private void CheckResult()
        {
            // 勝利/惜敗/反則なのに結果を送ってきていないユーザー
            int[] uids = m_dictResult.Where(x => x.Value.VictoryTeam == eTEAMID.NULL_TEAM).Select(x => x.Key).ToArray();
            for (int i = 0; i < uids.Length; i++)
            {
                FieldInfoLog("Remove Result", uids[i]);
                this.m_dictResult.Remove(uids[i]);
            }
        }
        private void ChangeFieldState(FieldState fieldState)
        {
            FieldInfoLog(string.Format("ChangeFieldState {0} -> {1}", m_fieldState, fieldState));

            this.m_fieldState = fieldState;
        }

        private void ChangeTroops()
        {
            // Applies the last troop each user chose. The chosen troop becomes the user's battle
            // member, the corps number is stored, and the member packet is rebuilt with the deck
            // rule and replaces the user's packet from the anteroom.
            foreach (var pare in this.m_dictChangeTroops)
            {
                int userID = pare.Key;
                int troopNo = pare.Value;

                PlayerDataSet playerDataSet = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(userID);
                if (null != playerDataSet)
                {
                    playerDataSet.m_battlemember.SetTroop(playerDataSet.m_battlemember_troops[troopNo]);
                    playerDataSet.m_player.set_corps_no = troopNo;
                    PlayerDataBattleMember PlayerDataBattleMember = new PlayerDataBattleMember(playerDataSet.m_battlemember);
                    PlayerDataBattleMember.player_type = ePLAYERTYPE.HUMAN_PLAYER;
                    ConvertTroops(ref PlayerDataBattleMember);
                    Dictionary<byte, object> dic = PlayerDataBattleMember.GetPacket();
                    this.m_dictBattleMemberPacket[userID] = dic;
                }
            }
        }

        /// <summary>
        /// The room's winner is decided by vote over the submitted results. Each result counts as
        /// one vote for the team it names, and the battle points of each team's voters are summed.
        /// </summary>
        private void CalcResult()
        {
            GAME_RESULT rst = new GAME_RESULT{VictoryTeam = eTEAMID.NULL_TEAM, VictoryType = eVICTORY_TYPE.VICTORY};

            int westWins = 0;
            int eastWins = 0;
            int westPoint = 0;
            int eastPoint = 0;

            int victoryCount = 0;
            int perfectCount = 0;

            foreach (GAME_RESULT result in this.m_dictResult.Values)
            {
                switch (result.VictoryTeam)
                {
                    default:
                    case eTEAMID.NULL_TEAM:
                        break;

                    case eTEAMID.WEST_TEAM:
                        westWins++;
                        westPoint += result.BattlePoint;
                        break;

                    case eTEAMID.EAST_TEAM:
                        eastWins++;
                        eastPoint += result.BattlePoint;
                        break;
                }
                switch (result.VictoryType)
                {
                    case eVICTORY_TYPE.VICTORY:
                        victoryCount++;
                        break;
                    case eVICTORY_TYPE.PERFECT:
                        perfectCount++;
                        break;
                }
            }

            // A tied vote is settled by the summed points, e.g. 3 to 3 votes with west 500 and
            // east 400 points goes west. Equal points as well give the team of the lowest user ID
            // in the field, or NULL_TEAM if that user has no field data.
            if (westWins == eastWins)
            {
                if (westPoint == eastPoint)
                {
                    int minUid = 0;
                    if (m_lstUser.Count > 0)
                    {
                        minUid = m_lstUser[0];
                        for (int i = 1; i < m_lstUser.Count; i++)
                        {
                            if (minUid > m_lstUser[i])
                            {
                                minUid = m_lstUser[i];
                            }
                        }
                        rst.VictoryTeam = this.GetTeamID(minUid);
                    }
                }
                else
                {
                    rst.VictoryTeam = westPoint > eastPoint ? eTEAMID.WEST_TEAM : eTEAMID.EAST_TEAM;
                }
            }
            else
            {
                rst.VictoryTeam = westWins > eastWins ? eTEAMID.WEST_TEAM : eTEAMID.EAST_TEAM;
            }

            // PERFECT wins only with strictly more PERFECT votes than VICTORY votes. Other victory
            // types are not counted in either tally.
            if (perfectCount > victoryCount)
            {
                rst.VictoryType = eVICTORY_TYPE.PERFECT;
            }
            else
            {
                rst.VictoryType = eVICTORY_TYPE.VICTORY;
            }

            this.m_result = rst;
        }

        private void CalcRank()
        {
            // Rank is 1 plus the number of results with strictly more points, so ties share a
            // rank: 300, 200, 200 give ranks 1, 2, 2.
            foreach (GAME_RESULT result in m_dictResult.Values)
            {
                result.Rank = 1;
                foreach (GAME_RESULT other in m_dictResult.Values)
                {
                    if (other.BattlePoint > result.BattlePoint)
                    {
                        result.Rank++;
                    }
                }
            }
        }

        // 神ランク計算
        private void CalcGodRankPoint()
        {
            // 参加者のレベルの平均値を出す
            int score = 0;
            float field_iv = (float)m_interval / 1000;
            GAME_RESULT result = null;
            int count = 0;
            // First pass: take each player's stored rank (at least 2) and points, and average the
            // ranks.
            foreach (int uid in m_dictResult.Keys)
            {
                result = m_dictResult[uid];
                // ランク計算Utilityに応じて新スコアを算出する。
                PlayerDataSet pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(uid);
                if (pds != null)
                {
                    result.LastGodRank = (pds.m_event_gs.pt_1 >= 2) ? pds.m_event_gs.pt_1 : 2;
                    result.LastRankPoint = pds.m_event_gs.pt_0;
                    score += result.LastGodRank;
                    count++;
                }
            }
            // Integer average: ranks 2, 3 and 5 give 10 / 3 = 3.
            score /= count;

            foreach (int uid in m_dictResult.Keys)
            {
                FieldInfoLog("GodRrankPoint - uid=" + uid, uid);
                result = m_dictResult[uid];
                int rank = result.LastGodRank;
                int point = result.LastRankPoint;
                FieldUserData dat = null;
                // Only users still registered in the field get new points. Others keep their
                // stored values, which are written back unchanged below.
                if (m_dictUserData.TryGetValue(uid, out dat)) // 同時に結果送られてくることがあるため、同時でなくなったケースを救っている。
                {
                    try
                    {
                        // Play time and game length are passed in seconds. A user who joined at
                        // count 300 of a game ending at 900 with 0.333 s ticks played (900 - 300)
                        // * 0.333 = 199.8, cast to 199, out of 299.
                        int adder = PointCalculator.CalcGodRankPoint(result.Rank, result.BattlePoint, m_result.VictoryTeam, dat.TeamID, m_result.VictoryType, (int)((m_endTime - dat.JoinTime) * field_iv), (int)(m_endTime * field_iv), score, rank, m_maxUser);
                        point += adder;
                        rank = PointCalculator.CalcGodRank(rank, point);
                    }
                    catch (Exception e)
                    {
                        Log.Error("Exception=>Field::CalcGodRankPoint " + this.FieldNo);
                        Log.Error(e.Message + e.StackTrace);
                    }
                }
                // If the calculation threw, the stored point and rank are written back unchanged.
                result.RankPoint = point;
                result.GodRank = rank;
                PlayerDataSet data = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(uid);
                if (data != null && data.m_event_gs != null)
                {
                    data.m_event_gs.pt_0 = point;
                    data.m_event_gs.pt_1 = rank;
                    if (dat != null)
                    {
                        data.m_event_gs.cnt_play_time += (int)((m_endTime - dat.JoinTime) * field_iv);
                    }
                    data.m_event_gs.cnt_total_battle_pt += result.BattlePoint;

                    // Every scored player with event data gets one white point per battle, in
                    // every scoring mode.
                    data.m_player.pt_white += 1;
                    GMLog.UserLog(uid, result.Level, "battle", this.EventID);
                }

                FieldInfoLog("godrankpoint=" + point + ", godrank=" + rank, uid);
            }
        }

        // イベント用ポイント計算
        private void CalcBestPoint(bool bBestpoint5 = false)
        {
            // 参加者のレベルの平均値を出す
            int score = 0;
            float field_iv = (float)m_interval / 1000;
            int count = 0;
            GAME_RESULT result = null;
            PlayerDataSet pds = null;
            int sum;

            // First pass: copy each player's stored best points into the result and average the
            // event rank derived from their sum.
            foreach (int uid in m_dictResult.Keys)
            {
                result = m_dictResult[uid];
                // ランク計算Utilityに応じて新スコアを算出する。
                pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(uid);
                if (pds != null && pds.m_event_gs != null)
                {
                    result.LastBestPoint1 = pds.m_event_gs.pt_0;
                    result.LastBestPoint2 = pds.m_event_gs.pt_1;
                    result.LastBestPoint3 = pds.m_event_gs.pt_2;

                    // Three best points are summed, or five in BestPoint5 mode.
                    sum = result.LastBestPoint1 + result.LastBestPoint2 + result.LastBestPoint3;

                    if (bBestpoint5)
                    {
                        result.LastBestPoint4 = pds.m_event_gs.pt_3;
                        result.LastBestPoint5 = pds.m_event_gs.pt_4;

                        sum += result.LastBestPoint4 + result.LastBestPoint5;
                    }
                    else
                    {
                        // -1 marks the fourth and fifth slots as unused in three-point mode.
                        result.LastBestPoint4 = -1;
                        result.LastBestPoint5 = -1;
                    }
                    score += PointCalculator.CalcEventRank(sum);
                    count++;
                }
            }
            // Integer average of the event ranks.
            score /= count;

            foreach (int uid in m_dictResult.Keys)
            {
                FieldInfoLog("EventPoint", uid);
                result = m_dictResult[uid];

                // Recomputed from the result fields. They stay at their defaults for players whose
                // data was missing in the first pass.
                sum = result.LastBestPoint1 + result.LastBestPoint2 + result.LastBestPoint3;

                if (bBestpoint5)
                {
                    sum += result.LastBestPoint4 + result.LastBestPoint5;
                }
                    int point = 0;
                FieldUserData dat = null;
                if (m_dictUserData.TryGetValue(uid, out dat)) // 同時に結果送られてくることがあるため、同時でなくなったケースを救っている。
                {
                    try
                    {
                        // Unlike CalcGodRankPoint, this passes the user's own submitted victory
                        // team, not the room's result.
                        int adder = PointCalculator.CalcEventPoint(result.Rank, result.BattlePoint, result.VictoryTeam, dat.TeamID, result.VictoryType, (int)((m_endTime - dat.JoinTime) * field_iv), (int)(m_endTime * field_iv), score, sum, m_maxUser);
                        point = adder;
                    }
                    catch (Exception e)
                    {
                        Log.Error("Exception=>Field::CalcChallengePoint " + this.FieldNo);
                        Log.Error(e.Message + e.StackTrace);
                    }
                }
                // Users who have left, or whose calculation threw, get 0 event points.
                result.EventPoint = point;

                pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(uid);

                if (pds != null && pds.m_event_gs != null)
                {
                    // UpdateScore receives this battle's points and decides how they enter the
                    // stored best points.
                    pds.m_event_gs.UpdateScore(point);
                    if (dat != null)
                    {
                        pds.m_event_gs.cnt_play_time += (int)((m_endTime - dat.JoinTime) * field_iv);
                    }
                    pds.m_event_gs.cnt_total_battle_pt += result.BattlePoint;

                    pds.m_player.pt_white += 1;
                    GMLog.UserLog(uid, result.Level, "battle", this.EventID);
                }

                FieldInfoLog("eventpoint=" + point, uid);
            }
        }

        private void CalcGodLevel()
        {
            float field_iv = (float)m_interval / 1000;
            GAME_RESULT result = null;

            SeasonData season = null;
            if (GetSeasonDelegate != null)
            {
                // When a season is returned, CheckSeasonDelegate runs for each player before their
                // level is read.
                season = GetSeasonDelegate();
                m_season = season;
            }

            foreach (int uid in m_dictResult.Keys)
            {
                FieldInfoLog("GodLevel", uid);
                result = m_dictResult[uid];

                PlayerDataSet pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(uid);
                if (pds != null)
                {
                    if (season != null)
                    {
                        CheckSeasonDelegate(pds, season);
                    }

                    // A missing level or exp counts as 0.
                    result.LastLevel = pds.m_player.num_godlevel != null ? pds.m_player.num_godlevel.GetValueOrDefault() : 0;
                    result.LastExp = pds.m_player.pt_godlevel_exp != null ? pds.m_player.pt_godlevel_exp.GetValueOrDefault() : 0;
                }

                int level = result.LastLevel;
                int exp = result.LastExp;
                FieldUserData dat = null;
                if (m_dictUserData.TryGetValue(uid, out dat)) // 同時に結果送られてくることがあるため、同時でなくなったケースを救っている。
                {
                    try
                    {
                        // Exp is only gained in rooms with a match range, and only while the
                        // player's level is within its upper bound. With an upper bound of 50, a
                        // level-51 player keeps level and exp unchanged.
                        if (this.m_emMatchRange != null && level <= this.m_emMatchRange.pt_upper)
                        {
                            int adder = PointCalculator.CalcGodLevelExp(result.Rank, result.BattlePoint, result.VictoryTeam, dat.TeamID, result.VictoryType, level, this.m_maxUser);
                            exp += adder;
                            level = PointCalculator.CalcGodLevel(level, exp);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Exception=>Field::CalcGodLevel " + this.FieldNo);
                        Log.Error(e.Message + e.StackTrace);
                    }
                }
                // Written even when nothing was gained, so the result always carries both the old
                // and the new values.
                result.Exp = exp;
                result.Level = level;

                // pds==nullのケースなんてあるのか？もしかして、リザルト受けたと同時にログインが切れるのか・・・　if(pds != null)と囲む前のロジックのまま
                if (pds != null)
                {
                    if (pds.m_player.num_godlevel != result.Level)
                    {
                        // The master data decides whether this level change resets the material
                        // tank timer.
                        if (MasterDataUtility.CheckTankTimeChange(pds.m_player.num_godlevel.Value, result.Level))
                        {
                            pds.m_player.material_tank_update_date = DateTime.Now;
                        }
                    }
                    pds.m_player.num_godlevel = result.Level;
                    pds.m_player.pt_godlevel_exp = result.Exp;
                    pds.m_battlemember.num_godlevel = result.Level;
                    // Victories are counted against the room result, not against the user's own
                    // submission.
                    if (dat != null && m_result.VictoryTeam == dat.TeamID)
                    {
                        pds.m_player.cnt_wb_victory += 1;
                    }
                    pds.m_player.cnt_worldbattle += 1;
                    pds.m_player.pt_white += 1;

                    if (pds.m_event_gs != null)
                    {
                        if (this.m_fieldMode == FieldMode.Marathon)
                        {
                            // Marathon adds battle points to pt_0, multiplied by the player's
                            // boost.
                            result.LastMarathonPoint = pds.m_event_gs.pt_0;
                            int boost = 1;
                    
                            if (pds.m_player.event_boost_update_date != null)
                            {
                                // A boost only applies if its stored date is not earlier than the
                                // player's join moment. An older boost, or a user without field
                                // data, gets boost 0 and multiplier 1.
                                if (dat == null || pds.m_player.event_boost_update_date < dat.JoinDateTime)
                                {
                                    result.event_boost = 0;
                                }
                                else
                                {
                                    result.event_boost = pds.m_player.event_boost.Value;
                                    MBoostItemMasterData master;
                                    // The multiplier comes from the boost item master. An unknown
                                    // boost keeps multiplier 1 while event_boost still records the
                                    // ID.
                                    if (MBoostItemMaster.Instance.TryGetMasterData(result.event_boost, out master))
                                    {
                                        boost = master.Boost_item_multiple;
                                    }
                                }

                                result.event_boost_end_time = pds.m_player.event_boost_update_date.Value.Ticks;
                            }
                            else
                            {
                                result.event_boost = 0;
                                // With no boost date stored, the end time is reported as one day
                                // ago.
                                result.event_boost_end_time = DateTime.Now.AddDays(-1).Ticks;
                            }


                            
                            // Example: 120 battle points with a multiplier of 2 add 240 to pt_0.
                            int eventPoint = result.BattlePoint * boost;
                            pds.m_event_gs.pt_0 += eventPoint;
                            if (dat != null)
                            {
                                pds.m_event_gs.cnt_play_time += (int)((m_endTime - dat.JoinTime) * field_iv);
                            }
                            pds.m_event_gs.cnt_total_battle_pt += result.BattlePoint;
                            this.FieldInfoLog(string.Format("event_point={0}", eventPoint), uid);

                            result.MarathonPoint = pds.m_event_gs.pt_0;
                        }
                    }

                    // Both flags are cleared for everyone and set again only for world-battle
                    // Marathon participants.
                    result.event_is_open = false;
                    result.event_in_time = false;

                    if (IsWorldBattle())
                    {
                        // Challenge progress is only checked in world battles.
                        CheckChallenge(uid, result, pds, dat);

                        if (this.m_fieldMode == FieldMode.Marathon)
                        {
                            result.event_is_open = true;//　これはイベント中の参加者にだけesマラソン画面開放
                            result.event_in_time = true;
                        }
                    }

                    GMLog.UserLog(uid, result.Level, "battle", this.EventID);
                }
                FieldInfoLog("exp=" + exp + ", godlevel=" + level, uid);
            }

        }

        private bool IsWorldBattle()
        {
            // Decides between the daily and event ranking, and whether bonus picks and challenge
            // checks run.
            return (this.EventID == 1 || (m_emEvent != null && m_emEvent.id_add_target_event == 1));
        }

        private void CreateEventRankingPacket()
        {
            ReqGsRsUpdateEventRanking packet = new ReqGsRsUpdateEventRanking();

            packet.event_id = EventID;

            // Arrays are sized by the number of results. Players without player data or field data
            // leave zeros and nulls at their index, so positions still line up with the iteration
            // order.
            int count = m_dictResult.Count;

            packet.list_user = new int[count];
            packet.list_score = new int[count];
            packet.list_victory = new bool[count];
            packet.list_name = new string[count];
            packet.list_pt = new int[count][];
            int index = 0;
            foreach (KeyValuePair<int, GAME_RESULT> pare in m_dictResult)
            {
                int userID = pare.Key;
                GAME_RESULT result = pare.Value;
                PlayerDataSet pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(userID);
                FieldUserData fud;
                if (pds != null && this.m_dictUserData.TryGetValue(userID, out fud))
                {
                    packet.list_user[index] = userID;
                    packet.list_name[index] = pds.m_player.name;
                    packet.list_victory[index] = (fud.TeamID == result.VictoryTeam);
                    packet.list_pt[index] = new int[5];
                    // The score is the stored total after this battle. In best-point modes it is
                    // the sum of the best slots, e.g. 10, 20 and 30 give 60. Modes without a case
                    // here, such as Marathon, leave the score at 0.
                    switch (this.FieldMode)
                    {
                        case FieldMode.GodLevel://これはバトル終了後のスコア。
                            packet.list_score[index] = pds.m_event_gs.pt_0;
                            break;
                        case FieldMode.GodRank:
                            packet.list_score[index] = pds.m_event_gs.pt_0;
                            break;
                        case FieldMode.BestPoint3:
                            packet.list_score[index] = pds.m_event_gs.pt_0 + pds.m_event_gs.pt_1 + pds.m_event_gs.pt_2;
                            packet.list_pt[index][0] = pds.m_event_gs.pt_0;
                            packet.list_pt[index][1] = pds.m_event_gs.pt_1;
                            packet.list_pt[index][2] = pds.m_event_gs.pt_2;
                            break;
                        case FieldMode.BestPoint5:
                            packet.list_score[index] = pds.m_event_gs.pt_0 + pds.m_event_gs.pt_1 + pds.m_event_gs.pt_2 + pds.m_event_gs.pt_3 + pds.m_event_gs.pt_4;
                            packet.list_pt[index][0] = pds.m_event_gs.pt_0;
                            packet.list_pt[index][1] = pds.m_event_gs.pt_1;
                            packet.list_pt[index][2] = pds.m_event_gs.pt_2;
                            packet.list_pt[index][3] = pds.m_event_gs.pt_3;
                            packet.list_pt[index][4] = pds.m_event_gs.pt_4;
                            break;
                    }
                }
                index++;
            }

            // Queued on the server rather than sent from the room's tick.
            ServerData.Instance.EnqueueRankingPacket(packet);
        }

        private void CreateDailyRankingPacket()
        {
            ReqGsRsUpdateDailyRanking packet = new ReqGsRsUpdateDailyRanking();

            int count = m_dictResult.Count;
            packet.list_user = new int[count];
            packet.list_score = new int[count];
            packet.list_victory = new bool[count];
            packet.list_name = new string[count];
            packet.list_exp = new int[count];
            packet.list_face_icon = new int[count];
            packet.list_nick_name = new int[count];
            packet.list_level = new int[count];

            int index = 0;

            foreach (KeyValuePair<int, GAME_RESULT> pare in m_dictResult)
            {
                int userID = pare.Key;
                GAME_RESULT result = pare.Value;

                PlayerDataSet pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(userID);
                // The season ID comes from CalcGodLevel in the same result step, and is the same
                // for every entry.
                if (m_season != null)
                {
                    packet.season_id = m_season.season_id;
                }
                FieldUserData fud;
                if (pds != null && this.m_dictUserData.TryGetValue(userID, out fud))
                {
                    packet.list_user[index] = userID;
                    packet.list_name[index] = pds.m_player.name;
                    packet.list_victory[index] = (fud.TeamID == result.VictoryTeam);
                    // Daily ranking uses this battle's points, not a stored total.
                    packet.list_score[index] = result.BattlePoint;
                    packet.list_exp[index] = pds.m_player.pt_godlevel_exp.Value;
                    packet.list_face_icon[index] = pds.m_player.uid_face.Value;
                    packet.list_nick_name[index] = pds.m_player.nickname.Value;
                    packet.list_level[index] = pds.m_player.num_godlevel.Value;
                }
                index++;
            }

            ServerData.Instance.EnqueueRankingPacket(packet);
        }

        private void LotTicket(int userID, GAME_RESULT result, PlayerDataPlayer playerdata, bool IsVictory)
        {
            // Players at the ticket cap, and rooms without an event, draw nothing.
            if (playerdata.num_ticket >= m_maxTicket)
            {
                return;
            }
            if (null == this.m_emEvent)
            {
                return;
            }

            int groupNumber = ServerData.Instance.m_GameParamMgr.GetGroupNumber(userID);
            int rate = 0;
            if (IsVictory)
            {
                rate = this.m_emEvent.num_probability_ticket_victory;
            }
            else
            {
                rate = this.m_emEvent.num_probability_ticket_defeat;
            }
            // A group bonus is added when the user's group number g is positive and the event has
            // an entry at index g-1.
            if (0 < groupNumber && null != this.m_emEvent.ary_group_join_ticket_probability && this.m_emEvent.ary_group_join_ticket_probability.Length > groupNumber - 1)
            {
                rate += this.m_emEvent.ary_group_join_ticket_probability[groupNumber - 1];
            }

            // The roll is 0 to 99, so a rate of 30 plus a group bonus of 10 hits on rolls 0 to 39,
            // 40 percent of the time. A rate of 100 or more always hits.
            int roll = this.m_rand.Next(0, 100);
            bool hit = false;
            if (roll < rate)
            {
                result.GetTicket = true;
                playerdata.num_ticket += 1;
                hit = true;

                clsBattleLogPlayer player;
                if (m_dictBattleLogPlayer.TryGetValue(userID, out player))
                {
                    player.ticket = 1;
                }
            }
            FieldInfoLog(string.Format("Field::LotTicket user_id={0}, rate={1}, group_num={2}, hit={3}, tmp={4}", userID, rate, groupNumber, hit, roll), userID);
        }

        private void CheckChallenge(int userID, GAME_RESULT result, PlayerDataSet pds, FieldUserData fud)
        {
            if (m_isOffline)
            {
                return;
            }

            try
            {
                if (null != CheckChallengeDelegate && fud != null)
                {
                    // Compares the user's team with the victory team in the result passed in,
                    // which is that user's own submission.
                    bool bVictory = (fud.TeamID == result.VictoryTeam);

                    bool bBonusWinner = false;
                    // A bonus winner is a user whose party slot appears among the picked prize
                    // slots.
                    if (m_result.prizewinner_pid != null)
                    {
                        bBonusWinner = (Array.IndexOf(m_result.prizewinner_pid, fud.PartyID) >= 0);
                    }

                    // The hook updates challenge counts and ticket fields in the result and player
                    // data. The logs below report what it set.
                    CheckChallengeDelegate(fud.JoinDateTime, userID, result, pds, bVictory, bBonusWinner);
                    FieldInfoLog(string.Format("TicketChallenge count={0},goal={1},get={2}", result.tc_count, result.tc_goal, result.GetTicket), userID);
                    if (result.DailyCount != null)
                    {
                        FieldInfoLog(string.Format("DailyChallenge count={0},{1},{2}", result.DailyCount[0], result.DailyCount[1], result.DailyCount[2]), userID);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::CheckChallenge user_id=" + userID);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        private void CheckChallengeBeforeBattle(int userID, PlayerDataSet pds, FieldUserData fud)
        {
            if (m_isOffline)
            {
                return;
            }

            try
            {
                // Lets the hook reset or prepare challenge state at the moment the user joins,
                // before any battle results.
                if (null != CheckChallengeBeforeBattleDelegate && fud != null)
                {
                    CheckChallengeBeforeBattleDelegate(fud.JoinDateTime, pds);
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::CheckChallengeBeforeBattle user_id=" + userID);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        private void PickPrizeWinner(ref GAME_RESULT result)
        {
            try
            {
                // Default number of prize winners when no hook supplies one.
                int pickCount = 2;

                if (GetBonusPickNumberDelegate != null)
                {
                    pickCount = GetBonusPickNumberDelegate();
                }

                if (pickCount <= 0)
                {
                    return;
                }

                // At most one pick per slot of the winning team.
                if (m_centerUser < pickCount)
                {
                    pickCount = m_centerUser;
                }

                // Positions 0 to m_centerUser-1 within the winning team, partly shuffled below.
                int[] list_unit_position = new int[m_centerUser];
                for (byte i = 0; i < list_unit_position.Length; i++)
                {
                    list_unit_position[i] = i;
                }

                result.prizewinner_pid = new int[pickCount];
                for (int i = 0; i < pickCount; i++)
                {
                    // Partial Fisher-Yates shuffle: each step swaps a random remaining position
                    // into place i, so the first pickCount positions are distinct. Any slot can be
                    // picked, whether a human or a ghost holds it.
                    int index = m_rand.Next(i, list_unit_position.Length);
                    int swap = list_unit_position[i];
                    list_unit_position[i] = list_unit_position[index];
                    list_unit_position[index] = swap;
                    int prizewinnerPid;
                    if (m_result.VictoryTeam == eTEAMID.WEST_TEAM)
                    {
                        prizewinnerPid = list_unit_position[i];
                    }
                    else
                    {
                        // East slots start at m_centerUser, e.g. position 4 becomes party 19 with
                        // 15 slots per team.
                        prizewinnerPid = list_unit_position[i] + m_centerUser;
                    }

                    result.prizewinner_pid[i] = prizewinnerPid;
                }
                FieldInfoLog("PickPirzeWinner pid=" + Utility.ToStringArray(result.prizewinner_pid));
            }
            catch (Exception e)
            {
                Log.Info(e.Message + e.StackTrace);
            }
        }

        private void CheckConnections()
        {
            lock (this.m_sync)
            {
                List<int> removableList = new List<int>();
                List<int> reservedUsers = new List<int>(this.m_anteroom.GetReservedUserArray());

                // Checks reserved users, whether in the anteroom or in the field.
                foreach (int uid in reservedUsers)
                {
                    var peer = ServerData.Instance.m_GameParamMgr.GetPeer(uid);
                    if (null != peer)
                    {
                        // A peer that exists but reports itself disconnected is removed in this
                        // same tick.
                        if (!peer.Connected)
                        {
                            removableList.Add(uid);
                        }
                    }
                    else if (m_dictDisConnCount.ContainsKey(uid))
                    {
                        this.m_dictDisConnCount[uid]++;

                        if (this.m_dictDisConnCount[uid] >= 30)
                        {
                            removableList.Add(uid);
                        }
                    }
                    else
                    {
                        m_dictDisConnCount[uid] = 0;
                    }
                }

                foreach (int userID in removableList)
                {
                    // Only users who had joined the field get a black point for disconnecting.
                    if (m_dictUserData.ContainsKey(userID))
                    {
                        PlayerDataSet pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(userID);
                        if (null != pds && null != pds.m_player)
                        {
                            pds.m_player.pt_black += 1;
                        }
                    }
                    FieldInfoLog("Field::CheckConnections - ForceLeave Disconnected User.", userID);
                    // No event is sent, since the connection is gone or unusable.
                    this.ForceLeave(userID, eFORCELEAVE_CAUSE.CONNECT_FAILED, false);
                }
            }
        }

        private void Clean()
        {
            // Resets everything belonging to one round. The anteroom, disconnect counters, member
            // packets and ghost packets are not touched here: SetNextGameParam and SetupGhost
            // handle the last two.
            this.m_history.Clear();
            this.m_changeHistory.Clear();
            this.m_lstUser.Clear();
            this.m_fieldCount = 0;
            this.m_dictResult.Clear();
            this.m_dictUserData.Clear();
            this.m_endTime = 0;

            this.m_bUserChange = false;
            this.m_bInitPos = false;
            this.m_bEndGrouping = false;

            this.InitPartyArray();
            this.m_assignor = new NPCAssignor(this.m_maxUser);

            this.m_currentGauge = new FightGauge();
            this.m_historyGauge.Clear();
            this.m_dictDecidedGauge.Clear();

            this.m_dictChangeTroops.Clear();

            this.m_currentWeapon.Clear();
            this.m_historyWeapon.Clear();

            // Streams are closed before the dictionary is cleared, so none is left open.
            foreach (MemoryStream memstream in m_dictBattleLog.Values)
            {
                memstream.Close();
            }

            this.m_dictBattleLog.Clear();
            this.m_clsBattleLog = new clsBattleLog();
            this.m_dictBattleLogPlayer.Clear();
        }

        public void Close()
        {
            lock (this.m_sync)
            {
                // Loop notices this at its next check and then forces out remaining reserved
                // users.
                this.m_bEnd = true;
            }
        }

        public void CloseAfterCurrentBattle()
        {
            lock (this.m_sync)
            {
                // Deferred close: ResultUpdate ends the room after the current battle's results
                // are out.
                this.m_bClose = true;
            }
        }

        /// <summary>
        /// Called at the end of each game, on both the majority-result path and the timeout path,
        /// before results are scored.
        /// </summary>
        private void SetNextGameParam()
        {
            ///////////////////////////
            //前戦の参加者の情報を記録する。（記録用だから非ゴースト）
            if (!m_isOffline)
            {
                // Takes the finished game's human and ghost member packets for the battle log
                // before the human packets are cleared below.
                if ((m_aryGhostBattleMemberPacket != null) && (m_dictBattleMemberPacket != null))
                {
                    m_aryBattleLogPlayerData = new PlayerDataBattleMember[m_aryGhostBattleMemberPacket.Length + m_dictBattleMemberPacket.Count];
                    m_aryBattleLogPlayerData = m_dictBattleMemberPacket.Select(x => new PlayerDataBattleMember(x.Value, (byte)0)).Concat(m_aryGhostBattleMemberPacket.Select(x => new PlayerDataBattleMember(x, (byte)0))).ToArray();
                }
            }
            /////////////////////////
            if (this.m_MapChanger != null)
            {
                this.LastMapID = MapID;
                // The next map is chosen now, so anteroom users joining during RESULT and the next
                // WAIT are told the new map.
                this.MapID = this.m_MapChanger.GetNextMapId();
                FieldInfoLog(string.Format("NextMap={0}, FieldNo={1}", this.MapID, this.FieldNo));
            }
            this.MakeRandomSeedValue();
            // Invalidates check IDs handed out for the finished game.
            this.CheckID += 1;
            this.GameStartTime = DateTime.Now;
            this.m_strGameStartTime = this.GameStartTime.ToString("yyyyMMdd_HHmmss");

            // Cleared so the next round's anteroom joiners broadcast and store fresh packets.
            this.m_dictBattleMemberPacket.Clear();

        }

        // ゴースト設定
        private void SetupGhost()
        {
            if (!this.m_isOffline)
            {
                PlayerDataBattleMember[] ghosts;

                // In NoMix and MixNum every slot first gets a dummy ghost. Player ghosts then
                // overwrite one team: the west half (offset 0) for MixNum or the east half (offset
                // m_centerUser) for NoMix. FieldJoinUser sends humans to the same team in each
                // case. A null entry ends the overwrite early.
                if ((m_eTeamAllocType == eTeamAllocType.NoMix) || (m_eTeamAllocType == eTeamAllocType.MixNum))
                {
                    ghosts = ServerData.Instance.m_GhostMgr.GetRandomGhostListOnlyDummy(m_maxUser, m_emMatchRange.pt_lower, m_emMatchRange.pt_upper);

                    PlayerDataBattleMember[] tempGhosts = ServerData.Instance.m_GhostMgr.GetRandomGhostListOnlyPlayer(m_centerUser, m_emMatchRange.pt_lower, m_emMatchRange.pt_upper);
                    int offset = (m_eTeamAllocType == eTeamAllocType.MixNum) ? 0 : m_centerUser;

                    for (int i = 0; i < tempGhosts.Length; i++)
                    {
                        if (tempGhosts[i] == null) break;
                        ghosts[offset + i] = tempGhosts[i];
                    }
                }
                else
                {
                    // Other types take a mixed list for all slots and shuffle it.
                    ghosts = ServerData.Instance.m_GhostMgr.GetRandomGhostList(m_maxUser, m_emMatchRange.pt_lower, m_emMatchRange.pt_upper);
                    Utility.Shuffle<PlayerDataBattleMember>(ref ghosts);
                }

                this.m_aryGhostBattleMemberPacket = ghosts.Select(x => (Dictionary<byte, object>)x.GetPacket()).ToArray();

                // Every slot takes its ghost's user ID and player type. FindGhostParty later finds
                // a joining user's own ghost by that user ID.
                for (int i = 0; i < this.m_currentParty.Length; i++)
                {
                    this.m_currentParty[i].user_id = ghosts[i].user_id;
                    this.m_currentParty[i].player_type = ghosts[i].player_type;
                }
            }
        }

        public void ChangeFieldSetting(FieldSetting setting)
        {
            lock (this.m_sync)
            {
                // Only queued. ResultUpdate applies it once the current round's result is done.
                this.m_ChangeFieldSetting = setting;
            }
        }

        public void CleanUp()
        {
            try
            {
                lock (this.m_sync)
                {
                    // Same reset as between rounds, taken under the room lock for outside callers.
                    this.Clean();
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::CleanUp " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        public ResFieldJoin FieldJoinUser(int userID, ReqFieldJoin req)
        {
            FieldInfoLog("FieldJoinUser", userID);
            ResFieldJoin res = new ResFieldJoin();

            int partyNo = -1;
            eTEAMID team = eTEAMID.NULL_TEAM;

            try
            {
                lock (this.m_sync)
                {
                    // Only users who are in the anteroom can join. Leaving the anteroom is the
                    // first step of joining the field.
                    if (this.m_anteroom.Leave(userID))
                    {
                        // No joins while results are being computed.
                        if (this.m_fieldState == FieldState.RESULT)
                        {
                            return null;
                        }

                        // The check ID must be the one handed out by AnteroomJoinUser for the
                        // current game.
                        if (req.check_id != this.CheckID)
                        {
                            FieldInfoLog(string.Format("FieldJoinUser - Failed - check id {0}:{1}", this.CheckID, req.check_id), userID);
                            return null;
                        }

                        this.m_lstUser.Add(userID);

                        FieldUserData data = new FieldUserData{UserID = userID};

                        // Joins during WAIT keep JoinTime 0, so they count as present for the
                        // whole game.
                        if (m_fieldState == FieldState.GAME)
                        {
                            data.JoinTime = m_fieldCount;
                        }
                        res.end_grouping = m_bEndGrouping;
                        PlayerDataSet pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(userID);
                        if (pds != null)
                        {
                            data.Level = pds.m_player.num_godlevel != null ? pds.m_player.num_godlevel.GetValueOrDefault() : 0;
                        }

                        data.JoinDateTime = DateTime.Now;
                        // Online joins first let the challenge hook run, then report each daily
                        // challenge's count and ID unless its update date is later than the join
                        // moment.
                        if (!m_isOffline)
                        {
                            CheckChallengeBeforeBattle(userID, pds, data);

                            res.list_challenge_id = new int[3];
                            res.list_daily_count = new int[3];

                            if (pds.m_player.update_challenge_date_1 == null || pds.m_player.update_challenge_date_1 <= data.JoinDateTime)
                            {
                                res.list_daily_count[0] = pds.m_player.cnt_challenge_daily_1.Value;
                                res.list_challenge_id[0] = pds.m_player.pt_challenge_daily_index_1.Value;
                            }
                            if (pds.m_player.update_challenge_date_2 == null || pds.m_player.update_challenge_date_2 <= data.JoinDateTime)
                            {
                                res.list_daily_count[1] = pds.m_player.cnt_challenge_daily_2.Value;
                                res.list_challenge_id[1] = pds.m_player.pt_challenge_daily_index_2.Value;
                            }
                            if (pds.m_player.update_challenge_date_3 == null || pds.m_player.update_challenge_date_3 <= data.JoinDateTime)
                            {
                                res.list_daily_count[2] = pds.m_player.cnt_challenge_daily_3.Value;
                                res.list_challenge_id[2] = pds.m_player.pt_challenge_daily_index_3.Value;
                            }
                            FieldInfoLog(string.Format("DailyChallenge id={0},{1},{2} count={3},{4},{5}", res.list_challenge_id[0], res.list_challenge_id[1], res.list_challenge_id[2], res.list_daily_count[0], res.list_daily_count[1], res.list_daily_count[2]));
                        }
                        // A user whose own ghost stands in a slot, or whose slot was left as a
                        // ghost, is found here.
                        int ghostNo = this.FindGhostParty(userID);
                        //DBG_TOOL用
                        FieldInfoLog(Utility.ToStringArray(this.m_currentParty.Select(x => x.user_id).ToArray()), userID);
                        FieldInfoLog(Utility.ToStringArray(this.m_currentParty.Select(x => x.player_type).ToArray()), userID);
                        if (-1 == ghostNo)
                        {
                            // No ghost of this user: Normal rooms pick a team by level, MixNum
                            // rooms use west and NoMix rooms east, then the first slot not held by
                            // a human is taken.
                            switch (this.m_eTeamAllocType)
                            {
                                case eTeamAllocType.Normal:     team = DecideTeamByAverageLevel(data.Level); break;
                                case eTeamAllocType.MixNum:     team = eTEAMID.WEST_TEAM; break;
                                case eTeamAllocType.NoMix:      team = eTEAMID.EAST_TEAM; break;
                            }

                            partyNo = this.FindEmptyParty(team);
                        }
                        else
                        {
                            FieldInfoLog("Exist Player Ghost - user_id=" + userID, userID);
                            // After grouping, slots are fixed, so the user takes over their
                            // ghost's slot and that slot's team.
                            if (m_bEndGrouping)
                            {
                                partyNo = ghostNo;
                                team = m_currentParty[partyNo].team_id;
                            }
                            else
                            {
                                switch (this.m_eTeamAllocType)
                                {
                                    case eTeamAllocType.Normal:     team = DecideTeamByAverageLevel(data.Level); break;
                                    case eTeamAllocType.MixNum:     team = eTEAMID.WEST_TEAM; break;
                                    case eTeamAllocType.NoMix:      team = eTEAMID.EAST_TEAM; break;
                                }

                                partyNo = this.FindEmptyParty(team);
                                // Before grouping, the user gets a slot by team as above, and the
                                // ghost's slot takes whatever stood in the chosen slot. Example:
                                // ghost at 20 and a dummy D at west slot 3; slot 20 becomes D and
                                // slot 3 the user, so the user and their ghost never appear
                                // together.
                                if (partyNo != -1)
                                {
                                    m_currentParty[ghostNo].user_id = m_currentParty[partyNo].user_id;
                                    m_currentParty[ghostNo].player_type = m_currentParty[partyNo].player_type;
                                }
                            }
                        }

                        // Only a found slot registers the user. Otherwise null is returned below.
                        if (-1 != partyNo)
                        {
                            data.PartyID = partyNo;
                            data.TeamID = team;

                            this.m_dictUserData[userID] = data;
                            this.m_dictBattleLogPlayer[userID] = new clsBattleLogPlayer { user_id = userID, fc_join = data.JoinTime };

                            // A rejoining user's old log stream is closed and replaced, so the log
                            // holds only this stay.
                            if (this.m_dictBattleLog.ContainsKey(userID))
                            {
                                m_dictBattleLog[userID].Close();
                            }
                            this.m_dictBattleLog[userID] = new MemoryStream();

                            m_currentParty[partyNo].user_id = userID;
                            m_currentParty[partyNo].player_type = ePLAYERTYPE.HUMAN_PLAYER;
                            // Flags are cleared so the new owner starts without leftover taps.
                            m_currentParty[partyNo].tap = 0;
                            m_currentParty[partyNo].lag_compensation = 0;
                            this.m_bUserChange = true;

                            this.m_assignor.AddPlayer(partyNo);

                            // Late joiners need the NPC assignments that were already sent at
                            // grouping.
                            if (this.m_bEndGrouping)
                            {
                                this.NPCAssignBroadCast();
                            }

                            // The first user of a waiting room is asked for initial positions, and
                            // until they send them the game cannot start.
                            if (this.m_fieldState == FieldState.WAIT && this.m_lstUser.Count == 1)
                            {
                                this.m_bInitPos = false;
                                this.NotifyInitPosEvent(userID);
                            }
                        }
                        FieldInfoLog(Utility.ToStringArray(this.m_currentParty.Select(x => x.user_id).ToArray()), userID);
                        FieldInfoLog(Utility.ToStringArray(this.m_currentParty.Select(x => x.player_type).ToArray()), userID);
                        RoomLog("join", userID.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::FieldJoinUser " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
                return null;
            }

            if (-1 == partyNo || eTEAMID.NULL_TEAM == team)
            {
                return null;
            }

            res.party_no = partyNo;
            res.team_id = team;
            res.field_mode = this.m_fieldMode;

            return res;
        }

        private void ConvertTroops(ref PlayerDataBattleMember battleMember)
        {
            if (null == this.m_deckRule) return;

            // Conversion changes the member in place. Rooms without a deck rule keep their troops
            // as they are.
            this.m_deckRule.Convert2(ref battleMember);
        }
        private void ConvertTroops(ref PlayerDataBattleMemberTroop battleMember)
        {
            if (null == this.m_deckRule) return;

            this.m_deckRule.Convert2(ref battleMember);
        }

        public ResAnteroomJoin AnteroomJoinUser(int userID)
        {
            FieldInfoLog("AnteroomJoinUser", userID);
            ResAnteroomJoin res = new ResAnteroomJoin();

            try
            {

                lock (this.m_sync)
                {
                    // Users already in the field cannot rejoin the anteroom.
                    if (this.m_lstUser.Contains(userID))
                    {
                        return null;
                    }
                    PlayerDataSet pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(userID);
                    if (null == pds)
                    {
                        Log.Error("Field::AnteroomJoinUser - failed to get player data. user_id=" + userID);
                        return null;
                    }


                    PlayerDataBattleMember pdbm = new PlayerDataBattleMember(pds.m_battlemember);
                    pdbm.player_type = ePLAYERTYPE.HUMAN_PLAYER;

                    if (pdbm == null)
                    {
                        Log.Error("Field::AnteroomJoinUser - failed to get player data. user_id=" + userID);
                        return null;
                    }

                    // Deck-rule conversion runs before the packet is built, so other players see
                    // the converted troops.
                    ConvertTroops(ref pdbm);

                    if (this.m_anteroom.JoinAnteroom(userID))
                    {
                        // Each user's member packet is broadcast and stored once per game.
                        // SetNextGameParam clears the store for the next game.
                        if (!m_dictBattleMemberPacket.ContainsKey(userID))
                        {
                            Dictionary<byte, object> dic = pdbm.GetPacket();
                            pdbm.SetCode((byte)3);

                            this.m_anteroom.BroadCast(pdbm);
                            this.FieldBroadCast(pdbm);

                            this.m_dictBattleMemberPacket.Add(userID, dic);
                        }


                        res.field_seed = this.m_fieldSeed;
                        res.map_id = this.MapID;
                        res.field_state = this.m_fieldState;

                        if (this.m_fieldState == FieldState.WAIT)
                        {
                            // Ticks left before the game starts, only meaningful in WAIT.
                            res.time_until_start = this.m_waitTime - this.m_fieldCount;
                        }

                        res.gamestart_time = this.m_strGameStartTime;

                        res.troops = pds.m_battlemember_troops;

                        // Troops are converted for display only when the deck rule reports itself
                        // available. Otherwise the stored troops are sent unchanged.
                        if (m_deckRule != null && m_deckRule.IsAvailable())
                        {
                            res.troops = pds.m_battlemember_troops.Select(x =>
                                {
                                    PlayerDataBattleMemberTroop temp = new PlayerDataBattleMemberTroop(x);
                                    ConvertTroops(ref temp);
                                    return (Dictionary<byte, object>)temp.GetPacket();
                                }).ToArray();
                        }

                        res.troop_no = pds.m_player.set_corps_no != null ? pds.m_player.set_corps_no.GetValueOrDefault() : 0;
                        res.min_user = (byte)this.m_minUser;
                        res.max_user = (byte)this.m_maxUser;
                        res.e_team_alloc_type = this.m_eTeamAllocType;
                        // Returned so the client can echo it in FieldJoinUser.
                        res.check_id = this.CheckID;

                        FieldInfoLog(string.Format("min={0} max={1} type={2} check_id={3}", res.min_user, res.max_user, res.e_team_alloc_type, res.check_id), userID);

                        return res;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::AnteroomJoinUser " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
                return null;
            }
        }

        public void ForceLeaveAllUser(eFORCELEAVE_CAUSE cause)
        {
            lock (this.m_sync)
            {
                // Covers every reserved user, in the anteroom and in the field.
                foreach (int uid in this.m_anteroom.GetReservedUserArray())
                {
                    this.ForceLeave(uid, cause);
                }
            }
        }

        public void ForceLeaveByOther(int userID)
        {
            lock (this.m_sync)
            {
                this.ForceLeave(userID, eFORCELEAVE_CAUSE.OTHER);
            }
        }

        public void LeaveUser(int userID)
        {
            try
            {
                lock (this.m_sync)
                {
                    this.leaveUser(userID);
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::LeaveUser " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        private void leaveUser(int userID)
        {
            FieldInfoLog("leaveUser", userID);

            // Removes the user from the field, the anteroom lists, results and disconnect counts
            // before freeing the slot.
            this.m_lstUser.Remove(userID);

            this.m_anteroom.Leave(userID);
            this.m_anteroom.Cancel(userID);

            this.m_dictResult.Remove(userID);
            this.m_dictDisConnCount.Remove(userID);

            int partyNo = this.GetPartyID(userID);

            // The slot becomes READY_TO_GO_GHOST but keeps the user's ID, so FindGhostParty lets
            // the same user rejoin into this slot. The assignor reassigns the slot's NPCs and
            // everyone is told.
            if (partyNo != -1)
            {
                this.m_bUserChange = true;
                this.m_currentParty[partyNo].player_type = ePLAYERTYPE.READY_TO_GO_GHOST;
                this.m_currentParty[partyNo].tap = 0;
                this.m_currentParty[partyNo].lag_compensation = 0;
                this.m_assignor.RemovePlayer(partyNo);
                this.NPCAssignBroadCast();
            }

            if (m_dictUserData.Remove(userID))
            {
                // A user leaving mid-game has their leave tick written to the battle log.
                if ((m_fieldState == FieldState.GAME) && (m_dictBattleLogPlayer.ContainsKey(userID)))
                {
                    m_dictBattleLogPlayer[userID].fc_leave = m_fieldCount;
                }
            }
        }

        // 予約処理
        public bool ReserveJoin(int userID)
        {
            FieldInfoLog("ReserveJoin", userID);

            try
            {
                lock (this.m_sync)
                {
                    // Ended rooms accept no reservations.
                    if (this.m_bEnd)
                    {
                        Log.Error("Field::ReserveJoin Failed for Field was Closed. field_no=" + this.FieldNo);
                        return false;
                    }
                    return this.m_anteroom.Reserve(userID);
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::ReserveJoin " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
                return false;
            }
        }

        public bool UnitUpdate(int userID, ReqUnitUpdate req)
        {
            try
            {
                lock (this.m_sync)
                {
                    // During WAIT, before initial positions are set, only the first user in the
                    // field may write positions, to any listed slot. The first such call sets
                    // m_bInitPos, which lets WaitUpdate start the game.
                    if (this.m_fieldState == FieldState.WAIT && !this.m_bInitPos)
                    {
                        if ((m_lstUser.Count > 0) && (m_lstUser[0] == userID))
                        {
                            FieldInfoLog("Field::UnitUpdate - Set Initial Position.", userID);
                            for (int i = 0; i < req.list_PartyID.Length; i++)
                            {
                                byte offset = req.list_PartyID[i];
                                if (offset >= 0 && offset < this.m_maxUser)
                                {
                                    this.m_currentParty[offset].pos_x = req.list_PosX[i];
                                    this.m_currentParty[offset].pos_y = req.list_PosY[i];
                                    this.m_currentParty[offset].angle = req.list_Angle[i];
                                    this.m_currentParty[offset].tap = req.list_Tap[i];
                                    this.m_currentParty[offset].lag_compensation = req.list_lag_compensation[i];
                                }
                            }

                            this.m_bInitPos = true;
                            return true;
                        }
                        return false;
                    }

                    if (req.battlelog != null)
                    {
                        // Log bytes are appended before the state checks, so they are stored
                        // during RESULT and at tick 0 too.
                        this.m_dictBattleLog[userID].Write(req.battlelog, 0, req.battlelog.Length);
                    }

                    // Position updates are only taken after the first game tick.
                    if (this.m_fieldState != FieldState.GAME || this.m_fieldCount == 0)
                    {
                        return false;
                    }

                    int partyNo = this.GetPartyID(userID);
                    if (-1 == partyNo)
                    {
                        return false;
                    }

                    for (int i = 0; i < req.list_PartyID.Length; i++)
                    {
                        byte offset = req.list_PartyID[i];
                        // Only slots the assignor maps to the sender's own slot can be written, so
                        // players cannot move each other's units.
                        if (offset >= 0 && offset < this.m_maxUser && this.m_assignor.GetAssignPlayer(offset) == partyNo)
                        {
                            this.m_currentParty[offset].pos_x = req.list_PosX[i];
                            this.m_currentParty[offset].pos_y = req.list_PosY[i];
                            this.m_currentParty[offset].angle = req.list_Angle[i];
                            // Tap and lag bits are ORed in, so several updates in one tick add up
                            // until GameUpdate snapshots and clears them.
                            this.m_currentParty[offset].tap |= req.list_Tap[i];
                            this.m_currentParty[offset].lag_compensation |= req.list_lag_compensation[i];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::UnitUpdate " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }

        public ResNewestUpdate GetNewestUpdate(ReqNewestUpdate req)
        {
            ResNewestUpdate res = new ResNewestUpdate();

            try
            {
                lock (this.m_sync)
                {
                    int historyCount = m_history.Count;
                    int req_fromFieldCount = req.field_count;

                    int toFieldCount;
                    // At most 100 ticks are returned per request. With 250 recorded ticks, a
                    // request from 100 gets ticks 100 to 199 and a request from 200 gets 200 to
                    // 249.
                    if (historyCount - req_fromFieldCount > 100)
                    {
                        toFieldCount = req_fromFieldCount + 100;
                    }
                    else
                    {
                        toFieldCount = historyCount;
                    }

                    // A request starting at or beyond the recorded history gets null.
                    if (req_fromFieldCount < toFieldCount && historyCount > req_fromFieldCount)
                    {
                        int range = toFieldCount - req_fromFieldCount;
                        List<int> user_change_list = new List<int>();

                        // Index of the newest recorded tick, so the client knows how far history
                        // reaches.
                        res.newest_cnt = (short)(historyCount - 1);
                        res.start_cnt = (short)req_fromFieldCount;

                        res.list_x = new short[range][];
                        res.list_y = new short[range][];
                        res.list_angle = new short[range][];
                        res.list_tap = new int[range][];
                        res.list_lag_compensation = new int[range][];

                        for (int i = 0; i < range; i++)
                        {
                            int fieldCount = i + req_fromFieldCount;
                            int length = m_history[fieldCount].Length;
                            res.list_x[i] = new short[length];
                            res.list_y[i] = new short[length];
                            res.list_angle[i] = new short[length];
                            res.list_tap[i] = new int[length];
                            res.list_lag_compensation[i] = new int[length];

                            for (int j = 0; j < length; j++)
                            {
                                res.list_x[i][j] = m_history[fieldCount][j].pos_x;
                                res.list_y[i][j] = m_history[fieldCount][j].pos_y;
                                res.list_angle[i][j] = m_history[fieldCount][j].angle;
                                res.list_tap[i][j] = m_history[fieldCount][j].tap;
                                res.list_lag_compensation[i][j] = m_history[fieldCount][j].lag_compensation;
                            }
                            // For ticks where slot owners changed, the full list of user IDs and
                            // types is sent, taken from that tick's snapshot.
                            if (this.m_changeHistory[fieldCount])
                            {
                                user_change_list.Add(fieldCount);
                            }

                            if (m_historyWeapon.ContainsKey(fieldCount))
                            {
                                if (res.weapon_fc == null)
                                {
                                    res.weapon_fc = new short[] { (short)fieldCount };
                                    res.weapon_data = new Dictionary<byte, object>[][] { m_historyWeapon[fieldCount] };
                                }
                                else
                                {
                                    // Weapon events are appended per tick that has them, with
                                    // weapon_fc giving the tick of each data entry.
                                    res.weapon_fc = res.weapon_fc.Concat(new short[] { (short)fieldCount }).ToArray();
                                    res.weapon_data = ((Dictionary<byte, object>[][])res.weapon_data).Concat(new Dictionary<byte, object>[][] { m_historyWeapon[fieldCount] }).ToArray();
                                }
                            }
                        }

                        if (user_change_list.Count > 0)
                        {
                            res.user_change_cnt = new short[user_change_list.Count];
                            res.list_user = new int[user_change_list.Count][];
                            res.list_player_type = new byte[user_change_list.Count][];
                            for (int i = 0; i < user_change_list.Count; i++)
                            {
                                res.user_change_cnt[i] = (short)user_change_list[i];
                                res.list_user[i] = m_history[user_change_list[i]].Select(x => x.user_id).ToArray();
                                res.list_player_type[i] = m_history[user_change_list[i]].Select(x => (byte)x.player_type).ToArray();
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::GetNewestUpdate " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
                return null;
            }

            return res;
        }

        public void SubmitResult(int userID, ReqResultSubmit req)
        {
            FieldInfoLog(string.Format("SubmitResult rank={0}, battle_point={1}, victory={2}", req.rank, req.battle_point, req.victory_team), userID);

            try
            {
                lock (this.m_sync)
                {
                    // Only users in the field may submit, and not during WAIT.
                    if (!this.m_lstUser.Contains(userID))
                    {
                        Log.Error(string.Format("Field::SubmitResult - Not this field user - user_id={0}, field_no={1}", userID, FieldNo));
                        return;
                    }

                    if (this.m_fieldState == FieldState.WAIT)
                    {
                        Log.Error(string.Format("Field::SubmitResult - FieldState(Wait) - user_id={0}, field_no={1}", userID, FieldNo));
                        return;
                    }

                    // The first submission counts. Later ones from the same user are ignored,
                    // battle log included.
                    if (!this.m_dictResult.ContainsKey(userID))
                    {
                        GAME_RESULT result = new GAME_RESULT
                        {
                            SubmitUser = userID,
                            VictoryTeam = req.victory_team,
                            VictoryType = req.victory_type,
                            BattlePoint = req.battle_point,
                            Rank = req.rank,
                            DailyCount = req.list_daily_count
                        };

                        this.m_dictResult.Add(userID, result);

                        // Any new result restarts the wait timer used in GameUpdate.
                        this.m_resultWaitCount = 0;

                        clsBattleLogPlayer player;
                        if (m_dictBattleLogPlayer.TryGetValue(userID, out player))
                        {
                            player.rank = result.Rank;
                            player.bp = result.BattlePoint;
                            player.victory = (byte)result.VictoryTeam;
                        }

                        if (req.battlelog != null)
                        {
                            this.m_dictBattleLog[userID].Write(req.battlelog, 0, req.battlelog.Length);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::SubmitResult " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        public int GetFieldSeed()
        {
            lock (this.m_sync)
            {
                return this.m_fieldSeed;
            }
        }

        public FieldState GetFieldState()
        {
            lock (this.m_sync)
            {
                return this.m_fieldState;
            }
        }

        public ResFieldState GetResFieldState()
        {
            ResFieldState res = new ResFieldState();

            try
            {
                lock (this.m_sync)
                {
                    res.state = this.m_fieldState;
                    // Remaining wait ticks and slot owners are only filled during WAIT.
                    if (res.state == FieldState.WAIT)
                    {
                        res.time_until_start = this.m_waitTime - this.m_fieldCount;
                        res.list_user = this.m_currentParty.Select(x => x.user_id).ToArray();
                        res.list_player_type = this.m_currentParty.Select(x => (byte)x.player_type).ToArray();
                        // Empty lists are sent as null. This can only happen with a room of zero
                        // slots.
                        if (res.list_user.Length == 0)
                        {
                            res.list_user = null;
                        }
                        if (res.list_player_type.Length == 0)
                        {
                            res.list_player_type = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::GetResFieldState " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
                return null;
            }

            return res;
        }

        /// <summary>
        /// The numbers of users in the field and in its anteroom, and the field's state (debug tool field list).
        /// </summary>
        public void GetFieldData(out byte fieldUser, out byte anteroomUser, out FieldState state)
        {
            lock (this.m_sync)
            {
                fieldUser = (byte)this.m_lstUser.Count;
                anteroomUser = (byte)this.m_anteroom.m_lstUser.Count;
                state = this.m_fieldState;
            }
        }

        public ResDToolFieldDetail GetFieldDetail(ReqDToolFieldDetail req)
        {
            ResDToolFieldDetail res = new ResDToolFieldDetail();
            try
            {
                lock (this.m_sync)
                {
                    res.field_no = this.m_fieldNo;
                    res.field_seed = this.m_fieldSeed;
                    res.field_speed = this.m_interval;
                    res.field_state = this.m_fieldState;
                    res.field_count = this.m_fieldCount;
                    // Arrays have one entry per slot, filled from the live party array and the
                    // assignor.
                    res.list_user = new int[this.m_maxUser];
                    res.list_x = new short[this.m_maxUser];
                    res.list_y = new short[this.m_maxUser];
                    res.list_angle = new short[this.m_maxUser];
                    res.list_tap = new int[this.m_maxUser];
                    res.list_assign = new int[this.m_maxUser];
                    res.list_player_type = new byte[this.m_maxUser];
                    for (int i = 0; i < this.m_currentParty.Length; i++)
                    {
                        res.list_user[i] = this.m_currentParty[i].user_id;
                        res.list_x[i] = this.m_currentParty[i].pos_x;
                        res.list_y[i] = this.m_currentParty[i].pos_y;
                        res.list_angle[i] = this.m_currentParty[i].angle;
                        res.list_tap[i] = this.m_currentParty[i].tap;
                        res.list_player_type[i] = (byte)this.m_currentParty[i].player_type;
                        res.list_assign[i] = this.m_assignor.GetAssignPlayer(i);
                    }
                    res.list_anteroom = this.m_anteroom.m_lstUser.ToArray();
                    res.list_reserved = this.m_anteroom.GetReservedUserArray();
                    // Gauge values are truncated to bytes for the tool.
                    res.west_gauge = (byte)m_currentGauge.west_gauge;
                    res.east_gauge = (byte)m_currentGauge.east_gauge;
                    res.gauge_fc = m_currentGauge.field_count;

                    res.map_id = this.MapID;
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::GetFieldDetail " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
                return null;
            }
            return res;
        }

        public ResBattleMember GetBattleMember()
        {
            ResBattleMember res = new ResBattleMember();
            try
            {
                lock (this.m_sync)
                {
                    if (m_aryGhostBattleMemberPacket != null)
                    {
                        // Ghost packets come first, then human packets. Before SetupGhost has run,
                        // only human packets are sent.
                        res.player_data = m_aryGhostBattleMemberPacket.Concat(m_dictBattleMemberPacket.Select(x => x.Value)).ToArray();
                    }
                    else
                    {
                        res.player_data = m_dictBattleMemberPacket.Select(x => x.Value).ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::GetBattleMember " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
                return null;
            }

            return res;
        }

        public void Stamp(int userID, ReqStamp req)
        {
            try
            {
                lock (this.m_sync)
                {
                    int index = this.GetPartyID(userID);

                    EvStamp ev = new EvStamp { stamp_id = req.stamp_id, x = req.x, y = req.y, z = req.z };

                    //対戦モードは、集団敵に効果音を送信しないためここで判定を実装する。
                    switch (this.GetTeamID(userID))
                    {
                        // Stamps go only to same-team field users other than the sender. A sender
                        // without a team reaches nobody.
                        case eTEAMID.WEST_TEAM:
                            {
                                Predicate<int> teamCheck = checkUID =>
                                    {
                                        return this.GetTeamID(checkUID) == eTEAMID.WEST_TEAM && (checkUID != userID);
                                    };

                                this.FieldBroadCast(ev,teamCheck);
                                break;
                            }
                        case eTEAMID.EAST_TEAM:
                            {
                                Predicate<int> teamCheck = checkUID =>
                                {
                                    return this.GetTeamID(checkUID) == eTEAMID.EAST_TEAM && (checkUID != userID);
                                };
                                this.FieldBroadCast(ev, teamCheck);
                                break;
                            }
                    }                    
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::Stamp - field_no=" + FieldNo);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        public void Emotion(int userID, ReqEmotion req)
        {
            try
            {
                lock (this.m_sync)
                {
                    int index = this.GetPartyID(userID);

                    EvEmotion ev = new EvEmotion { emotion_id = req.emotion_id, party_id = index };

                    //対戦モードは、集団敵に効果音を送信しないためここで判定を実装する。
                    if(index >= 0)
                    {
                        switch (this.GetTeamID(userID))
                        {
                            case eTEAMID.WEST_TEAM:
                                {
                                    Predicate<int> teamCheck = checkUID =>
                                        {
                                            return this.GetTeamID(checkUID) == eTEAMID.WEST_TEAM && (checkUID != userID);
                                        };

                                    this.FieldBroadCast(ev,teamCheck);
                                    break;
                                }
                            case eTEAMID.EAST_TEAM:
                                {
                                    Predicate<int> teamCheck = checkUID =>
                                    {
                                        return this.GetTeamID(checkUID) == eTEAMID.EAST_TEAM && (checkUID != userID);
                                    };
                                    this.FieldBroadCast(ev, teamCheck);
                                    break;
                                }
                        }
                    }
                    FieldInfoLog(string.Format("Field::Emotion - user_id ={0}, emotion_id={1}", userID, ev.emotion_id), userID);
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::Emotion - field_no=" + FieldNo);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        public void Weapon(int userID, ReqWeapon req)
        {
            try
            {
                lock (this.m_sync)
                {
                    FieldInfoLog(string.Format("Weapon gimmick_d={0}, x={1}, y={2}", req.gimmick_id, req.x, req.y), userID);
                    // Queued until the next tick, where GameUpdate files it under that tick's
                    // count.
                    m_currentWeapon.Add(req);
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::Weapon " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        public void UpdateFightGauge(int userID, ReqFightGauge req)
        {
            FightGauge sg = new FightGauge();
            sg.east_gauge = req.east_gauge;
            sg.west_gauge = req.west_gauge;
            sg.field_count = req.field_count;

            try
            {
                lock (this.m_sync)
                {
                    // ルーム参加してないユーザのパケットは除外
                    if (!this.m_lstUser.Contains(userID))
                    {
                        return;
                    }

                    Dictionary<int, FightGauge> dicFC;
                    // Reports are kept per field count and per user. A second report from the same
                    // user for the same count replaces the first.
                    if (this.m_historyGauge.ContainsKey(sg.field_count))
                    {
                        dicFC = this.m_historyGauge[sg.field_count];
                        dicFC[userID] = sg;
                    }
                    else
                    {
                        dicFC = new Dictionary<int, FightGauge>();
                        dicFC[userID] = sg;
                        this.m_historyGauge[sg.field_count] = dicFC;
                    }

                    // 判定中のゲージカウントなのか、既に判定済みのゲージカウントなのかをチェック
                    if (this.m_currentGauge.field_count < sg.field_count)
                    {
                        // ゲージに対して、フィールド参加者と同数のゲージパケットを受け取ったら判定を行う
                        if (dicFC.Count >= this.m_lstUser.Count)
                        {
                            this.DecideFightGauge(sg.field_count);
                        }
                    }
                    else if (this.m_dictDecidedGauge.ContainsKey(sg.field_count))
                    {
                        FightGauge fg = this.m_dictDecidedGauge[sg.field_count];

                        if (!fg.Equal(sg))
                        {
                            if (this.m_bOnForceLeaveByFightGauge)
                            {
                                this.ForceLeave(userID, eFORCELEAVE_CAUSE.INVALID_GAUGE);
                            }
                            FieldInfoLog(string.Format("Field::UpdateFightGauge - ForceLeave - uid={0}, field_g=({1},{2}), user_g=({3},{4})", userID, fg.west_gauge, fg.east_gauge, sg.west_gauge, sg.east_gauge), userID);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::UpdateFightGauge " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        private void DecideFightGauge(int fieldCount)
        {
            // Nothing is decided for a count without reports.
            if (!this.m_historyGauge.ContainsKey(fieldCount))
            {
                return;
            }

            Dictionary<int, FightGauge> dicFC = this.m_historyGauge[fieldCount];

            if (dicFC.Count == 0)
            {
                return;
            }

            List<FightGauge> gaugeList = new List<FightGauge>();
            List<int> countList = new List<int>();
            List<int> userList = new List<int>();

            // Reports are grouped by equality, and each group keeps its size and the lowest user
            // ID that sent it.
            foreach (KeyValuePair<int, FightGauge> pare in dicFC)
            {
                FightGauge sg = pare.Value;
                int uid = pare.Key;

                bool isNew = true;
                for (int i = 0; i < gaugeList.Count; i++)
                {
                    if (gaugeList[i].Equal(sg))
                    {
                        countList[i]++;
                        if (userList[i] > uid)
                        {
                            userList[i] = uid;
                        }
                        isNew = false;
                    }
                }

                if (isNew)
                {
                    gaugeList.Add(sg);
                    countList.Add(1);
                    userList.Add(uid);
                }
            }

            int maxCount = countList.Max();


            List<int> maxList = new List<int>();

            int index = 0;
            for (int i = 0; i < countList.Count; i++)
            {
                if (countList[i] == maxCount)
                {
                    maxList.Add(i);
                }
            }

            // The largest group wins. Groups of equal size are settled by the lowest user ID.
            // Example: users 5 and 7 report A, users 3 and 9 report B; both groups have 2 members,
            // B's lowest ID 3 beats A's 5, so B is decided.
            if(maxList.Count == 1)
            {
                index = maxList[0];
            }
            else if(maxList.Count > 1)
            {
                index = maxList[0];
                int minUser = userList[index];

                for (int i = 1; i < maxList.Count; i++)
                {
                    int candidate = maxList[i];
                    if (minUser > userList[candidate])
                    {
                        index = candidate;
                        minUser = userList[candidate];
                    }
                }
            }

            this.m_currentGauge = gaugeList[index];
            // Recorded per count, so late reports can be checked against it.
            this.m_dictDecidedGauge.Add(fieldCount, m_currentGauge);

            foreach (KeyValuePair<int, FightGauge> pare in dicFC)
            {
                FightGauge sg = pare.Value;
                int uid = pare.Key;

                // Field users whose report differs from the decision are logged and, if enabled,
                // forced out. Users no longer in the field are skipped.
                if (!this.m_currentGauge.Equal(sg))
                {
                    if (this.m_lstUser.Contains(uid))
                    {
                        if (this.m_bOnForceLeaveByFightGauge)
                        {
                            this.ForceLeave(uid, eFORCELEAVE_CAUSE.INVALID_GAUGE);
                        }
                        FieldInfoLog(string.Format("Field::DecideFightGauge - ForceLeave - uid={0}, field_g=({1},{2}), user_g=({3},{4})", uid, this.m_currentGauge.west_gauge, this.m_currentGauge.east_gauge, sg.west_gauge, sg.east_gauge), uid);
                    }
                }
            }
        }

        public bool IsAvailable()
        {
            // Closed rooms and rooms computing results accept nobody, and a running game is closed
            // to newcomers once past m_enterableTime.
            if (this.m_bEnd)
            {
                return false;
            }

            if (this.m_fieldState == FieldState.RESULT)
            {
                return false;
            }

            if (this.m_fieldState == FieldState.GAME && m_fieldCount > m_enterableTime)
            {
                Log.Info(string.Format("m_enterableTime no={0} fc={1} et={2}", m_fieldNo, m_fieldCount, m_enterableTime));
                return false;
            }

            return true;
        }

        public void SelectTroop(int userID, ReqSelectTroop req)
        {
            try
            {
                lock (m_sync)
                {
                    // Troop changes are only accepted while waiting and before grouping, from
                    // field users, for a troop index below the number of troops. The last choice
                    // wins, and ChangeTroops applies it at grouping.
                    if ((m_fieldState == FieldState.WAIT) && !m_bEndGrouping)
                    {
                        if (m_lstUser.Contains(userID))
                        {
                            PlayerDataSet pds = ServerData.Instance.m_PlayerDataMgr.GetPlayerData(userID);
                            if (null != pds)
                            {
                                int troopNo = req.troop_no;
                                if (troopNo < pds.m_battlemember_troops.Length)
                                {
                                    m_dictChangeTroops[userID] = troopNo;
                                    FieldInfoLog("Field::SelectTroop - trNo=" + troopNo, userID);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception=>Field::SelectTroop " + this.FieldNo);
                Log.Error(e.Message + e.StackTrace);
            }
        }

        private int GetUserCount(int start, int end)
        {
            int count = 0;
            // Counts HUMAN_PLAYER slots in the half-open range [start, end).
            for (int i = start; i < end; i++)
            {
                if (this.m_currentParty[i].player_type == ePLAYERTYPE.HUMAN_PLAYER)
                {
                    count++;
                }
            }

            return count;
        }

        private int FindEmptyParty(int start, int end)
        {
            for (int i = start; i < end; i++)
            {
                // Any slot not held by a human counts as free, whether it holds a ghost, an NPC or
                // nothing. For west, the first such slot from 0 is returned.
                if (this.m_currentParty[i].player_type != ePLAYERTYPE.HUMAN_PLAYER)
                {
                    return i;
                }
            }

            return -1;
        }
        private int FindEmptyParty(eTEAMID teamID)
        {
            if (eTEAMID.WEST_TEAM == teamID)
            {
                return FindEmptyParty(0, this.m_centerUser);
            }
            else if (eTEAMID.EAST_TEAM == teamID)
            {
                return FindEmptyParty(this.m_centerUser, this.m_maxUser);
            }

            // NULL_TEAM gets no slot.
            return -1;
        }

        private int FindGhostParty(int userID)
        {
            for (int i = 0; i < this.m_maxUser; i++)
            {
                if (this.m_currentParty[i].user_id == userID)
                {
                    // Matches the user's own ghost placed by SetupGhost, or the slot they left
                    // this round.
                    if (this.m_currentParty[i].player_type == ePLAYERTYPE.MYGHOST || this.m_currentParty[i].player_type == ePLAYERTYPE.READY_TO_GO_GHOST)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        private int GetPartyID(int userID)
        {
            // -1 for users without field data.
            int partyNo = -1;

            FieldUserData data;
            if (this.m_dictUserData.TryGetValue(userID, out data))
            {
                partyNo = data.PartyID;
            }

            return partyNo;
        }

        private void InitPartyArray()
        {
            this.m_currentParty = new UNIT_POSITION[this.m_maxUser];
            for (int i = 0; i < this.m_maxUser; i++)
            {
                // Slots below m_centerUser are west and the rest east. This fixed split is what
                // the team arithmetic elsewhere relies on.
                this.m_currentParty[i].team_id = (i < this.m_centerUser) ? Ord.Common.eTEAMID.WEST_TEAM : Ord.Common.eTEAMID.EAST_TEAM;
                this.m_currentParty[i].party_id = i;
                // -1 marks a slot with no user, until SetupGhost or a join fills it.
                this.m_currentParty[i].user_id = -1;
                this.m_currentParty[i].player_type = ePLAYERTYPE.NULL_PLAYER;
                this.m_currentParty[i].tap = 0;
                this.m_currentParty[i].pos_x = 0;
                this.m_currentParty[i].pos_y = 0;
                this.m_currentParty[i].angle = 0;
                this.m_currentParty[i].tap = 0;
                this.m_currentParty[i].lag_compensation = 0;
            }
        }

        private void FieldBroadCast(Garnorex.Photon.Packet.PacketBase packet)
        {
            // Sent to every field user with a live peer. Anteroom users need a separate
            // m_anteroom.BroadCast.
            for (int i = 0; i < this.m_lstUser.Count; i++)
            {
                int uid = this.m_lstUser[i];
                IOrdPeer peer = ServerData.Instance.m_GameParamMgr.GetPeer(uid);
                if (null != peer)
                {
                    peer.SendEvent(packet);
                }
            }
        }

        private void FieldBroadCast(Garnorex.Photon.Packet.PacketBase packet, Predicate<int> check)
        {
            for (int i = 0; i < this.m_lstUser.Count; i++)
            {
                int uid = this.m_lstUser[i];
                // Like FieldBroadCast, but only to users that the predicate accepts.
                if (check.Invoke(uid))
                {
                    IOrdPeer peer = ServerData.Instance.m_GameParamMgr.GetPeer(uid);
                    if (null != peer)
                    {
                        peer.SendEvent(packet);
                    }
                }
            }
        }

        public void MakeRandomSeedValue()
        {
            // Seeded from the clock plus the field number, so rooms reseeded in the same instant
            // still get different seeds.
            m_fieldSeed = new Random((int)DateTime.Now.Ticks + m_fieldNo).Next();
        }
    }
}
