/*
 * Spawns and despawns pooled GameObjects through PathologicalGames PoolManager, and adds scale
 * resets, a one-call lift of the instance limit, and placement helpers. Awake stores the component
 * as the static Instance. Start then caches the scene object "PoolObjects" and the pool named
 * "CommonPool". The Transform-based Spawn and Despawn use that cached pool, so they work only
 * after Start. The GameObject overloads look pools up by name on each call and default to
 * m_defaultPoolName. InitPrefabPool builds prefab pools from the static defaults, so
 * SetDefaultParam must run before it.
 */
using UnityEngine;
using PathologicalGames;

namespace Ord.Client
{
  public class CPrefabLoader : CWrapBehaviour
  {
    private static CPrefabLoader s_instance;
    public static CPrefabLoader Instance { get { return s_instance; } }

    // ホットリロードのときに初期化されないよう static を付けておく.
    private static int m_defaultPreLoadNum = 0;
    /// <summary>
    /// Default limit: -1 leaves pools made by InitPrefabPool unlimited, while 0 or more turns
    /// limiting on.
    /// </summary>
    private static int m_defaultLimitNum = -1;
    /// <summary>
    /// When true, the GameObject Spawn retries once with the limit lifted.
    /// </summary>
    private static bool m_LimitBreak = false;

    /// <summary>
    /// Parent for despawned objects. When no "PoolObjects" exists, Despawn(Transform) and the
    /// default-root Despawn return without despawning.
    /// </summary>
    private GameObject m_hRootPool;
    private SpawnPool m_cPool;
    private string m_defaultPoolName = "CommonPool";

    public override void Awake()
    {
      base.Awake();
      s_instance = this;
    }

    public override void Start()
    {
      m_hRootPool = GameObject.Find("PoolObjects");
      m_cPool = PoolManager.Pools["CommonPool"];
    }

    public GameObject Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
    {
      Transform t = m_cPool.Spawn(prefabName, pos, rot, parent);

      // プール作成時内部で、現在の座標回転スケールをキャッシュしていて、それをつかっているようだ。対策としてここでリセットしておく必要がある
      t.localScale = new Vector3(1, 1, 1);
      // pos is written as a local position after the spawn, so with a parent it is relative to
      // that parent.
      t.localPosition = pos;

      CTool.Assert(t != null);
      return t.gameObject;
    }

    public void Despawn(Transform tObject)
    {
      if (tObject == null)
      {
        return;
      }
      if (m_hRootPool == null)
      {
        return;
      }
      m_cPool.Despawn(tObject, m_hRootPool.transform);
    }

    public void CreatePool(string poolName)
    {
      if (!PoolManager.Pools.ContainsKey(poolName))
      {
        PoolManager.Pools.Create(poolName);
      }
    }

    public GameObject Spawn(GameObject prefab)
    {
      return Spawn(m_defaultPoolName, prefab);
    }
    public GameObject Spawn(string poolName, GameObject prefab)
    {
      if (prefab == null)
      {
        Debug.Log("null Spawn");
        return null;
      }


      Transform t = PoolManager.Pools[poolName].Spawn(prefab.transform);

      // 制限数オーバーだったら例外的に無視。
      if (t == null && m_LimitBreak)
      {
        // The prefab pool's limit flag is saved, cleared for one spawn, then restored, so only
        // this call can exceed the limit. This needs a prefab pool keyed by prefab.name in that
        // pool.
        bool b = PoolManager.Pools[poolName].prefabPools[prefab.name].limitInstances;
        PoolManager.Pools[poolName].prefabPools[prefab.name].limitInstances = false;
        t = PoolManager.Pools[poolName].Spawn(prefab.transform);
        PoolManager.Pools[poolName].prefabPools[prefab.name].limitInstances = b;
      }


      if (t == null)
      {
        return null;
      }

      // プール作成時内部で、現在の座標回転スケールをキャッシュしていて、それをつかっているようだ。対策としてここでリセットしておく必要がある
      t.localScale = new Vector3(1, 1, 1);
      CTool.Assert(t != null);
      return t.gameObject;
    }

