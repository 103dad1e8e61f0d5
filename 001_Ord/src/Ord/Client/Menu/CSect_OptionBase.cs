/*
 * Shared base for option sub-sections that edit settings through a COption component, which Update
 * fetches lazily from the last prefab each subclass lists. Binding freezes the camera and hides
 * help. Separating restores both, saves the options and drops the COption reference, so Update
 * must have found it before separation. m_bBackTop marks a return to CSect_Option, which skips the
 * base teardown and leaves s_bOption and BackBlack untouched.
 */
namespace Ord.Client.Menu
{
	public class CSect_OptionBase : CSect_Base
	{
		protected bool m_bBackTop;

		protected COption m_cOption;

		public CSect_OptionBase()
		{
		}

		public override void OnBind()
		{
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
			base.OnBind();
			this.m_bBackTop = false;
			CMenuMan.Header.HelpButton.SetActive(false);
		}

		public override void OnSeparate()
		{
			if (!this.m_bBackTop)
			{
				base.OnSeparate();
				CSect_Config.s_bOption = false;
				CMenuMan.BackBlack = false;
			}
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
			this.m_cOption.SaveOption();
			this.m_cOption = null;
			if (CMenuMan.Header != null && CMenuMan.Header.HelpButton != null)
			{
				CMenuMan.Header.HelpButton.SetActive(true);
			}
		}

		public override void Update()
		{
			base.Update();
			if (this.m_cOption == null)
			{
				this.m_cOption = this.m_oMyPrefabs[this.m_oMyPrefabs.Length - 1].GetComponent<COption>();
			}
		}

		public void JumpSectHome()
		{
			this.m_cOption.GoHomeTown();
			CSect_Config.s_bOption = false;
			base.OnClickJumpSect(CSect_Base.Sect_MainMenu);
		}

		public void OnClickJumpSectOption()
		{
			this.m_bBackTop = true;
			this.m_oMyPrefabs[1].SetActive(false);
			base.OnClickJumpSect("CSect_Option");
		}
	}
}
