// Stands in for Unity's UnityEngine.ParticleSystem: holds its settings and a playing flag, emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startDelay;
		public float startLifetime = 5f;
		public float startRotation;
		public bool playOnAwake = true;
		public bool enableEmission = true;
		bool m_bPlaying;

		public bool isPlaying { get { return m_bPlaying; } }
		public EmissionModule emission { get { return new EmissionModule { m_cSystem = this }; } }

		public void Play() { m_bPlaying = true; }
		public void Play(bool withChildren) { m_bPlaying = true; }
		public void Stop() { m_bPlaying = false; }
		public void Clear() { }

		/// <summary>The emission switch of its particle system.</summary>
		public struct EmissionModule
		{
			internal ParticleSystem m_cSystem;

			public bool enabled { get { return m_cSystem.enableEmission; } set { m_cSystem.enableEmission = value; } }
		}
	}
}
