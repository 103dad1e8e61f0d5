/*
 * Shows the group play room menu, where the player either creates a room or goes to the room
 * search screen. Creating a room marks the player as the group creator in the shared static flag
 * and sends a group entry request with an empty group ID. While the help tutorial runs,
 * m_bHelpMode blocks both room buttons.
 */
using UnityEngine;
using Ord.Client.Sound;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// ルーム作成画面
	/// </summary>
		[OrdMenuResist( "CSect_GroupMenu" )]
	public class CSect_GroupMenu
		: CSect_GroupPlayBase
	{
		/// <summary>
		/// Set by OnHelpButton and cleared by the tutorial's end callback or on bind and separate.
		/// </summary>
		bool m_bHelpMode;

		protected override void GUITable()
		{
			m_pData = new CUIPartsData[]
			{
				new CUIPartsData( CTrs.T("ルーム作成"), "MenuPanel/GroupPlayMode/UI_GroupPlayMode/RoomSelection/Creating", "OnClickCreateGroup", null ),
				new CUIPartsData( CTrs.T("ルーム検索"), "MenuPanel/GroupPlayMode/UI_GroupPlayMode/RoomSelection/Participation", "OnClickSearchGroup", null ),
				new CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSect", "CSect_BattleMode"  ),
				new CUIPartsData( CTrs.T("ヘルプ"), "HelpButton", "OnHelpButton", null ),
				new CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSect", Sect_MainMenu ),
			};
		}

		public override string[] MyPrefabName()
		{
			// The screen uses the shared group panel, its UI root and the RoomSelection child.
			return new string[] { "MenuPanel/GroupPlayMode/UI_GroupPlayMode", "MenuPanel/GroupPlayMode/UI_GroupPlayMode/RoomSelection", "MenuPanel/GroupPlayMode" };

		}


		// 画面名
		public override string Caption()
		{
			string str = TextManager.Instance.GetText( eTEXT.HOMETOWN, 46 ); //グループプレイ
			return CTrs.T( str );
		}

		//セクションを開いた所だった		無限ループ気をつけて
		public override void OnBind()
		{
			base.OnBind();
			CMenuMan.Header.ButtonEnable = true;
			CMenuMan.Header.RootObj.SetActive( true );
			CMenuMan.Header.HelpButton.SetActive( true );

			CMenuMan.BackBlack = true;

			// Every visit starts as a non-creator; only OnClickCreateGroup sets the flag to true.
			CSect_GroupPlayBase.m_isGroupReader = false;

			m_bHelpMode = false;
		}

		//セクションを閉じた所だった		無限ループ気をつけて
		public override void OnSeparate()
		{
			base.OnSeparate();
			CMenuMan.Header.HelpButton.SetActive( false );

			CMenuMan.BackBlack = false;

			m_bHelpMode = false;
		}

		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// ルーム作成ボタン
		/// </summary>
		public void OnClickCreateGroup()
		{
			// Ignored while a server request is running or help is shown.
			if ( CCLConnect.Instance.IsOnline || m_bHelpMode )
			{
				return;
			}

			CSoundMan.Play( "SE_c_0002" );
			// The creator flag later makes JoinGroupRoom share the group ID on Facebook, and the
			// header buttons are disabled while the entry request runs.
			CSect_GroupPlayBase.m_isGroupReader = true;
			CMenuMan.Header.ButtonEnable = false;

			int event_id = CEventBattleMode.s_eventID;
			// An empty group ID is sent here, unlike the search screen, which sends the ID the
			// player typed.
			CCLConnect.Instance.ConnectGroupEntry( event_id, string.Empty, 0 );
		}

		/// <summary>
		/// ルーム作成ボタン
		/// </summary>
		public void OnClickCreateGroupBattle()
		{
		}

		/// <summary>
		/// ルーム検索
		/// </summary>
		public void OnClickSearchGroup()
		{
			if ( CCLConnect.Instance.IsOnline || m_bHelpMode )
			{
				return;
			}

			CSoundMan.Play( "SE_c_0002" );
			OnClickJumpSect( "CSect_GruopSearch" );
		}

		public void OnHelpButton()
		{
			// Unlike the room buttons, this handler has no guard, so pressing it again restarts
			// the tutorial.
			CTutorial.Instance.StartPlaymakerFSM( "GroupHelp", HelpModeEnd, true, true );
			m_bHelpMode = true;
		}

		/// <summary>
		/// ヘルプ終了時のコールバック
		/// </summary>
		public void HelpModeEnd()
		{
			m_bHelpMode = false;
		}

	} //public class CSect_GroupMenu
} //namespace Ord.Client.Menu
