/*
 * Sound page of the option screen. Back and Home use the handlers inherited from CSect_OptionBase.
 * Default plays the click sound and resets sound settings through COption, which the base finds on
 * MenuPanel/Option, the last prefab listed. The Update override only forwards to the base, which
 * performs that lookup.
 */
using Ord.Client.Sound;
using Ord.Common;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_OptionSounds")]
	public class CSect_OptionSounds : CSect_OptionBase
	{
		public CSect_OptionSounds()
		{
		}

		protected override void GUITable()
		{
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectOption", null), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "JumpSectHome", null), new CSect_Base.CUIPartsData(CTrs.T("デフォルト"), "MenuPanel/Option/UI_OptionSetting/UI_SoundsSetting/Default/Label_base", "OnClickDefault", null) };
		}

		public override string Caption()
		{
			return CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 20));
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/Option/UI_OptionSetting", "MenuPanel/Option/UI_OptionSetting/UI_SoundsSetting", "MenuPanel/Option" };
		}

		public override void Update()
		{
			base.Update();
		}

		public void OnClickDefault()
		{
			CSoundMan.Play("SE_c_0002");
			this.m_cOption.SoundDefault();
		}
	}
}
