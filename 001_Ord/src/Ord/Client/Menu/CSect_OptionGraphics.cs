/*
 * Graphics page of the option screen. The spec arrow buttons pass a direction to
 * COption.ChangeSpec. The filter, effect, unit and resolution rows each pass a Low, Mid or High
 * string, which GetLevel maps to COption.eLEVEL. Whenever COption reports that one of those
 * individual levels changed, the page sets the spec preset to CUSTOMSPEC.
 */
using Ord.Client.Sound;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_OptionGraphics")]
	public class CSect_OptionGraphics : CSect_OptionBase
	{
        public CSect_OptionGraphics()
		{
		}

		protected override void GUITable()
		{
			// The three buttons in each row share one handler and differ only in the level string
			// in the fourth field. That string must be one of the exact values GetLevel
			// recognises.
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectOption", null), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "JumpSectHome", null), new CSect_Base.CUIPartsData(CTrs.T("スペック右ボタン"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Spec/Button_Right", "OnClickSpec", "RIGHT"), new CSect_Base.CUIPartsData(CTrs.T("スペック左ボタン"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Spec/Button_Left", "OnClickSpec", "LEFT"), new CSect_Base.CUIPartsData(CTrs.T("フィルターロー"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Filter/Name_Low", "OnClickFilter", "Low"), new CSect_Base.CUIPartsData(CTrs.T("フィルターミドル"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Filter/Name_Middle", "OnClickFilter", "Mid"), new CSect_Base.CUIPartsData(CTrs.T("フィルターハイ"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Filter/Name_High", "OnClickFilter", "High"), new CSect_Base.CUIPartsData(CTrs.T("エフェクトロー"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Effect/Name_Low", "OnClickEffect", "Low"), new CSect_Base.CUIPartsData(CTrs.T("エフェクトミドル"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Effect/Name_Middle", "OnClickEffect", "Mid"), new CSect_Base.CUIPartsData(CTrs.T("エフェクトハイ"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Effect/Name_High", "OnClickEffect", "High"), new CSect_Base.CUIPartsData(CTrs.T("ユニットロー"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Unit/Name_Low", "OnClickUnit", "Low"), new CSect_Base.CUIPartsData(CTrs.T("ユニットミドル"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Unit/Name_Middle", "OnClickUnit", "Mid"), new CSect_Base.CUIPartsData(CTrs.T("ユニットハイ"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Unit/Name_High", "OnClickUnit", "High"), new CSect_Base.CUIPartsData(CTrs.T("解像度ロー"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Resolution/Name_Low", "OnClickResolution", "Low"), new CSect_Base.CUIPartsData(CTrs.T("解像度ミドル"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Resolution/Name_Middle", "OnClickResolution", "Mid"), new CSect_Base.CUIPartsData(CTrs.T("解像度ハイ"), "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Resolution/Name_High", "OnClickResolution", "High") };
		}

		public override string Caption()
		{
			return CTrs.T(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 19));
		}   

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/Option/UI_OptionSetting", "MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting", "MenuPanel/Option" };
		}

		/// <summary>
		/// Only "RIGHT" calls ChangeSpec(true); the left button's "LEFT" and any other value call
		/// ChangeSpec(false).
		/// </summary>
		public void OnClickSpec(string Button)
		{
			CSoundMan.Play("SE_c_0002");
			if (Button != "RIGHT")
			{
				this.m_cOption.ChangeSpec(false);
			}
			else
			{
				this.m_cOption.ChangeSpec(true);
			}
		}

		/// <summary>
		/// The preset becomes CUSTOMSPEC only when ChangeFilter returns true, and the click sound
		/// plays either way. The effect, unit and resolution handlers below follow the same
		/// pattern.
		/// </summary>
		public void OnClickFilter(string level)
		{
			CSoundMan.Play("SE_c_0002");
			if (this.m_cOption.ChangeFilter(this.GetLevel(level)))
			{
				this.m_cOption.SetSpec(COption.eSPECTYPE.CUSTOMSPEC);
			}
		}

		public void OnClickEffect(string level)
		{
			CSoundMan.Play("SE_c_0002");
			if (this.m_cOption.ChangeEffect(this.GetLevel(level)))
			{
				this.m_cOption.SetSpec(COption.eSPECTYPE.CUSTOMSPEC);
			}
		}

		public void OnClickUnit(string level)
		{
			CSoundMan.Play("SE_c_0002");
			if (this.m_cOption.ChangeUnit(this.GetLevel(level)))
			{
				this.m_cOption.SetSpec(COption.eSPECTYPE.CUSTOMSPEC);
			}
		}

		public void OnClickResolution(string level)
		{
			CSoundMan.Play("SE_c_0002");
			if (this.m_cOption.ChangeResolution(this.GetLevel(level)))
			{
				this.m_cOption.SetSpec(COption.eSPECTYPE.CUSTOMSPEC);
			}
		}

		/// <summary>
		/// Matching is exact and case-sensitive. "High" gives HIGHLEVEL and "Mid" gives MIDLEVEL.
		/// "Low", and any string not listed such as "low" or null, gives LOWLEVEL.
		/// </summary>
		public COption.eLEVEL GetLevel(string level)
		{
			switch (level)
			{
				case "High":
					return COption.eLEVEL.HIGHLEVEL;
				case "Mid":
					return COption.eLEVEL.MIDLEVEL;
				case "Low":
					return COption.eLEVEL.LOWLEVEL;
				// Because of this default, a misspelt level string in the table quietly selects
				// the lowest level rather than failing.
				default:
					return COption.eLEVEL.LOWLEVEL;
			}
		}
	}
}
