/*
 * A serializable value type describing one unit: its party, user, 16-bit position and angle, tap,
 * team, player type and lag compensation.
 */
using System;

namespace Ord.Common
{
    [Serializable]
    public struct UNIT_POSITION
    {
        public int          party_id;
        public int          user_id;
        public short        pos_x;
        public short        pos_y;
        public short        angle;
        public int          tap;
        public eTEAMID      team_id;
        public ePLAYERTYPE  player_type;
        public int          lag_compensation;
    }
}
