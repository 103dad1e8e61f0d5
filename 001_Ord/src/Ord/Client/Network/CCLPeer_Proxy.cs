/*
 * Stands in for a network peer when running offline. OpCustom queues operations, and on the next
 * Service call each one goes to the in-process request handler, whose response reaches the
 * listener as if it came from a server. Server-side code reaches the same object through its other
 * interface and calls SendEvent to queue events, which Service delivers after the responses.
 * Nothing is dispatched until Service runs, so the caller must pump it just as with a real peer.
 */
using System.Collections.Generic;
using UnityEngine;
using Ord.Common;
using Ord.Common.Packet;
using Garnorex.Photon.Packet;

using ExitGames.Client.Photon;

namespace Ord.Client.Network
{
	public class CCLPeer_Proxy : IOrdPeer, ICLPeer
	{
		private IPhotonPeerListener m_listener;
		private CHandlerManager m_requestHandler;
		/// <summary>
		/// Pending requests and events. OpCustom and SendEvent fill them, and Service drains them.
		/// </summary>
		private List< OperationRequest > m_requestList = new List< OperationRequest >();
		private List< EventData > m_eventList = new List< EventData >();

		public CCLPeer_Proxy( IPhotonPeerListener listener, CHandlerManager requestHandler )
		{
			m_requestHandler = requestHandler;
			m_listener = listener;
		}

		public int UserID { get; set; }

		/// <summary>
		/// No connection is made. The address and application id are ignored and the call always
		/// returns true.
		/// </summary>
		public bool Connect( string serverAddress, string appID )
		{
			Connected = true;
			return true;
		}

		public void Disconnect()
		{
			Connected = false;
		}

		public void Service()
		{
			// Both queues are copied and cleared before dispatch. A handler or listener that sends
			// new operations or events while running adds them to the emptied queues for the next
			// Service call, rather than changing the list being enumerated.
			List< OperationRequest > requestList = new List< OperationRequest >( m_requestList );
			m_requestList.Clear();

			List< EventData > eventList = new List< EventData >( m_eventList );
			m_eventList.Clear();

			foreach( OperationRequest request in requestList )
			{
				// Each item has its own try block, so an exception from one request is logged with
				// its code and the remaining requests and events are still processed.
				try
				{
					OperationResponse response = m_requestHandler.OnOperationRequest( this, request );
					// A null response means the handler has nothing to answer, and the listener is
					// not called.
					if( response != null )
					{
						m_listener.OnOperationResponse( response );
					}
				}
				catch( System.Exception e )
				{
					Debug.LogError( "Offline Peer Service Error - Request Code=" + (PacketCode)request.OperationCode );
					Debug.LogException( e );
				}
			}

			foreach( EventData eventData in eventList )
			{
				try
				{
					m_listener.OnEvent( eventData );
				}
				catch( System.Exception e )
				{
					Debug.LogError( "Offline Peer Service Error - Event Code=" + (EventCode)eventData.Code );
					Debug.LogException( e );
				}
			}
		}

		public bool OpCustom( byte customOpCode, Dictionary<byte,object> customOpParameters, bool sendReliable )
		{
			// A null parameter dictionary is refused with false and nothing is queued.
			// sendReliable is not used, because delivery happens in-process.
			if( customOpParameters == null )
			{
				return false;
			}

			OperationRequest request = new OperationRequest(){ OperationCode = customOpCode, Parameters = customOpParameters };
			m_requestList.Add( request );
			return true;
		}

		public bool Connected { get; private set; }

		public bool Disconnected { get { return ( false == Connected ); } }

		public void SendEvent( PacketBase packet )
		{
			EventData eventData = new EventData(){ Code = packet.Code, Parameters =(Dictionary<byte,object>)packet.GetPacket() };
			m_eventList.Add( eventData );
		}

		public void SendEvent( EventCode code )
		{
			// Events queued by code alone carry no parameters.
			EventData eventData = new EventData(){ Code = (byte)code };
			m_eventList.Add( eventData );
		}

		public string DebugInfo()
		{
			return string.Empty;
		}
	}
}
