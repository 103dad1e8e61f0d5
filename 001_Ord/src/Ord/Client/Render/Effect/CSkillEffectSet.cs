using System;
using UnityEngine;

namespace Ord.Client.Render.Effect
{
	/// <summary>
	/// The effects of one skill (an efc_set_* prefab): one entry per moment of the skill, indexed by
	/// eEFFECTSET, and how long the skill's performance mode lasts.
	/// </summary>
	public class CSkillEffectSet : MonoBehaviour
	{
		/// <summary>
		/// One effect: the prefab, where it is placed, its sound and the camera quake it starts.
		/// </summary>
		[Serializable]
		public class CSkillEffectData
		{
			public GameObject m_Effect;
			public Vector3 m_OffSet;
			public eEFFECT_TARGET m_eEffectTarget;
			/// <summary>Stays at the target's position rather than following the offset from it.</summary>
			public bool m_FollowTarget;
			/// <summary>Faces the way from the caster to the target.</summary>
			public bool m_isTargetWay;
			/// <summary>Travels from the caster to the target.</summary>
			public bool m_isAtoB;
			public bool m_isRenderDelay;
			public bool m_isLoop;
			/// <summary>Only one at a time on a target.</summary>
			public bool m_isSingle;
			public string m_SEQueueName;
			public float m_QuakeTime;
			public float m_QuakeVolume;
			public float m_QuakeSpeed;
			public float m_QuakeDelayTime;
		}

		public CSkillEffectData[] SkillEffectData = new CSkillEffectData[0];

		/// <summary>Seconds of the skill performance mode.</summary>
		public float SkillPerformanceTime;
	}
}
