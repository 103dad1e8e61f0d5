/*
 * Menu section with only two buttons: Back to CSect_Config and Home to the main menu. It hides the
 * header's help button while bound and shows it again on separation, checking the button for null
 * only on the way out.
 */
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_ModelChange")]
	public class CSect_ModelChange : CSect_Base
	{
		public CSect_ModelChange()
		{
		}

		protected override void GUITable()
		{
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSect", "CSect_Config"), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickJumpSect", CSect_Base.Sect_MainMenu) };
		}

		public override string Caption()
		{
			return CTrs.T("機種変更");
		}

		public override void OnBind()
		{
			base.OnBind();
			CMenuMan.Header.HelpButton.SetActive(false);
		}

		public override void OnSeparate()
		{
			base.OnSeparate();
			if (CMenuMan.Header.HelpButton != null)
			{
				CMenuMan.Header.HelpButton.SetActive(true);
			}
		}
	}
}
