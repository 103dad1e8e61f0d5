/*
 * Holds four UI button references assigned in the Inspector; its empty Awake and Update give it no
 * runtime behaviour.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	// アイテムショップ　トップ　の各UIでの処理
	public class CUIPurchaseItemStore : MonoBehaviour
	{
		public UIButton m_BuyPackButton;
		public UIButton m_InventoryButton;
		public UIButton m_TrooperButton;
		public UIButton m_EmotionButton;

		private void Awake()
		{
		}

		private void Update()
		{

		}
	}
}
