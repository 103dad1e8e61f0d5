/*
 * Keeps the ascending-sorted list of held emotion IDs from an emotion packet. A null packet or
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
	/// 表情リストのデータ。現在保持している表情のIDリストが保管される
	/// </summary>
	class CEmotionData
	{
		public int[]  EmotionList = new int[0];
		
        public CEmotionData()
        {

        }

		public void SetPacket( PlayerDataEmotion packet )
		{
			if( packet == null ) return;
			if( packet.ary_mid == null ) return;
			
			EmotionList = packet.ary_mid.OrderBy( x => x ).ToArray();
		}
	}
}
