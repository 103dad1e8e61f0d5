// Stands in for Unity's UnityEngine.MonoBehaviour: script component with coroutines; messages are found by name.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of the game's scripts. FrameLoop calls Awake, OnEnable, Start, Update... by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;
		/// <summary>OnEnable was sent and OnDisable not yet.</summary>
		internal bool m_bOnEnabled;
		internal FrameLoop.CMessages m_oMessages;

		public MonoBehaviour() { m_oMessages = FrameLoop.CMessages.Get(GetType()); }

		/// <summary>Runs the routine to its first yield now; it goes on in the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return FrameLoop.StartCoroutine(this, routine, null); }

		/// <summary>Starts the coroutine method of this name (StopCoroutine(name) can stop it).</summary>
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo mi = FrameLoop.FindMethod(GetType(), methodName, value);
			if (mi == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { value });
			return FrameLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { FrameLoop.StopCoroutines(this, c => c.m_iRoutine == routine); }
		public void StopCoroutine(Coroutine routine) { FrameLoop.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { FrameLoop.StopCoroutines(this, c => c.m_sName == methodName); }
		public void StopAllCoroutines() { FrameLoop.StopCoroutines(this, c => true); }
	}
}
