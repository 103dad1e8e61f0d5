/*
 * Room that publishes itself as Lobby.Instance when constructed; TestFunc_Pingpong just writes a
 * console line and returns true.
 */
using System;

using Ord.Common;

namespace Ord.Component.GameSystem
{
	public class Lobby : RoomBase
	{
		public static Lobby Instance { get; set; }

		public Lobby()
		{
			Instance = this;
		}

		public bool TestFunc_Pingpong()
		{
			Console.WriteLine("Lobby::TestFunc_Pingpong");
			return true;
		}
	}
}
