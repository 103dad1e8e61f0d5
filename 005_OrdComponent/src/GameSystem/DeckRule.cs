/*
 * Turns a deck-rule string into a list of preset units and writes those units into a player's
 * battle member arrays. The string is split on commas into entries of the form "<unit list
 * id>_<growth letters>", and the constructor parses each entry into a Unit. Any failure leaves the
 * whole list null, so IsAvailable reports false and the Convert methods return without changes.
 * Convert fits units onto slots that already hold the same unit status ID and sends the rest to
 * free slots, while Convert2 writes entry i straight into slot i. Create allocates a fresh 15-slot
 * troop and fills it through Convert2, and every path ends in Replace, which overwrites one slot.
 */
using System;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.PlayerData;

namespace Ord.Component.GameSystem
{
    /// <summary>
    /// デッキルール管理クラス
    /// </summary>
    public class DeckRule
    {
        /// <summary>
        /// ユニット情報
        /// </summary>
        private class Unit
        {
            /// <summary>
            /// Unit list record looked up from the entry's ID; its Id_from_unit_status is matched
            /// against existing slots and written into aryCollectNo, and its Id_skin becomes the
            /// slot's skin.
            /// </summary>
            public MUnitListMasterData m_unitlist_md;   // ユニットセットＭＤ

            public MUnitMasterData m_unit_md;           // ユニットＭＤ

            /// <summary>
            /// Growth potential set of the unit, read by SetGrowPotential to pick the A or B value
            /// for each position.
            /// </summary>
            private MGrowthPotentialMasterData m_grow_md;    // 成長ポテンシャルＭＤ

            /// <summary>
            /// Five potential values, one per position; allocated only for available units.
            /// </summary>
            public short[] pote_list;                   // ポテンシャルリスト

            public byte growth;                         // 成長値

            /// <summary>
            /// False when the entry's ID is 1 or lower; such entries keep their position in the
            /// list but are never passed to Replace.
            /// </summary>
            public bool isAvailable;                    // ユニット設定有無フラグ

            public Unit(int unit_list_id)
            {
                // The lookups chain: the unit list record gives the unit status ID, whose unit
                // record gives the growth potential set ID. An ID of 1 or less skips every lookup
                // and leaves pote_list unallocated.
                if (unit_list_id <= 1)
                {
                    isAvailable = false;
                    return;
                }

                isAvailable = true;

                //ユニットセットＭＤの取得
                MUnitListMaster.Instance.TryGetMasterData(unit_list_id, out m_unitlist_md);
                //ユニットＭＤの取得
                MUnitMaster.Instance.TryGetMasterData(m_unitlist_md.Id_from_unit_status, out m_unit_md);
                //成長ポテンシャルＭＤの取得
                MGrowthPotentialMaster.Instance.TryGetMasterData(m_unit_md.Grow_pote_set, out m_grow_md);

                // ポテンシャルリスト初期化
                pote_list = new short[5];
                // 成長値初期化
                growth = 0;
            }

            /// <summary>
            /// Each letter sets the potential at its position: 'a' takes potential A from the
            /// growth set, and any other character takes potential B. Letters past the fifth are
            /// ignored. Example: "aab" sets positions 0 and 1 from A and position 2 from B, leaves
            /// positions 3 and 4 at 0, and makes growth 3.
            /// </summary>
            public void SetGrowPotential(string str_growth)
            {
                for (int i = 0; i < str_growth.Length && i < pote_list.Length; i++)
                {
                    // set potential
                    if (str_growth[i] == 'a')
                    {
                        pote_list[i] = MasterDataUtility.GetPotentialA(m_grow_md, i);
                    }
                    else
                    {
                        pote_list[i] = MasterDataUtility.GetPotentialB(m_grow_md, i);
                    }
                    // set growth
                    growth++;
                }
            }
        }

        /// <summary>
        /// One Unit per comma-separated entry, in string order; null when the string was empty or
        /// parsing threw.
        /// </summary>
        private Unit[] m_unit_list;

