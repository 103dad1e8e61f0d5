/*
 * Defines two ranking record types used by Ranking. Each writes and reads its fields in one fixed
 * order through BinaryWriter and BinaryReader. Each gives a tab-separated ToCSV line that starts
 * with UserID twice. Each defines CompareTo so that a negative result means this record ranks
 * ahead. EventRankingData also orders by victories, plays and last play date, while
 * SeasonRankingData orders only by Score and UserID.
 */
using System;
using System.IO;

namespace Ord.Common
{
    /// <summary>
    /// イベント用ランキングDate格納用Class
    /// </summary>
    [Serializable]
    public class EventRankingData : IRankingData
    {
		#region IRankingData member

		public int UserID {
			get; set;
		}

		public int Score {
			get; set;
		}

		#endregion

		public int cnt_victory {
			get; set;
		}

		public int cnt_play {
			get; set;
		}

		public long lastplay_date {
			get; set;
		}

		public string name {
			get; set;
		}

		public int pt_0 {
			get; set;
		}

		public int pt_1 {
			get; set;
		}

		public int pt_2 {
			get; set;
		}

		public int pt_3 {
			get; set;
		}

		public int pt_4 {
			get; set;
		}

		/// <summary>
		/// The field order here must match Read exactly, since the stream has no field markers.
		/// name is written length-prefixed and must not be null.
		/// </summary>
		public void Write(BinaryWriter bw) {
			bw.Write(UserID);
			bw.Write(Score);
			bw.Write(cnt_victory);
			bw.Write(cnt_play);
			bw.Write(lastplay_date);
			bw.Write(name);
			bw.Write(pt_0);
			bw.Write(pt_1);
			bw.Write(pt_2);
			bw.Write(pt_3);
			bw.Write(pt_4);
		}

		public void Read(BinaryReader br) {

			this.UserID = br.ReadInt32();
			this.Score = br.ReadInt32();
			this.cnt_victory = br.ReadInt32();
			this.cnt_play = br.ReadInt32();
			this.lastplay_date = br.ReadInt64();
			this.name = br.ReadString();

			this.pt_0 = br.ReadInt32();
			this.pt_1 = br.ReadInt32();
			this.pt_2 = br.ReadInt32();
			this.pt_3 = br.ReadInt32();
			this.pt_4 = br.ReadInt32();

		}

		public string ToCSV() {
			return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}", UserID, UserID, name, Score, cnt_victory, cnt_play, lastplay_date, pt_0, pt_1, pt_2, pt_3, pt_4);
		}

		#region IComparable<IRankingData> member

		/// <summary>
		/// Orders by higher Score first, then more victories, more plays, a later lastplay_date and
		/// finally the lower UserID. For example, this Score 100 against 80 returns 80 - 100 = -20,
		/// so this ranks ahead. Only the same UserID with equal fields gives 0. Any other record
		/// type makes the cast throw.
		/// </summary>
		public int CompareTo(IRankingData idata) {

			EventRankingData data = (EventRankingData)idata;

			int result = data.Score - this.Score;
			if (result != 0) return result;

			result = data.cnt_victory - this.cnt_victory;
			if (result != 0) return result;

			result = data.cnt_play - this.cnt_play;
			if (result != 0) return result;

			if (data.lastplay_date != this.lastplay_date) {
				if (data.lastplay_date > this.lastplay_date) return 1;
				return -1;
			}

			result = this.UserID - data.UserID;

			return result;

		}

		#endregion
	}

    /// <summary>
    /// シーズンランキング用のRankingData格納Class
    /// </summary>
	public class SeasonRankingData : IRankingData
    {
        #region IRankingData member

        public int UserID
        {
            get; set;
        }

        public int Score
        {
            get; set;
        }

        #endregion

        public int level
        {
            get; set;
        }

        public int face_icon
        {
            get; set;
        }

        public int nick_name
        {
            get; set;
        }

		public string name
		{
			get; set;
		}

		/// <summary>
		/// Uses the same fixed-order layout as the event record, minus the counters and pt fields,
		/// and Read must mirror it.
		/// </summary>
		public void Write(BinaryWriter bw) {
			bw.Write(UserID);
			bw.Write(Score);
			bw.Write(level);
			bw.Write(face_icon);
			bw.Write(nick_name);
			bw.Write(name);
		}

		public void Read(BinaryReader br) {
			this.UserID = br.ReadInt32();
			this.Score = br.ReadInt32();
			this.level = br.ReadInt32();
			this.face_icon = br.ReadInt32();
			this.nick_name = br.ReadInt32();
			this.name = br.ReadString();
        }

		public string ToCSV() {
			return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", UserID, UserID, name, Score, level, face_icon, nick_name);
        }

        // 比較メソッド
        public int CompareTo(IRankingData idata) {

            // Orders by higher Score, then lower UserID; level and the other fields do not affect
            // rank.
            SeasonRankingData data = (SeasonRankingData)idata;

            int result = data.Score - this.Score;
            if (result != 0) return result;

            result = this.UserID - data.UserID;

            return result;
        }
    }



}
