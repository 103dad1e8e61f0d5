/*
 * Holds per-player session fields: creation and update times, a region number, a session key, a
 * battle flag, a peer ID and the platform.
 */
using System;


namespace Ord.Common
{
    /// <summary>
    /// Player毎のセッション情報を管理するBase Class。
    /// 
    /// (Note)
    /// 以下は/DeckManager/Peerにそれぞれ定義されていたのをここに移動
    /// </summary>
    public class SessionBase 
    {
        public DateTime date_create;    // Cache作成時刻

        public DateTime date_update;    // 情報を書き換えた時間

        public int region_no = 0;

        public string session_key = "";

        public bool in_battle;

		public int gs_peer_id;

		public ePLATFORM platform;

        /// <summary>
        /// Both times are taken from the local clock at construction. gs_peer_id and platform are
        /// not set and keep their zero defaults.
        /// </summary>
        public SessionBase()
        {
            date_create = System.DateTime.Now;
            date_update = System.DateTime.Now;
            region_no = 0;
            session_key = "";
            in_battle = false;
        }


    }
}
