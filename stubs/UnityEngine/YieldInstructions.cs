// Stands in for Unity's yield instructions: YieldInstruction, Coroutine, WaitForSeconds, WaitForFixedUpdate,
// WaitForEndOfFrame, CustomYieldInstruction and AsyncOperation (FrameLoop resumes coroutines on them).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of what a coroutine can yield to wait.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_cOwner;
		internal IEnumerator m_iRoutine;
		internal string m_sName;
		internal bool m_bDone;
		internal FrameLoop.eWAIT m_eWait;
		internal object m_oWait;
		internal float m_fUntil;
		internal int m_iMark;
		/// <summary>A routine this one yielded directly: it stops with this one.</summary>
		internal Coroutine m_cNested;
		internal List<Coroutine> m_lWaiters;
	}

	/// <summary>Resumes after the given game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;

		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	/// <summary>Resumes after the next FixedUpdate.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>Resumes at the end of the frame, after LateUpdate.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Waits (a frame at a time) while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	/// <summary>Work that ends in a later frame (a scene load); yielding it waits until isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_bDone;

		public bool isDone { get { return m_bDone; } }
	}
}
