/*
 * A category header row. Setup writes the title and shows exactly one of the two backgrounds
 * according to isGacha. TitleName reads the label back, and the list uses it to find the header
 * for a category.
 */
using UnityEngine;
namespace Ord.Client.Menu
{
	/// <summary>
	/// 召喚石ストアのパック一覧の名前アイテム
	/// </summary>
	public class CUIPurchaseItemStorePackListNameItem : CUIPurchaseItemStorePackListItemBase
	{
		private CAttachObject Attach
		{
			get
			{
				return _attach;
			}
		}

		public string TitleName
		{
			get { return Attach.TitleLabel.text; }
		}

		[System.Serializable]
		public class CAttachObject
		{
			public UILabel TitleLabel;
			public UISprite PackBG;
			public UISprite GachaBG;
		}

		[HeaderAttribute("参照オブジェクト設定 ※触らない")]
		[SerializeField]
		private CAttachObject _attach;

		public void Setup(string titleText, bool isGacha)
		{
			Attach.TitleLabel.text = titleText;

			ChangeBG(isGacha);
		}

		void ChangeBG(bool isGacha)
		{
			Attach.PackBG.gameObject.SetActive(!isGacha);
			Attach.GachaBG.gameObject.SetActive(isGacha);
		}
	}
}
