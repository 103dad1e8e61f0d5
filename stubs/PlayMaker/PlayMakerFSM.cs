// Stand-in for PlayMaker: the PlayMakerFSM component that runs an Fsm on a GameObject.
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Starts its Fsm at Start, restarts it on enable when RestartOnEnable is set, and updates it
/// every frame.
/// </summary>
public class PlayMakerFSM : MonoBehaviour
{
	private bool m_bStarted;

	public Fsm Fsm { get; } = new Fsm();

	public FsmState[] FsmStates
	{
		get { return Fsm.States; }
	}

	private void Start()
	{
		m_bStarted = true;
		Fsm.Start();
	}

	private void OnEnable()
	{
		if (m_bStarted && Fsm.RestartOnEnable)
		{
			Fsm.Start();
		}
	}

	private void Update()
	{
		Fsm.Update();
	}
}
