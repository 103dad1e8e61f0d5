// Stands in for Unity's UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	/// <summary>A component with an enabled flag; a MonoBehaviour gets OnEnable/OnDisable when it changes.</summary>
	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
				if (this is MonoBehaviour mb && m_oGameObject != null && m_oGameObject.m_bActive && mb.m_bAwoken && !m_bDestroyed)
					FrameLoop.SetOnEnabled(mb, value);
			}
		}

		public bool isActiveAndEnabled { get { return m_bEnabled && m_oGameObject != null && m_oGameObject.m_bActive; } }
	}
}
