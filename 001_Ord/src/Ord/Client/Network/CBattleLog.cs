/*
 * Records battle events in one block per AT count and turns finished blocks into bytes. Callers
 * add events with AddEvent, close the current count with NextAT, and read closed blocks with
 * ConvertToBinary, which empties that list; Clear resets everything.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Ord.Common;

namespace Ord.Client.Network {
    public class CBattleLog {
        private short m_currentAT;
        /// <summary>
        /// Created on the first AddEvent of a count and null until then, so NextAT stores nothing
        /// for a count without events.
        /// </summary>
        private ATBlock m_currentATBlock;
        private List<ATBlock> m_listATBlock = new List<ATBlock>();

        /// <summary>
        /// コマンドフェーズを次に進める。
        /// </summary>
        public void NextAT() {
            // 存在するなら格納
            if(m_currentATBlock!=null) {
                m_listATBlock.Add(m_currentATBlock);
            }

            m_currentAT ++;
            m_currentATBlock = null;
        }

        /// <summary>
        /// 改フェーズ分のログをバイナリに変換します。
        /// </summary>
        public byte[] ConvertToBinary() {
            using (var s = new MemoryStream()) {
                var bw = new BinaryWriter(s);
                // Only blocks closed by NextAT are written; an open current block stays pending
                // for a later call.
                foreach(var c in m_listATBlock) {
                    c.Serialize(bw);
                }
                m_listATBlock.Clear();
                var ret = s.ToArray();
                return ret;
            }
        }

        /// <summary>
        /// 現在のATブロックを取得する。無ければ新しく作る。
        /// </summary>
        private ATBlock GetCurrentATB() {
            if(m_currentATBlock==null) {
                // The block is tagged with the AT count current when it is created.
                m_currentATBlock = new ATBlock(m_currentAT);
            }
            return m_currentATBlock;
        }

        public void Clear() {
            this.m_currentAT = 0;
            this.m_currentATBlock = null;
            m_listATBlock.Clear();
        }

        public void AddEvent(IEventBlock eb) {
            ATBlock atb = GetCurrentATB();
            atb.AddEventBlock(eb);
        }
    }
}
