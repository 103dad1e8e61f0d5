/*
 * Models a battle draw pile: a set of deck indices kept in a draw order, a hand of drawn indices,
 * and a cursor into that order. When built for a party, the constructor loads each unit's data,
 * counts unit types and races, sums initial mana and stat changes from each unit's potencial, and
 * then sets the first draw order. Draw walks the order and reshuffles the whole pile once it runs
 * out, while CutInLine can pull a matching card up to the next draw position. Shuffling adds each
 * card's cut-in value to a random key, so potencials bias where cards land.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client;
using Ord.Client.Battle;

namespace Ord.Client.Battle
{

    // 山札のミニビュー
    public class CDeck
    {
        /// <summary>
        /// Rebuilt on every shuffle and left sorted in the final draw order, so its last contents
        /// can be read after a shuffle.
        /// </summary>
        public List<CShuffle> m_lsShuffleList = new List<CShuffle>();

        /// <summary>
        /// One sort entry: a pile position, its random key, and the cut-in value that is added to
        /// the key.
        /// </summary>
        public class CShuffle
        {
            public int m_iIndex;
            public int m_iPriority;
            public int m_iPotencial;
            public CShuffle(int iIndex, int iPriority, int iPotencial)
            {
                m_iIndex    = iIndex;
                m_iPriority = iPriority;
                m_iPotencial= iPotencial;
            }
        }
        /// <summary>
        /// iShuffle is the number of leading positions kept in index order on the first shuffle;
        /// with the defaults of 15 cards and 15, no position is shuffled and the first pass draws 0
        /// to 14 in order.
        /// </summary>
        public CDeck(
            int iSeed = 0, 
            int iCardnum = 15,
            int iShuffle = 15,
            CPartyAgent cParentParty = null)
        {
            m_cRand = new System.Random(iSeed);
            m_piStack = new int[iCardnum];
            m_lsHands = new List<int>();
            m_iCurrent = 0;

            m_fInitialMana = 0;
            m_pfAddStat = new double[(int)eUNIT_STATUS.NUM];

            m_iShuffleStart = iShuffle;

            m_pcUnitData = new Ord.Client.PlayerData.COneUnitData[iCardnum];
            m_pcPotencial = new CUnitPotencial[iCardnum];

            m_piUnitType = new int[(int)eUNIT_TYPE.NUM];
            m_piUnitRace = new int[(int)eRACE.NUM];

            m_cParentParty = cParentParty;

            if (m_cParentParty != null)
            {
                for (int i = 0; i < iCardnum; i++)
                {
                    // Card i comes from the party's troop slot i, so deck indices match troop
                    // slots.
                    m_pcUnitData[i] = DrawUnitData(i);

                    m_piUnitType[(int)m_pcUnitData[i].masterdata.Type]++;

                    for (int j = 0; j < (int)eRACE.NUM; j++)
                    {
                        // Race j, for j of 1 or more, is counted when bit j-1 of the unit's tribe
                        // mask is set; a unit with several tribe bits adds to several races.
                        UInt32 bj = (UInt32)1 << (j-1);
                        if ((bj & m_pcUnitData[i].masterdata.Tribe) != 0)
                        {
                            m_piUnitRace[j]++;
                        }
                    }
                }

                for (int i = 0; i < iCardnum; i++)
                {
                    m_pcPotencial[i] = new CUnitPotencial(m_pcUnitData[i], this);
                    m_fInitialMana += m_pcPotencial[i].GetCategoryValue(
                        ePOTENCIAL_CATEGORY.INITIAL_MANA);

                    // Only statuses from FIRST_STAB on are summed; earlier entries stay zero.
                    for (int j = (int)eUNIT_STATUS.FIRST_STAB; j < (int)eUNIT_STATUS.NUM; j++)
                    {
                        m_pfAddStat[j] += m_pcPotencial[i].GetCategoryChange(
                            ePOTENCIAL_CATEGORY.NONE, (eUNIT_STATUS)j);
                    }

                    // 図鑑埋め
                    if (m_cParentParty.IsLocalPlayer())
                    {
						CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.EN_UNIT, m_pcUnitData[i].skindata.ID, 1);
                    }
                }

                // Counts the distinct unit types that have at least one card.
                m_iUnitTypes = 0;
                for (int i = 0; i < (int)eUNIT_TYPE.NUM; i++)
                {
                    if (m_piUnitType[i] > 0) { m_iUnitTypes++; }
                }
            }

            // The stack is filled and shuffled even with no parent party. In that case the unit
            // data and potencials stay null, and shuffle gives those slots no cut-in value.
            initOrder();
        }

        public int UnitTypeNum(eUNIT_TYPE eType) { return m_piUnitType[(int)eType]; }
        public int UnitTypes() { return m_iUnitTypes; }
        public int UnitRaceNum(eRACE eRace) { return m_piUnitRace[(int)eRace]; }


        CPartyAgent m_cParentParty = null;

        /// <summary>
        /// Draw order of deck indices; positions before m_iCurrent have been drawn in this pass.
        /// </summary>
        int[] m_piStack;
        /// <summary>
        /// Deck indices now held; Draw skips these.
        /// </summary>
        List<int> m_lsHands;
        int m_iCurrent;
        System.Random m_cRand;

        int m_iShuffleStart = 0;

        //draw用のmaster data
        Ord.Client.PlayerData.COneUnitData[] m_pcUnitData;
        CUnitPotencial[] m_pcPotencial;

        double m_fInitialMana;
        double[] m_pfAddStat;

        int[] m_piUnitType;
        int m_iUnitTypes;
        int[] m_piUnitRace;

        public int[] Stack
        {
            get { return m_piStack; }
        }

        public List<int> Hands
        {
            get { return m_lsHands; }
        }

        public int Current
        {
            get { return m_iCurrent; }
        }

        public double InitialMana() { return m_fInitialMana; }
        public double GetStatChange(eUNIT_STATUS eStatus) { return m_pfAddStat[(int)eStatus]; }

        public Ord.Client.PlayerData.COneUnitData GetUnitData(int iDeckIndex) { return m_pcUnitData[iDeckIndex]; }
        public CUnitPotencial GetUnitPotencial(int iDeckIndex) { return m_pcPotencial[iDeckIndex]; }
         
        public Ord.Client.PlayerData.COneUnitData DrawUnitData(int iDeckIndex)
        {
            //デバッグ用
            if(CDebugParam.Instance.DummyUnitID > 1)
            {
                short[] skillID= new short[8];
                Ord.Client.PlayerData.COneUnitData data = new Ord.Client.PlayerData.COneUnitData(
                    (UInt16)0 ,    //UInt32 id,          // U-ID
                    CDebugParam.Instance.DummyUnitID ,  //UInt32 skin,        // SM-ID
                    (int)0,                 //Int32 category,     // 0=味方
                    (int)0,                 //Int32 class_lv,
                    (int)0,                 //Int32 gold,
                    (int)0,                 //Int64 exp,
                    skillID,                //short[] skills,     // 上から順に0～3：S-ID/4～7：Lv
                    0,                      //Int32 number,       // カード番号
                    false,                  //Boolean base,       // 基礎ユニットか
                    (Int32)0                //Int32 value         // 現在HP
                );

                return data;
            }

            Ord.Client.PlayerData.COneUnitData data_ = Ord.Client.Menu.CCLConnect.Instance.BattleDataMan.GetBattleData(m_cParentParty.m_sPartyID).Troop[iDeckIndex];
            return data_;
        }

        /// <summary>
        /// 山札を１枚引く
        /// </summary>
        /// <returns></returns>
        public int Draw()
        {
            // Cards already in hand are skipped but still use up their positions; the call returns
            // only once a card outside the hand comes up, so at least one card must remain outside
            // it.
            int iDrawIndex;
            do
            {
                iDrawIndex = draw();
            } while (m_lsHands.Contains(iDrawIndex));
            m_lsHands.Add(iDrawIndex);

            return iDrawIndex;
        }
        private int draw()
        {
            // At the end of a pass the cursor wraps and the whole pile is reshuffled from 0, so
            // the fixed leading block applies only to the first order.
            if(m_iCurrent >= m_piStack.Length)
            {
                m_iCurrent = 0;
                shuffle(0);
            }

            int iDrawIndex = m_piStack[m_iCurrent++];
            return iDrawIndex;
        }

        /// <summary>
        /// 手札から捨てる
        /// </summary>
        public void Trash(int iIndex)
        {
            // Negative indices are ignored, and an index not in hand leaves the hand unchanged.
            if (iIndex < 0) { return; }

            m_lsHands.Remove(iIndex);
        }

        /// <summary>
        /// 山札をシャッフルする
        /// </summary>
        /// <param name="iStart"></param>
        private void shuffle(int iStart)
        {
            // With NoRandom the order is left as it is, which at construction means index order.
            if (CDebugParam.Instance.NoRandom) { return; }

            // 山札のiStart以降をシャッフル
            for (int i = iStart; i < m_piStack.Length; i++)
            {
                // Fisher–Yates: each position from iStart swaps with a random position at or after
                // it.
                int j = m_cRand.Next(i, m_piStack.Length);

                int temp = m_piStack[i];
                m_piStack[i] = m_piStack[j];
                m_piStack[j] = temp;
            }

            //// 優先度付きで一気に消化してみる
            m_lsShuffleList.Clear();
            for (int i = 0; i < m_piStack.Length; i++)
            {
                int ip = m_pcPotencial[i] != null ? (int)m_pcPotencial[i].GetCategoryValue(ePOTENCIAL_CATEGORY.CUTIN_LINE) : 0;
                int j = m_piStack[i];
                // Positions before iStart are only reached from initOrder, where stack[i] is i, so
                // the key becomes -(n-i)*1000; with 15 cards and iStart 3 the keys are -15000,
                // -14000 and -13000, far below the shuffled keys 0..14, so these cards stay first
                // and in order.
                if(i < iStart)
                {
                    // 自然に出ないようにする
                    j -= (m_piStack.Length-i)*1000+i;
                    ip = 0;
                }
                m_lsShuffleList.Add(new CShuffle(i, j, ip));
            }

            // Sorts ascending by key plus cut-in value, so a larger cut-in value moves a card
            // later in the draw.
            m_lsShuffleList.Sort(delegate(CShuffle a, CShuffle b)
                { return (a.m_iPriority + a.m_iPotencial) - (b.m_iPriority + b.m_iPotencial); }
            );

            int k = 0;
            foreach(CShuffle shuffle in m_lsShuffleList)
            {
                // The new order stores each entry's position i, which is also the deck index whose
                // cut-in value was used; stack [2,0,1] sorts to positions 1, 2, 0 and gives
                // [1,2,0], still a full permutation.
                m_piStack[k++] = shuffle.m_iIndex;
            }

        }
        private void initOrder()
        {
            for (int i = 0; i < m_piStack.Length; i++)
            {
                m_piStack[i] = i;
            }
            shuffle(m_iShuffleStart);
        }
        public int CutInLine(eRACE_B bfRaceRetreatDraw, UInt32 bfCostRetreatDraw)
        {
            // With no race or cost flags there is nothing to pull forward.
            if (bfRaceRetreatDraw == 0 && bfCostRetreatDraw == 0) { return 0; }

            // 山穴を探索
            int iPickedIndex = SearchInLine(bfRaceRetreatDraw, bfCostRetreatDraw);
            // A result of 0 means no match, and a match at the cursor is already the next draw.
            if (iPickedIndex <= m_iCurrent) { return 0; }

            // 山穴を現在の山札の一番上に持ってくる
            int iLineUpIndex = m_piStack[iPickedIndex];
            // Moves positions current through picked-1 up by one and puts the found card at the
            // cursor; with current 4 and picked 7, old 4, 5 and 6 go to 5, 6 and 7 and old 7 goes
            // to 4, so the next Draw returns it.
            for (int i = iPickedIndex; i > m_iCurrent; i--)
            {
                m_piStack[i] = m_piStack[i - 1];
            }
            m_piStack[m_iCurrent] = iLineUpIndex;

            return iPickedIndex;
        }

        /// <summary>
        /// 割込み対象を探し出す
        /// </summary>
        private int SearchInLine(eRACE_B bfRaceRetreatDraw, UInt32 bfCostRetreatDraw)
        {
            // 今の山札から探す
            for (int i = 0; i < m_piStack.Length; i++)
            {
                // Positions before the cursor were already drawn in this pass.
                if (i < m_iCurrent) { continue; }

                // 山のインデックス → ユニットインデックス(今のところ山のインデックスが手そのもの)
                int iIndex = m_piStack[i];

                // 種族検索
                if (bfRaceRetreatDraw != 0 && ((UInt32)bfRaceRetreatDraw & m_pcUnitData[iIndex].masterdata.Tribe) != 0)
                {
                    // Race flags match when they share a bit with the unit's tribe mask; this
                    // reads unit data, so the deck must have been built with a parent party.
                    return i;
                }

                // コスト検索
                if (bfCostRetreatDraw != 0 && (bfCostRetreatDraw & (1 << (m_pcUnitData[iIndex].masterdata.Cost))) != 0)
                {
                    // Cost flags match when the bit numbered by the unit's cost is set, e.g. cost
                    // 3 needs bit value 8.
                    return i;
                }
            }

            // 0 stands both for no match and for a match at position 0, which CutInLine treats the
            // same way.
            return 0;    
        }
    }

    /// <summary>
    /// Declares no members; as a MonoBehaviour it can be attached to a Unity GameObject.
    /// </summary>
    public class COneEffect: MonoBehaviour
    {
    }

}
