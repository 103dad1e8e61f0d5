// Stand-in for the game's servers: what the control center, player-data, friend and ranking servers share.
using System;
using System.Reflection;
using ExitGames.Client.Photon;
using Garnorex.Photon.Packet;
using Ord.Client.Network;
using Ord.Common;
using Ord.Common.Packet;
using UnityEngine;

namespace Ord.Server
{
	/// <summary>
	/// One server application: answers each request of a connection. A request it does not know answers
	/// eRETURN_CODE.ERROR, the result the client's error path checks.
	/// </summary>
	public abstract class COrdServerApplication
	{
		protected readonly COrdServer m_cServer;

		protected COrdServerApplication(COrdServer cServer)
		{
			m_cServer = cServer;
		}

		public abstract OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest);

		/// <summary>An answer with the packet's parameters.</summary>
		public static OperationResponse Answer(PacketBase cPacket)
		{
			return COperationResponseFactory.CreateOperationResponse(cPacket.Code, cPacket.GetPacket());
		}

		/// <summary>An answer with the packet's parameters under the request's code.</summary>
		public static OperationResponse Answer(OperationRequest cRequest, PacketBase cPacket)
		{
			return COperationResponseFactory.CreateOperationResponse(cRequest.OperationCode, cPacket == null ? new System.Collections.Generic.Dictionary<byte, object>() : cPacket.GetPacket());
		}

		/// <summary>
		/// A packet with no entries, the answer where only the real server decides the outcome: every list
		/// it carries is empty, every other value its default.
		/// </summary>
		public static T NoEntries<T>() where T : PacketBase, new()
		{
			T cPacket = new T();
			foreach (PropertyInfo cProperty in typeof(T).GetProperties())
			{
				if (cProperty.PropertyType.IsArray && cProperty.GetSetMethod() != null && cProperty.GetValue(cPacket) == null)
				{
					cProperty.SetValue(cPacket, Array.CreateInstance(cProperty.PropertyType.GetElementType(), 0));
				}
			}
			return cPacket;
		}

		/// <summary>An error answer with no parameters.</summary>
		public static OperationResponse Error(byte iCode, eRETURN_CODE eResult)
		{
			return COperationResponseFactory.CreateOperationErrorResponse(iCode, (short)eResult, eResult.ToString());
		}

		/// <summary>The answer to a request this application does not know.</summary>
		protected OperationResponse Unknown(OperationRequest cRequest)
		{
			Debug.LogWarning(GetType().Name + ": request not supported - Code=" + (PacketCode)cRequest.OperationCode);
			return Error(cRequest.OperationCode, eRETURN_CODE.ERROR);
		}
	}
}
