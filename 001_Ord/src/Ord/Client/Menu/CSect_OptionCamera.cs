/*
 * Camera page of the option screen. Back returns to CSect_Option and Home to the main menu through
 * handlers inherited from CSect_OptionBase. Default plays a click sound and resets camera settings
 * through COption, which the base finds on MenuPanel/Option, the last prefab listed.
 */
using Ord.Client.Sound;
using Ord.Common;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_OptionCamera")]
	public class CSect_OptionCamera : CSect_OptionBase
	{
        public CSect_OptionCamera()
		{
		}

		protected override void GUITable()
		{
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectOption", null), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "JumpSectHome", null), new CSect_Base.CUIPartsData(CTrs.T("デフォルト"), "MenuPanel/Option/UI_OptionSetting/UI_CameraSetting/Default/Label_base", "OnClickDefault", null) };
		}

		public override string Caption()
		{
			return CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 21));
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/Option/UI_OptionSetting", "MenuPanel/Option/UI_OptionSetting/UI_CameraSetting", "MenuPanel/Option" };
		}

		public override void Update()
		{
			base.Update();
		}

		public void OnClickDefault()
		{
			CSoundMan.Play("SE_c_0002");
			this.m_cOption.CameraDefault();
		}
	}
}
