/*
 * Splits a fixed number of party slots among the human players so that each player also runs a
 * share of the NPC slots. m_dict maps each player to the NPC slots it handles, and m_assignTable
 * is the reverse lookup from slot to player, rebuilt from m_dict after each change. AddPlayer
 * takes the joining slot out of its current owner's list and trims lists toward an even share to
 * fund the newcomer. RemovePlayer hands the leaving player's slot and NPCs to players at or below
 * the average. Members are explicit INPCAssignor implementations, so callers reach them through
 * that interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ord.Component.GameSystem
{
    /// <summary>
    /// NPC割り当てオブジェクト実装クラス
    /// </summary>
    class NPCAssignor : INPCAssignor
    {

        /// <summary>
        /// パーティ数
        /// </summary>
        private int m_partyNumber;

        /// <summary>
        /// プレイヤー毎のNPCリスト
        /// </summary>
        private Dictionary<int ,List<int>> m_dict = new Dictionary<int ,List<int>>();

        /// <summary>
        /// NPC割り当てテーブル
        /// </summary>
        private int[] m_assignTable;
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NPCAssignor(int PartyNumber)
        {
            m_partyNumber = PartyNumber;
            // Until the first AddPlayer, the table is all zeros, so every slot reports player 0.
            m_assignTable = new int[m_partyNumber];
        }

        /// <summary>
        /// 割り当てプレエイヤーの取得
        /// </summary>
        /// <param name="partyID"></param>
        int INPCAssignor.GetAssignPlayer(int partyID)
        {
            return m_assignTable[partyID];
        }
        
        /// <summary>
        /// NPC割り当てテーブル作成
        /// </summary>
        private void CreateAssignTable()
        {
            // Rebuilt from scratch: each player maps to itself and each of its NPC slots maps to
            // it, while slots in no list keep 0.
            m_assignTable = new int[m_partyNumber];
            int key;
            foreach (KeyValuePair<int, List<int>> kvp in m_dict)
            {
                key = kvp.Key;
                // キーを割り当てリストへ登録
                m_assignTable[key] = key;
                // リストに割り当てキーを登録
                foreach (int i in kvp.Value)
                {
                    m_assignTable[i] = key;
                }
            }
        }

        /// <summary>
        /// NPCリストの取得
        /// </summary>
        /// <param name="player"></param>
        byte[] INPCAssignor.GetNPCList(int player)
        {
            List<int> list;
            // The result starts with the player's own slot, followed by its NPC slots cast to
            // byte. Example: player 2 with NPCs [3, 4] gives {2, 3, 4}. A slot that is not a
            // player gets an empty array.
            if (m_dict.TryGetValue(player,out list))
            {
                byte[] ary = new byte[list.Count + 1];
                ary[0] = (byte)player;
                for (int i = 0; i < list.Count; i++)
                {
                    ary[i + 1] = (byte)list[i];
                }
                return ary;
            }
            else
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// プレイヤーが最初だった場合
        /// </summary>
        /// <param name="player"></param>
        private void FirstPlayer(int player)
        {
            // The first player takes every other slot as its NPCs.
            List<int> npcList = new List<int>();
            for (int i = 0; i < m_partyNumber; i++)
            {
                // プレイヤーはリストに追加しない
                if (i != player)
                {
                    npcList.Add(i);
                }
            }
            m_dict.Add(player, npcList);
        }

        /// <summary>
        /// プレイヤー追加
        /// </summary>
        void INPCAssignor.AddPlayer(int player)
        {
            if (m_dict.Count == 0)
            {
                FirstPlayer(player);
                CreateAssignTable();
                return;
            }
            List<int> newNPCList;
            List<int> ansignList = null;
            // Shares are recomputed for the player count including the newcomer. averageNum is the
            // slot count divided by the players, minus each player's own slot, and surplus players
            // may hold one more. Example: with 6 slots and a second player joining, averageNum is
            // 2, surplus is 0 and upperNum is 2.
            int partyNumber = m_dict.Count + 1;
            int surplus = m_partyNumber % partyNumber;
            int averageNum = m_partyNumber / partyNumber - 1;
            int upperNum = surplus == 0 ? averageNum : averageNum + 1;

            // 親を特定して切り出し
            int assignkey = m_assignTable[player];
            // The joining slot must currently be an NPC in some list; if it is not, for example
            // because it is already a player, nothing changes.
            if (m_dict[assignkey].Remove(player))
            {
                ansignList = m_dict[assignkey];
            }
            else
            {
                return;
            }
            int change = 0;

            List<int> newRange = new List<int>();
            foreach (KeyValuePair<int, List<int>> kvp in m_dict)
            {
                List<int> value = kvp.Value;
                // Lists above averageNum are cut back, the first surplus of them to upperNum and
                // the rest to averageNum, and the cut tails are pooled in newRange. Continuing the
                // example, player 0's list [1, 2, 4, 5] is cut to [1, 2], and newRange becomes [4,
                // 5].
                if (value.Count > averageNum)
                {
                    int index;
                    if (change < surplus)
                    {
                        index = upperNum;
                        newRange.AddRange(value.GetRange(index, value.Count - index));
                        value.RemoveRange(index, value.Count - index);
                        ++change;
                    }
                    else
                    {
                        index = averageNum;
                        newRange.AddRange(value.GetRange(index, value.Count - index));
                        value.RemoveRange(index, value.Count - index);
                    }
                }
            }
            {
                int idx;
                // The list that lost the joining slot is topped up from the front of newRange, and
                // whatever remains becomes the newcomer's list. Here that is [4, 5], which gives
                // the table [0, 0, 0, 3, 3, 3].
                if (change < surplus)
                {
                    idx = upperNum - ansignList.Count;
                    ansignList.AddRange(newRange.GetRange(0, idx));
                    newRange.RemoveRange(0, idx);
                    ++change;
                }
                else if (ansignList.Count < averageNum)
                {
                    idx = averageNum - ansignList.Count;
                    ansignList.AddRange(newRange.GetRange(0, idx));
                    newRange.RemoveRange(0, idx);
                }
                newNPCList = newRange;
                m_dict.Add(player, newNPCList);

                CreateAssignTable();
            }
        }

        /// <summary>
        /// プレイヤー削除
        /// </summary>
        void INPCAssignor.RemovePlayer(int player)
        {
            List<int> abandonmentList;
            if (m_dict.ContainsKey(player))
            {
                abandonmentList = m_dict[player];
                // The leaving player's own slot goes into the pool ahead of its NPCs; for example,
                // player 3 with [4, 5] leaves the pool [3, 4, 5].
                abandonmentList.Insert(0, player);
                m_dict.Remove(player);
            }
            else
            {
                return;
            }

            if( m_dict.Count == 0)
            {
                // プレイヤー0になった場合
                CreateAssignTable();
                return;
            }

            // Lists at or below the new averageNum take from the front of the pool, up to upperNum
            // for the first surplus of them and averageNum for the rest, capped by what the pool
            // holds. Example: player 0 left alone with [1, 2] among 6 slots has averageNum 5 and
            // takes [3, 4, 5].
            int partyNumber = m_dict.Count;
            int surplus = m_partyNumber % partyNumber;
            int averageNum = m_partyNumber / partyNumber - 1;
            int upperNum = surplus == 0 ? averageNum : averageNum + 1;

            int change = 0;
            foreach (KeyValuePair<int, List<int>> kvp in m_dict)
            {
                List<int> value = kvp.Value;
                if (value.Count <= averageNum)
                {
                    int num;
                    // 多数になった場合は多数に格納する数を増やす
                    if (change < surplus)
                    {
                        num = upperNum - value.Count;

                        // 余りが多くなることがあるため、多い場合は
                        // 収まる範囲に決定
                        if (num > abandonmentList.Count)
                        {
                            num = abandonmentList.Count;
                        }
                        value.AddRange(abandonmentList.GetRange(0, num));
                        abandonmentList.RemoveRange(0, num);
                        ++change;
                    }
                    // 通常の割り当て
                    else
                    {
                        num = averageNum - value.Count;
                        if (num > abandonmentList.Count)
                        {
                            num = abandonmentList.Count;
                        }
                        value.AddRange(abandonmentList.GetRange(0, num));
                        abandonmentList.RemoveRange(0, num);
                    }
                }
            }

            CreateAssignTable();
        }

        /// <summary>
        /// ToString
        /// </summary>
        string INPCAssignor.ToString()
        {
            // Each player is written as its own slot, then its NPC slots, then "::", for example
            // "0 1 2 :: 3 4 5 :: ".
            string str = "";

            int key;
            foreach (KeyValuePair<int, List<int>> kvp in m_dict)
            {
                key = kvp.Key;
                str += key + " ";
                foreach (int i in kvp.Value)
                {
                    str += i + " ";
                }
                // 切り分け用記号
                str += ":: ";
            }
            return str;
        }
    }

}
