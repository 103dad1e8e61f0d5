/*
 * A three-slot stamp picker. OnRenderStampSelect places it at a screen position and shows the
 * frames. While it is showing, Update reads NGUI's hovered object each frame, highlights the stamp
 * under the pointer and records stamp number 1 to 3, or -1 when no stamp is hovered.
 * OffRenderStampSelect hides the picker and returns that number, so the pointer position at the
 * moment of closing decides the choice.
 */
using UnityEngine;
using Ord.Client.Render.UI;
using Ord.Client.Menu;
using Ord.Common.Enum;
using Ord.Common;

namespace Ord.Client.Render.UI
{
	public class CUIStampSelect : MonoBehaviour
	{
		/// <summary>
		/// Slots are indexed 0 to 2, while their child names are numbered from 1.
		/// </summary>
		UISprite[]	m_spFrame = new UISprite[3];
		UISprite[]	m_spTapped = new UISprite[3];
		UISprite[]	m_spImage = new UISprite[3];

		bool		m_isViewing;
		int			m_SelectedStampNo;
		
		// Use this for initialization
		//----------------------------------------
		void Awake()
		{
			for( int i = 0; i < m_spFrame.Length; i++ )
			{
				// Slot i looks up "base" plus i + 1 in two digits, so slot 0 is "base01"; the
				// frames stay hidden until shown.
				m_spFrame[i] = transform.FindChild( string.Format( "base{0:D2}", i + 1 ) ).GetComponent<UISprite>();
				m_spFrame[i].gameObject.SetActive( false );
			}
			for( int i = 0; i < m_spTapped.Length; i++ )
			{
				m_spTapped[i] = m_spFrame[i].transform.FindChild("Tap").GetComponent<UISprite>();
				m_spTapped[i].gameObject.SetActive( false );
			}
			for( int i = 0; i < m_spImage.Length; i++ )
			{
				m_spImage[i] = m_spFrame[i].transform.FindChild("Image").GetComponent<UISprite>();
				// The images stay active themselves and are shown or hidden through their parent
				// frames.
				m_spImage[i].gameObject.SetActive( true );
			}
		}
		
		//============================================================
		//! ItemData リセット
		//============================================================
		public void ResetData()
		{
			OffRenderStampSelect();
		}

		void Update()
		{
			// While the picker is hidden, the selection is left as it is.
			if( m_isViewing == false ) return;
			
			//==========================================================
			// スタンプ選択フレームのヒットチェック
			//==========================================================
			if( UICamera.hoveredObject != null )
			{
				// These names must match the frame names built in Awake; hovering anything else
				// clears the highlight and the selection.
				switch( UICamera.hoveredObject.name )
				{
				case "base01":
					OnSelectedStamp( 0 );
					break;
				case "base02":
					OnSelectedStamp( 1 );
					break;
				case "base03":
					OnSelectedStamp( 2 );
					break;
				default:
					SwitchTapStampActive( -1 );
					m_SelectedStampNo = -1;
					break;
				}
			}
			else
			{
				SwitchTapStampActive( -1 );
				m_SelectedStampNo = -1;
			}
		}
		
		//============================================================
		//! 選択可能なスタンプのセット
		//============================================================
		public void SetStampIcon( eSTAMP_NAME[] stanmpName )
		{
			for( int i = 0; i < m_spFrame.Length; i++ )
			{
				// For an int-based enum, GetHashCode gives the underlying value, so a value of 3
				// selects "stamp_0002". The array must hold at least three entries.
				int no = stanmpName[i].GetHashCode()-1;
				m_spImage[i].spriteName = string.Format( "stamp_{0:D4}", no );
			}
		}
		
		//============================================================
		//! スタンプの表示(ワールド座標を渡す)
		//============================================================
		public void OnRenderStampSelect( Vector2 pos )
		{
			if( !m_isViewing )
			{
				// The screen position goes through the NGUI camera into world space and then into
				// the battle panel's local space; z is zeroed to keep the picker on the panel
				// plane.
				Vector3 localPos = CRenderManager.UIBattlePanelManager.gameObject.transform.InverseTransformPoint(CMenuMan.Instance.NGUICamera.ScreenToWorldPoint(pos ) );
				localPos.z = 0;
				transform.localPosition = localPos;

				// Each opening starts with no selection, so nothing is kept from the last use.
				m_SelectedStampNo = -1;
				
				m_isViewing = true;
				SetStampRender( true );
			}
			else
			{
				// A second call while the picker is open only logs and does not move it.
				CLogMan.Log( "既にスタンプが描画されています", eLOGCOLOR.y );
			}
		}
		
		//============================================================
		//! 選択を終了し、選択されたスタンプを返す
		//============================================================
		public int OffRenderStampSelect()
		{
			//応急処置
			if( m_isViewing == false )
			{ 
				// Returning -1 when nothing is shown lets ResetData call this on a closed picker.
				CLogMan.Log( "スタンプが表示されていません。-1を返します。", eLOGCOLOR.o );
				return -1;
			}
			
			m_isViewing = false;
			SetStampRender( false );
			
			// The result is 1 to 3 for the stamp hovered in the last Update, or -1.
			return m_SelectedStampNo;
		}
		
		//============================================================
		//! 選択したスタンプの情報を記憶する関数
		//============================================================
		private void OnSelectedStamp( int no )
		{
			// The stored number is one-based, so slot 0 is reported as stamp 1.
			m_SelectedStampNo = no + 1;
			SwitchTapStampActive( no );
		}
		
		//============================================================
		//! スタンプイメージの一斉表示
		//============================================================
		public void SetStampRender( bool isRender )
		{
			for( int i = 0; i < m_spFrame.Length; i++ )
			{
				m_spFrame[i].gameObject.SetActive( isRender );
			}
		}
		
		//============================================================
		//! 特定スタンプイメージの拡大表示(マウスオーバー)
		//============================================================
		public void SwitchTapStampActive( int no = -1 )
		{
			for( int i = 0; i < m_spTapped.Length; i++ )
			{
				m_spTapped[i].gameObject.SetActive( false );
			}
			
			if( no != -1 )
			{
				// Any value other than -1 must be 0 to 2.
				m_spTapped[no].gameObject.SetActive( true );
			}
		}
	}
}
