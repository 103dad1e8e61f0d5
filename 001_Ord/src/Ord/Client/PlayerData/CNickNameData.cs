/*
 * Keeps the ascending-sorted list of held nickname IDs from a nickname packet. A null packet or
 * null ID array leaves the previous list, which starts empty.
 */
using UnityEngine;


using System.Linq;

using Ord.Common.PlayerData;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.PlayerData
{
	/// <summary>
	/// ニックネームリストのデータ。現在保持しているニックネームのIDリストが保管される
	/// </summary>
	class CNickNameData
	{
		public int[] NickNameList = new int[0];
		
        public CNickNameData()
        {

        }

		public void SetPacket( PlayerDataNickName packet )
		{
			if( packet == null ) return;
			if( packet.ary_mid == null ) return;
			
			NickNameList = packet.ary_mid.OrderBy( x => x ).ToArray();
		}
	}
}
