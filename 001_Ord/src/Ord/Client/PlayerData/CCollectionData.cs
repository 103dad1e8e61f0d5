/*
 * Stores a unit collection packet in two forms: UnitCollection as an ascending-sorted ID array,
 * and a map from unit ID to creation count. The map answers GetCreateCount, which returns 0 for
 * unknown IDs, and GetCreatedUnitList.
 */
using UnityEngine;


using System.Collections.Generic;
using System.Linq;

using Ord.Common.PlayerData;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.PlayerData
{
	/// <summary>
	/// コレクションリストのデータ。現在保持しているユニットのIDリストは保管される
	/// </summary>
	class CCollectionData
	{
		public int[]  UnitCollection = new int[0];
		private Dictionary<int, int> m_dictCollection = new Dictionary<int, int>();
		
        public CCollectionData()
        {

        }

		public void SetPacket( PlayerDataCollection packet )
		{
			if( packet == null ) return;
			if( packet.ary_mid == null || packet.ary_value == null ) return;
			
			// UnitCollection is replaced while the map is merged, so IDs dropped from a later
			// packet stay in the map. ary_value must be at least as long as ary_mid.
			UnitCollection = packet.ary_mid.OrderBy( x => x ).ToArray();
			
			//ユニットIDで
			for( int i = 0; i < packet.ary_mid.Length; ++i ) {
				int id = packet.ary_mid[i];
				int value = packet.ary_value[i];

				m_dictCollection[id] = value; 
			}
		}

		public int[] GetCreatedUnitList()
		{
			// Returns only IDs with a positive count, in the map's enumeration order rather than
			// sorted.
			return m_dictCollection.Where( x => x.Value > 0 ).Select( x => x.Key ).ToArray();
		}

		/// <summary>
		/// 作成回数
		/// </summary>
		public int GetCreateCount( int id )
		{
			int count;
			if( m_dictCollection.TryGetValue( id, out count ) ) {
				return count;
			} else {
				return 0;
			}
		}
	}
}
