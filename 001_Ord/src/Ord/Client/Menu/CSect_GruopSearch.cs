/*
 * Shows the group room search screen, where the player enters a group ID and asks to join. On
 * Decide, an empty ID shows a warning; otherwise a group entry request is sent with the current
 * event ID and the typed group ID.
 */
using UnityEngine;
using Ord.Client.Sound;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// ルーム参加画面
	/// </summary>
		[OrdMenuResist( "CSect_GruopSearch" )]
	public class CSect_GruopSearch
		: CSect_GroupPlayBase
	{
		protected override void GUITable()
		{
			m_pData = new CUIPartsData[]
			{
				new CUIPartsData( CTrs.T("決定"), "MenuPanel/GroupPlayMode/UI_GroupPlayMode/RoomParticipation/Decision", "OnClickDecideButton", null ),
				new CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSect", "CSect_GroupMenu" ),
				new CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSect", Sect_MainMenu ),
			};
		}

		public override string[] MyPrefabName()
		{
			// Shares the group panel and UI root with the room menu, but uses the
			// RoomParticipation child.
			return new string[] { "MenuPanel/GroupPlayMode/UI_GroupPlayMode", "MenuPanel/GroupPlayMode/UI_GroupPlayMode/RoomParticipation", "MenuPanel/GroupPlayMode" };

		}


		// 画面名
		public override string Caption()
		{
			string str = TextManager.Instance.GetText( eTEXT.HOMETOWN, 46 );
			return CTrs.T( str );
		}

		//セクションを開いた所だった		無限ループ気をつけて
		public override void OnBind()
		{
			base.OnBind();
			CMenuMan.BackBlack = true;
		}

		//セクションを閉じた所だった		無限ループ気をつけて
		public override void OnSeparate()
		{
			base.OnSeparate();
			CMenuMan.BackBlack = false;
		}

		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// 探すボタン
		/// </summary>
		public void OnClickDecideButton()
		{
			// Ignored while a server request is running, so pressing it repeatedly cannot send a
			// second request.
			if ( CCLConnect.Instance.IsOnline )
			{
				return;
			}

			CSoundMan.Play( "SE_c_0002" );
			//グループIDが空白だったら
			if( string.IsNullOrEmpty( CGroupPlayMode.Instance.ConnectGroupID ) )
			{
				// A null or empty group ID shows warning text 41 and sends nothing.
				CGroupPlayMode.Instance.OpenErrorWindow( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 41 ) );
				return;
			}

			int event_id = CEventBattleMode.s_eventID;
			// Same entry call as room creation, but with the entered group ID in place of an empty
			// string.
			CCLConnect.Instance.ConnectGroupEntry( event_id, CGroupPlayMode.Instance.ConnectGroupID, 0 );

		}

	} //public class CSect_GruopSearch
} //namespace Ord.Client.Menu
