/*
 * Base for list rows. Setting ListNo also renames the GameObject, e.g. 3 gives "Item_3". Awake's
 * int.MaxValue sorts an unnumbered row last.
 */
using UnityEngine;
namespace Ord.Client.Menu
{
	/// <summary>
	/// リストアイテムの基底クラス
	/// </summary>
	public abstract class CUIPurchaseItemStorePackListItemBase : MonoBehaviour
	{
		private int listNo = 0;
		public int ListNo
		{
			get
			{
				return listNo;
			}
			set
			{
				listNo = value;
				gameObject.name = string.Format("{0}{1}", CUIPurchaseItemStorePackList.ItemName, listNo);
			}
		}

		protected virtual void Awake()
		{
			ListNo = int.MaxValue;
		}
	}
}
