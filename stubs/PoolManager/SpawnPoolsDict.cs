// Stand-in for PathologicalGames PoolManager: the spawn pools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPoolsDict : Dictionary<string, SpawnPool>
	{
		/// <summary>
		/// Makes a pool on a new GameObject of that name and registers it.
		/// </summary>
		public SpawnPool Create(string poolName)
		{
			SpawnPool cPool = new GameObject(poolName).AddComponent<SpawnPool>();
			this[poolName] = cPool;
			return cPool;
		}
	}
}
