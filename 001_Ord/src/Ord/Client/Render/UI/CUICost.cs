/*
 * Shows a cost counter. Each frame it copies the count and a gauge value from
 * CRenderData.CostData, fills the ring sprite from the gauge and draws the count as two digit
 * sprites. Update must read the data first, because the digit and animation steps compare this
 * frame's count with the one kept from the frame before. A drop in the count replays the scale and
 * color tweens with a sound effect. PlayCostUpAnim, called from outside, takes a "+n" effect from
 * a pool and registers it to go back to that same pool.
 */
using UnityEngine;
using PathologicalGames;
using Ord.Client.Common;
using Ord.Client.Render.Data;

namespace Ord.Client.Render.UI
{
    public class CUICost : MonoBehaviour
    {
        private int m_CostNum;
        private int m_BeforeCostNum;

        private float m_CostNowTime;

        private UISprite m_TimeGuage;
        private UISprite m_OneSprite;
        private UISprite m_TenSprite;

        private TweenScale m_twCostUpAnim;
        private TweenColor m_twCostUpColorOne;
        private TweenColor m_twCostUpColorTen;

        private GameObject m_CostEffectPool;

        public int m_PlayCostUpEffectValue = 1;

        private void Awake()
        {
            m_CostEffectPool = base.transform.FindChild("CostEffectPool").gameObject;

            m_TimeGuage = base.transform.FindChild("Cost_Ring").GetComponent<UISprite>();

            m_OneSprite = base.transform.FindChild("Value/One").GetComponent<UISprite>();
            m_TenSprite = base.transform.FindChild("Value/Ten").GetComponent<UISprite>();

            m_twCostUpAnim = base.transform.FindChild("Value").GetComponent<TweenScale>();
            m_twCostUpColorOne = m_OneSprite.GetComponent<TweenColor>();
            m_twCostUpColorTen = m_TenSprite.GetComponent<TweenColor>();

            // Both counts are still zero here, so this call changes no sprite. The digits are
            // first set on the first frame in which the count changes.
            this.SetCostTexture();
        }

        private void Update()
        {
            this.UpdateClassData();
            this.UpdateCostGuage();
            this.UpdateCostNum();
        }

		private void UpdateClassData()
        {
			// Keeps last frame's count before overwriting it, so UpdateCostNum and SetCostTexture
			// can tell whether it changed this frame.
			this.m_BeforeCostNum = this.m_CostNum;
			this.m_CostNum       = CRenderData.CostData.m_CostNum;
			
			this.m_CostNowTime	 = CRenderData.CostData.m_CostNowTime;
		}

		public void InitCost(float maxTime)
		{
		}

        private void UpdateCostGuage()
        {
            // The gauge value is written straight to the NGUI fill amount, which runs from 0 for
            // an empty ring to 1 for a full ring.
            this.m_TimeGuage.fillAmount = this.m_CostNowTime;
        }
        private void UpdateCostNum()
        {
            // Only a fall from the previous frame's count, for example from 7 to 4, restarts the
            // tweens. A rise only redraws the digits.
            if (this.m_BeforeCostNum > this.m_CostNum)
            {
				//コストアニメーションを再生
                this.PlayTweenAnim();
				Sound.CSoundMan.Play("SE_b_0058");
            }
            this.SetCostTexture();
        }

		public void PlayCostUpAnim(int num)
		{
			// Takes an instance from the "CostEffectPool" pool and points its CAutoPoolDespawner
			// at that same pool and pool object. It then resets the instance's local position to
			// zero before showing it.
			GameObject getObj = Spawn(PoolManager.Pools["CostEffectPool"].prefabs["CostEffect"].gameObject);
    		this.DespawnRegistration(getObj);
			getObj.transform.FindChild("Anime/PointLabel").GetComponent<UILabel>().text = "+" + num.ToString();
			getObj.transform.localPosition = Vector3.zero;
			getObj.SetActive(true);
		}

        private void SetCostTexture()
        {
			if(this.m_BeforeCostNum != this.m_CostNum)
			{
	            // Splits the count into digits. A count of 27 gives "Cost_7" for the ones sprite
	            // and "Cost_2" for the tens sprite, and 5 gives "Cost_5" with "Cost_0".
	            int iNum = this.m_CostNum % 10;
	            int iTen = this.m_CostNum / 10;

	            string fName = "Cost_" + iNum.ToString();
	            m_OneSprite.spriteName = fName;	
	            fName = "Cost_" + iTen.ToString();
	            m_TenSprite.spriteName = fName;
			}
        }

        private void PlayTweenAnim()
        {
            // Each tween is reset before playing, so a drop during a running animation starts it
            // over from its beginning.
            m_twCostUpAnim.ResetToBeginning();
            m_twCostUpColorOne.ResetToBeginning();
            m_twCostUpColorTen.ResetToBeginning();

            m_twCostUpAnim.PlayForward();
            m_twCostUpColorOne.PlayForward();
            m_twCostUpColorTen.PlayForward();
        }		

		//Public
		public bool NoRender
        {
            set
            {
                // true hides the whole cost display, and false shows it.
                this.gameObject.SetActive( !value );
            }
        }

		public GameObject Spawn(GameObject spawnObj)
    	{
			return CPrefabLoader.Instance.Spawn("CostEffectPool", spawnObj);
    	}

    	public void DespawnRegistration(GameObject despawnObj)
    	{
	        CAutoPoolDespawner despawner = despawnObj.GetComponent<CAutoPoolDespawner>();
	        despawner.m_TargetPoolObject = m_CostEffectPool;
	        despawner.m_PoolName = "CostEffectPool";
    	}
    }
}
