/*
 * PlayMaker action that tests a mission condition and fires m_finishEvent if it holds or
 * m_notFinishEvent if not, then finishes. When the matching event is unset, it retries on every
 * update. A counter reloaded from m_iEffectiveMax caps how often it fires.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("OrdWars")]
	[Tooltip("指定した条件の成立を待って、イベントを発行する。")]
	public class CActWaitMission : CActBase
	{
		public override void Reset()
		{
			this.m_iEffectiveMax = -1;
			this.m_iEffectiveCount = -1;
			this.m_finishEvent = null;
			this.m_notFinishEvent = null;
			this.m_cMissionSetting = new Ord.Client.CMissionSetting();
		}

		public override void ResetEffective()
		{
			if (this.m_iEffectiveMax >= 0)
			{
				this.m_iEffectiveCount = this.m_iEffectiveMax;
			}
		}

		public override void OnEnter()
		{
			this.m_cMissionSetting.OnEnterParam(true);
			this.OnUpdate();
		}

		public override void OnUpdate()
		{
			// A count of 0 means the uses are spent, and the action idles without finishing. The
			// Reset value -1 is never decremented, so it sets no limit.
			if (this.m_iEffectiveCount == 0)
			{
				return;
			}
			if (this.m_cMissionSetting.IsOrganized())
			{
				if (this.m_finishEvent != null)
				{
					base.Fsm.Event(this.m_finishEvent);
					if (this.m_iEffectiveCount > 0)
					{
						this.m_iEffectiveCount--;
					}
					base.Finish();
				}
			}
			else if (this.m_notFinishEvent != null)
			{
				base.Fsm.Event(this.m_notFinishEvent);
				if (this.m_iEffectiveCount > 0)
				{
					this.m_iEffectiveCount--;
				}
				base.Finish();
			}
		}

		public int m_iEffectiveMax;

		public int m_iEffectiveCount;

		public FsmEvent m_finishEvent;

		public Ord.Client.CMissionSetting m_cMissionSetting;

		public FsmEvent m_notFinishEvent;
	}
}
