// Stand-in for PathologicalGames PoolManager: the settings and instances of one prefab in a SpawnPool.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// Instances beyond limitAmount are not made while limitInstances is set. The culling and FIFO
	/// settings are held; despawned instances are kept, not culled.
	/// </summary>
	public class PrefabPool
	{
		internal readonly List<Transform> m_lsSpawned = new List<Transform>();

		internal readonly List<Transform> m_lsDespawned = new List<Transform>();

		internal readonly Transform m_tPrefab;

		public int preloadAmount;

		public bool limitInstances;

		public int limitAmount;

		public bool limitFIFO;

		public bool cullDespawned;

		public int cullAbove;

		public int cullDelay;

		public int cullMaxPerPass;

		public PrefabPool(Transform prefab)
		{
			m_tPrefab = prefab;
		}
	}
}
