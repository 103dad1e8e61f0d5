/*
 * Drives the offline field from Unity's fixed timestep. A single COfflineField, created by
 * CreateObject and registered in Awake, stays idle until StartUpdate and then calls
 * FieldCtrl.Instance.OfflineUpdate on every tenth FixedUpdate. Pausing deactivates its GameObject,
 * which stops FixedUpdate until it is active again.
 */
namespace Ord.Client.Network
{
    using UnityEngine;
    using System;

    using Ord.Component.GameSystem;
    
    class COfflineField : MonoBehaviour
    {
        private static COfflineField instance;

        private int m_count;
        private bool m_start;

        public static COfflineField Instance
        {
            get
            {
                return instance;
            }
        }

        public static void CreateObject()
        {
            new GameObject("OfflineField", typeof(COfflineField));
        }

        public static void DestroyObject()
        {
            // DestroyObject and SetPause dereference instance, so they need a live object; only
            // IsPaused returns false when none exists.
            Destroy(instance.gameObject);
        }

        public static void SetPause(bool value)
        {
            instance.gameObject.SetActive(!value);
        }

        public static bool IsPaused()
        {
            if (instance == null) return false;
            return ! instance.gameObject.activeInHierarchy;
        }

        void Awake()
        {
            // A second instance destroys its own GameObject and leaves the first one registered.
            if (instance != null)
            {
                UnityEngine.Debug.LogError("COfflineField: Error! 重複生成はできません。");
                UnityEngine.Object.Destroy(this.gameObject);
            }
            else
            {
                instance = this;
            }
        }

        void Start()
        {
            if (FieldCtrl.Instance == null)
            {
                UnityEngine.Debug.LogError("COfflineField: FieldCtrl.Instance is null !");
                Destroy(this.gameObject);
            }
        }

        void FixedUpdate()
        {
            if (!m_start)
            {
                return;
            }

            // m_count climbs from 1 to 10, and the tenth call updates and resets, so after
            // StartUpdate the first update comes ten ticks later.
            ++m_count;
            if (m_count == 10)
            {
                FieldCtrl.Instance.OfflineUpdate();
                m_count = 0;
            }
        }

        /// <summary>
        /// バトル本編開始
        /// </summary>
        public void StartUpdate()
        {
            m_start = true;
            m_count = 0;
        }
    }
}
