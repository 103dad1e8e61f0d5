/*
 * Holds the process-wide server state behind a static instance: session, player data, ghost and
 * game-parameter managers, per-ID event map schedulers, and two locked queues. User IDs waiting
 * for removal are queued by AddRemoveUser and taken one at a time by GetRemoveUser. RemoveUserData
 * clears a user from the session, player-data and game-parameter managers. Ranking packets move
 * through a separate queue. MapScheduler wraps a schedule dictionary and records whether one was
 * supplied.
 */
using System;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.PlayerData;
using Garnorex.Photon.Packet;
using Ord.Component.GameSystem;


namespace Ord.Component
{
    public class MapScheduler
    {
        public Dictionary<int, List<clsEmMapSchedule>> m_dicMapSchedule = null;
        public bool m_bInitialize = false;

        public MapScheduler()
        {
            this.m_bInitialize = false;
        }

        public MapScheduler(ref Dictionary<int, List<clsEmMapSchedule>> dic)
        {
            this.m_dicMapSchedule = new Dictionary<int, List<clsEmMapSchedule>>();
            // The scheduler keeps the caller's dictionary itself, so later changes made through
            // that dictionary are seen here; a null argument throws at the Count in the log call
            // below.
            this.m_dicMapSchedule = dic;

            Log.Info(string.Format("EventMapScheduler cnt={0}",this.m_dicMapSchedule.Count));
            this.m_bInitialize = true;
        }
    }
    /// <summary>
    /// サーバーに存在する各データ
    /// </summary>
    public class ServerData
    {
        /// <summary>
        /// Created eagerly when the type is first used.
        /// </summary>
        private static readonly ServerData _instance = new ServerData();
        public static ServerData Instance
        {
            get { return _instance; }
        }
        public MapScheduler m_MapScheduler;
        /// <summary>
        /// セッション管理(ユーザーとサーバーのセッションIDを紐づける)
        /// </summary>
        public SessionManager m_SessionMgr = new SessionManager();
        /// <summary>
        /// イベントマップスケジューラ
        /// </summary>
        public Dictionary<int, MapScheduler> m_EventMapScheduler = new Dictionary<int, MapScheduler>();
        /// <summary>
        /// プレイヤーデータ一覧保存
        /// </summary>
        public PlayerDataManager<PlayerDataSet> m_PlayerDataMgr = new PlayerDataManager<PlayerDataSet>(new Dictionary<int, PlayerDataSet>());
        /// <summary>
        /// ゴーストデータ保存用
        /// </summary>
        public GhostManager m_GhostMgr = new GhostManager();
        /// <summary>
        /// ゲームパラメータ管理クラス
        /// </summary>
        public GameParamManager m_GameParamMgr = new GameParamManager();

        /// <summary>
        /// User IDs waiting for removal, first in first out; accessed only under m_sync.
        /// </summary>
        private Queue<int> m_removeQueue = new Queue<int>();
        private object m_sync = new object();

        private Queue<PacketBase> m_rankingQueue = new Queue<PacketBase>();

        public ServerData()
        {
        }

        //ユーザー情報を削除
        public void RemoveUserData(int userID)
        {
            // Acts on the managers of Instance, not of this object, whichever ServerData it is
            // called on.
            Instance.m_SessionMgr.RemoveSession(userID, "");
            Instance.m_PlayerDataMgr.RemovePlayerData(userID);
            Instance.m_GameParamMgr.Remove(userID);
        }

        public void AddRemoveUser(int userID)
        {
            lock (m_sync)
            {
                m_removeQueue.Enqueue(userID);
            }
        }

        public int GetRemoveUser()
        {
            lock (m_sync)
            {
                // -1 means the queue is empty, so a queued -1 cannot be told apart from an empty
                // queue.
                int result = -1;
                if (m_removeQueue.Count > 0)
                {
                    result = m_removeQueue.Dequeue();
                }
                return result;
            }
        }

        public void EnqueueRankingPacket(PacketBase packet)
        {
            // Locks on the ranking queue itself rather than m_sync, so the ranking queue and the
            // removal queue never block each other.
            lock (m_rankingQueue)
            {
                m_rankingQueue.Enqueue(packet);
            }
        }

        public PacketBase DequeueRankingPacket()
        {
            lock (m_rankingQueue)
            {
                // Returns null when nothing is queued, so callers can poll without checking the
                // count first.
                var pkt = (m_rankingQueue.Count > 0) ? m_rankingQueue.Dequeue() : null;
                return pkt;
            }
        }
    }
}
