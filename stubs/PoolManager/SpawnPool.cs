// Stand-in for PathologicalGames PoolManager: a pool of instances of its prefabs.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// Spawn reuses a despawned instance of the prefab or instantiates a new one (none past the
	/// limit of a limited prefab pool); Despawn deactivates the instance and keeps it for reuse. The
	/// instance is told through OnSpawned and OnDespawned. Awake registers the pool under its
	/// GameObject's name.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		private readonly Dictionary<Transform, PrefabPool> m_dtOwners = new Dictionary<Transform, PrefabPool>();

		/// <summary>
		/// Prefab pools by prefab name.
		/// </summary>
		public Dictionary<string, PrefabPool> prefabPools { get; } = new Dictionary<string, PrefabPool>();

		/// <summary>
		/// Prefabs by name.
		/// </summary>
		public Dictionary<string, Transform> prefabs { get; } = new Dictionary<string, Transform>();

		private void Awake()
		{
			PoolManager.Pools[gameObject.name] = this;
		}

		/// <summary>
		/// Adds a prefab pool and makes its preloaded instances, despawned.
		/// </summary>
		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			prefabPools[prefabPool.m_tPrefab.name] = prefabPool;
			prefabs[prefabPool.m_tPrefab.name] = prefabPool.m_tPrefab;
			for (int i = prefabPool.m_lsSpawned.Count + prefabPool.m_lsDespawned.Count; i < prefabPool.preloadAmount; i++)
			{
				Transform tInstance = MakeInstance(prefabPool);
				tInstance.gameObject.SetActive(false);
				prefabPool.m_lsSpawned.Remove(tInstance);
				prefabPool.m_lsDespawned.Add(tInstance);
			}
		}

		public Transform Spawn(Transform prefab)
		{
			PrefabPool cPrefabPool;
			if (!prefabPools.TryGetValue(prefab.name, out cPrefabPool))
			{
				cPrefabPool = new PrefabPool(prefab);
				CreatePrefabPool(cPrefabPool);
			}
			Transform tInstance;
			if (cPrefabPool.m_lsDespawned.Count > 0)
			{
				tInstance = cPrefabPool.m_lsDespawned[0];
				cPrefabPool.m_lsDespawned.RemoveAt(0);
				cPrefabPool.m_lsSpawned.Add(tInstance);
			}
			else if (cPrefabPool.limitInstances && cPrefabPool.m_lsSpawned.Count >= cPrefabPool.limitAmount)
			{
				return null;
			}
			else
			{
				tInstance = MakeInstance(cPrefabPool);
			}
			tInstance.gameObject.SetActive(true);
			tInstance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return tInstance;
		}

		/// <summary>
		/// Spawns the prefab of that name at a place under a parent.
		/// </summary>
		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
		{
			Transform tInstance = Spawn(prefabs[prefabName]);
			if (tInstance != null)
			{
				tInstance.parent = parent;
				tInstance.position = pos;
				tInstance.rotation = rot;
			}
			return tInstance;
		}

		/// <summary>
		/// Deactivates an instance of this pool, moves it under parent and keeps it for reuse.
		/// </summary>
		public void Despawn(Transform instance, Transform parent)
		{
			PrefabPool cPrefabPool;
			if (!m_dtOwners.TryGetValue(instance, out cPrefabPool) || !cPrefabPool.m_lsSpawned.Remove(instance))
			{
				return;
			}
			cPrefabPool.m_lsDespawned.Add(instance);
			instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.parent = parent;
		}

		private Transform MakeInstance(PrefabPool cPrefabPool)
		{
			Transform tInstance = Object.Instantiate(cPrefabPool.m_tPrefab);
			// Each instance has a name of its own (the deck edit keys its cards by name): the prefab's, numbered.
			tInstance.name = cPrefabPool.m_tPrefab.name + ( cPrefabPool.m_lsSpawned.Count + cPrefabPool.m_lsDespawned.Count + 1 ).ToString( "000" );
			cPrefabPool.m_lsSpawned.Add(tInstance);
			m_dtOwners[tInstance] = cPrefabPool;
			return tInstance;
		}
	}
}
