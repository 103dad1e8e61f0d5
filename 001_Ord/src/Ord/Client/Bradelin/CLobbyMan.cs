/*
 * Runs a scripted end-to-end network test through a listener. Start creates the listener and
 * launches CoMatchingTest, FixedUpdate pumps the listener every physics step, and the coroutines
 * poll its flags once per fixed update. The sequence is: connect to the control center, request
 * matching, wait for the ready event, disconnect, connect to the returned game server, then log
 * in, join the anteroom, join the field, leave the field, and disconnect. A failed request sets a
 * shared error flag that skips the remaining requests and ends with a disconnect and "Test
 * Failed!".
 */
using System.Collections;
using UnityEngine;
using Ord.Common.Packet;
using Ord.Client.Network;

namespace Ord.Client.Bradelin
{
	public class CLobbyMan : MonoBehaviour
	{
		public bool IsOnline;
		private ICLListener m_cListener;

		public ICLListener Listener
		{
			get { return m_cListener; }
		}

		public void InitListener(bool bOnLine)
		{
			m_cListener = new CPhotonCL();
			m_cListener.Init(bOnLine);
		}

		public void FreeListener()
		{
			m_cListener = null;
		}

		void Awake()
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		void Start()
		{
			InitListener(IsOnline);
			StartCoroutine(CoMatchingTest());
		}

		public void FixedUpdate()
		{
			// Listener state only changes here, which is why the coroutines wait with
			// WaitForFixedUpdate rather than per frame.
			Listener.Update();
		}

		private IEnumerator CoMatchingTest()
		{
			bool error = false;
			// The lambda captures the local error flag, so a failure reported inside CoRequest is
			// visible to the checks that follow each request.
			System.Action errorAction = () => { error = true; };

			yield return StartCoroutine(CoConnect("127.0.0.1:4530", "Ord.ControlCenter"));
			// If the connection attempt ends in a disconnect, the test stops here without logging
			// a result.
			if (!Listener.Connected)
				yield break;

			yield return StartCoroutine(CoRequest(PacketCode.PC_C2_CL_MATCHING_ENTRY, () => { Listener.RequestMatching(1); }, errorAction));
			if (!error)
			{
				while (!Listener.IsReceivedEvent(EventCode.EV_C2_CL_READY_TOENTRY))
				{
					Debug.Log("Wait Matching Completion...", null);
					yield return new WaitForFixedUpdate();
				}
				// Resets the event slot after consuming it, so a later wait for the same event
				// needs a fresh arrival.
				Listener.SetEventState(EventCode.EV_C2_CL_READY_TOENTRY, EventState.NoInput);

				// If matching did not complete, control falls through to the final disconnect and
				// "Test Failed!".
				if (Listener.MatchingComplete)
				{
					// The control-center session is closed before connecting to the game server
					// address returned by matching.
					yield return StartCoroutine(CoDisconnect());
					yield return StartCoroutine(CoConnect(Listener.GameServerAddress, "Ord.Server"));
					if (!Listener.Connected)
						yield break;

					yield return StartCoroutine(CoRequest(PacketCode.PC_LOGIN, () => { Listener.RequestLogin(); }, errorAction));
					if (!error)
						yield return StartCoroutine(CoRequest(PacketCode.PC_ANTEROOM_JOIN, () => { Listener.RequestAnteJoin(); }, errorAction));
					if (!error)
						yield return StartCoroutine(CoRequest(PacketCode.PC_FIELD_JOIN, () => { Listener.RequestFieldJoin(); }, errorAction));
					if (!error)
						yield return StartCoroutine(CoRequest(PacketCode.PC_FIELD_LEAVE, () => { Listener.RequestFieldLeave(); }, errorAction));

					if (!error)
					{
						yield return StartCoroutine(CoDisconnect());
						Debug.Log("Test Success!", null);
						yield break;
					}
				}
			}

			yield return StartCoroutine(CoDisconnect());
			Debug.Log("Test Failed!", null);
		}

		private IEnumerator CoConnect(string address, string name)
		{
			Listener.RequestConnect(address, name);
			Debug.Log(string.Format("CONNECTING! {0} - {1}", address, name), null);
			// Ends either when connected or when the listener reports a disconnect; the caller
			// tells the two apart by checking Connected.
			while (!Listener.Connected)
			{
				if (Listener.Disconnected)
				{
					Debug.Log(string.Format("DISCONNECTED! {0} - {1}", address, name), null);
					yield break;
				}
				yield return new WaitForFixedUpdate();
			}
			Debug.Log(string.Format("CONNECTED! {0} - {1}", address, name), null);
		}

		private IEnumerator CoDisconnect()
		{
			Debug.Log("DISCONNECTING!", null);
			Listener.RequestDisconnect();
			while (!Listener.Disconnected)
			{
				yield return new WaitForFixedUpdate();
			}
			Debug.Log("DISCONNECTED!", null);
		}

		private IEnumerator CoRequest(PacketCode code, System.Action request, System.Action errorAction)
		{
			request();
			// Waits with no timeout until a response for this packet code arrives.
			while (!Listener.IsReceivedRequestResponse(code))
			{
				yield return new WaitForFixedUpdate();
			}

			RequestState state = Listener.GetRequestResponse(code);
			// Clears the response slot so the same code can be requested again later.
			Listener.SetRequestResponse(code, RequestState.NoInput);
			if (state == RequestState.Failed)
			{
				Debug.Log(string.Format("Request Failed! code={0}", code), null);
				if (errorAction != null)
				{
					errorAction();
				}
			}
		}
	}
}
