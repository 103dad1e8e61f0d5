/*
 * A fixed-size container of 15 unit slots with indexer access. Slots stay null until callers fill
 * them, and GetEnumerator lets foreach walk all slots, nulls included.
 */
using System.Collections.Generic;
using System.Collections;

using Ord.Common.Packet;
using Ord.Common;
using Ord.Common.PlayerData;
using Ord.Common.Enum;

namespace Ord.Client.PlayerData
{
	/// <summary>派閥データ</summary>
	public class COneTroopData<T> where T : COneUnitData
	{
		//ユニット数は15
		public readonly int UnitNumber = 15;

		//ユニットはTで派閥を組んでる
		public COneTroopData()
		{
			// UnitNumber is initialised before the constructor body runs, so the array always has
			// 15 slots.
			m_units = new T[UnitNumber];
		}

		private T[] m_units { get; set; }
		
		public T[] Units {
			get { return m_units; }
		}

		//インデックスでくれ～
		public T this[int i]
		{
			get { return m_units[i]; }
			set { m_units[i] = value; }
		}

		/// <summary>各ユニットのIDを返す。
		/// 注意。ユニットが未設定の場合は例外になる</summary>
		public int[] GetIDs()
		{
			int[] ids = new int[m_units.Length];
			for( int i = 0; i < ids.Length; ++i ) {
				ids[i] = m_units[i].ID;
			}
			return ids;
		}

		//全部ユニット
		public IEnumerator<T> GetEnumerator()
		{
			foreach( T unit in m_units ) {
				yield return unit;
			}
		}
	}
}
