/*
 * Skips the training battle's result screen: on the first frame that IsReadyUpdate holds, Update
 * calls OnClickSkipButton. That method fades out with no delay, switches to the deck organisation
 * section and leaves the game room.
 */
namespace Ord.Client.Menu
{
	using HutongGames.PlayMaker;


	using System;
	using System.Collections;

	using UnityEngine;

	using Ord.Client.Battle;
	using Ord.Client.Common;
	using Ord.Client.Render;
	using Ord.Client.Render.Header;
	using Ord.Client.Render.UI.ShareParts;
	using Ord.Client.Sound;
	using Ord.Common;
	using Ord.Common.Enum;

	using HashTable = System.Collections.Hashtable;

	/// <summary>
	/// 個人戦リザルト（練習用）
	/// </summary>
	[OrdMenuResist( "CSect_BattleResult_TrainingPersonal" )]
	public class CSect_BattleResult_TrainingPersonal : CSect_BattleResult_PersonalBase
	{
		public override String[] MyPrefabName()
		{
			return new String[1] {
				"MenuPanel/BattleResult"
			};
		}

		/// <summary>
		/// スキップボタンを押した時の処理
		/// </summary>
		public override void OnClickSkipButton()
		{
			// A duration of 0 makes the fade-out take effect at once, with no callbacks.
			CFadeManager.FadeOut( 0.0f, null, null );
			
			CMenuMan.Instance.ChangeSect( "CSect_DeckOrganize" );
			CCLConnect.Instance.ExitGameRoom();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();

			if ( !m_isStart && IsReadyUpdate() )
			{
				// Set before the skip call, so the section change is asked for only once even if
				// Update runs again before the section is separated.
				m_isStart = true;
				OnClickSkipButton();
			}
		}
	}
}
