/*
 * PlayMaker action that, on entering, copies its flag into the current quest setting when one
 * exists, applies the debug sound-suppress value, then finishes at once.
 */
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Sound;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("バトル終了時のタイミング設定")]
	[ActionCategory("OrdWars")]
	public class CActBattleAutoShutDown : CActBase
	{
		public override void Reset()
		{
			this.bBattleAutoShutDown = true;
		}

		public override void OnEnter()
		{
			if (CMenuMan.Instance.QuestSetting != null)
			{
				CMenuMan.Instance.QuestSetting.m_bBattleAutoShutDown = this.bBattleAutoShutDown;
			}
			CSoundSuppress.SetSuppress(CDebugParam.Instance.SoundSuppress);
			base.Finish();
		}

		public bool bBattleAutoShutDown;
	}
}
