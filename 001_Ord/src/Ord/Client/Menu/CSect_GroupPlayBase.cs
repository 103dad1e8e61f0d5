/*
 * Shared base for the group play sections, with navigation between the group menu, waiting room,
 * battle room and battle world. Its static fields are shared by every derived section, so a value
 * set on one screen is still there on the next. Errors reported by the group server are turned
 * into one of two warning texts.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// グループバトルのセクション基底クラス
	/// </summary>
	public class CSect_GroupPlayBase : CSect_Base
	{
		/// <summary>
		/// 参加するグループID
		/// </summary>
		protected static int m_JoinGroupID = 0;

		/// <summary>
		/// 招待を受けた場合はtrueにして飛ぶ。
		/// </summary>
		protected static bool m_isGroupReader = false;

		/// <summary>
		/// 参加したグループルームに移動する処理.
		/// </summary>
		public void JoinGroupRoom( string groupId )
		{
			// The group ID is stored before leaving, so the next section can read it from
			// CGroupPlayMode.
			CGroupPlayMode.Instance.SetGroupID( groupId );
			// Only the creator path sets this flag to true, so only the player who made the room
			// shares the ID.
			if( m_isGroupReader )
			{
				//グループ作成した場合、FaceBookにグループID、EventIDを発信する
				CFacebookAccess.Instance.FBShareGroup( groupId );
			}
			OnClickJumpSect( "CSect_GroupWaitingRoom" );
		}


		/// <summary>
		/// 参加したグループバトルルームに移動する処理.
		/// </summary>
		public void JoinGroupBattleRoom( string groupId )
		{
			// This does the same as JoinGroupRoom, but goes to the group battle section instead.
			CGroupPlayMode.Instance.SetGroupID( groupId );
			if( m_isGroupReader )
			{
				//グループ作成した場合、FaceBookにグループID、EventIDを発信する
				CFacebookAccess.Instance.FBShareGroup( groupId );
			}
			OnClickJumpSect( "CSect_GroupBattle" );
		}

		/// <summary>
		/// グループプレイのメニューに戻る.
		/// </summary>
		public void ReturnGroupMenu()
		{
			OnClickJumpSect( "CSect_GroupMenu" );
		}


		/// <summary>
		/// グループ待機所からバトルシーンに移動するのに使用.
		/// </summary>
		public void StartBattleMode()
		{
			// Both play flags are set, and the hometown is switched off before the jump to the
			// battle world.
			CGroupPlayMode.Instance.GroupPlaying = true;
			CGroupPlayMode.Instance.GroupPlayFirst = true;
			CMenuMan.Instance.SetHomeTown( false );
			OnClickJumpSect( "CSect_BattleWorld" );
		}

		/// <summary>
		/// エラーウィンドウの表示.
		/// </summary>
		public void OpenErrorWindow( GROUP_NOTIFY error )
		{
			switch( error )
			{
			// Each case listed here shows warning text 39.
			case GROUP_NOTIFY.TO_STARTED:		//	グループルーム開始済み
			case GROUP_NOTIFY.GN_ERROR_OVER:			//	グループルーム満員
			case GROUP_NOTIFY.GN_ERROR_NOTFOUND:			//	見つからない
			case GROUP_NOTIFY.FAILURE_GROUPID_NG:			//	no group of the id
			case GROUP_NOTIFY.EXPIRED:			//	パスワード期限切れ/グループID期限切れ
			case GROUP_NOTIFY.FROZEN:				//	フリーズ
			case GROUP_NOTIFY.NOT_READY:			//	ループルーム準備未完了
				CGroupPlayMode.Instance.OpenErrorWindow( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 39 ) );
				break;
			// Only TO_MATOUT uses text 40. Any value not listed here opens no window.
			case GROUP_NOTIFY.TO_MATOUT:			//	アタックタイム終了
				CGroupPlayMode.Instance.OpenErrorWindow( TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 40 ) );
				break;
			}
		}

		/// <summary>
		/// エラーウィンドウでのOK.
		/// </summary>
		public void CloseErrorWindow()
		{
			CGroupPlayMode.Instance.OnClickErrorWindowOK();
		}
	}
}
