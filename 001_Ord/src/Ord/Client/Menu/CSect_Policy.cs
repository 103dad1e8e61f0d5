/*
 * Terms-of-use menu section with only two buttons: Back to CSect_Config and Home to the main menu.
 * The header help button is hidden while bound and shown again on separation after a null check.
 */
using Ord.Common;

namespace Ord.Client.Menu
{ 
	[OrdMenuResist("CSect_Policy")]
	public class CSect_Policy : CSect_Base
	{
		public CSect_Policy()
		{
		}

		protected override void GUITable()
		{
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSect", "CSect_Config"), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickJumpSect", CSect_Base.Sect_MainMenu) };
		}

		public override string Caption()
		{
			return CTrs.T("利用規約");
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
