/*
 * Holds support relations as six parallel arrays sent under keys 0 to 5, plus a dictionary of
 * clsSupportUser entries keyed by fb id. SetData flattens that dictionary into the arrays.
 * GetPacket and SetValue move the arrays as they are, so SetData must run before GetPacket for
 * changes to dicSupportUser to be sent. SetValue fills only the arrays, never the dictionary.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// 協力者との関係
	/// </summary>
    [Serializable()]
	public class PlayerDataFbSupportRelation : global::Garnorex.Photon.Packet.PacketBase
	{
        /// <summary>
        /// ユーザーデータの識別番号
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = false)]
        public int[] list_user_id { get; set; }

        /// <summary>
        /// fbのID
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = false)]
        public string[] list_fb_id { get; set; }

        /// <summary>
        /// 協力者名
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 2, IsOptional = false)]
        public string[] list_name { get; set; }

        /// <summary>
        /// 次挨拶までの時間
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 3, IsOptional = false)]
        public long[] list_send_wait { get; set; }

        /// <summary>
        /// 呼び方
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 4, IsOptional = false)]
        public int[] list_mid_nickname { get; set; }

        /// <summary>
        /// マスターiD
        /// </summary>
        [global::Garnorex.Photon.Packet.PacketParameter(Code = 5, IsOptional = false)]
        public int[] list_uid_face { get; set; }

        /// <summary>
        /// This field is marked NonSerialized, so binary serialization skips it and its initializer
        /// does not run on deserialization, leaving it null afterwards.
        /// </summary>
        [NonSerialized()]
        public Dictionary<string, clsSupportUser> dicSupportUser = new Dictionary<string, clsSupportUser>();
        
        // 必要な登録可能数
        [NonSerialized()]
        public int max_relation = 5;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlayerDataFbSupportRelation()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="parameters"></param>
		public PlayerDataFbSupportRelation(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// コードを取得(1バイト)
		/// </summary>
		public override byte Code
		{
			get { return 83; }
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
				// All six keys are written even when the arrays are null, and SetValue accepts
				// those as null arrays.
				parameters.Add((byte)0, this.list_user_id);
				parameters.Add((byte)1, this.list_fb_id);
				parameters.Add((byte)2, this.list_name);
				parameters.Add((byte)3, this.list_send_wait);
				parameters.Add((byte)4, this.list_mid_nickname);
				parameters.Add((byte)5, this.list_uid_face);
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

                // All six keys are required. A missing one makes SetValue return false, with the
                // arrays read before it already replaced.
                this.list_user_id = (int[])parameters[(byte)0];
                this.list_fb_id = (string[])parameters[(byte)1];
                this.list_name = (string[])parameters[(byte)2];
                this.list_send_wait = (long[])parameters[(byte)3];
                this.list_mid_nickname = (int[])parameters[(byte)4];
                this.list_uid_face = (int[])parameters[(byte)5];
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
		#endregion

        // Dictionaryの内容を送信用の配列に設定
        public void SetData()
        {
            // The dictionary holds no nickname or face, so list_mid_nickname and list_uid_face are
            // made anew at the same length as the others, with zeros.
            int index = 0;
            // The arrays are rebuilt at the dictionary's size, so an empty dictionary yields
            // zero-length arrays rather than null.
            int cnt = this.dicSupportUser.Count;
            this.list_user_id = new int[cnt];
            this.list_fb_id = new string[cnt];
            this.list_name = new string[cnt];
            this.list_send_wait = new long[cnt];
            this.list_mid_nickname = new int[cnt];
            this.list_uid_face = new int[cnt];

            // Index i of every list refers to the same entry, and entries are filled in the
            // dictionary's enumeration order; the dictionary key itself becomes the fb id. For
            // example, two entries give arrays of length 2, with indexes 0 and 1 taken in the
            // order the loop visits them.
            foreach (KeyValuePair<string, clsSupportUser> kvp in this.dicSupportUser)
            {
                this.list_user_id[index] = kvp.Value.user_id;
                this.list_fb_id[index] = kvp.Key;
                this.list_name[index] = kvp.Value.name;
                // acttime is converted with Utility.UnixTime before it is stored in the long
                // array.
                this.list_send_wait[index] = Utility.UnixTime(kvp.Value.acttime);
                index++;
            }
        }
	}
}
