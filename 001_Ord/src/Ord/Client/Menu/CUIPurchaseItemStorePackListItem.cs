/*
 * One product slot in the store list. A group fills it through Setup with an ArgData copied field
 * by field from ProductData. Setup shows the image, name, new marker and price, choosing between
 * the normal and campaign price views and showing a ticket price when one is set. IsInit turns
 * true once Setup has run, and the group uses it to find empty slots. OnClick hides the new marker
 * and passes the stored data to the click callback.
 */
using System;
using UnityEngine;
using Ord.Common;
using Ord.Client.Render;
namespace Ord.Client.Menu
{
	/// <summary>
	/// 召喚石ストアのパック一覧アイテム
	/// </summary>
	public class CUIPurchaseItemStorePackListItem : MonoBehaviour
	{
		public struct ArgData
		{
			public int ProductID;
			public string CategoryName;
			public string ImagePath;
			public int Price;
			public bool IsNew;
			public string ProductName;
			public int CampaignPrice;
			public bool IsGacha;
			public int TicketGachaPrice;

			public ArgData(int _productID, string _categoryName, string _imgPath, int _price, bool _isNew, string _productName, int _campaignPrice, bool _isGacha, int _ticketGachaPrice)
			{
				this.ProductID = _productID;
				this.CategoryName = _categoryName;
				this.ImagePath = _imgPath;
				this.Price = _price;
				this.IsNew = _isNew;
				this.ProductName = _productName;
				this.CampaignPrice = _campaignPrice;
				this.IsGacha = _isGacha;
				this.TicketGachaPrice = _ticketGachaPrice;
			}
		}

		private CAttachObject Attach
		{
			get
			{
				return _attach;
			}
		}
		public bool IsInit { get; private set; }

		[Serializable]
		public class CAttachObject
		{
			public UITexture ProductImage;
			public GameObject NewObj;
			public UILabel ProductName;
			[HeaderAttribute("値段")]
			public GameObject PriceRoot;
			public UILabel PriceLabel;
			public GameObject CampaignPriceRoot;
			public UILabel CampaignPriceLabel;
			public UILabel CampaignPriceOrgLabel;
			[HeaderAttribute("召喚石値段")]
			public GameObject TicketPriceRoot;
			public UILabel TicketPriceLabel;
		}

		[HeaderAttribute("参照オブジェクト設定 ※触らない")]
		[SerializeField]
		private CAttachObject _attach;

		ArgData data;
		System.Action<ArgData> clickAct;


		public void Setup(ArgData _data, Action<ArgData> _clickAct)
		{
			this.data = _data;
			// The old texture is cleared first, so an empty ImagePath leaves no image.
			Attach.ProductImage.mainTexture = null;
			if (!string.IsNullOrEmpty(data.ImagePath))
			{
				CRenderDef.SetUITexture(Attach.ProductImage, data.ImagePath, data.ImagePath);
			}
			if (Attach.ProductName != null)
			{
				Attach.ProductName.text = data.ProductName;
			}
			if (Attach.NewObj != null)
			{
				Attach.NewObj.gameObject.SetActive(data.IsNew);
			}
			// A nonzero CampaignPrice shows the campaign view and hides the normal one. Both
			// views' labels are still filled either way.
			var isCampaign = data.CampaignPrice != 0;
			Attach.CampaignPriceRoot.SetActive(isCampaign);
			Attach.PriceRoot.SetActive(!isCampaign);
			// "N0" adds group separators for the current culture, with no decimals; for example
			// 1200 becomes "1,200" in English cultures.
			Attach.PriceLabel.text = data.Price.ToString("N0");
			Attach.CampaignPriceOrgLabel.text = data.Price.ToString("N0");
			Attach.CampaignPriceLabel.text = data.CampaignPrice.ToString("N0");
			// A zero ticket price hides its view. Its label uses plain ToString, so 1200 shows as
			// "1200" with no separators.
			var isTicket = _data.TicketGachaPrice != 0;
			Attach.TicketPriceRoot.SetActive(isTicket);
			Attach.TicketPriceLabel.text = _data.TicketGachaPrice.ToString();

			this.clickAct = _clickAct;
			// Set last; CUIPurchaseItemStorePackListItemGroup treats this slot as taken from now
			// on.
			IsInit = true;
		}

		public void OnClick()
		{
			// The new marker is hidden on the first click only; the callback receives the data
			// passed to Setup.
			if(Attach.NewObj != null && Attach.NewObj.activeSelf)
			{
				Attach.NewObj.SetActive(false);
			}
			if (this.clickAct != null)
			{
				this.clickAct(data);
			}
		}

	}

}
