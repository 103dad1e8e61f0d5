/*
 * Runs the per-effect deletion sequence for objects that CFieldEffectManager tracks: ForceDelete
 * or an elapsed m_DelTime starts DeleteEffectObject, which waits out the longest child particle
 * start lifetime before asking the manager to delete it. DestroyCheck drives the waits and is
 * called each frame from the manager's Check. OnDespawned reports to the manager, and OnEnable
 * resets the state when a pooled object is reused.
 */
using UnityEngine;
using Ord.Client;


namespace Ord.Client.Render.Effect
{
//エフェクトから参照されるスクリプト

    public class CFieldEffectObject : MonoBehaviour
    {
        [HideInInspector]
        public CFieldEffectManager m_CFieldffectManager;

        [HideInInspector]
        public int m_ControllNo = -1;

        [HideInInspector]
        public bool m_isParent = false;

		// エフェクトが消えるまでの時間.
		public float m_DelTime = 0.0f;

		// conuntup.
		float delNowTime = 0;

        [HideInInspector]
        public bool m_bIgnoreFOW = false;
        //強制削除フラグ
		bool m_ForceDelete = false;
        //エフェクトがなくなるのを待つか
        bool m_bWaitParticleEnd = false;
        //エフェクトがなくなるのを待つ時間
        float m_WaitParticleLifeTime = 0;
        ParticleSystem[] m_ParticleSystemArry = null;
        //デスポーンしたらCFieldEffectManagerへ通知
        public void OnDespawned()
        {
            if (m_CFieldffectManager != null)
            {
                // The manager ignores numbers it no longer holds, so this report is harmless after
                // DeleteEffect already removed the entry.
                m_CFieldffectManager.DespawnedInform(m_ControllNo);
            }
        }
        
        //--起動時--//
        public void OnEnable()
        {
			delNowTime = 0;
            //消去待ち中に何度も使いまわされた時は、いったん消去を取り消す
            if (m_ForceDelete == true)
            {
                // A deletion still pending when the object is re-enabled is started at once
                // instead of being kept as a flag.
                m_ForceDelete = false;
                DeleteEffectObject();
            }
            else
            {
                m_ForceDelete = false;
                m_WaitParticleLifeTime = 0;
                m_bWaitParticleEnd = false;
			}
        }
        public void DestroyCheck()
        {
            //パーティクルの終了待ち
            if( m_bWaitParticleEnd == true )
            {
                // While waiting, a lifetime of 2 seconds lasts about 120 frames at 60 fps; then
                // the manager deletes the object, or it is destroyed when no manager is set.
                if( m_WaitParticleLifeTime <= 0 )
                {
                    m_bWaitParticleEnd = false;
					if(m_CFieldffectManager!=null)
					{
						m_CFieldffectManager.DeleteEffect(m_ControllNo);
					}
					else
					{
						Destroy(gameObject);
					}
                }
                m_WaitParticleLifeTime -= Time.deltaTime;
                return;
            }

			//カウンターが決められた時間を超えていれば削除処理を実行.
			if(m_DelTime > 0.0f)
			{
				// The timer is not reset here after firing; the wait branch above returns early
				// until the object is deleted.
				delNowTime += Time.deltaTime;
				if(delNowTime >= m_DelTime)
				{
					m_ForceDelete = false;
					DeleteEffectObject();
				}
			}

			//もし強制削除フラグが立っていれば削除処理を実行
			if(m_ForceDelete == true)
			{
				m_ForceDelete = false;
				DeleteEffectObject();
			}

        }
        public void Update()
        {
            if (m_isParent)
            {
                // Only objects flagged m_isParent copy their own Y rotation to all child particles
                // every frame.
                RotationParticle(transform.rotation.eulerAngles.y);
            }
        }

        //この変数がtrueならUpdate時にエフェクトを削除する
		public void ForceDelete()
        {
            m_ForceDelete = true;
        }
        
        //エフェクトを削除する
		private void DeleteEffectObject()
        {
            // Without the true argument only active child particle systems count, and the longest
            // start lifetime found sets the wait; zero deletes at once.
            m_ParticleSystemArry = GetComponentsInChildren<ParticleSystem>();
            m_WaitParticleLifeTime = 0;
            for(int number = 0;number < m_ParticleSystemArry.Length;number++)
            {
                if( m_WaitParticleLifeTime < m_ParticleSystemArry[number].startLifetime )
                {
                    m_WaitParticleLifeTime = m_ParticleSystemArry[number].startLifetime;
                }
            }
            if (m_WaitParticleLifeTime > 0)
            {
                m_bWaitParticleEnd = true;
            }
			else if(m_CFieldffectManager != null) {
				m_CFieldffectManager.DeleteEffect(m_ControllNo);
			}
			else{
                Destroy(gameObject);
			}
        }
		public void SetEffectRender(bool isRender)
		{
			gameObject.SetActive( isRender );
		}

		// 回転処理.
		private void RotationParticle(float degAngle)
		{
			var particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
			foreach(ParticleSystem ps in particles)
			{
				ps.startRotation = degAngle * Mathf.Deg2Rad;
			}
			
		}
    }


}
