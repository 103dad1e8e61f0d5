/*
 * Each time the object is enabled, it waits m_DespawnTime seconds, deactivates the object and
 * returns it to CPrefabLoader under m_PoolName and m_TargetPoolObject. Those two are hidden in the
 * inspector and must be set in code before enabling.
 */
using UnityEngine;
using System.Collections;

namespace Ord.Client.Common
{
  
    public class CAutoPoolDespawner : MonoBehaviour
    {
        // ïKóvïbêî
        public float m_DespawnTime;

        // PoolÇÃñºëO
        [HideInInspector]
        public GameObject m_TargetPoolObject;

        // PoolÇÃñºëO
        [HideInInspector]
        public string m_PoolName;

        void OnEnable()
        {
            StartCoroutine(SpawnObject());
        }

        private IEnumerator SpawnObject()
        {
            yield return new WaitForSeconds(m_DespawnTime);

            gameObject.SetActive(false);
            CPrefabLoader.Instance.Despawn(m_PoolName, gameObject, m_TargetPoolObject);
        }
    }
}
