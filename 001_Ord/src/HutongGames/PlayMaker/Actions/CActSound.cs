/*
 * Two PlayMaker actions that drive the sound manager. One plays a single cue by name. The other
 * stops by name with a fade time. Both finish in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions 
{
	[ActionCategory ("OrdWars")]
	[Tooltip ("サウンドキュー１個鳴らす")]
	public class CActPlaySound : CActBase
	{
		public string m_sCueName;

		public CActPlaySound ()
		{
		}
	
		public override void OnEnter ()
		{
			Ord.Client.Sound.CSoundMan.Play (m_sCueName);

			Finish ();
		}
	}

	[ActionCategory ("OrdWars")]
	[Tooltip ("サウンドキューシート単位で止める")]
	public class CActStopSound : CActBase
	{
		public string m_sCueName;
		public float m_fFadeTime;

		public CActStopSound ()
		{
		}
		
		public override void OnEnter ()
		{
			Ord.Client.Sound.CSoundMan.Stop (m_sCueName, true, m_fFadeTime);
			
			Finish ();
		}
	}


}
