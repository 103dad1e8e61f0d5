/*
 * Shows a swipeable list of gimmick explanations for the current map, with a name label, a text
 * label and left and right arrows. Awake maps each ItemNN child under the centering scroll items
 * to a slot record that holds its sprite and index. Each time the object is enabled, every slot is
 * hidden and cleared. The map's gimmick set is then looked up, and up to five gimmick ids fill
 * free slots, each activated with its sprite, name and text. When the scroll view centers a slot,
 * OnGimmickCenter copies its texts to the labels and shows arrows according to whether the slot is
 * first, last or in between.
 */
namespace Ord.Client.Render.UI
{
	using Ord.Common;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class CUIGimmickExplanation : MonoBehaviour
	{
		private Dictionary<GameObject, lCGimmickExplanation> m_dicGimmickExplanation;
		private UICenterOnChild m_CenterOnChild;
		private UIScrollView m_GimmickExplanScrollView;
		private UILabel m_GimmickNameLabel;
		private UILabel m_GimmickExplanationLabel;
		private UISprite m_goArrowGimmickScrollLeft;
		private UISprite m_goArrowGimmickScrollRight;

		private int m_GimmickExplanationMax;
		private bool m_isGimmickExplainDrag;

		/// <summary>
		/// Reports whether the user is currently dragging the gimmick scroll view.
		/// </summary>
		public bool IsDragging { get { return m_GimmickExplanScrollView.isDragging; } }

		private void Awake()
		{
			var tf = transform;

			m_CenterOnChild = tf.FindChild("ScrollRoot/ScrollView/Items").GetComponent<UICenterOnChild>();
			// Centering a child drives the labels and arrows through OnGimmickCenter.
			m_CenterOnChild.onCenter = OnGimmickCenter;

			// 子供から取得
			m_dicGimmickExplanation = new Dictionary<GameObject, lCGimmickExplanation>();
			// Each child must be named Item followed by two digits, from 00 up to childCount minus
			// one, or FindChild returns null and the next access throws. For example, three
			// children must be named Item00, Item01 and Item02.
			for (int i = 0; i < m_CenterOnChild.transform.childCount; i++)
			{
				lCGimmickExplanation data = new lCGimmickExplanation();
				data.GameObj = m_CenterOnChild.transform.FindChild(string.Format("Item{0:D2}", i)).gameObject;
				data.Sprite = data.GameObj.transform.FindChild("Sprite").GetComponent<UISprite>();
				data.No = i;

				// The slot object is the key, so the centered object handed to OnGimmickCenter
				// finds its data directly.
				m_dicGimmickExplanation.Add(data.GameObj, data);
			}

			m_GimmickNameLabel = tf.FindChild("GimmickNameLabel").GetComponent<UILabel>();
			m_GimmickExplanationLabel = tf.FindChild("GimmickNameLabel/ExplanationLabel").GetComponent<UILabel>();
			m_GimmickExplanScrollView = tf.FindChild("ScrollRoot/ScrollView").GetComponent<UIScrollView>();

			m_goArrowGimmickScrollLeft = tf.FindChild("Switching/Left").GetComponent<UISprite>();
			m_goArrowGimmickScrollRight = tf.FindChild("Switching/Right").GetComponent<UISprite>();
		}

		private void Update()
		{
		}

		//表示
		public void OnEnable()
		{
			foreach (var item in m_dicGimmickExplanation.Values)
			{
				item.Init();
			}

			// Centering stays off until AddGimmickExplanationData fills at least one slot.
			m_CenterOnChild.enabled = false;
			m_GimmickNameLabel.text = string.Empty;
			m_GimmickExplanationLabel.text = string.Empty;
			m_GimmickExplanationMax = 0;

			//マップによって
			SetGimmickExplanationData();

			m_goArrowGimmickScrollLeft.enabled = false;
			m_goArrowGimmickScrollRight.enabled = false;
			// m_GimmickExplanationMax holds the index of the last slot filled, so a value above
			// zero means a slot beyond the first has content and the right arrow is shown.
			if (m_GimmickExplanationMax > 0)
			{
				m_goArrowGimmickScrollRight.enabled = true;
			}
		}

		//マップによって
		public void SetGimmickExplanationData()
		{
			MGimmickSetMasterData cMGimmickSetMasterDate;

			// With a scene merger present, the gimmick set comes from its current map. Otherwise
			// set 1 is loaded and then replaced by the CMapInfo map's set when that map data
			// exists.
			if (null != CSceneMerger.Instance)
			{
				MGimmickSetMaster.Instance.TryGetMasterData(CSceneMerger.Instance.CurrentMapData.m_iGimmickSetId, out cMGimmickSetMasterDate);
			}
			else
			{
				MGimmickSetMaster.Instance.TryGetMasterData(1, out cMGimmickSetMasterDate);

				if (CMapInfo.Instance != null && CMapInfo.Instance.m_MapData != null)
				{
					MGimmickSetMaster.Instance.TryGetMasterData((int)CMapInfo.Instance.m_MapData.Gimmickinfo_set_id, out cMGimmickSetMasterDate);
				}
			}

			// Each of the five ids goes through SetGimmickExplanation, which ignores ids of 1 or
			// less.
			SetGimmickExplanation(cMGimmickSetMasterDate.Gimmick_1);
			SetGimmickExplanation(cMGimmickSetMasterDate.Gimmick_2);
			SetGimmickExplanation(cMGimmickSetMasterDate.Gimmick_3);
			SetGimmickExplanation(cMGimmickSetMasterDate.Gimmick_4);
			SetGimmickExplanation(cMGimmickSetMasterDate.Gimmick_5);
		}

		/// <summary>
		/// 説明データ格納
		/// </summary>
		/// <param name="id"></param>
		private void SetGimmickExplanation(int id)
		{
			// Ids of 1 or less add nothing. For example, a set with ids 5, 7, 0, 0 and 0 fills two
			// slots.
			if (1 < id)
			{
				MGimmickInfoMasterData cMGimmickInfoMasterData;
				MGimmickInfoMaster.Instance.TryGetMasterData(id, out cMGimmickInfoMasterData);

				// Both texts are looked up by the info record's ID, while its sprite id only names
				// the slot sprite.
				string gimmickName = TextManager.Instance.GetText(eTEXT.GIMMICK_NAME, cMGimmickInfoMasterData.ID);
				string gimmickExplanation = TextManager.Instance.GetText(eTEXT.GIMMICK_INFO, cMGimmickInfoMasterData.ID);

				AddGimmickExplanationData(cMGimmickInfoMasterData.Gimmick_sprite_id, gimmickName, gimmickExplanation);
			}
		}

		/// <summary>
		/// 空いている格納先にデータを格納
		/// </summary>
		/// <param name="spriteName"></param>
		/// <param name="gimmickName"></param>
		/// <param name="gimmickExplanation"></param>
		private void AddGimmickExplanationData(string spriteName, string gimmickName, string gimmickExplanation)
		{
			foreach (var item in m_dicGimmickExplanation.Values)
			{
				// A slot counts as free while its object is inactive, which OnEnable arranges by
				// calling Init on every slot first.
				if (!item.GameObj.activeInHierarchy)
				{
					item.GameObj.SetActive(true);
					item.Sprite.spriteName = spriteName;
					item.Name = gimmickName;
					item.Explain = gimmickExplanation;

					m_CenterOnChild.enabled = true;
					m_GimmickExplanationMax = item.No;

					return;
				}
			}

			// This is reached only when no inactive slot is left; the gimmick is then dropped and
			// only logged.
			CLogMan.Log("ギミックデータ格納先がいっぱいです", eLOGCOLOR.r);
		}

		public void OnGimmickCenter(GameObject go)
		{
			if (m_dicGimmickExplanation.ContainsKey(go))
			{
				m_GimmickNameLabel.text = m_dicGimmickExplanation[go].Name;
				m_GimmickExplanationLabel.text = m_dicGimmickExplanation[go].Explain;

				// Slot 0 hides the left arrow, and if it is also the last filled slot the right
				// arrow is hidden too.
				if (m_dicGimmickExplanation[go].No == 0)
				{
					m_goArrowGimmickScrollLeft.enabled = false;
					m_goArrowGimmickScrollRight.enabled = true;

					if (m_dicGimmickExplanation[go].No == m_GimmickExplanationMax)
					{
						m_goArrowGimmickScrollRight.enabled = false;
					}
				}
				else if (m_dicGimmickExplanation[go].No == m_GimmickExplanationMax)
				{
					m_goArrowGimmickScrollLeft.enabled = true;
					m_goArrowGimmickScrollRight.enabled = false;
				}
				else
				{
					m_goArrowGimmickScrollLeft.enabled = true;
					m_goArrowGimmickScrollRight.enabled = true;
				}
			}
		}

		private class lCGimmickExplanation
		{
			public GameObject GameObj;
			public UISprite Sprite;
			public string Name;
			public string Explain;
			public int No;
			/// <summary>
			/// Hides the slot and clears its texts but keeps its sprite name and index.
			/// </summary>
			public void Init()
			{
				GameObj.SetActive(false);
				Name = string.Empty;
				Explain = string.Empty;
			}
		}
	}
}