    public GameObject SpawnWithParent(GameObject prefab, GameObject parent, Vector3 pos, float degAngle, Vector3 scale)
    {
      return SpawnWithParent(m_defaultPoolName, prefab, parent, pos, degAngle, scale);
    }
    public GameObject SpawnWithParent(string poolName, GameObject prefab, GameObject parent, Vector3 pos, float degAngle, Vector3 scale)
    {
      GameObject go = Spawn(poolName, prefab);
      if (go == null) return null;

      var t = go.transform;

      // プール作成時内部で、現在の座標回転スケールをキャッシュしていて、それをつかっているようだ。対策としてここでリセットしておく必要がある
      t.localScale = new Vector3(1, 1, 1);
      CTool.Assert(t != null);

      t.parent = parent.transform;
      t.localPosition = pos;
      t.localRotation = CMath.DegtoQuat(degAngle);
      t.localScale = scale;

      return t.gameObject;
    }
    public GameObject Spawn(GameObject prefab, GameObject parent, Vector3 pos, float degAngle, Vector3 scale)
    {
      return Spawn(m_defaultPoolName, prefab, parent, pos, degAngle, scale);
    }
    public GameObject Spawn(string poolName, GameObject prefab, GameObject parent, Vector3 pos, float degAngle, Vector3 scale)
    {
      GameObject go = Spawn(poolName, prefab);
      if (go == null) return null;

      var t = go.transform;

      // プール作成時内部で、現在の座標回転スケールをキャッシュしていて、それをつかっているようだ。対策としてここでリセットしておく必要がある
      t.localScale = new Vector3(1, 1, 1);
      CTool.Assert(t != null);

      // poolからSpawnしたgameObjectのparentを設定しない為にいったん原点に移動後
      // 再度、親の変換を行う。
      var anglev = Vector3.zero;
      anglev.y = degAngle;
      t.parent = parent.transform;
      t.position = pos;
      t.rotation = Quaternion.identity;
      t.eulerAngles = anglev;
      t.localScale = scale;

      return t.gameObject;
    }

    public void Despawn(string poolName, GameObject gObject)
    {
      Despawn(poolName, gObject, m_hRootPool);
    }
    public void Despawn(string poolName, GameObject gObject, GameObject rootPool)
    {
      if (gObject == null)
      {
        return;
      }
      if (rootPool == null)
      {
        return;
      }

      PoolManager.Pools[poolName].Despawn(gObject.transform, rootPool.transform);
    }
    public void Despawn(GameObject gObject)
    {
      Despawn(m_defaultPoolName, gObject);
    }

    public void InitPrefabPool(string path)
    {
      var objArray = Resources.LoadAll<GameObject>(path);

      for (int i = 0; i < objArray.Length; ++i)
      {
        PrefabPool prefabPool = new PrefabPool(objArray[i].transform);
        prefabPool.preloadAmount = m_defaultPreLoadNum;
        prefabPool.cullDespawned = true;
        // With the defaults (preload 0, limit -1), each pool culls above 0 + 5 = 5 and has no
        // limit. After SetDefaultParam(2, 10), it culls above 10 and caps at 10 instances.
        if (m_defaultLimitNum > 0)
        {
          prefabPool.cullAbove = m_defaultLimitNum;
        }
        else
        {
          prefabPool.cullAbove = m_defaultPreLoadNum + 5;
        }
        prefabPool.cullDelay = 5;
        prefabPool.cullMaxPerPass = 1;

        if (m_defaultLimitNum < 0)
        {
          prefabPool.limitInstances = false;
        }
        else
        {
          prefabPool.limitInstances = true;
        }
        prefabPool.limitAmount = m_defaultLimitNum;
        prefabPool.limitFIFO = false;	// if set to true, when pool is full new spawns will use the oldest spawned

        PoolManager.Pools["EffectPool"].CreatePrefabPool(prefabPool);
      }
    }

    /// <summary>
    /// Only prefab pools created by later InitPrefabPool calls use these values.
    /// </summary>
    public void SetDefaultParam(int preload, int limit)
    {
      m_defaultPreLoadNum = preload;
      m_defaultLimitNum = limit;
    }

    public void SetLimitBreak(bool b)
    {
      m_LimitBreak = b;
    }
  }
}
