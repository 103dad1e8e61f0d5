/*
 * Holds a fixed set of ItemCount item slots, created from the prefab in Awake. AddData fills the
 * first slot that has not been set up. IsFull reports true once every slot has IsInit set, and the
 * pack detail uses that to decide when to start a new group.
 */
using Ord.Client.Render;
using Ord.Common.Enum;
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Ord.Client.Menu
{
	public class CUIPurchaseItemStorePackDetailItemGroup : CUIPurchaseItemStorePackListItemBase
	{
		#region

		[Serializable]
		public class CAttachObject
		{
			public UIGrid itemRoot;
			public GameObject itemPrefab;
		}

		[HeaderAttribute("参照オブジェクト設定 ※触らない")]
		[SerializeField]
		private CAttachObject _attach = null;
		private CAttachObject Attach { get { return _attach; } }

		/// <summary>
		/// Number of slots per group; it limits how many items AddData can place in one group.
		/// </summary>
		static readonly int ItemCount = 4;

		#endregion

		List<CUIPurchaseItemStorePackDetailItem> itemList;


		protected override void Awake()
		{
			// The base Awake runs first, then the slots are created so they exist before any
			// AddData call.
			base.Awake();
			itemList = new List<CUIPurchaseItemStorePackDetailItem>();
			CreateItem();
		}

		private void CreateItem()
		{
			for(int i = 0; i < ItemCount; i++) 
			{
				var item = CRenderDef.CreateItem<CUIPurchaseItemStorePackDetailItem>(Attach.itemPrefab, Attach.itemRoot.transform);
				itemList.Add(item);
			}
			Attach.itemRoot.Reposition();
		}

		/// <summary>
		/// When every slot is already taken, the data is dropped without notice; callers check
		/// IsFull first.
		/// </summary>
		public void AddData(CUIPurchaseItemStorePackDetailItem.ArgData data)
		{
			for(int i = 0; i < itemList.Count; i++) {
				var _item = itemList[i];
				if(!_item.IsInit) {
					_item.gameObject.SetActive(true);
					_item.Setup(data);
					break;
				}
			}
		}

		public bool IsFull()
		{
			for(int i = 0; i < itemList.Count; i++) {
				var _data = itemList[i];
				if(!_data.IsInit) {
					return false;
				}
			}
			return true;
		}

		public void EnableCollider(bool isEnabled)
		{
			for(int i = 0; i < itemList.Count; i++) {
				var _item = itemList[i];
				_item.EnableCollider(isEnabled);
			}
		}
	}
}
