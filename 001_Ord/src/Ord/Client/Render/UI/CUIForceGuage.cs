/*
 * Draws two fill gauges, one per side, from the shared victory gauge values in CRenderData,
 * reading them again every frame. Update copies the current blue and red values into fields.
 * UpdateGuage then writes them as sprite fill amounts, toggles each side's end light above 0.9,
 * and turns on the center max light once either side reaches 1. The max state stays latched in
 * m_isGuageMax until ResetData clears it, so the max cue plays once per reset. PlayTowerGetAction
 * holds a side's front bar for two seconds and plays a cue after the same delay, or at once when
 * the object is inactive.
 */
namespace Ord.Client.Render.UI
{
	using System.Collections;
	using Common;
	using Component;
	using Data;
	using Sound;
	using UnityEngine;

	public class CUIForceGuage : MonoBehaviour
	{
		private CUITelop m_cUITelop;

		private float m_BlueValue;
		private float m_RedValue;

		private UISprite m_FriendGuage;
		private UISprite m_EnemyGuage;
		private CUIGuageBarController m_FriendFrontGuageController;
		private CUIGuageBarController m_EnemyFrontGuageController;

		private GameObject m_FriendGuageEndLightObject;
		private GameObject m_EnemyGuageEndLightObject;
		private GameObject m_FriendGuageLightObject;
		private GameObject m_EnemyGuageLightObject;
		private GameObject m_GuageMaxLightObject;

		/// <summary>
		/// Becomes true on the first frame either value reaches 1, and only ResetData sets it back
		/// to false.
		/// </summary>
		private bool m_isGuageMax;

		public bool NoRender
		{
			// Hiding deactivates the whole object, which also stops Update from reading the values
			// and makes PlayTowerGetAction play its cue without the delay.
			set { gameObject.SetActive(!value); }
		}

		private void Awake()
		{
			m_FriendGuage = (transform.FindChild("FriendGuage")).gameObject.GetComponent<UISprite>();
			m_EnemyGuage = (transform.FindChild("EnemyGuage")).gameObject.GetComponent<UISprite>();

			m_FriendFrontGuageController = (m_FriendGuage.transform.FindChild("FriendGuage_Front")).GetComponent<CUIGuageBarController>();
			m_EnemyFrontGuageController = (m_EnemyGuage.transform.FindChild("EnemyGuage_Front")).GetComponent<CUIGuageBarController>();

			m_FriendGuageLightObject = (m_FriendGuage.transform.FindChild("GetTowerEffect")).gameObject;
			m_EnemyGuageLightObject = (m_EnemyGuage.transform.FindChild("GetTowerEffect")).gameObject;

			m_FriendGuageEndLightObject = (m_FriendGuage.transform.FindChild("EndEffect")).gameObject;
			m_EnemyGuageEndLightObject = (m_EnemyGuage.transform.FindChild("EndEffect")).gameObject;
			// End lights start hidden, and UpdateBlueGuage and UpdateRedGuage take over their
			// state from the first frame.
			m_FriendGuageEndLightObject.SetActive(false);
			m_EnemyGuageEndLightObject.SetActive(false);

			m_GuageMaxLightObject = (transform.FindChild("Frame/centerlight")).gameObject;
			m_GuageMaxLightObject.SetActive(false);

			m_BlueValue = 0f;
			m_RedValue = 0f;
		}

		/// <summary>
		/// データの初期化
		/// </summary>
		public void ResetData()
		{
			m_BlueValue = 0f;
			m_RedValue = 0f;
			m_isGuageMax = false;
			m_FriendGuageLightObject.SetActive(false);
			m_EnemyGuageLightObject.SetActive(false);
			m_FriendGuageEndLightObject.SetActive(false);
			m_EnemyGuageEndLightObject.SetActive(false);
			m_GuageMaxLightObject.SetActive(false);
		}

		private void Update()
		{
			UpdateClassData();
			UpdateGuage();
		}

		/// <summary>
		/// レンダーデータの更新
		/// </summary>
		public void UpdateClassData()
		{
			m_BlueValue = CRenderData.VictoryGuageData.m_BlueNow;
			m_RedValue = CRenderData.VictoryGuageData.m_RedNow;
		}

		/// <summary>
		/// ゲージ更新
		/// </summary>
		private void UpdateGuage()
		{
			UpdateBlueGuage();
			UpdateRedGuage();

			if (!m_isGuageMax)
			{
				// Values are fractions where 1 is full. For example, blue 1.0 with red 0.4 turns
				// on the max light and plays the cue, and does so only on that frame.
				if (m_BlueValue >= 1 || m_RedValue >= 1)
				{
					m_isGuageMax = true;
					m_GuageMaxLightObject.SetActive(true);
					CSoundMan.Play("SE_b_0049");
				}
			}
			// Keeps the max light off on every frame until the latch is set.
			if (!m_isGuageMax)
			{
				m_GuageMaxLightObject.SetActive(false);
			}
		}

		/// <summary>
		/// Guage更新 (FRIEND)
		/// </summary>
		private void UpdateBlueGuage()
		{
			float blue = m_BlueValue;
			m_FriendGuage.fillAmount = blue;
			// The comparison is strictly greater, so a value of exactly 0.9 leaves the end light
			// off.
			if (blue > 0.9f)
			{
				m_FriendGuageEndLightObject.SetActive(true);
			}
			else
			{
				m_FriendGuageEndLightObject.SetActive(false);
			}
		}
		/// <summary>
		/// Guage更新 (ENEMY)
		/// </summary>
		private void UpdateRedGuage()
		{
			float red = m_RedValue;
			m_EnemyGuage.fillAmount = red;
			if (red > 0.9f)
			{
				m_EnemyGuageEndLightObject.SetActive(true);
			}
			else
			{
				m_EnemyGuageEndLightObject.SetActive(false);
			}
		}

		/// <summary>
		/// タワー獲得アクション開始
		/// </summary>
		/// <param name="towerGetParty"></param>
		public void PlayTowerGetAction(eBELONGPARTY towerGetParty)
		{
			switch (towerGetParty)
			{
				case eBELONGPARTY.PLAYER:
				case eBELONGPARTY.FRIEND:
					{
						// The front bar controller waits two seconds before moving its back bar
						// toward the new fill, which matches the two-second sound delay below.
						m_FriendFrontGuageController.SetDelayTime(2f);
						m_FriendGuageLightObject.SetActive(true);
					}
					break;
				case eBELONGPARTY.ENEMY:
					{
						m_EnemyFrontGuageController.SetDelayTime(2f);
						m_EnemyGuageLightObject.SetActive(true);
					}
					break;
			}
			// A coroutine cannot be started on an inactive object, so the cue is played at once
			// instead.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(DelaySoundPlayRoutine("SE_b_0048", 2f));
			}
			else
			{
				CSoundMan.Play("SE_b_0048");
			}
		}

		/// <summary>
		/// 指定フレーム後に音を鳴らす
		/// </summary>
		/// <param name="sCueName"></param>
		/// <param name="delayTime"></param>
		private IEnumerator DelaySoundPlayRoutine(string sCueName, float delayTime)
		{
			// WaitForSeconds counts scaled time, so the delay stretches or shrinks with
			// Time.timeScale.
			yield return new WaitForSeconds(delayTime);
			CSoundMan.Play(sCueName);
		}
	}
}
