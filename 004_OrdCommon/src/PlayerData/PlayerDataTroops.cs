/*
 * Holds a player's troop setup as a packet with code 65. The selected troop number is required
 * under key 0, while the troop number array and the jagged unit serial array are optional under
 * keys 1 and 2. GetPacket leaves out a null array, and SetValue reads each array only when its key
 * is present.
 */
using System;
using System.Collections.Generic;

namespace Ord.Common.PlayerData
{
	/// <summary>
	/// 軍団の編成（各軍団のユニットのシリアル）
	/// </summary>
	[Serializable()]
	public class PlayerDataTroops : global::Garnorex.Photon.Packet.PacketBase
	{
		/// <summary>
		/// 選択中の軍団No
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 0, IsOptional = false)]
		public byte TroopsNo { get; set; }

		/// <summary>
		/// aryTroopsUnitID の各軍団No
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 1, IsOptional = true)]
		public byte[] aryTroopsNo { get; set; }

		/// <summary>
		/// 軍団ごとのユニットのシリアル
		/// </summary>
		[global::Garnorex.Photon.Packet.PacketParameter(Code = 2, IsOptional = true)]
		public int[][] aryTroopsUnitID { get; set; }

		public PlayerDataTroops()
		{
		}

		public PlayerDataTroops(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		public override byte Code
		{
			get { return 65; }
		}

		/// <summary>
		/// 軍団を末尾に追加する（units の写し）
		/// </summary>
		[Obsolete]
		public void Add(int[] units)
		{
			// A null list starts empty, so the first call yields one troop. Array.Resize makes a
			// new array one longer and copies the old entries. units is cloned, so later changes
			// to the caller's array don't show here. aryTroopsNo is not extended.
			int[][] troops = this.aryTroopsUnitID ?? new int[0][];
			Array.Resize(ref troops, troops.Length + 1);
			troops[troops.Length - 1] = (int[])units.Clone();
			this.aryTroopsUnitID = troops;
		}

		#region 通信関連
		public override Dictionary<byte, Object> GetPacket()
		{
			Dictionary<Byte, Object> parameters = new Dictionary<byte, object>();
			try
			{
				parameters.Add((byte)0, this.TroopsNo);
				if (this.aryTroopsNo != null)
				{
					parameters.Add((byte)1, this.aryTroopsNo);
				}
				if (this.aryTroopsUnitID != null)
				{
					parameters.Add((byte)2, this.aryTroopsUnitID);
				}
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

				// TroopsNo must arrive as a boxed byte. A missing key 1 or 2 keeps the current
				// array rather than clearing it.
				this.TroopsNo = (byte)parameters[(byte)0];
				if (parameters.ContainsKey((byte)1))
					this.aryTroopsNo = (byte[])parameters[(byte)1];
				if (parameters.ContainsKey((byte)2))
					this.aryTroopsUnitID = (int[][])parameters[(byte)2];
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
