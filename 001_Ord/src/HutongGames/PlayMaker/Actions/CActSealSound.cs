/*
 * When the state is entered, hands the configured cue name to the sound suppressor, then finishes
 * immediately. Reset sets the name to empty.
 */
using UnityEngine;
using Ord.Client.Battle;
using Ord.Client.Render;
using Ord.Client.Sound;
using Ord.Common.Enum;

namespace HutongGames.PlayMaker.Actions
{

	/// <summary>
	/// サウンドの発音を抑制
	/// </summary>
	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("サウンドの発音を抑制")]
	public class CActSealSound : CActBase
	{
		public string m_sSealCue;


		public override void Reset()
		{
			m_sSealCue = string.Empty;
		}

		public override void OnEnter()
		{
			CSoundSuppress.SetSuppress(m_sSealCue);

			Finish();
		}
	}

}
