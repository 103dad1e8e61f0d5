/*
 * Maintains one ranking as a user-ID dictionary plus a list kept sorted best first by each
 * record's CompareTo, so a rank is a list position plus one. Update places a new or changed record
 * with a binary search and an in-place shift. The event, daily and season helpers build the
 * matching record type before calling Update. Both structures must stay in step: SetUp and Load
 * fill them, while GetRank, GetRankRange and the writers read the list order. Save and Load keep
 * the records in that order on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Ord.Common
{
    /// <summary>
    /// IRankingDataを汎用ランキングModuleに加工するClass
    /// </summary>
    public class Ranking
    {

        /// <summary>
        /// Lookup by user ID, holding the same record objects as m_listData.
        /// </summary>
        private Dictionary<int, IRankingData> m_dictRankingData = new Dictionary<int, IRankingData>();
        /// <summary>
        /// Sorted so that index 0 is the best record under IRankingData.CompareTo; every binary
        /// search in Update and GetRank depends on this order.
        /// </summary>
        private List<IRankingData> m_listData = new List<IRankingData>();

        public Ranking() { }


        /// <summary>
        /// Uses the given dictionary itself and copies its values into a list without sorting. The
        /// values must already enumerate in rank order for the later searches to hold.
        /// </summary>
        public void SetUp(Dictionary<int, IRankingData> dictRankingData) {
            m_dictRankingData = dictRankingData;
            m_listData = dictRankingData.Values.ToList();
        }

        /// <summary>
        /// スコアの更新を行うメソッド
        /// </summary>
        /// <param name="data"></param>
		public int Update(IRankingData data) {

            // The method returns the 1-based rank at which the record ends up.
            int retval = 0;
            int index = 0;
            int prev_index = -1;
            int new_index = -1;
            int userID = data.UserID;

            if (m_dictRankingData.ContainsKey(userID))
            {

                // The old record is still in the list and compares equal to itself, so this search
                // finds its current slot.
                IRankingData prev_data = m_dictRankingData[userID];
                prev_index = this.FindIndexByScore(ref m_listData, prev_data);
                m_dictRankingData[userID] = data;

                // This search runs before the old record is taken out. When the target lies after
                // the old slot, that removal shifts everything left by one, hence the decrement.
                // Example: with scores [A90, B70, C50] and B dropping to 40, prev is 1 and the
                // search gives 3, corrected to 2. The list becomes [A, C, B] and rank 3 is
                // returned.
                new_index = this.FindIndexByScore (ref m_listData, data);
                if (new_index > prev_index) { --new_index; }
                MoveItem<IRankingData>(ref m_listData, prev_index, new_index);
                // MoveItem only moves the old object; the new record then takes its slot here, as
                // it already did in the dictionary.
                m_listData[new_index] = data;

                retval = new_index + 1;
            }
            else
            {
                m_dictRankingData[userID] = data;
                // Example: with scores [90, 70, 50] and a new 60, the search returns 2, so the
                // record goes in before 50 at rank 3. An empty list gives index 0.
                index = this.FindIndexByScore(ref m_listData, data);
                m_listData.Insert(index, data);

                retval = index + 1;
            }
            return retval;
        }

        /// <summary>
        /// イベント用ランキング
        /// </summary>
		public int UpdateEventRanking(int userID, int score, bool victory, string name, long lastplayDate, int[] pt) {

			// The score is replaced, not added, while the play and victory counts carry over from
			// the stored record, which must be an EventRankingData.
			EventRankingData data;
			if (m_dictRankingData.ContainsKey(userID)) {
				EventRankingData prev_data = m_dictRankingData[userID] as EventRankingData;
				data = new EventRankingData() {
					UserID = userID,
					Score = score,
					cnt_play = prev_data.cnt_play + 1,
					cnt_victory = victory ? prev_data.cnt_victory + 1 : prev_data.cnt_victory,
					lastplay_date = lastplayDate,
					name = name
				};

			} else {

				data = new EventRankingData() {
					UserID = userID,
					Score = score,
					cnt_play = 1,
					cnt_victory = victory ? 1 : 0,
					lastplay_date = lastplayDate,
					name = name
				};
			}

			// The pt values are copied only when exactly five are given. Otherwise all five fields
			// stay 0, even if the previous record had values.
			if(pt != null && pt.Length == 5) {
				data.pt_0 = pt[0];
				data.pt_1 = pt[1];
				data.pt_2 = pt[2];
				data.pt_3 = pt[3];
				data.pt_4 = pt[4];
			}

			return this.Update(data);
		}

        /// <summary>
        /// デイリー用ランキング
        /// </summary>
        public int UpdateDailyRanking(int userID, int score, bool victory, string name, long lastplayDate) {

            // Adds the new score to the stored total, so 120 stored plus 30 gives 150. Plays and
            // victories are counted as in the event ranking. The pt fields are not set here and
            // stay 0.
            if (m_dictRankingData.ContainsKey(userID)) {
                EventRankingData prev_data = m_dictRankingData[userID] as EventRankingData;

                EventRankingData data = new EventRankingData
                {
                    UserID = userID,
                    Score = prev_data.Score + score,
                    cnt_play = prev_data.cnt_play + 1,
                    cnt_victory = victory ? prev_data.cnt_victory + 1 : prev_data.cnt_victory,
                    lastplay_date = lastplayDate,
                    name = name
                };

                return this.Update(data);

            } else {

                EventRankingData data = new EventRankingData
                {
                    UserID = userID,
                    Score = score,
                    cnt_play = 1,
                    cnt_victory = victory ? 1 : 0,
                    lastplay_date = lastplayDate,
                    name = name
                };

                return this.Update(data);
            }
        }

        /// <summary>
        /// シーズンランキング
        /// </summary>
		public int UpdateSeasonRanking(int userID, int level, int exp, int nick_name, int face_icon, string name) {

            // No earlier record is consulted, and exp becomes the score outright. level, nick_name
            // and face_icon are only carried along, since SeasonRankingData orders by Score and
            // UserID.
            SeasonRankingData data = new SeasonRankingData()
            {
                UserID = userID,
                Score = exp,
                level = level,
                nick_name = nick_name,
                face_icon = face_icon,
                name = name
            };

            return this.Update(data);
        }


        /// <summary>
        /// Rotates one element from src_index to dest_index and shifts the elements between them by
        /// one. For example, [A, B, C] moving 1 to 2 gives [A, C, B], and moving 2 to 0 gives [C,
        /// A, B].
        /// </summary>
        private void MoveItem<T>(ref List<T> list, int src_index, int dest_index) 
        {
            if (src_index == dest_index) { return; }

            T src_item = list[src_index];

            if (src_index < dest_index)
            {
                for (int i = src_index; i < dest_index; ++i)
                {
                    list[i] = list[i + 1];
                }
            }
            else
            {
                for (int i = src_index; i > dest_index; --i)
                {
                    list[i] = list[i-1];
                }
            }

            list[dest_index] = src_item;
        }

        /// <summary>
        /// 自分のランクを取得する
        /// </summary> 
        /// <returns></returns>
        public int GetRank(int userID)
        {
            // Unknown users get -1. Otherwise the stored record is searched for in the list; it
            // finds its own slot because it compares equal to itself, and that slot plus one is
            // the rank.
            int retval = 0;

            IRankingData data;
            if (m_dictRankingData.TryGetValue(userID, out data))
            {
                var index = this.FindIndexByScore(ref m_listData, data);
                if( index < 0 )
                {
                    retval = m_listData.Count + 1;
                }
                else
                {
                    retval = index + 1;
                }
            }
            else
            {
                retval = -1;
            }
            return retval;
        }


        /// <summary>
        /// Binary search for the slot that data belongs in. result is list[mid].CompareTo(data), so
        /// a negative value means the list entry ranks ahead and the search moves right. On an
        /// equal entry the search steps left to the first equal one. Otherwise the last comparison
        /// chooses between mid and mid + 1 as the insertion point, which always lies in 0..Count.
        /// </summary>
        private int FindIndexByScore(ref List<IRankingData> list, IRankingData data)
        {
            int start = 0;
            int end = list.Count - 1;
            
            int mid = 0;
            int result = 0;

            while (end >= start)
            {
                mid = (end + start) / 2;

                result = list[mid].CompareTo (data);
                if ( result == 0 ) {
                    for (; mid > 0; mid--) {
                        if ( list [mid - 1].CompareTo (data) != 0) {
                            break;
                        }
                    }
                    break;
                }

                if ( result > 0 ) {
                    end = mid - 1;
                } else {
                    start = mid + 1;
                }
            }

            int index;
            if ( result < 0 ) {
                index = mid + 1;
            } else {
                index = mid;
            }

            return index;
        }

        /// <summary>
        /// startIndex以降でuserIDが一致する位置を検索する
        /// </summary>
        private int FindIndexByUserID(ref List<IRankingData> list, int userID, int startIndex )
        {
			return list.FindIndex(startIndex, x => x.UserID == userID);
        }

        /// <summary>
        /// CSV書き出し
        /// </summary>
        public string CreateBestX_CSV(int x) {

            // Each line holds the 1-based rank, a tab, then the record's ToCSV. x is capped at the
            // list size, and a zero or negative x gives an empty string.
            StringBuilder rankStr = new StringBuilder();

            if (m_listData.Count < x )
            {
                x = m_listData.Count;
            }

            int _rank = 1;

            for (int i = 0; i < x; ++i) {
                _rank = i + 1;
                rankStr.Append(_rank);
                rankStr.Append('\t');
                rankStr.AppendLine(m_listData[i].ToCSV());
            }

            return rankStr.ToString();


        }

        /// <summary>
        /// S2用のデータ取得
        /// </summary>
        public IRankingData[] GetRankRange(int start_index, int count, out int out_start_rank)
        {
            IRankingData[] retval = null;
            out_start_rank = 0;

            // A window that runs past the end is slid back so it still holds count entries. For
            // example, 10 records with start 8 and count 5 give indexes 5 to 9 and an
            // out_start_rank of 6. With fewer records than count, the window starts at 0.
            var end_index = start_index + count;
            if( end_index > m_listData.Count )
            {
                end_index = m_listData.Count; // 超えた分を押し込む
                start_index = end_index -  count; // 範囲を算出
                if (start_index < 0) { start_index = 0; } // 下限
            }

            retval = new IRankingData[end_index - start_index];
			//  start_indexからend_indexまでの範囲
			for (int i = 0; i < retval.Length; ++i) {
				retval [i] = m_listData [start_index + i];
			}

            // An empty window returns null and leaves out_start_rank at 0.
            if( retval.Length == 0 ) return null;

            out_start_rank = start_index + 1;
            return retval;
        }

		public int GetScore(int userID)
        {
            IRankingData data;
            // Unknown users get 0, the same as a stored score of 0.
            if( m_dictRankingData.TryGetValue(userID, out data) )
            {
                return data.Score;
            }
            return 0;
        }

        public IRankingData GetRankingData(int userID)
        {
            IRankingData retval;
            if( m_dictRankingData.TryGetValue(userID, out retval) )
            {
                return retval;
            }
            return null;
        }

        /// <summary>
        /// save
        /// </summary>
		public void Save(string path)
        {
            // Records are written back to back in rank order with no count or header, and Load
            // reads until the end of the stream.
            using (BinaryWriter bw = new BinaryWriter(File.Create(path))) {
				foreach (var data in m_listData) {
					data.Write(bw);
				}
			}
		}

        /// <summary>
        /// load
        /// </summary>
		public void Load<T>(string path) where T : IRankingData, new() {
            // Appends to the records already held and does not sort, so the file must be in rank
            // order as Save writes it. Dictionary.Add throws if a user ID repeats, including one
            // already loaded.
            using (BinaryReader br = new BinaryReader(File.OpenRead(path))) {
                while (br.BaseStream.Position < br.BaseStream.Length) {

                    // For a class type this creates a fresh record per entry; for a value type,
                    // default(T) is used.
                    T data = default(T) == null ? new T() : default(T);

                    data.Read(br);
                    m_listData.Add(data);
                    m_dictRankingData.Add(data.UserID, data);
                }
			}
		}

		/// <summary>
		/// save csv
		/// </summary>
		public void SaveCSV(string path) {
            // Unlike CreateBestX_CSV, these lines carry no rank column and cover every record.
            using (StreamWriter swr = new StreamWriter(File.Create(path))) {
				foreach (var data in m_listData) {
					swr.WriteLine(data.ToCSV());
				}
			}
		}
	}
}
