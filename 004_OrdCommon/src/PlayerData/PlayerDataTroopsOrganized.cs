/*
 * Stores a player's units as twelve parallel arrays, where one index across all of them describes
 * one unit. AddUnit and RemoveUnits change every array together to keep the indexes aligned, and
 * GetUnit gathers one index into a PlayerDataUnit. TryGetIndex and TryGetIndexList turn unit
 * serials into indexes for those calls. GetPacket and SetValue move all twelve arrays under keys 0
 * to 11 with code 67; MaxSerial is not among them and is used only by AddUnit.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// 所持ユニット（各配列の同じ添字が同じユニット）
	/// </summary>
	[Serializable()]
	public class PlayerDataTroopsOrganized : global::Garnorex.Photon.Packet.PacketBase
	{
		/// <summary>
		/// ユニットのシリアル
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = false)]
		public int[] aryUnitID { get; set; }

		/// <summary>
		/// 図鑑No
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = false)]
		public short[] aryCollectNo { get; set; }

		/// <summary>
		/// スキンID
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 2, IsOptional = false)]
		public byte[] aryUnitSkin { get; set; }

		/// <summary>
		/// 成長段階
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 3, IsOptional = false)]
		public byte[] aryGrowth { get; set; }

		/// <summary>
		/// 成長段階ごとのポテンシャル
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 4, IsOptional = false)]
		public short[][] aryPotential { get; set; }

		/// <summary>
		/// 拡張ポテンシャル（0～3）
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 5, IsOptional = false)]
		public short[] aryExPotential0 { get; set; }
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 6, IsOptional = false)]
		public short[] aryExPotential1 { get; set; }
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 7, IsOptional = false)]
		public short[] aryExPotential2 { get; set; }
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 8, IsOptional = false)]
		public short[] aryExPotential3 { get; set; }

		/// <summary>
		/// 作成日時（Ticks）
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 9, IsOptional = false)]
		public long[] aryCreateTime { get; set; }

		/// <summary>
		/// 状態
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 10, IsOptional = false)]
		public byte[] aryUnitStatus { get; set; }

		/// <summary>
		/// 初期ユニットか（0以外なら初期）
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 11, IsOptional = false)]
		public byte[] aryIsInitialCard { get; set; }

		/// <summary>
		/// 最後に振ったシリアル
		/// </summary>
		public int MaxSerial;

		public PlayerDataTroopsOrganized()
		{
		}

		public PlayerDataTroopsOrganized(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		public override byte Code
		{
			get { return 67; }
		}

		/// <summary>
		/// ユニットを新しいシリアル（読み込んだ一覧の最大シリアルより後）で末尾に追加する
		/// </summary>
		public void AddUnit(short collect_no, byte skin, short ex_potential0, short ex_potential1, short ex_potential2, short ex_potential3, DateTime create_date)
		{
			// The new serial is one above both MaxSerial and the largest serial in aryUnitID. For
			// example, serials {3, 7, 5} with MaxSerial 0 give 8. After unit 8 is removed, the
			// next call gives 9, because MaxSerial keeps 8.
			foreach (int serial in this.aryUnitID ?? new int[0])
				this.MaxSerial = Math.Max(this.MaxSerial, serial);
			this.MaxSerial++;
			this.aryUnitID = Append(this.aryUnitID, this.MaxSerial);
			this.aryCollectNo = Append(this.aryCollectNo, collect_no);
			this.aryUnitSkin = Append(this.aryUnitSkin, skin);
			this.aryGrowth = Append(this.aryGrowth, (byte)0);
			// A new unit starts at growth 0 with five zero potentials, status 0 and a zero initial
			// flag.
			this.aryPotential = Append(this.aryPotential, new short[5]);
			this.aryExPotential0 = Append(this.aryExPotential0, ex_potential0);
			this.aryExPotential1 = Append(this.aryExPotential1, ex_potential1);
			this.aryExPotential2 = Append(this.aryExPotential2, ex_potential2);
			this.aryExPotential3 = Append(this.aryExPotential3, ex_potential3);
			// The date is kept as Ticks. GetUnit rebuilds it with new DateTime(ticks), whose Kind
			// is Unspecified, so a UTC or local marking does not survive.
			this.aryCreateTime = Append(this.aryCreateTime, create_date.Ticks);
			this.aryUnitStatus = Append(this.aryUnitStatus, (byte)0);
			this.aryIsInitialCard = Append(this.aryIsInitialCard, (byte)0);
		}

		/// <summary>
		/// 添字のユニットを取得する
		/// </summary>
		public PlayerDataUnit GetUnit(int index)
		{
			// The index is not checked, so an index past the end of any array throws
			// IndexOutOfRangeException.
			return new PlayerDataUnit
			{
				serial = this.aryUnitID[index],
				mid_unit = this.aryCollectNo[index],
				mid_skin = this.aryUnitSkin[index],
				lv = this.aryGrowth[index],
				mid_potential = this.aryPotential[index],
				mid_ex_potential0 = this.aryExPotential0[index],
				mid_ex_potential1 = this.aryExPotential1[index],
				mid_ex_potential2 = this.aryExPotential2[index],
				mid_ex_potential3 = this.aryExPotential3[index],
				create_date = new DateTime(this.aryCreateTime[index]),
				unit_status = this.aryUnitStatus[index],
				is_initial_card = this.aryIsInitialCard[index],
			};
		}

		/// <summary>
		/// 添字のユニットを削除する（範囲外の添字があれば何もせず false）
		/// </summary>
		public bool RemoveUnits(int[] index_list)
		{
			// Every index is checked against the unit count before anything changes, so one bad
			// index leaves all arrays untouched.
			int count = this.aryUnitID == null ? 0 : this.aryUnitID.Length;
			foreach (int index in index_list)
			{
				if (index < 0 || index >= count)
					return false;
			}
			// Indexes refer to positions before removal and are all dropped at once, so their
			// order and any duplicates don't matter. For example, serials {10, 11, 12, 13} with
			// indexes {3, 1, 1} become {10, 12}.
			var remove = new HashSet<int>(index_list);
			this.aryUnitID = Remove(this.aryUnitID, remove);
			this.aryCollectNo = Remove(this.aryCollectNo, remove);
			this.aryUnitSkin = Remove(this.aryUnitSkin, remove);
			this.aryGrowth = Remove(this.aryGrowth, remove);
			this.aryPotential = Remove(this.aryPotential, remove);
			this.aryExPotential0 = Remove(this.aryExPotential0, remove);
			this.aryExPotential1 = Remove(this.aryExPotential1, remove);
			this.aryExPotential2 = Remove(this.aryExPotential2, remove);
			this.aryExPotential3 = Remove(this.aryExPotential3, remove);
			this.aryCreateTime = Remove(this.aryCreateTime, remove);
			this.aryUnitStatus = Remove(this.aryUnitStatus, remove);
			this.aryIsInitialCard = Remove(this.aryIsInitialCard, remove);
			return true;
		}

		/// <summary>
		/// シリアルの添字を取得する
		/// </summary>
		public bool TryGetIndex(int serial, out int index)
		{
			// Array.IndexOf returns the first match or -1, and a null aryUnitID counts as not
			// found.
			index = this.aryUnitID == null ? -1 : Array.IndexOf(this.aryUnitID, serial);
			return index >= 0;
		}

		/// <summary>
		/// シリアルの並びの添字を取得する（一つでも無ければ false）
		/// </summary>
		public bool TryGetIndexList(int[] serial_list, out int[] index_list)
		{
			index_list = new int[serial_list.Length];
			for (int i = 0; i < serial_list.Length; i++)
			{
				// Stops at the first missing serial. The failing slot holds -1 and later slots
				// stay 0; for example, {8, 99, 5} with 99 absent gives {index of 8, -1, 0} and
				// returns false.
				if (!TryGetIndex(serial_list[i], out index_list[i]))
					return false;
			}
			return true;
		}

		private static T[] Append<T>(T[] array, T value)
		{
			// Builds a new array one longer instead of changing the old one, and a null array
			// gives a one-element array.
			var list = array == null ? new List<T>() : new List<T>(array);
			list.Add(value);
			return list.ToArray();
		}

		private static T[] Remove<T>(T[] array, HashSet<int> index_set)
		{
			var list = new List<T>();
			// Keeps the elements whose index is not in the set, in their original order.
			for (int i = 0; i < array.Length; i++)
			{
				if (!index_set.Contains(i))
					list.Add(array[i]);
			}
			return list.ToArray();
		}

		#region 通信関連
		public override Dictionary<byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
			try
			{
				// All twelve keys are added even for null arrays, which matches SetValue reading
				// every key.
				parameters.Add((byte)0, this.aryUnitID);
				parameters.Add((byte)1, this.aryCollectNo);
				parameters.Add((byte)2, this.aryUnitSkin);
				parameters.Add((byte)3, this.aryGrowth);
				parameters.Add((byte)4, this.aryPotential);
				parameters.Add((byte)5, this.aryExPotential0);
				parameters.Add((byte)6, this.aryExPotential1);
				parameters.Add((byte)7, this.aryExPotential2);
				parameters.Add((byte)8, this.aryExPotential3);
				parameters.Add((byte)9, this.aryCreateTime);
				parameters.Add((byte)10, this.aryUnitStatus);
				parameters.Add((byte)11, this.aryIsInitialCard);
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
			}
			return parameters;
		}

		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			try
			{
				if (parameters == null)
					return false;

				// Every key from 0 to 11 is required. A missing key or a value of another array
				// type throws, the catch returns false, and any arrays already read stay replaced.
				// MaxSerial is left as it was, and AddUnit rescans aryUnitID anyway.
				this.aryUnitID = (int[])parameters[(byte)0];
				this.aryCollectNo = (short[])parameters[(byte)1];
				this.aryUnitSkin = (byte[])parameters[(byte)2];
				this.aryGrowth = (byte[])parameters[(byte)3];
				this.aryPotential = (short[][])parameters[(byte)4];
				this.aryExPotential0 = (short[])parameters[(byte)5];
				this.aryExPotential1 = (short[])parameters[(byte)6];
				this.aryExPotential2 = (short[])parameters[(byte)7];
				this.aryExPotential3 = (short[])parameters[(byte)8];
				this.aryCreateTime = (long[])parameters[(byte)9];
				this.aryUnitStatus = (byte[])parameters[(byte)10];
				this.aryIsInitialCard = (byte[])parameters[(byte)11];
			}
			catch (Exception e)
			{
				this.SetErrorMessage(false, e.ToString());
				return false;
			}
			return true;
		}
		#endregion
	}
}
