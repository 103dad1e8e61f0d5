/*
 * Holds the display data for one growth item. ReadMasterData fills the name, sprite, description,
 * grade and view flag from the item master. It accepts only items whose sprite ID starts with
 * "growth" and returns false for any other item or an unknown ID. Counts, the lineup flag and the
 * new flag are set by CGrowthItemDataCollection.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	public class CGrowthItemData
	{
		public int 		m_iItemID;
		public string	m_sItemName;
		public string	m_sItemInfo;
		public string	m_sSpriteName;

		public int 		m_iNum;
		public int		m_iNum_Old;
		public bool		m_bInLineup;
		public bool		m_bNew;

		public int		m_iRarity;
		public int		m_iViewFlag;
		
		public bool ReadMasterData( int itemID )
		{
			MItemMasterData data;
			if ( MItemMaster.Instance.TryGetMasterData(itemID, out data) )
			{
				//育成アイテムが類のもののみ
				if ( data.Matz_sprite_id.StartsWith( "growth" ) )
				{
					//--------
					//	マスターデータ更新
					//--------

					m_iItemID		= itemID;
					// The name is looked up by the item ID, but the description by the master's
					// Item_info value.
					m_sItemName		= TextManager.Instance.GetText( eTEXT.ITEM_NAME, itemID ); //アイテム名
					m_sSpriteName	= data.Matz_sprite_id;
					m_sItemInfo		= TextManager.Instance.GetText( eTEXT.ITEM_INFO, (int)data.Item_info ); //アイテム説明
					m_iRarity		= data.Growth_matz_grade;
					m_iViewFlag = data.Item_lock_flag;

					return true;
				}
				else
				{
					return false;
				}
			}
		
			return false;
		}

		//	////////////////////////////////////////////////////////////////////
		//	機能:		テキスト出力テスト
		//	in:			void
		//	out:		void
		//	///////////////////////////////////////////////////////////////////
		public void TextViewTest()
		{
			string str = string.Empty;
			// A filled square marks items in the lineup and a hollow one the rest; the log line
			// then reads "ID count←old count".
			if ( m_bInLineup == true )
			{
				str = "■ ";
			}
			else
			{
				str = "□ ";
			}
			
			CLogMan.Log( str + m_iItemID.ToString() + " " + m_iNum.ToString() + "←" + m_iNum_Old.ToString() + " " + m_sItemName + "  " + m_sSpriteName + " " + m_sItemInfo );
		}
	}
}
