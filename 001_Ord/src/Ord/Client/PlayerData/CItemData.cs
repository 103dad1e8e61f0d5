/*
 * Holds item counts keyed by item ID, filled from an item packet or set one at a time. The enum
 * overloads cast to int and defer to the int versions, and unknown IDs read as 0.
 */
using UnityEngine;


using System.Collections.Generic;

using Ord.Common.PlayerData;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.PlayerData
{
	/// <summary>
	/// アイテムデータマネージャ
	/// </summary>
	class CItemData
	{
		private Dictionary<int, int> m_dictItem = new Dictionary<int, int>();

		public CItemData()
		{

		}

		/// <summary>Dictionaleyから入ったアイテムのリストを獲得</summary>
		public List<int> GetGottenItemList()
		{
			var l = new List<int>();
			// Returns every stored ID, including IDs whose count has been set to 0.
			foreach( int itemID in m_dictItem.Keys ) {
				l.Add( itemID );
			}

			return l;
		}

		/// <summary>個数をIDから得る</summary>
		public int GetItemNumber( int item_id )
		{

			int num;
			if ( m_dictItem.TryGetValue( item_id, out num ) ) {
				return num;
			} else {
				return 0;
			}
		}
		
		/// <summary>個数をIDから得る_enum </summary>
		public int GetItemNumber( eITEM item_id )
		{
			return GetItemNumber( (int)item_id );
		}

		/// <summary>個数の設定</summary>
		public void SetItemNumber( int item_id, int num )
		{
			m_dictItem[item_id] = num;
		}
				/// <summary>個数の設定_enum</summary>
		public void SetItemNumber( eITEM item_id, int num )
		{
			SetItemNumber((int) item_id, num);
		}
		/// <summary>パケットをセットする</summary>
		public void SetPacket( PlayerDataItem packet )
		{
			if ( packet == null) {
				return;
			}
			if ( packet.ary_mid == null || packet.ary_value == null ) {
				return;
			}

			for ( int i = 0; i < packet.ary_mid.Length; ++i ) {
				int itemID = packet.ary_mid[i];
				int itemNum = packet.ary_value[i];
				// Entries are overwritten by ID, and IDs absent from the packet keep their
				// previous counts. ary_value must be at least as long as ary_mid.
				m_dictItem[itemID] = itemNum;
			}
		}
	}
}
