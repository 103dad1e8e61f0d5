/*
 * Shows the materials gained. Header labels start at the current counts and roll up to the capped
 * totals, while the window labels show the amounts gained. Open fills the start and goal arrays
 * and starts RollNumber, which rewrites the header each frame through SetHavingMaterialNumber.
 * Every array has three slots, and any label whose path is missing stays null and is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ord.Common;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Sound;

namespace Ord.Client.Render.UI.MenuParts
{
	public class CUIMaterialGetWindow : MonoBehaviour
	{
		private static CUIMaterialGetWindow s_instance;

		private UILabel[] m_HavingMaterialLabel;
		private UILabel[] m_GetMaterialLabel;

		private int[] m_StartMaterialNum;
		private int[] m_GoalMaterialNum;
		public float m_RollStartWaitTime = 1.0f;
		public int m_RollFrameCount = 20;

		private GameObject m_goGreatRender;

		public CUIMaterialGetWindow()
		{
		}

		public static CUIMaterialGetWindow Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = CMenuMan.Instance.GetGUIParts("MenuPanel/MenuParts/MaterialGetWindow").GetComponent<CUIMaterialGetWindow>();
					s_instance.Awake();
				}

				return s_instance;
			}
		}

		//------------------------------------------------------------//

		private void Awake()
		{
			// Three slots, so the mate and getMate arrays passed to Open need at least three
			// entries.
			m_StartMaterialNum = new int[3];
			m_GoalMaterialNum = new int[3];

			m_HavingMaterialLabel = new UILabel[3];
			m_GetMaterialLabel = new UILabel[3];

			for (int i = 0; i < 3; i++)
			{
				if (transform.FindChild(string.Format("Header/Material{0}/Number", i + 1)) != null)
				{
					m_HavingMaterialLabel[i] = transform.FindChild(string.Format("Header/Material{0}/Number", i + 1)).GetComponent<UILabel>();
				}
				if (transform.FindChild(string.Format("Window/Material{0}/Number", i + 1)) != null)
				{
					m_GetMaterialLabel[i] = transform.FindChild(string.Format("Window/Material{0}/Number", i + 1)).GetComponent<UILabel>();
				}
			}

			if (transform.FindChild("Window/Material3") != null)
			{
				m_goGreatRender = transform.FindChild("Window/Material3").gameObject;
			}
		}

		//------------------------------------------------------------//

		private void Update()
		{
		}

		/// <summary>
		/// 混ぜる予定のマテリアルの値をセットして表示する
		/// </summary>
		/// <param name="mate">現在の値</param>
		/// <param name="getMate">獲得するマテリアルの値</param>
		public void Open(int[] mate, int[] getMate, bool isGreatRender = true)
		{
			gameObject.SetActive(true);

			//カウント減少演出
			UITweener[] uiTweens = gameObject.GetComponentsInChildren<UITweener>(true);
			for (int i = 0; i < uiTweens.Length; i++)
			{
				uiTweens[i].ResetToBeginning();
				uiTweens[i].PlayForward();
			}

			//最大値チェック
			MItemMasterData materialData;
			// The item master entry with key 2 supplies the cap that is applied to all three
			// materials.
			MItemMaster.Instance.TryGetMasterData(2, out materialData);

			for (int i = 0; i < 3; i++)
			{
				m_StartMaterialNum[i] = mate[i];
				m_GoalMaterialNum[i] = mate[i] + getMate[i];
				// Totals at or above the cap are clamped. For example, 950 + 100 with a cap of 999
				// gives 999.
				if (m_GoalMaterialNum[i] >= materialData.Max_item_inv)
				{
					m_GoalMaterialNum[i] = materialData.Max_item_inv;
				}

				if (m_GetMaterialLabel[i] != null)
				{
					// Adds thousands separators, so 12345 shows as 12,345.
					m_GetMaterialLabel[i].text = string.Format("{0:#,0}", getMate[i]);
				}
			}

			SetHavingMaterialNumber(mate);

			if (m_goGreatRender != null)
			{
				m_goGreatRender.SetActive(isGreatRender);
			}

			StartCoroutine(RollNumber());			
		}

		private void SetHavingMaterialNumber(int[] mate)
		{
			for (int i = 0; i < 3; i++)
			{
				if (m_HavingMaterialLabel[i] != null)
				{
					m_HavingMaterialLabel[i].text = string.Format("{0:#,0}", mate[i]);
				}
			}
		}

		private IEnumerator RollNumber()
		{
			yield return new WaitForSeconds(m_RollStartWaitTime);

			int nowRollCount = 0;
			int[] data = new int[3];

			// Runs m_RollFrameCount + 1 steps, one per frame, from 0 up to the frame count, using
			// integer division. With start 100, goal 150 and 20 frames, step 7 shows 100 + 50 * 7
			// / 20 = 117. m_RollFrameCount must be positive to avoid dividing by zero.
			while (nowRollCount <= m_RollFrameCount)
			{
				//FrameCount / Maxの比率で値を増減
				for (int i = 0; i < 3; i++)
				{
					data[i] = m_StartMaterialNum[i] + (((m_GoalMaterialNum[i] - m_StartMaterialNum[i]) * nowRollCount) / m_RollFrameCount);
				}
				
				nowRollCount++;
				SetHavingMaterialNumber(data);

				yield return new WaitForEndOfFrame();
			}

			// Leaves the header at the capped totals once the roll ends.
			SetHavingMaterialNumber(m_GoalMaterialNum);
		}

		public void OnClickBackBlack()
		{
			// Deactivating the object also halts a RollNumber that is still running, since Unity
			// stops coroutines on inactive objects.
			gameObject.SetActive(false);
		}

	}
}
