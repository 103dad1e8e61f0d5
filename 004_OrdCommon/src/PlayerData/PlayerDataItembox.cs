/*
 * Represents an item box as seven parallel int arrays, where each index is one item, plus an
 * optional user_id; GetPacket and SetValue exchange these under keys 0 to 7. dic_detail holds
 * clsItemBoxDetail entries keyed by int, and Update flattens it into the arrays. Edits to
 * dic_detail are therefore sent only after Update has run. user_id is written only when it has a
 * value, and read only when key 0 exists.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// アイテムボックス
	/// </summary>
	public class PlayerDataItembox : global::Garnorex.Photon.Packet.PacketBase
	{
        /// <summary>
        /// ユーザーデータの識別番号
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = true)]
        public int? user_id { get; set; }

        /// <summary>
        /// シリアル
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = false)]
        public int[] list_serial { get; set; }

        /// <summary>
        /// 大項目
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 2, IsOptional = false)]
        public int[] list_subject { get; set; }

        /// <summary>
        /// カテゴリ
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 3, IsOptional = false)]
        public int[] list_category { get; set; }

        /// <summary>
        /// アイテムNo
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 4, IsOptional = false)]
        public int[] list_item { get; set; }

        /// <summary>
        /// 個数
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 5, IsOptional = false)]
        public int[] list_number { get; set; }

        /// <summary>
        /// 有効期限(M)
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 6, IsOptional = false)]
        public int[] list_num_mon { get; set; }

        /// <summary>
        /// 有効期限(D)
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 7, IsOptional = false)]
        public int[] list_num_day { get; set; }

        /// <summary>
        /// Update reads from dic_detail, but it copies only each value's fields, never the
        /// dictionary keys.
        /// </summary>
        public Dictionary<int, clsItemBoxDetail> dic_detail = new Dictionary<int, clsItemBoxDetail>();
        public int MaxSerial;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerDataItembox()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public PlayerDataItembox(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			get { return 80; }
		}

		#region 通信関連
		/// <summary>
		/// パケット(ハッシュアレイ)を取得する
		/// </summary>
        /// <returns></returns>
		public override Dictionary<byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
			try
			{
                // Key 0 is optional: a null user_id is left out, so the receiver keeps its own
                // value. Keys 1 to 7 are always written, even when they hold null arrays.
                if (this.user_id.HasValue)
                {
                    parameters.Add((byte)0, this.user_id);
                }
                parameters.Add((byte)1, this.list_serial);
                parameters.Add((byte)2, this.list_subject);
                parameters.Add((byte)3, this.list_category);
                parameters.Add((byte)4, this.list_item);
                parameters.Add((byte)5, this.list_number);
                parameters.Add((byte)6, this.list_num_mon);
                parameters.Add((byte)7, this.list_num_day);

			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}
		/// <summary>
		/// パケット(ハッシュアレイ)をパースして値を設定する
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public override bool SetValue(System.Collections.Generic.Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null)
					return false;

                // Casting to int? accepts both a boxed int and null. A present key 0 holding null
                // therefore clears user_id, while an absent key leaves it unchanged.
                if (parameters.ContainsKey((byte)0))
                    this.user_id = (int?)parameters[(byte)0];
                // Keys 1 to 7 are required. A missing one makes SetValue return false after the
                // earlier arrays have already been replaced.
                this.list_serial = (int[])parameters[(byte)1];
                this.list_subject = (int[])parameters[(byte)2];
                this.list_category = (int[])parameters[(byte)3];
                this.list_item = (int[])parameters[(byte)4];
                this.list_number = (int[])parameters[(byte)5];
                this.list_num_mon = (int[])parameters[(byte)6];
                this.list_num_day = (int[])parameters[(byte)7];

			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
		#endregion
        /// <summary>
        /// パケットの内容を更新
        /// </summary>
        public void Update() {
            // The arrays are sized by the entry count, so an empty dic_detail gives seven
            // zero-length arrays rather than nulls. user_id is not touched.
            int count = this.dic_detail.Count;

            this.list_serial = new int[count];
            this.list_subject = new int[count];
            this.list_category = new int[count];
            this.list_item = new int[count];
            this.list_number = new int[count];
            this.list_num_mon = new int[count];
            this.list_num_day = new int[count];

            int index = 0;
            // All seven arrays share one index, so entry i across them describes one item, in the
            // dictionary's enumeration order rather than sorted by key or serial. For example,
            // with three entries every array gets length 3, and the index runs 0, 1, 2 as the loop
            // visits them.
            foreach (KeyValuePair<int, clsItemBoxDetail> kvp in this.dic_detail)
            {
                // mid_subject, mid_category and mid_item map to list_subject, list_category and
                // list_item, in that order.
                this.list_serial[index] = kvp.Value.serial;
                this.list_subject[index] = kvp.Value.mid_subject;
                this.list_category[index] = kvp.Value.mid_category;
                this.list_item[index] = kvp.Value.mid_item;
                this.list_number[index] = kvp.Value.number;
                this.list_num_mon[index] = kvp.Value.num_mon;
                this.list_num_day[index] = kvp.Value.num_day;
                index++;
            }
        }
	}
}
