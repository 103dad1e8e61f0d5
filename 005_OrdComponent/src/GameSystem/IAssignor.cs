/*
 * Declares callback signatures for passing battle logs and checking challenges before and after a
 * battle. Also defines the contract for an NPC assignor that tracks players, returns an NPC list
 * as bytes and maps a party ID to a player.
 */
using System;
using System.Collections.Generic;
using Ord.Common;

namespace Ord.Component.GameSystem
{
    public delegate void BattleLogDelegate(clsBattleLog log, clsBattleLogPlayer[] player, List<byte[]> battlelogs, Object deck);
    public delegate void CheckChallengeDelegate(DateTime dt, int userID, GAME_RESULT result, Ord.Common.PlayerData.PlayerDataSet pds, bool victory, bool bonus);
    public delegate void CheckChallengeBeforeBattleDelegate(DateTime dt, Ord.Common.PlayerData.PlayerDataSet pds);

    interface INPCAssignor
    {
        void AddPlayer(int player);
        void RemovePlayer(int player);
        string ToString();
        byte[] GetNPCList(int player);
        int GetAssignPlayer(int PartyID);
    }

}
