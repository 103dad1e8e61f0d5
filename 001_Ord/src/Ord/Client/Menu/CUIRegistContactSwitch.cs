/*
 * Routes a contact type to one of three CUIRegistContact panels and hides them all on Close.
 * Demand and Other share one panel, and each panel receives the type so it still picks its own
 * category and title.
 */
namespace Ord.Client.Menu
{
	using UnityEngine;

	public class CUIRegistContactSwitch : MonoBehaviour
	{
		[SerializeField, Header("神の城メニュー")]
		private CUIRegistContact purcahseMenu;
		[SerializeField, Header("不具合メニュー")]
		private CUIRegistContact defectMenu;
		[SerializeField, Header("要望・その他メニュー")]
		private CUIRegistContact demandAndOtherMenu;

		/// <summary>
		/// Open does not hide the other panels; only Close does that.
		/// </summary>
		public void Open(CUIRegistContact.ContactType type)
		{
			switch (type)
			{
			case CUIRegistContact.ContactType.Purchase:
				this.purcahseMenu.Open(type);
				break;
			case CUIRegistContact.ContactType.Demand:
			case CUIRegistContact.ContactType.Other:
				this.demandAndOtherMenu.Open(type);
				break;
			case CUIRegistContact.ContactType.AppliDefect:
				this.defectMenu.Open(type);
				break;
			}
		}

		public void Close()
		{
			this.purcahseMenu.gameObject.SetActive(false);
			this.defectMenu.gameObject.SetActive(false);
			this.demandAndOtherMenu.gameObject.SetActive(false);
		}
	}
}
