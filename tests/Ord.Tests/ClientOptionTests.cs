using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Render.Effect;
using Ord.Client.Sound;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The options screen: it shows the options kept on the device, applies what the player sets, and
	/// saves them when it closes.
	/// </summary>
	public class ClientOptionTests
	{
		/// <summary>
		/// The effect manager (its quality is an option) and the sound with a music sheet.
		/// </summary>
		static CFieldEffectManager Scene()
		{
			ClientScene.Reset();
			ClientScene.Make<CDebugParam>();
			var render = new GameObject("RenderManager");
			render.SetActive(false);
			new GameObject("RM_Effect").transform.parent = render.transform;
			CFieldEffectManager effect = render.transform.Find("RM_Effect").gameObject.AddComponent<CFieldEffectManager>();
			effect.m_NoSpawn = true;
			render.SetActive(true);
			// As the menu's start finds it.
			CRenderManager.Initialize();
			ClientScene.Make<CriAtom>();
			CriAtom.AddCueSheet("BGM_title_01", "BGM_title_01.acb", null, null);
			return effect;
		}

		static GameObject Child(GameObject parent, string path, System.Type component = null)
		{
			foreach (string name in path.Split('/'))
			{
				Transform t = parent.transform.Find(name);
				if (t == null)
				{
					t = new GameObject(name).transform;
					t.parent = parent.transform;
				}
				parent = t.gameObject;
			}
			if (component != null)
				parent.AddComponent(component);
			return parent;
		}

		/// <summary>
		/// The option panel (beside the config menu), opened: its settings, bars and switches by name.
		/// </summary>
		static COption Open()
		{
			var menu = new GameObject("MenuPanel");
			menu.SetActive(false);
			Child(menu, "Config/UI_Config");
			GameObject option = Child(menu, "Option");
			Child(option, "UI_OptionSetting/UI_GraphicsSetting/Spec/Spec_Selection", typeof(UISprite));
			foreach (string part in new[] { "Filter", "Effect", "Unit", "Resolution" })
				foreach (string level in new[] { "Low", "Middle", "High" })
					Child(option, "UI_OptionSetting/UI_GraphicsSetting/" + part + "/Piece_" + level);
			foreach (string bar in new[] { "UI_SoundsSetting/BGMVolume", "UI_SoundsSetting/SEVolume", "UI_SoundsSetting/VoiceVolume",
				"UI_CameraSetting/CameraSpeed", "UI_CameraSetting/PinchIneria", "UI_CameraSetting/SwipeIneria" })
				Child(option, "UI_OptionSetting/" + bar + "/Bar_Sprite", typeof(UIScrollBar));
			foreach (string button in new[] { "UIPostingButton", "UIRequestButton" })
				foreach (string piece in new[] { "Piece_On", "Piece_Off" })
					Child(option, "UI_OptionSetting/UI_FacebookSetting/" + button + "/" + piece);
			Child(option, "Black_base");
			COption cOption = option.AddComponent<COption>();
			menu.SetActive(true);
			return cOption;
		}

		static GameObject Find(COption option, string path)
		{
			return option.transform.Find(path).gameObject;
		}

		static UIScrollBar Bar(COption option, string path)
		{
			return Find(option, "UI_OptionSetting/" + path + "/Bar_Sprite").GetComponent<UIScrollBar>();
		}

		/// <summary>
		/// Custom levels are shown from the save; the spec buttons step through the presets and wrap;
		/// the swipe bar shows half the saved sensitivity and saves double.
		/// </summary>
		[Fact]
		public void SavedLevelsAreShownAndSpecButtonsCycle()
		{
			CFieldEffectManager effect = Scene();
			CLocalSaveData.cOption saved = CLocalSaveData.m_SaveData.Option;
			saved.FirstStart = false;
			saved.SpecType = COption.eSPECTYPE.CUSTOMSPEC;
			saved.Filter = COption.eLEVEL.LOWLEVEL;
			saved.Unit = COption.eLEVEL.HIGHLEVEL;
			saved.Effect = COption.eLEVEL.LOWLEVEL;
			saved.TapSensitivity = 1.6f;
			COption option = Open();
			UISprite spec = Find(option, "UI_OptionSetting/UI_GraphicsSetting/Spec/Spec_Selection").GetComponent<UISprite>();

			Assert.Equal("Spec_Custom", spec.spriteName);
			Assert.True(Find(option, "UI_OptionSetting/UI_GraphicsSetting/Filter/Piece_Low").activeSelf);
			Assert.True(Find(option, "UI_OptionSetting/UI_GraphicsSetting/Unit/Piece_High").activeSelf);
			Assert.Equal(0, effect.m_MaxEffectNum);
			Assert.Equal(0.8f, Bar(option, "UI_CameraSetting/SwipeIneria").value, 5);

			option.ChangeSpec(true);
			Assert.Equal("Spec_High", spec.spriteName);
			Assert.Equal(10, effect.m_MaxEffectNum);
			Assert.Equal(COption.eLEVEL.HIGHLEVEL, CLocalSaveData.m_SaveData.Option.Filter);
			option.ChangeSpec(true);
			Assert.Equal("Spec_Low", spec.spriteName);
			option.ChangeSpec(false);
			Assert.Equal("Spec_High", spec.spriteName);
			option.ChangeSpec(false);
			Assert.Equal("Spec_Middle", spec.spriteName);

			Bar(option, "UI_CameraSetting/SwipeIneria").value = 0.3f;
			option.gameObject.SetActive(false);
			CLocalSaveData.Load(CLocalSaveData.eDATATYPE.OPTION);
			Assert.Equal(COption.eSPECTYPE.MIDSPEC, CLocalSaveData.m_SaveData.Option.SpecType);
			Assert.Equal(0.6f, CLocalSaveData.m_SaveData.Option.TapSensitivity, 5);
		}
	}
}
