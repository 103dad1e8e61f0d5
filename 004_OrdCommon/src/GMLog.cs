/*
 * Formats game-master log records as comma-separated lines that start with the current local time,
 * and hands each line to a delegate the host assigns. When no delegate is set, the record is
 * dropped before any string is built.
 */
using System;

namespace Ord.Common
{
    /// <summary>
    /// GM用ログクラス
    /// </summary>
    public class GMLog
    {

        /// <summary>
        /// The setter is public and the getter private, so outside code can install a sink but
        /// never read it back.
        /// </summary>
        public static Action<object> RoomLogger { private get; set; }
        public static Action<object> UserLogger { private get; set; }


        public static void RoomLog( int room_serial, int game_count, int map_id, int event_id,
                                    string matching_range, string action, object other )
        {
            if ( null != RoomLogger ) {
                string str = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}",
                    DateTime.Now.ToString(), room_serial, game_count, map_id, event_id, matching_range, action, other);
                RoomLogger(str);
            }
        }

        public static void UserLog( int user_id, int level, string action, object other )
        {
            if ( null != UserLogger ) {
                string str = string.Format("{0},{1},{2},{3},{4}",
                    DateTime.Now.ToString(), user_id, level, action, other);
                UserLogger(str);
            }
        }
    }
}
