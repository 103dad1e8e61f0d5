/*
 * Fills one item box row from a CItembox.cItemboxData entry and hands its click back to the
 * CItembox. SetInfo writes the detail, item and number labels and stores the entry key and slot
 * index; OnClick passes both to OnClickItemButton.
 */
using UnityEngine;
using Ord.Common;
namespace Ord.Client.Menu {
	using Enum = Ord.Common.Enum;
	public class CItemboxButton : MonoBehaviour {
		
		//ボタン管理者
		private static CItembox s_cItembox = null;
		
		private int	m_iMakeButtonID;	//ボタン置き場での配置番号
		/// <summary>
		/// The entry's ItemDataKey, its key in the CItembox dictionary.
		/// </summary>
		private int	m_iDicID;			//_DicData辞書での配置番号
		
		
		//----------------------------
		// ボタン情報設定
		public void SetInfo(CItembox cItembox, CItembox.cItemboxData data, int makeButtonID)
		{
			if( s_cItembox == null )
			{
				s_cItembox = cItembox;
			}

			m_iDicID = data.ItemDataKey;
			m_iMakeButtonID = makeButtonID;

			// SetInfo runs again for every page shown, so the Contains check keeps the handler
			// from being added once per call.
			EventDelegate del = new EventDelegate( this, "OnClick" );
			UIButton sButton = GetComponent<UIButton>();
			if( ! sButton.onClick.Contains( del ) )
			{
				sButton.onClick.Add( del );
			}
			
			// パーツ制御
			Transform sTransform = this.transform;
			
			// The subject picks the format: 17 and 22 insert num_mon; 12, 15 and 23 insert num_mon
			// and num_day; 26 inserts the text whose id is num_mon; 16 shows the text whose id is
			// num_mon itself; others show the subject's text as is.
			switch( data.subject )
			{
			    case 17:
			    case 22:
				    sTransform.FindChild( "DetailLabel" ).GetComponent<UILabel>().text = string.Format( TextManager.Instance.GetText( eTEXT.ITEM_BOX_STRING, data.subject ), data.num_mon );
			    	break;
			    case 16:
				    sTransform.FindChild( "DetailLabel" ).GetComponent<UILabel>().text = string.Format( TextManager.Instance.GetText( eTEXT.ITEM_BOX_STRING, data.num_mon ) );
			     	break;
			    case 12:
			    case 15:
			    case 23:
				    sTransform.FindChild( "DetailLabel" ).GetComponent<UILabel>().text = string.Format( TextManager.Instance.GetText( eTEXT.ITEM_BOX_STRING, data.subject ), data.num_mon, data.num_day );
			     	break;
			    case 26:
				    sTransform.FindChild( "DetailLabel" ).GetComponent<UILabel>().text = string.Format( TextManager.Instance.GetText( eTEXT.ITEM_BOX_STRING, data.subject ), TextManager.Instance.GetText( eTEXT.ITEM_BOX_STRING, data.num_mon ) );
				    break;
			    default:
				    sTransform.FindChild( "DetailLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.ITEM_BOX_STRING, data.subject );
			    	break;
			}
			
			// Categories without a case show their raw number after a fixed prefix.
			switch((Enum.eREWARD_CATEGORY)data.category)
			{
			case Enum.eREWARD_CATEGORY.CARD:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.UNIT_NAME, data.item );
				break;
			case Enum.eREWARD_CATEGORY.GOD_POWER:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 282 );	//"ゴッド"
				break;
			case Enum.eREWARD_CATEGORY.SKILL:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.SKILL_NAME, data.item );
				break;
			case Enum.eREWARD_CATEGORY.FRAME:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.eFRAME, data.item );
				break;
			case Enum.eREWARD_CATEGORY.ARC_BELLY:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 325 );//"CP";
				break;
			case Enum.eREWARD_CATEGORY.USEABLE_ITEM:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 487 );//"アイテム";
				break;
			case Enum.eREWARD_CATEGORY.SUMMON_STONE:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 539 );//"アイテムボックス";
				break;
			case Enum.eREWARD_CATEGORY.EX_POINT:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 595 );	//"アバター";
				break;
			default:
				sTransform.FindChild( "ItemLabel" ).GetComponent<UILabel>().text = "UnknownCategory = " + data.category;
				break;
			}
			
			sTransform.FindChild( "NumberLabel" ).GetComponent<UILabel>().text = data.number.ToString();
		}
		
		// ボタンを押した際にcItemboxに投げる
		public void OnClick()
		{
			// Uses the shared s_cItembox, so SetInfo must have run on some row first.
			s_cItembox.OnClickItemButton( m_iDicID, m_iMakeButtonID );
		}
	}
}
