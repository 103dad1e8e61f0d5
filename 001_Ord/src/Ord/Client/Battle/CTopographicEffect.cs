/*
 * Runs a repeating, timed terrain gimmick on fixed-step ticks. FixedUpdate converts the configured
 * second values to ticks through CFixTime.FtoI and compares them with CFixTime.AbsTime. It keeps
 * two private flags and a countdown: triggered once the first-awake time has passed, and effective
 * during the early part of each repeat cycle. IsTrigger and IsEffective read those flags. Both
 * return false while m_bStatusChange is off.
 */
using UnityEngine;

using Ord.Common;

namespace Ord.Client.Battle
{
	[System.Serializable]
	public class CTopographicEffect : CFixBehaviour
	{
		public const int FLOWNODE_MAX = 5;

		//----------

		public bool m_bStatusChange = false;
		public Ord.Common.Enum.eUNIT_STATUS_B m_bfStatusChange = 0;
		public double m_fValue = 0.0; // 増減値100で HP100点回復 OR HP10%回復
		public double m_fDuration = 0.0; // 持続時間
		public double m_fEffectiveTime = 1.0; // 効果が切れるまでの時間

		public string m_sEffectSet = "efc_set_0003";

		public bool m_bMoveForce = false; // 中心に引っ張る？
		public double m_fMoveSpeed = 0.0; // 中心に引っ張るスピード
		public bool m_bUseFlow = false; // 経路を使用？
		
		public int m_iFlowNode = 2;
		/// <summary>
		/// m_iFlowNode is kept apart from FLOWNODE_MAX, which only fixes the array length.
		/// </summary>
		public Vector3d[] m_pvFlowNode = new Vector3d[ FLOWNODE_MAX ];	// 通過点（一番近い位置をめざす）
		public Vector3d[] m_pvNodeWorld = new Vector3d[ FLOWNODE_MAX ];	// 通過点ワールド（一番近い位置をめざす）
		/// <summary>
		/// One entry fewer than the node arrays, one for each gap between two consecutive nodes.
		/// </summary>
		public Vector3d[] m_pvFlowVec = new Vector3d[ FLOWNODE_MAX-1 ];		// 通過点ction（次の通過点をめざす）
		public double m_fFirstAwakeTime = 0.0;	// 初めて発動するまでの時間
		public double m_fEveryAwakeTime = 180.0;	// 2回目以降発動するための時間
		public double m_fOneTriggerTime = 180.0;	// 1回の〝発動〟で何秒間〝有効〟になるか
		public Ord.Common.eTEAMID m_eTeam = eTEAMID.NULL_TEAM;		// 固有ギミックの属性

		private bool m_bTriggerNow = false;		// 経過時間がギミック発生時間になった(発動した、までで巻き戻しがない)
		private bool m_bEffectiveNow = false;	// 時間経過で実際に効果がある状態か……
		/// <summary>
		/// Counts ticks, not seconds, because it is set from FtoI results and AbsTime.
		/// </summary>
		private int m_iRemainTime = 0;			// 1回の〝発動〟の残り時間


		#region Mono
		//----------------------------------------
		public override void OnEnable()
		{
			base.OnEnable();

		}
		
		//--------------------------------------------------
		public override void FixedUpdate() 
		{
			// When this returns true, the base step and the state update are both skipped, so the
			// flags and countdown keep their values from the last processed tick.
			if( IsStayFixedUpdate() ) return;
			
			base.FixedUpdate();
			if( CFixTime.FtoI( m_fFirstAwakeTime ) > CFixTime.AbsTime ) {
				m_iRemainTime = CFixTime.FtoI( m_fFirstAwakeTime ) - CFixTime.AbsTime;
				m_bTriggerNow = false;
				m_bEffectiveNow = false;
			} else {
				// Ticks left in the current repeat cycle, which restarts every m_fEveryAwakeTime
				// after the first awake. Example with first = 100 ticks and every = 60 ticks: at
				// AbsTime 110 this gives 60 - 10 % 60 = 50, and at 125 it gives 35.
				m_iRemainTime = CFixTime.FtoI( m_fEveryAwakeTime ) - ( CFixTime.AbsTime-CFixTime.FtoI( m_fFirstAwakeTime ) )%CFixTime.FtoI( m_fEveryAwakeTime );
				m_bTriggerNow = true;
				// The gimmick is effective only while the countdown is above every minus
				// one-trigger time. With that threshold at 40 ticks, 50 is effective and 35 is
				// not. This covers the first part of each cycle.
				if( m_iRemainTime > CFixTime.FtoI( m_fEveryAwakeTime - m_fOneTriggerTime )  ){
					m_bEffectiveNow = true;
				}else{
					m_bEffectiveNow = false;
				}
			}
		}
		
		//--------------------------------------------------
		public bool IsTrigger()
		{
			if( !m_bStatusChange ) return false; //変更なしは発動なし
			return m_bTriggerNow;
		}

		public bool IsEffective()
		{
			// Effective implies triggered, so the status-change gate also applies here.
			if( !IsTrigger() ) return false;
			return m_bEffectiveNow;
		}

		//--------------------------------------------------
		public override void Update()
		{
			base.Update();
		}
		#endregion
	}

}