        public bool IsAvailable()
        {
            return m_unit_list != null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="str_deck_rule"></param>
        public DeckRule(string str_deck_rule)
        {
            try
            {
                // An empty string yields a null list, which makes IsAvailable false, turns Convert
                // and Convert2 into no-ops and makes Create return null.
                if(str_deck_rule == "")
                {
                    m_unit_list = null;
                    return;
                }

                string[] str_units = str_deck_rule.Split(',');

                Log.Info(str_units.ToStringArray());

                m_unit_list = new Unit[str_units.Length];

                for(int i = 0; i < str_units.Length; i++)
                {
                    string str_unit = str_units[i];

                    // Split('_') returns at least one element, so str_stats[0] is the unit list
                    // ID; a second part holds the growth letters, and anything after it is
                    // ignored.
                    string[] str_stats = str_unit.Split('_');

                    Log.Info(str_stats.ToStringArray());

                    // Example: "1203_ab" gives ID 1203 with growth "ab", and "5" gives ID 5 with
                    // no growth. int.Parse throws on non-numeric text such as "x_ab", and the
                    // catch below then discards the whole list.
                    Unit unit = new Unit(int.Parse(str_stats.Length > 0 ? str_stats[0] : str_unit));

                    // set growth
                    if(str_stats.Length > 1)
                    {
                        unit.SetGrowPotential(str_stats[1]);
                    }

                    m_unit_list[i] = unit;
                }
            }
            catch (Exception e)
            {
                m_unit_list = null;
                Log.Error( e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// 通常対戦
        /// </summary>
        /// <param name="battleMember"></param>
        public void Convert(ref PlayerDataBattleMemberTroop battleMember)
        {
            // Keeps the player's formation where possible. Each rule unit first claims the
            // leftmost unclaimed slot that already holds its unit status ID. Units with no such
            // slot are queued and later placed into unclaimed slots in order. Slots that are
            // neither claimed nor filled keep the player's own units.
            if(m_unit_list == null )
            {
                return;
            }

            try
            {
                // Marks slots claimed by a matching unit, so two rule units with the same status
                // ID land on different slots.
                bool[] usedField = new bool[battleMember.aryCollectNo.Length];
                /// こちらの配置先が特定の型に合わせてる場合
                List<Unit> subPosUnitList = new List<Unit>(m_unit_list.Length);

                // for set
                for (int i = 0; i < m_unit_list.Length; i++)
                {
                    if (m_unit_list[i].isAvailable)
                    {
                        int unitlistId = m_unit_list[i].m_unitlist_md.ID;
                        if (unitlistId > 1)
                        {
                            ///　こちらの置き換え優先度（頭）
                            Unit unit = m_unit_list[i];

                            int num = 0;

                            // Example: with slots [5, 7, 5] and two rule units of status ID 5, the
                            // first finds index 0 and claims it. The second finds index 0 taken,
                            // resumes the search at 1 and claims index 2. When FindIndex returns
                            // -1, the unit is queued for free placement.
                            while (num <= battleMember.aryCollectNo.Length)
                            {
                                num = Array.FindIndex(battleMember.aryCollectNo, num, (x) =>
                                {
                                    return x == (short)unit.m_unitlist_md.Id_from_unit_status;
                                });

                                if (num >= 0)
                                {
                                    if (!usedField[num])
                                    {
                                        Replace(ref battleMember, num, unit);
                                        usedField[num] = true;
                                        break;
                                    }
                                    else
                                    {
                                        // 入れようとした型に先客がいた場合
                                        num++;
                                    }
                                }
                                else
                                {
                                    subPosUnitList.Add(unit);
                                    break;
                                }
                            }
                        }
                    }
                }

                // next walks forward so each queued unit takes a different slot; usedField is not
                // updated in this pass, so next alone prevents reuse. Example: with slot 0 claimed
                // and slots 1 and 2 free, queued units go to 1 and then 2, and units left over
                // after the last slot are not placed.
                int next = 0;
                /// 自由置き換え
                foreach(Unit unit in subPosUnitList)
                {
                    for(int i = next; i < usedField.Length; i++)
                    {
                        if(!usedField[i])
                        {
                            Replace(ref battleMember, i, unit);
                            next = i + 1;
                            break;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // An exception stops the pass and is logged; slots replaced before it keep their
                // new values.
                Log.Error(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// 通常対戦
        /// </summary>
        /// <param name="battleMember"></param>
        public void Convert(ref PlayerDataBattleMember battleMember)
        {
            // Same placement algorithm as the troop overload, applied to a PlayerDataBattleMember.
            if (m_unit_list == null)
            {
                return;
            }

            try
            {
                bool[] usedField = new bool[battleMember.aryCollectNo.Length];
                /// こちらの配置先が特定の型に合わせてる場合
                List<Unit> subPosUnitList = new List<Unit>(m_unit_list.Length);

                // for set
                for (int i = 0; i < m_unit_list.Length; i++)
                {
                    if (m_unit_list[i].isAvailable)
                    {
                        int unitlistId = m_unit_list[i].m_unitlist_md.ID;
                        if (unitlistId > 1)
                        {
                            ///　こちらの置き換え優先度（頭）
                            Unit unit = m_unit_list[i];

                            int num = 0;

                            while (num <= battleMember.aryCollectNo.Length)
                            {
                                num = Array.FindIndex(battleMember.aryCollectNo, num, (x) =>
                                {
                                    return x == (short)unit.m_unitlist_md.Id_from_unit_status;
                                });

                                if (num >= 0)
                                {

                                    if (!usedField[num])
                                    {
                                        Replace(ref battleMember, num, unit);
                                        usedField[num] = true;
                                        break;
                                    }
                                    else
                                    {
                                        // 入れようとした型に先客がいた場合
                                        num++;
                                    }
                                }
                                else
                                {
                                    subPosUnitList.Add(unit);
                                    break;
                                }
                            }
                        }
                    }
                }

                int next = 0;
                /// 自由置き換え
                foreach (Unit unit in subPosUnitList)
                {
                    for (int i = next; i < usedField.Length; i++)
                    {
                        if (!usedField[i])
                        {
                            Replace(ref battleMember, i, unit);
                            next = i + 1;
                            break;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.Error(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Positional variant: rule entry i is written into slot i with no matching, and entries
        /// with an ID of 1 or less leave their slot untouched. If the rule is longer than the
        /// member arrays, indexing throws at the first out-of-range slot; the exception is logged
        /// and the earlier slots stay written.
        /// </summary>
        public void Convert2(ref PlayerDataBattleMemberTroop battleMember)
        {
            if (m_unit_list == null )
            {
                return;
            }

            try
            {
                for (int i = 0; i < m_unit_list.Length; i++)
                {
                    if (m_unit_list[i].isAvailable)
                    {
                        
                        int unitlistId = m_unit_list[i].m_unitlist_md.ID;
                        if (unitlistId > 1)
                        {
                            Unit unit = m_unit_list[i];
                            Replace(ref battleMember, i, unit);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Same positional write as the troop overload, for a PlayerDataBattleMember.
        /// </summary>
        public void Convert2( ref PlayerDataBattleMember battleMember)
        {
            if (m_unit_list == null)
            {
                return;
            }

            try
            {
                for (int i = 0; i < m_unit_list.Length; i++)
                {
                    if (m_unit_list[i].isAvailable)
                    {

                        int unitlistId = m_unit_list[i].m_unitlist_md.ID;
                        if (unitlistId > 1)
                        {
                            Unit unit = m_unit_list[i];
                            Replace(ref battleMember, i, unit);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Overwrites every per-slot array at index i. The unit status ID and skin come from the
        /// unit list record, and the potentials and growth come from the parsed growth string. The
        /// aura flag and the four ExPotential values are reset. The potential array is assigned by
        /// reference, so the slot refers to the Unit's own array.
        /// </summary>
        private void Replace(ref PlayerDataBattleMemberTroop battleMember, int i, Unit unit)
        {
            battleMember.aryCollectNo[i] = (short)unit.m_unitlist_md.Id_from_unit_status;

            // 衣装IDを強制セット
            battleMember.arySkin[i] = (byte)unit.m_unitlist_md.Id_skin;

            // ユニットオーラを強制セット
            battleMember.aryUnitAura[i] = false;
            // 進化ポテンシャル０はZero
            battleMember.aryExPotential0[i] = 0;
            // 進化ポテンシャル１はZero
            battleMember.aryExPotential1[i] = 0;
            // 進化ポテンシャル２はZero
            battleMember.aryExPotential2[i] = 0;
            // 進化ポテンシャル３はZero
            battleMember.aryExPotential3[i] = 0;

            // ポテンシャルを強制セット
            battleMember.aryPotential[i] = unit.pote_list;
            // 成長値を強制セット
            battleMember.aryGrowth[i] = unit.growth;
        }
        /// <summary>
        /// Same slot overwrite as the troop overload, for a PlayerDataBattleMember.
        /// </summary>
        private void Replace(ref PlayerDataBattleMember battleMember, int i, Unit unit)
        {
            battleMember.aryCollectNo[i] = (short)unit.m_unitlist_md.Id_from_unit_status;

            // 衣装IDを強制セット
            battleMember.arySkin[i] = (byte)unit.m_unitlist_md.Id_skin;

            // ユニットオーラを強制セット
            battleMember.aryUnitAura[i] = false;
            // 進化ポテンシャル０はZero
            battleMember.aryExPotential0[i] = 0;
            // 進化ポテンシャル１はZero
            battleMember.aryExPotential1[i] = 0;
            // 進化ポテンシャル２はZero
            battleMember.aryExPotential2[i] = 0;
            // 進化ポテンシャル３はZero
            battleMember.aryExPotential3[i] = 0;

            // ポテンシャルを強制セット
            battleMember.aryPotential[i] = unit.pote_list;
            // 成長値を強制セット
            battleMember.aryGrowth[i] = unit.growth;
        }

        /// <summary>
        /// Builds a troop only from a rule with exactly 15 entries; any other count, or no rule,
        /// returns null.
        /// </summary>
        public PlayerDataBattleMemberTroop Create()
        {
            int subjectMaxNum = 15;
            if (m_unit_list == null)
            {
                return null;
            }

            if( m_unit_list.Length != subjectMaxNum)
            {
                return null;
            }

            try
            {
                PlayerDataBattleMemberTroop battleMember = new PlayerDataBattleMemberTroop();

                // カードNoを全部に明示的にセット
                battleMember.aryCollectNo = new short[subjectMaxNum];
                // 成長値を全部に明示的にセット
                battleMember.aryGrowth = new byte[subjectMaxNum];
                // ポテンシャルを全部に明示的にセット
                battleMember.aryPotential = new short[subjectMaxNum][];
                // 進化ポテンシャル０を全部に明示的にセット
                battleMember.aryExPotential0 = new short[subjectMaxNum];
                // 進化ポテンシャル１を全部に明示的にセット
                battleMember.aryExPotential1 = new short[subjectMaxNum];
                // 進化ポテンシャル２を全部に明示的にセット
                battleMember.aryExPotential2 = new short[subjectMaxNum];
                // 進化ポテンシャル３を全部に明示的にセット
                battleMember.aryExPotential3 = new short[subjectMaxNum];
                // ユニットオーラを全部に明示的にセット
                battleMember.aryUnitAura = new bool[subjectMaxNum];
                // 衣装IDを全部に明示的にセット
                battleMember.arySkin = new byte[subjectMaxNum];

                // Convert2 catches its own exceptions, so a failure inside it still returns the
                // partly filled troop.
                Convert2(ref battleMember);
               
                return battleMember;
            }
            catch( Exception e)
            {
                Log.Error(e.Message + e.StackTrace);
                return null;
            }
        }
    }
}
