/*
 * Facebook page of the option screen, reusing the Back and Home handlers from CSect_OptionBase.
 * Each setting has an on button and an off button that share one handler, and each table entry's
 * fourth field passes "on" or "off" to that handler.
 */
using Ord.Client.Sound;
using Ord.Common;

namespace Ord.Client.Menu
{
	[OrdMenuResist("Csect_OptionFacebook")]
	public class Csect_OptionFacebook : CSect_OptionBase
	{
		public Csect_OptionFacebook()
		{
		}

		protected override void GUITable()
		{
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectOption", null), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "JumpSectHome", null), new CSect_Base.CUIPartsData(CTrs.T("シェアオン"), "MenuPanel/Option/UI_OptionSetting/UI_FacebookSetting/UIPostingButton/Name_On", "OnClickShare", "on"), new CSect_Base.CUIPartsData(CTrs.T("シェアオフ"), "MenuPanel/Option/UI_OptionSetting/UI_FacebookSetting/UIPostingButton/Name_Off", "OnClickShare", "off"), new CSect_Base.CUIPartsData(CTrs.T("リクエストオン"), "MenuPanel/Option/UI_OptionSetting/UI_FacebookSetting/UIRequestButton/Name_On", "OnClickRequest", "on"), new CSect_Base.CUIPartsData(CTrs.T("リクエストオフ"), "MenuPanel/Option/UI_OptionSetting/UI_FacebookSetting/UIRequestButton/Name_Off", "OnClickRequest", "off") };
		}

		public override string Caption()
		{
			return CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 53));
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/Option/UI_OptionSetting", "MenuPanel/Option/UI_OptionSetting/UI_FacebookSetting", "MenuPanel/Option" };
		}

		public void OnClickDefault()
		{
			CSoundMan.Play("SE_c_0002");
			this.m_cOption.CameraDefault();
		}

        /// <summary>
        /// Only the exact string "on" enables requests; "off", null or any other value disables
        /// them.
        /// </summary>
        public void OnClickRequest(string flg)
		{
			if (flg != "on")
			{
				this.m_cOption.ChangeRequest(false);
			}
			else
			{
				this.m_cOption.ChangeRequest(true);
			}
		}

		/// <summary>
		/// Same rule as OnClickRequest: any value other than "on" turns sharing off. Unlike the
		/// other option pages' handlers, no click sound is played here.
		/// </summary>
		public void OnClickShare(string flg)
		{
			if (flg != "on")
			{
				this.m_cOption.ChangeShare(false);
			}
			else
			{
				this.m_cOption.ChangeShare(true);
			}
		}

		public override void Update()
		{
			base.Update();
		}
	}
}
