/*
 * Builds and updates the player's growth material collection. ReadMasterData must run first: it
 * rebuilds Data from the item master and groups the IDs by rarity. The other methods then update
 * fields in place: lineup flags, current counts from the item packet, new flags saved locally, and
 * a snapshot of the counts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Ord.Common;
using Ord.Client.PlayerData;

namespace Ord.Client.Menu
{
	public class CGrowthItemDataCollection
	{
		public int m_iViewableItemNum;

		
		//レアリティごとにソートした育成素材IDのリスト
		public List<List<int>> SortedItemDataKey;
		
		//育成素材ID要素番号のマスターデータ
		public IDictionary< int, CGrowthItemData > Data;
		
		//育成素材IDのマスターデータをDataに読み込む
		public void ReadMasterData()
		{
			//表示できるもののみ
			m_iViewableItemNum = 0;
			
			//--------
			//	マスターデータ更新
			//--------
			if ( Data == null )
			{
				// The dictionary is created once and cleared on later calls, so a reload starts
				// from an empty set.
				Data = new Dictionary< int, CGrowthItemData >();
			}
			else
			{
				Data.Clear();
			}
			
			//--------
			//	再登録
			//--------
			foreach( int itemID in MItemMaster.Instance.GetIDs() )
			{
				CGrowthItemData newItemData = new CGrowthItemData();
				if ( newItemData.ReadMasterData(itemID) )
				{
					Data.Add( itemID, newItemData );
					// Only items whose view flag is 1 count toward m_iViewableItemNum; every
					// growth item still goes into Data.
					if ( newItemData.m_iViewFlag == 1 )
					{
						m_iViewableItemNum++;
					}
				}
			}
			
			//--------
			//	レアリティごとに格納
			//--------
			SortedItemDataKey = new List<List<int>>();
			const int rarityNum = 5;
			
			//要素をレアリティ数初期化
			for( int i = 0; i <= rarityNum ; i++ )
			{
				SortedItemDataKey.Add( new List<int>() );
			}
			
			//IDを登録
			foreach( int itemID in Data.Keys )
			{
				CGrowthItemData itemData = Data[itemID];
				SortedItemDataKey[ itemData.m_iRarity ].Add( itemID );
			}
		}
		
		
		//	////////////////////////////////////////////////////////////////////
		//	機能:		更新
		//	in:			void
		//	out:		void
		//	///////////////////////////////////////////////////////////////////
		public void ResetGachaLineup()
		{
			// Clears every lineup flag; SetGachaLineup_UseableItem then sets the flag for the IDs
			// it is given.
			foreach( CGrowthItemData val in Data.Values )
			{
				val.m_bInLineup = false;
			}
		}
		
		//	////////////////////////////////////////////////////////////////////
		//	機能:		更新
		//	in:			void
		//	out:		void
		//	///////////////////////////////////////////////////////////////////
		public void SetGachaLineup_UseableItem( List<int> useableItemIDs )
		{
			foreach( int itemID in useableItemIDs )
			{
				// IDs that are not growth items are ignored.
				if ( Data.ContainsKey( itemID ) )
				{
					Data[itemID].m_bInLineup = true;
				}
			}
		}
		
		
		//	////////////////////////////////////////////////////////////////////
		//	機能:		更新
		//	in:			void
		//	out:		void
		//	///////////////////////////////////////////////////////////////////
		public void SetItemNum()
		{
			// The counts come from the item packet the connection currently holds.
			CItemData itemData = new CItemData();
			itemData.SetPacket( CCLConnect.Listener.ItemData );
			foreach( CGrowthItemData val in Data.Values )
			{
				val.m_iNum = itemData.GetItemNumber( val.m_iItemID );
			}
		}
		
		//	////////////////////////////////////////////////////////////////////
		//	新規ごとにフラグを立てる
		//	
		//	IN		void	:
		//	OUT		void	:
		//	////////////////////////////////////////////////////////////////////
		//
		public void SetNewFlag()
		{
			CLocalSaveData.Load( CLocalSaveData.eDATATYPE.COLLECTION_GROWTH_MATERIAL );
			
			CItemData itemData = new CItemData();
			itemData.SetPacket( CCLConnect.Listener.ItemData );
			foreach( CGrowthItemData val in Data.Values )
			{
				// Only items the player holds at least one of can be flagged as new.
				if ( itemData.GetItemNumber( val.m_iItemID) >= 1 )
				{
					if ( CLocalSaveData.m_SaveData.CollectionGrowthMaterial.Viewed.Contains( val.m_iItemID ) )
					{
						val.m_bNew = false;
					}
					else
					{
						// The item is recorded as viewed right away, so it counts as new only on
						// the first call after it is acquired.
						val.m_bNew = true;
						CLocalSaveData.m_SaveData.CollectionGrowthMaterial.Viewed.Add( val.m_iItemID );
						CLocalSaveData.Save( CLocalSaveData.eDATATYPE.COLLECTION_GROWTH_MATERIAL );
					}
				}
			}
			CLocalSaveData.Save( CLocalSaveData.eDATATYPE.COLLECTION_GROWTH_MATERIAL );
		}
		
		public void MemorizeItemNum()
		{
			foreach( CGrowthItemData val in Data.Values )
			{
				// Keeps the current counts so a later SetItemNum can be compared against them.
				val.m_iNum_Old = val.m_iNum;
			}
		}
		
		//	////////////////////////////////////////////////////////////////////
		//	機能:		テキスト出力テスト
		//	in:			void
		//	out:		void
		//	///////////////////////////////////////////////////////////////////
		public void TextViewTest()
		{
			foreach( CGrowthItemData val in Data.Values )
			{
				val.TextViewTest();
			}
		}
	}
}
