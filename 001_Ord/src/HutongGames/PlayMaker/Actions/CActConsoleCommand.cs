/*
 * When the state is entered, passes the configured command string to the console command handler,
 * then finishes at once. Reset clears the command to empty.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// コンソールコマンド実行
	/// </summary>
	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("コンソールコマンドの実行")]
	public class CActConsoleCommand : CActBase
	{
		public string	m_sCommand;


		public CActConsoleCommand ()
		{
		}

		public override void Reset()
		{
			m_sCommand = string.Empty;
		}

		public override void OnEnter()
		{
			Ord.Client.Common.ConCommand.OnConsoleCommand( m_sCommand );

			Finish();
		}
	}
}
