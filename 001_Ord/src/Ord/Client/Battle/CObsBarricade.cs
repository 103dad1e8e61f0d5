/*
 * Drives an obstacle that FirstStep enables. When m_fBreakingTime is positive, it turns off the
 * box collider, mesh renderer and navmesh obstacle once absolute fixed time reaches the break
 * tick; otherwise it stays present.
 */
using System;
using UnityEngine;

namespace Ord.Client.Battle
{
    public class CObsBarricade : CBaseObstacle
	{
		// Members
		private Boolean m_bDisplay;
		public Double m_fBreakingTime;
		public Int32 m_iBreakTime;

		// Operations
		public CObsBarricade(){ }
		public override void Reset()
		{
			base.Reset();
		}
		private void Display(Boolean bEnable)
		{
			// Each component is toggled only if present, so a barricade missing any of them still
			// works.
			BoxCollider cBoxCol = gameObject.GetComponent<BoxCollider>();
			if (cBoxCol != null) cBoxCol.enabled = bEnable;
			MeshRenderer cMR = gameObject.GetComponent<MeshRenderer>();
			if (cMR != null) cMR.enabled = bEnable;
			NavMeshObstacle cNO = gameObject.GetComponent<NavMeshObstacle>();
			if (cNO != null) cNO.enabled = bEnable;
		}
		public override void FirstStep()
		{
			base.FirstStep();
			// A zero or negative breaking time leaves m_bDisplay false, so FixedUpdate never hides
			// the barricade.
			if (m_fBreakingTime > 0)
			{
				m_bDisplay = true;
				m_iBreakTime = CFixTime.AbsTime + CFixTime.FtoI(m_fBreakingTime);
			}
			else m_bDisplay = false;
			Display(true);
		}
		public override void FixedUpdate()
		{
			base.FixedUpdate();
			// Hides only once, because m_bDisplay is cleared before Display(false).
			if (m_bDisplay && m_iBreakTime <= CFixTime.AbsTime)
			{
				m_bDisplay = false;
				Display(false);
			}
		}
    }
}
