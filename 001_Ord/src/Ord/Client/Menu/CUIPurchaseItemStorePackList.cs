/*
 * Builds a scrolling store list in which products are grouped under one name bar per category.
 * Each product goes into the first category group that has a free slot, and a new group is made
 * when none has one. Every row carries a ListNo that the table's custom sort uses, and these
 * numbers stay contiguous from 0. A new group is placed after its category's last row, and every
 * row from that slot onward moves down by one. Awake must run before any add call because it
 * creates the collections and installs the sort.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Ord.Common;
using Ord.Client.Render;
namespace Ord.Client.Menu
{
	/// <summary>
	/// 召喚石ストアのパック一覧
	/// </summary>
	public class CUIPurchaseItemStorePackList : MonoBehaviour
	{
		public static readonly string ItemName = "Item_";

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
			public UITable itemRoot;
			public GameObject itemGroupObj;
			public GameObject nameBarObj;
			public UIScrollView scView;
		}

		[HeaderAttribute("参照オブジェクト設定 ※触らない")]
		[SerializeField]
		private CAttachObject _attach;


		public struct ProductData
		{
			public int ProductID;
			public string CategoryName;
			public int Price;
			public string ImagePath;
			public bool IsNew;
			public string ProductName;
			public int CampaignPrice;
			public bool IsGacha;
			public int TicketGachaPrice;
		}

		/// <summary>
		/// Filled by AddPackItemData and emptied by InitList; no method here reads it.
		/// </summary>
		List<ProductData> dataList;
		/// <summary>
		/// Holds every row, both name bars and groups. Its Count is the next free ListNo, because
		/// the numbers run from 0 to Count-1 without gaps.
		/// </summary>
		List<CUIPurchaseItemStorePackListItemBase> itemList;
		List<CUIPurchaseItemStorePackListNameItem> nameItemList;
		/// <summary>
		/// Category name mapped to that category's groups, in the order they were created; the last
		/// group always has the highest ListNo in its category.
		/// </summary>
		Dictionary<string, List<CUIPurchaseItemStorePackListItemGroup>> itemGroupDic;

		void Awake()
		{
			dataList = new List<ProductData>();
			itemList = new List<CUIPurchaseItemStorePackListItemBase>();
			itemGroupDic = new Dictionary<string, List<CUIPurchaseItemStorePackListItemGroup>>();
			nameItemList = new List<CUIPurchaseItemStorePackListNameItem>();
			Attach.itemRoot.onCustomSort = SortByListNo;
		}

		/// <summary>
		/// 全クリア
		/// </summary>
		public void Clear()
		{
			InitList();
		}

		private void InitList()
		{
			DestroyTransformChild(Attach.itemRoot.transform);
			dataList.Clear();
			itemList.Clear();
			nameItemList.Clear();
			itemGroupDic.Clear();
		}

		/// <summary>
		/// リセットスクロール
		/// </summary>
		public static void ResetScroll(UIScrollView scView)
		{
			scView.ResetPosition();
		}
		/// <summary>
		/// tfの子オブジェクトを削除
		/// </summary>
		public static void DestroyTransformChild(Transform itemRoot)
		{
			// Runs backwards because detaching a child moves the later indices down. Each child is
			// detached first because Destroy is deferred, so the child would otherwise still be
			// counted and positioned by the table.
			for (int i = itemRoot.childCount - 1; 0 <= i; i--)
			{
				Transform child = itemRoot.transform.GetChild(i);
				child.SetParent(null);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
		public void AddPackItemData(ProductData[] aryPackItemData, bool isResetScroll, Action<CUIPurchaseItemStorePackListItem.ArgData> clickAct)
		{
			for (int i = 0; i < aryPackItemData.Length; ++i)
			{
				ProductData packItemData = aryPackItemData[i];
				AddPackItemData(packItemData, clickAct);
			}
			// The table is repositioned only once, after the whole batch is added.
			Attach.itemRoot.Reposition();
			if (isResetScroll) { ResetScroll(Attach.scView); }
		}

		/// <summary>
		/// パックアイテムデータを追加
		/// </summary>
		private void AddPackItemData(ProductData packItemData, Action<CUIPurchaseItemStorePackListItem.ArgData> clickAct)
		{
			dataList.Add(packItemData);
			AddItem(packItemData, clickAct);
		}

		/// <summary>
		/// アイテム追加
		/// </summary>
		void AddItem(ProductData packItemData, Action<CUIPurchaseItemStorePackListItem.ArgData> clickAction)
		{
			string kindName = packItemData.CategoryName;
			List<CUIPurchaseItemStorePackListItemGroup> list = null;

			// A null category becomes the empty-string key, because Dictionary does not accept
			// null keys.
			if (kindName == null) { kindName = string.Empty; }
			if (!itemGroupDic.ContainsKey(kindName))
			{
				itemGroupDic[kindName] = new List<CUIPurchaseItemStorePackListItemGroup>();
				// The first product of a new category creates that category's name bar before any
				// of its groups.
				CreateNameBar(kindName, packItemData.IsGacha);
			}
			list = itemGroupDic[kindName];
			CUIPurchaseItemStorePackListItemGroup group = GetOrCreateCanAddGroupItem(list, kindName);
			var argData = new CUIPurchaseItemStorePackListItem.ArgData(
				packItemData.ProductID,
				packItemData.CategoryName,
				packItemData.ImagePath,
				packItemData.Price,
				packItemData.IsNew,
				packItemData.ProductName,
				packItemData.CampaignPrice,
				packItemData.IsGacha,
				packItemData.TicketGachaPrice);
			group.AddData(argData, clickAction);
		}

		/// <summary>
		/// グループ名バーの作成
		/// </summary>
		void CreateNameBar(string kindName, bool isGacha)
		{
			CUIPurchaseItemStorePackListNameItem item = CRenderDef.CreateItem<CUIPurchaseItemStorePackListNameItem>(Attach.nameBarObj, Attach.itemRoot.transform);
			item.gameObject.SetActive(true);
			item.Setup(kindName, isGacha);
			nameItemList.Add(item);
			// A new bar takes ListNo = itemList.Count, which puts it after every existing row.
			item.ListNo = itemList.Count;
			itemList.Add(item);
		}

		/// <summary>
		/// 空いているアイテムグループを取得、なければ作成
		/// </summary>
		CUIPurchaseItemStorePackListItemGroup GetOrCreateCanAddGroupItem(List<CUIPurchaseItemStorePackListItemGroup> list, string kindName)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				CUIPurchaseItemStorePackListItemGroup group = list[i];
				if (!group.IsFull())
				{
					return group;
				}
			}

			return CreateGroupItem(kindName);
		}

		/// <summary>
		/// グループアイテムの作成
		/// </summary>
		CUIPurchaseItemStorePackListItemGroup CreateGroupItem(string kindName)
		{
			var item = CRenderDef.CreateItem<CUIPurchaseItemStorePackListItemGroup>(Attach.itemGroupObj, Attach.itemRoot.transform);
			item.gameObject.SetActive(true);

			List<CUIPurchaseItemStorePackListItemGroup> list = itemGroupDic[kindName];

			int listNo = -1;
			// The first group of a category goes right after its name bar. Later groups go after
			// the category's last group, whose number is the highest in the category. FindNameItem
			// matches on the bar's label text, which Setup set to kindName.
			if (list.Count == 0)
			{
				listNo = FindNameItem(nameItemList, kindName).ListNo;
			}
			else
			{
				listNo = list[list.Count - 1].ListNo;
			}
			int newListNo = listNo + 1;
			// Example: bar A=0, group A1=1, bar B=2, group B1=3. When A1 is full, the new group
			// gets 2; bar B moves to 3 and B1 to 4, and the sort then shows A's rows together
			// ahead of B.
			ShiftOneListNo(itemList, newListNo);
			item.ListNo = newListNo;
			itemGroupDic[kindName].Add(item);
			itemList.Add(item);
			return item;
		}
		/// <summary>
		/// 名前アイテムを名前から探す
		/// </summary>
		CUIPurchaseItemStorePackListNameItem FindNameItem(List<CUIPurchaseItemStorePackListNameItem> list, string _searchName)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].TitleName == _searchName)
				{
					return list[i];
				}
			}
			return null;
		}
		/// <summary>
		/// 判定番号以降の要素を番号を1つシフトする
		/// </summary>
		static public void ShiftOneListNo(List<CUIPurchaseItemStorePackListItemBase> list, int judgeNo)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				CUIPurchaseItemStorePackListItemBase item = list[i];
				if (judgeNo <= item.ListNo)
				{
					item.ListNo += 1;
				}
			}
		}

		/// <summary>
		/// ソート
		/// </summary>
		static public int SortByListNo(Transform a, Transform b)
		{
			// Sorts rows by ascending ListNo. Each row must carry a
			// CUIPurchaseItemStorePackListItemBase component.
			CUIPurchaseItemStorePackListItemBase alObj = a.GetComponent<CUIPurchaseItemStorePackListItemBase>();
			CUIPurchaseItemStorePackListItemBase blObj = b.GetComponent<CUIPurchaseItemStorePackListItemBase>();
			if (alObj.ListNo > blObj.ListNo)
			{
				return 1;
			}
			else if (alObj.ListNo < blObj.ListNo)
			{
				return -1;
			}
			return 0;
		}

	}

}
