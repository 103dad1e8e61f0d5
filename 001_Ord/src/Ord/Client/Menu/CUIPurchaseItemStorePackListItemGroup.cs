/*
 * A list row holding ItemCount (two) product slots, created in Awake. AddData fills the first slot
 * whose IsInit is false and does nothing if every slot is taken. IsFull reports whether every slot
 * is initialized, which CUIPurchaseItemStorePackList checks before adding another product to this
 * row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Ord.Client.Menu
{
	/// <summary>
	/// 召喚石ストアのパック一覧アイテムグループ
	/// </summary>
	public class CUIPurchaseItemStorePackListItemGroup : CUIPurchaseItemStorePackListItemBase
	{
		private CAttachObject Attach
		{
			get
			{
				return _attach;
			}
		}

		[Serializable]
		public class CAttachObject
		{
			public UIGrid ItemRoot;
			public GameObject itemPrefab;
		}

		[HeaderAttribute("参照オブジェクト設定 ※触らない")]
		[SerializeField]
		private CAttachObject _attach;

		private static readonly int ItemCount = 2;
		List<CUIPurchaseItemStorePackListItem> itemList;

		protected override void Awake()
		{
			base.Awake();
			itemList = new List<CUIPurchaseItemStorePackListItem>();
			CreateItem();
		}

		void CreateItem()
		{
			for (int i = 0; i < ItemCount; ++i)
			{
				var item = Ord.Client.Render.CRenderDef.CreateItem<CUIPurchaseItemStorePackListItem>(Attach.itemPrefab, Attach.ItemRoot.transform);
				itemList.Add(item);
			}
			Attach.ItemRoot.Reposition();
		}

		public void AddData(CUIPurchaseItemStorePackListItem.ArgData data, Action<CUIPurchaseItemStorePackListItem.ArgData> clickAction)
		{
			for (int i = 0; i < itemList.Count; ++i)
			{
				var item = itemList[i];
				if (!item.IsInit)
				{
					item.gameObject.SetActive(true);
					item.Setup(data, clickAction);
					break;
				}
			}
		}

		public bool IsFull()
		{
			for (int i = 0; i < itemList.Count; ++i)
			{
				var item = itemList[i];
				if (!item.IsInit)
				{
					return false;
				}
			}
			return true;
		}
	}
}
