// Stand-in for the game's servers as the client reaches them through Photon: one address of this machine
// holding the control center, the player-data, friend and ranking servers and the game server by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ExitGames.Client.Photon;
using Ord.Client.Network;
using Ord.Common.CraftTree;

namespace Ord.Server
{
	/// <summary>
	/// The servers' stand-in, in the client's process. A Photon connect to its address (the control center the
	/// version file names) with one of its applications' names opens a connection to that application; every
	/// other address or name finds no server. The game server is the project's own: the client's offline
	/// server (005's handlers joined by CHandlerManager) answering through CCLPeer_Proxy.
	/// </summary>
	public class COrdServer
	{
		/// <summary>The address the servers listen at, the one the version file names.</summary>
		public const string HOST = "127.0.0.1";
		public const string PORT = "4530";

		public const string CONTROL_CENTER = "Ord.ControlCenter";
		public const string PLAYER_DATA_SERVER = "Ord.PlayerDataServer";
		public const string FRIEND_SERVER = "Ord.FriendServer";
		public const string RANKING_SERVER = "Ord.RankingServer";
		public const string GAME_SERVER = "Ord.Server";

		/// <summary>The craft tree file, shipped inside the client's assembly.</summary>
		public const string CRAFT_TREE_FILE = "CraftTreeInfo.txt";

		private static COrdServer s_cInstance;

		private readonly Dictionary<string, COrdServerApplication> m_dicApplication = new Dictionary<string, COrdServerApplication>();

		/// <summary>The accounts every server reads and updates.</summary>
		public COrdAccountStore Accounts { get; private set; }

		private COfflineSV m_cGameServer;

		/// <summary>The game server: 005's field control and handlers, as the client's offline mode makes them.</summary>
		public COfflineSV GameServer
		{
			get { return m_cGameServer ?? (m_cGameServer = new COfflineSV()); }
		}

		/// <summary>The craft tree the servers check a craft against (the file the asset host serves the client).</summary>
		public CCraftTree CraftTree { get; private set; }

		public static COrdServer Instance
		{
			get { return s_cInstance ?? (s_cInstance = new COrdServer()); }
		}

		private COrdServer()
		{
			Accounts = new COrdAccountStore();
			using (Stream cStream = typeof(COrdServer).Assembly.GetManifestResourceStream(CRAFT_TREE_FILE))
			{
#pragma warning disable SYSLIB0011
				CraftTree = (CCraftTree)new BinaryFormatter().Deserialize(cStream);
#pragma warning restore SYSLIB0011
			}
			m_dicApplication[CONTROL_CENTER] = new COrdControlCenter(this);
			m_dicApplication[PLAYER_DATA_SERVER] = new COrdPlayerDataServer(this);
			m_dicApplication[FRIEND_SERVER] = new COrdFriendServer(this);
			m_dicApplication[RANKING_SERVER] = new COrdRankingServer(this);
		}

		/// <summary>
		/// Opens a connection for the listener to the application at the address, or null when no server of
		/// this stand-in is there.
		/// </summary>
		public static ICLPeer Connect(string sAddress, string sApplication, IPhotonPeerListener cListener)
		{
			int iColon = (sAddress == null) ? -1 : sAddress.LastIndexOf(':');
			if (iColon < 0 || sAddress.Substring(iColon + 1) != PORT)
			{
				return null;
			}
			string sHost = sAddress.Substring(0, iColon);
			if (sHost != HOST && sHost != "localhost")
			{
				return null;
			}
			return Instance.Open(sApplication, cListener);
		}

		private ICLPeer Open(string sApplication, IPhotonPeerListener cListener)
		{
			ICLPeer cPeer;
			COrdServerApplication cApplication;
			if (sApplication == GAME_SERVER)
			{
				cPeer = new CCLPeer_Proxy(cListener, GameServer.RequestHandler);
			}
			else if (m_dicApplication.TryGetValue(sApplication, out cApplication))
			{
				cPeer = new COrdServerPeer(cListener, cApplication);
			}
			else
			{
				return null;
			}
			cPeer.Connect(HOST + ":" + PORT, sApplication);
			return cPeer;
		}
	}
}
