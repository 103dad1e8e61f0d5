/*
 * Menu section for choosing the app language. The table built in GUITable binds three language
 * buttons to handlers by method name. Each handler marks the language as forced, stores the chosen
 * eLANGUAGE in the shared local save data and writes only the OTHER save block. Back returns to
 * CSect_Config and Home to the main menu.
 */
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_Language")]
	public class CSect_Language : CSect_Base
	{
		public CSect_Language()
		{
		}

		public override string Caption()
		{
			return CTrs.T("言語切り替え");
		}

		protected override void GUITable()
		{
			// Each entry's third field is a handler name given as a string, so it must match a
			// public method below exactly. The fourth field is the argument passed to that
			// handler: here a target section name or null.
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSect", "CSect_Config"), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickJumpSect", CSect_Base.Sect_MainMenu), new CSect_Base.CUIPartsData(CTrs.T("日本語"), "MenuPanel/Config/UI_LanguageChange/Japanese", "OnClickJapanese", null), new CSect_Base.CUIPartsData(CTrs.T("英語"), "MenuPanel/Config/UI_LanguageChange/English", "OnClickEnglish", null), new CSect_Base.CUIPartsData(CTrs.T("繁体字"), "MenuPanel/Config/UI_LanguageChange/Chinese_Traditional", "OnClickChinese_Traditiona", null) };
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/Config/UI_LanguageChange", "MenuPanel/Config/UI_Option/Black_base" };
		}

		public override void OnBind()
		{
			CSect_Config.s_bOption = false;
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

		public void OnClickChinese_Traditiona()
		{
			Debug.Log("繁体字！");
			// The three language handlers set the same two fields and save only the OTHER block;
			// they differ only in the eLANGUAGE value written.
			CLocalSaveData.m_SaveData.Other.ForceLanguage = true;
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.CHINESE_TRADITIONAL;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
		}

		public void OnClickEnglish()
		{
			Debug.Log("英語！");
			CLocalSaveData.m_SaveData.Other.ForceLanguage = true;
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.ENGLISH;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
		}

		public void OnClickJapanese()
		{
			Debug.Log("日本語！");
			CLocalSaveData.m_SaveData.Other.ForceLanguage = true;
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.JAPANESE;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
		}
	}
}
