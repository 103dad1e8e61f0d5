/*
 * Staff roll section reached from CSect_CollectionMenu. While bound it freezes the camera, shows
 * the header's Back and Home buttons and hides help. Separating unfreezes the camera and leaves
 * Back and Home visible.
 */
using Ord.Common;
using System;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_StaffRoll")]
	public class CSect_StaffRoll : CSect_Base
	{
		public CSect_StaffRoll()
		{
		}

		protected override void GUITable()
		{
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSect", "CSect_CollectionMenu"), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "JumpSectHome", null) };
		}

		public override string Caption()
		{
			return CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 50));
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/StaffRoll" };
		}

		public override void OnBind()
		{
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
			if (CMenuMan.Header != null)
			{
				CMenuMan.Header.BackButton.SetActive(true);
				CMenuMan.Header.HelpButton.SetActive(false);
				CMenuMan.Header.HomeButton.SetActive(true);
			}
			base.OnBind();
		}

		/// <summary>
		/// Home does not jump at once: it starts a 0.2-second fade-out, and OnFadeComplete makes
		/// the jump to the main menu when the fade ends. Back jumps immediately through the base
		/// handler.
		/// </summary>
		public void JumpSectHome()
		{
			CFadeManager.FadeOut(0.2f, new Action(this.OnFadeComplete));
		}

		public void OnFadeComplete()
		{
			base.OnClickJumpSect(CSect_Base.Sect_MainMenu);
		}

		public override void OnSeparate()
		{
			base.OnSeparate();
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
			if (CMenuMan.Header != null)
			{
				CMenuMan.Header.BackButton.SetActive(true);
				CMenuMan.Header.HomeButton.SetActive(true);
			}
		}

		public override void Update()
		{
			base.Update();
		}
	}
}
