/*
 * Support contact section of the config menu, with two states tracked by m_EnterRegistContact: the
 * category menu, and a contact form opened for one category. Picking a category hides the menu,
 * opens the CUIRegistContactSwitch form with the matching ContactType and shows that category's
 * text. Back from the form returns to the menu, and Back from the menu goes to CSect_Config. Home
 * always closes the form and jumps to the main menu.
 */
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
	using Component = UnityEngine.Component;
	[OrdMenuResist("CSect_Support")]
	public class CSect_Support : CSect_Base
	{
		/// <summary>
		/// True while a contact form is open; OnPushBackButton reads it to choose between closing
		/// the form and leaving the section.
		/// </summary>
		private bool m_EnterRegistContact;

		public CSect_Support()
		{
		}

		protected override void GUITable()
		{
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnPushBackButton", null), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnPushHomeButton", null), new CSect_Base.CUIPartsData(CTrs.T("城_GP"), "MenuPanel/Config/UI_SupportContact/Menu/Scroll/01_ShopGP", "OnClickShopGP", null), new CSect_Base.CUIPartsData(CTrs.T("要望"), "MenuPanel/Config/UI_SupportContact/Menu/Scroll/02_Opinion", "OnClickOpinion", null), new CSect_Base.CUIPartsData(CTrs.T("不具合"), "MenuPanel/Config/UI_SupportContact/Menu/Scroll/03_Bugs", "OnClickBugs", null), new CSect_Base.CUIPartsData(CTrs.T("その他"), "MenuPanel/Config/UI_SupportContact/Menu/Scroll/04_Etc", "OnClickEtc", null) };
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/Config", "MenuPanel/Config/UI_SupportContact" };
		}

		public override string Caption()
		{
			return CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 63));
		}

		public override void OnBind()
		{
			base.OnBind();
			CMenuMan.Header.HelpButton.SetActive(false);
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
			this.m_EnterRegistContact = false;
		}

		public override void OnSeparate()
		{
			base.OnSeparate();
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
			if (CMenuMan.Header.HelpButton != null)
			{
				CMenuMan.Header.HelpButton.SetActive(true);
			}
		}

		public void OnClickBugs()
		{
			this.InOutInput(true);
			this.InputContact.Open(CUIRegistContact.ContactType.AppliDefect);
			CMenuMan.Instance.InformationText = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 61));
		}

		public void OnClickEtc()
		{
			this.InOutInput(true);
			this.InputContact.Open(CUIRegistContact.ContactType.Other);
			CMenuMan.Instance.InformationText = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 62));
		}

		public void OnClickOpinion()
		{
			this.InOutInput(true);
			this.InputContact.Open(CUIRegistContact.ContactType.Demand);
			CMenuMan.Instance.InformationText = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 60));
		}

		public void OnClickShopGP()
		{
			this.InOutInput(true);
			this.InputContact.Open(CUIRegistContact.ContactType.Purchase);
			CMenuMan.Instance.InformationText = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 59));
		}

		public void OnPushBackButton()
		{
			if (!this.m_EnterRegistContact)
			{
				base.OnClickJumpSect("CSect_Config");
                return;
			}
			// Closing the form shows the category menu again and restores the information text to
			// id 63, the same text Caption returns.
			this.InOutInput(false);
			CMenuMan.Instance.InformationText = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 63));
		}

        public void OnPushHomeButton()
		{
			this.InOutInput(false);
			base.OnClickJumpSect(CSect_Base.Sect_MainMenu);
			CMenuMan.BackBlack = false;
		}

		protected override void InitStartUpdate()
		{
			// The labels are set by position, so indexes 2 to 5 must keep the GUITable order
			// ShopGP, Opinion, Bugs, Etc. They use text ids 59 to 62, the same ids the matching
			// click handlers show as information text.
			base.InitStartUpdate();
			((Component)this.m_pData[2].m_oObject.transform.FindChild("Label")).GetComponent<UILabel>().text = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 59));
			((Component)this.m_pData[3].m_oObject.transform.FindChild("Label")).GetComponent<UILabel>().text = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 60));
			((Component)this.m_pData[4].m_oObject.transform.FindChild("Label")).GetComponent<UILabel>().text = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 61));
			((Component)this.m_pData[5].m_oObject.transform.FindChild("Label")).GetComponent<UILabel>().text = CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 62));
		}

		private void InOutInput(bool enter)
		{
			// The form is closed first in both directions, so any open form is closed before
			// another opens. The menu panel is always shown when the flag is false and hidden when
			// it is true.
			this.InputContact.Close();
			this.m_EnterRegistContact = enter;
            CMenuMan.Instance.GetGUIParts("MenuPanel/Config/UI_SupportContact/Menu").gameObject.SetActive(!enter);
		}

		private CUIRegistContactSwitch InputContact
		{
			get
			{
				// Looked up through CMenuMan on every access, not cached.
				return CMenuMan.Instance.GetGUIParts("MenuPanel/Config/UI_SupportContact/UI_RegistContactRoot").GetComponent<CUIRegistContactSwitch>();
			}
		}
	}
}
