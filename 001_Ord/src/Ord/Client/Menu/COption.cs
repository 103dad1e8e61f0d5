/*
 * Drives the options screen: it caches the graphics, sound, camera and Facebook widgets under this
 * object, fills them from CLocalSaveData when enabled, and writes them back and saves when
 * disabled. Graphics quality goes through a spec preset (high, middle, low or custom) that SetSpec
 * expands into four per-item levels; each Change* method lights one of three indicator pieces and
 * records the level in the save data. Sound volumes are pushed to CSoundMan every frame, but they
 * and the camera values reach the save data only in SaveOption. Reset buttons open a yes/no window
 * whose callback applies the defaults.
 */
using Ord.Client.Render;
using Ord.Client.Sound;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
	public class COption : MonoBehaviour
	{

		/// <summary>
		/// Sprite names shown on the spec selector, one per eSPECTYPE value, set in SetSpec.
		/// </summary>
		static string SPRITENAME_LOW    = "Spec_Low";
		static string SPRITENAME_MIDDLE = "Spec_Middle";
		static string SPRITENAME_HIGH   = "Spec_High";
		static string SPRITENAME_CUSTOM = "Spec_Custom";

		public  static float RESOLUTIONRATE_LOW = 40.0f / 100.0f;
		public  static float RESOLUTIONRATE_MIDDLE = 60.0f / 100.0f;

		public static float s_DispHeight;
		public static float s_DispWidth;


		// 画質
		public enum eLEVEL {
			/// <summary>
			/// Numbered from high to low quality, so a larger value means lower quality.
			/// </summary>
			HIGHLEVEL = 0,
			MIDLEVEL,
			LOWLEVEL,
		}
		// スペック選択
		public enum eSPECTYPE {
			/// <summary>
			/// The first three values use the same order as eLEVEL; ChangeSpec relies on stepping
			/// these integers and treats CUSTOMSPEC as the end of the preset range.
			/// </summary>
			HIGHSPEC = 0, 
			MIDSPEC,
			LOWSPEC,
			CUSTOMSPEC,	// 手動変更
		}

		/// <summary>
		/// Current preset; HIGHSPEC only until LoadOption sets the real value, and SaveOption
		/// stores it.
		/// </summary>
		private eSPECTYPE m_eSpecType = eSPECTYPE.HIGHSPEC;

		// Config
		private UISprite m_spSpecSelection;

		// スペック設定
		private GameObject m_oFilter_Low;
		/// <summary>
		/// Each item has three indicator pieces, and the Change* methods keep exactly one of each
		/// trio active for the three known levels.
		/// </summary>
		private GameObject m_oFilter_Middle;
		private GameObject m_oFilter_High;
		private GameObject m_oEffect_Low;
		private GameObject m_oEffect_Middle;
		private GameObject m_oEffect_High;
		private GameObject m_oUnit_Low;
		private GameObject m_oUnit_Middle;
		private GameObject m_oUnit_High;
		private GameObject m_oResolution_Low;
		private GameObject m_oResolution_Middle;
		private GameObject m_oResolution_High;

		// サウンド
		private UIScrollBar m_scrbarBGMVolume;
		private UIScrollBar m_scrbarSEVolume;
		private UIScrollBar m_scrbarVoiceVolume;
		private UIButton m_btnSoundDefault;

		// カメラ
		private UIScrollBar m_scrbarCameraSpeed;
		private UIScrollBar m_scrbarPinchIneria;
		private UIScrollBar m_scrbarTapSensitivity;
		private UIButton m_btnCameraDefault;

		// Facebook
		private GameObject m_oShareOn;
		private GameObject m_oShareOff;
		private GameObject m_oRequestOn;
		private GameObject m_oRequestOff;

		/// <summary>
		/// Flags armed by GoHomeTown and GoOptionTop; OnEnable clears them and OnDisable reads them
		/// to decide what is shown next.
		/// </summary>
		private bool m_bFirstRoop;

		private bool   m_bGoHometown;
		private bool   m_bGoOptionTop;
		/// <summary>
		/// Sibling config menu under this object's parent, hidden while the options are open.
		/// </summary>
		private GameObject m_oConfigMenu;
		/// <summary>
		/// This component's own object, deactivated when leaving for the hometown.
		/// </summary>
		private GameObject m_oOptionMenu;

		/// <summary>
		/// Every lookup assumes the named child exists; a missing one makes Awake throw before the
		/// later fields are set. Runs before OnEnable, which needs these references.
		/// </summary>
		private void Awake()
		{
			UnityEngine.Transform transTarget = transform;

			UnityEngine.Transform tGraphicsSetting = transTarget.FindChild("UI_OptionSetting/UI_GraphicsSetting");
		
			m_spSpecSelection = tGraphicsSetting.FindChild("Spec").FindChild("Spec_Selection").GetComponent<UISprite>();

			{	
				UnityEngine.Transform opFilterObjects = tGraphicsSetting.FindChild("Filter");
				{
	
					m_oFilter_Low = opFilterObjects.FindChild("Piece_Low").gameObject;
					m_oFilter_Middle = opFilterObjects.FindChild("Piece_Middle").gameObject;
					m_oFilter_High = opFilterObjects.FindChild("Piece_High").gameObject;
				}

				opFilterObjects = tGraphicsSetting.FindChild("Effect");
				{
					m_oEffect_Low = opFilterObjects.FindChild("Piece_Low").gameObject;
					m_oEffect_Middle = opFilterObjects.FindChild("Piece_Middle").gameObject;
					m_oEffect_High = opFilterObjects.FindChild("Piece_High").gameObject;
				}

				opFilterObjects = tGraphicsSetting.FindChild("Unit");
				{
					m_oUnit_Low = opFilterObjects.FindChild("Piece_Low").gameObject;
					m_oUnit_Middle = opFilterObjects.FindChild("Piece_Middle").gameObject;
					m_oUnit_High = opFilterObjects.FindChild("Piece_High").gameObject;
				}

				{
					opFilterObjects = tGraphicsSetting.FindChild("Resolution");
					m_oResolution_Low = opFilterObjects.FindChild("Piece_Low").gameObject;
					m_oResolution_Middle = opFilterObjects.FindChild("Piece_Middle").gameObject;
					m_oResolution_High = opFilterObjects.FindChild("Piece_High").gameObject;
				}
			}

			{
				UnityEngine.Transform tSoundsSetting = transTarget.FindChild("UI_OptionSetting/UI_SoundsSetting");
				m_scrbarBGMVolume = tSoundsSetting.FindChild("BGMVolume/Bar_Sprite").GetComponent<UIScrollBar>();
				m_scrbarSEVolume = tSoundsSetting.FindChild("SEVolume/Bar_Sprite").GetComponent<UIScrollBar>();
				m_scrbarVoiceVolume = tSoundsSetting.FindChild("VoiceVolume/Bar_Sprite").GetComponent<UIScrollBar>();

			}

			{
				UnityEngine.Transform tCameraSetting = transTarget.FindChild("UI_OptionSetting/UI_CameraSetting");
				m_scrbarCameraSpeed = tCameraSetting.FindChild("CameraSpeed/Bar_Sprite").GetComponent<UIScrollBar>();
				m_scrbarPinchIneria = tCameraSetting.FindChild("PinchIneria/Bar_Sprite").GetComponent<UIScrollBar>();
				// The tap sensitivity value is read from the child named SwipeIneria; its parent
				// is hidden below, so only save and load touch this bar.
				m_scrbarTapSensitivity = tCameraSetting.FindChild("SwipeIneria/Bar_Sprite").GetComponent<UIScrollBar>();
			}

			{
				UnityEngine.Transform tCameraSetting = transTarget.FindChild("UI_OptionSetting/UI_FacebookSetting");
				m_oShareOn = tCameraSetting.FindChild("UIPostingButton/Piece_On").gameObject;
				m_oShareOff = tCameraSetting.FindChild("UIPostingButton/Piece_Off").gameObject;
				m_oRequestOn = tCameraSetting.FindChild("UIRequestButton/Piece_On").gameObject;
				m_oRequestOff = tCameraSetting.FindChild("UIRequestButton/Piece_Off").gameObject;
			}

			// カメラスクロールバーの親(コリジョン付き)を非表示
			m_scrbarTapSensitivity.transform.parent.gameObject.SetActive(false);

			// ブラックベースを非表示
			transTarget.FindChild("Black_base").gameObject.SetActive(false);

			// Found through the parent, so the config menu must be a sibling under
			// "Config/UI_Config".
			m_oConfigMenu = transTarget.parent.FindChild("Config/UI_Config").gameObject;
			m_oOptionMenu = gameObject;
		}

		public static void TitleResolution()
		{
		}

		/// <summary>
		/// ホームタウン遷移予約
		/// </summary>
		public void  GoHomeTown()
		{
			m_bGoHometown = true;
		}
	
		/// <summary>
		/// オプショントップに戻る
		/// </summary>
		public void GoOptionTop()
		{
			m_bGoOptionTop = true;
		}

		/// <summary>
		/// Hides the config menu and loads saved values into the widgets each time the screen
		/// opens.
		/// </summary>
		private void OnEnable()
		{
			m_bGoHometown = false;
			m_bGoOptionTop = false;
			m_oConfigMenu.SetActive(false);

			// 設定を読み込む
			LoadOption();
		}
		
		/// <summary>
		/// With neither flag set, closing the options returns to the config menu; with GoOptionTop
		/// set nothing is reshown here. Saving runs on every path.
		/// </summary>
		private void OnDisable()
		{
			// フラグの確認
			if(m_bGoHometown)
			{
				m_oOptionMenu.SetActive(false);
			}
			else
			{
				// ホームタウンでもオプショントップでもない場合はコンフィグメニューを表示する
				if(m_bGoOptionTop == false)
				{
					m_oConfigMenu.SetActive(true);
				}
			}

			// 設定を保存
			this.SaveOption();
		}

		private void Update()
		{
			// Applies the bar positions every frame so volume changes are heard while dragging,
			// before anything is saved.
			CSoundMan.SetVolume(m_scrbarBGMVolume.value, m_scrbarSEVolume.value, m_scrbarVoiceVolume.value);
		}

		/// <summary>
		/// rightButton false steps toward lower quality and wraps: HIGH(0) to MID(1) to LOW(2),
		/// then 3 reaches CUSTOMSPEC and wraps to HIGH. rightButton true steps back up: MID(1)
		/// becomes HIGH(0), and HIGH goes to -1 and wraps to LOW. From custom, right jumps to HIGH
		/// and left to LOW, so custom is reached only through SetSpec.
		/// </summary>
		public void ChangeSpec(bool rightButton) { 

			int iSpec = (int)m_eSpecType;

			if (m_eSpecType == eSPECTYPE.CUSTOMSPEC) {
				if(rightButton == true) {
					m_eSpecType = eSPECTYPE.HIGHSPEC;
				} else {
					m_eSpecType = eSPECTYPE.LOWSPEC;
				}
			} else {
				if(rightButton == false) {
					iSpec ++;
					if(iSpec >= (int)eSPECTYPE.CUSTOMSPEC) {
						m_eSpecType =eSPECTYPE.HIGHSPEC;
					} else {
						m_eSpecType = (eSPECTYPE)iSpec;
					}
				} else {
					iSpec --;
					if(iSpec == -1) {
						m_eSpecType = eSPECTYPE.LOWSPEC;
					} else {
						m_eSpecType = (eSPECTYPE)iSpec;
					}
				}
				
			}

			this.SetSpec(m_eSpecType);
		}

		/// <summary>
		/// Presets pass fixed levels to the Change* methods, which also write them into the save
		/// data, so picking a preset replaces the stored per-item levels that the custom branch
		/// later reads back.
		/// </summary>
		public void SetSpec(eSPECTYPE specType) { 

			m_eSpecType = specType;

			switch (m_eSpecType)
			{
			case eSPECTYPE.LOWSPEC:
				this.ChangeFilter(eLEVEL.LOWLEVEL);
				this.ChangeUnit(eLEVEL.LOWLEVEL);
				this.ChangeEffect(eLEVEL.LOWLEVEL);
				this.ChangeResolution(eLEVEL.LOWLEVEL);

				m_spSpecSelection.spriteName = SPRITENAME_LOW;
				break;
			case eSPECTYPE.MIDSPEC:
				this.ChangeFilter(eLEVEL.MIDLEVEL);
				this.ChangeUnit(eLEVEL.MIDLEVEL);
				this.ChangeEffect(eLEVEL.MIDLEVEL);
				this.ChangeResolution(eLEVEL.MIDLEVEL);

				m_spSpecSelection.spriteName = SPRITENAME_MIDDLE;
				break;
			case eSPECTYPE.HIGHSPEC:
				this.ChangeFilter(eLEVEL.HIGHLEVEL);
				this.ChangeUnit(eLEVEL.HIGHLEVEL);
				this.ChangeEffect(eLEVEL.HIGHLEVEL);
				this.ChangeResolution(eLEVEL.HIGHLEVEL);

				m_spSpecSelection.spriteName = SPRITENAME_HIGH;
				break;
			case eSPECTYPE.CUSTOMSPEC:
				// カスタムにする場合データベースの値にする
				this.ChangeFilter(CLocalSaveData.m_SaveData.Option.Filter);
				this.ChangeUnit(CLocalSaveData.m_SaveData.Option.Unit);
				this.ChangeEffect(CLocalSaveData.m_SaveData.Option.Effect);
				this.ChangeResolution(CLocalSaveData.m_SaveData.Option.Resolution);

				m_spSpecSelection.spriteName = SPRITENAME_CUSTOM;
				break;
			}

			// 初めの場合はデバッグスペックに変更する
			if (CLocalSaveData.m_SaveData.Option.FirstStart == true) {
				if(this.ChangeResolution(CDebugParam.Instance.GetDefalutSettingLevel()) == true) {
					this.SetSpec(eSPECTYPE.CUSTOMSPEC);
				}
			}
		}
		
		/// <summary>
		/// Returns true only when the stored filter level changed, which callers use to detect a
		/// real change.
		/// </summary>
		public bool ChangeFilter(eLEVEL level) { 
			switch(level)
			{
			case eLEVEL.LOWLEVEL:
				m_oFilter_Low.SetActive(true);
				m_oFilter_Middle.SetActive(false);
				m_oFilter_High.SetActive(false);
				break;
			case eLEVEL.MIDLEVEL:
				m_oFilter_Low.SetActive(false);
				m_oFilter_Middle.SetActive(true);
				m_oFilter_High.SetActive(false);
				break;
			case eLEVEL.HIGHLEVEL:
				m_oFilter_Low.SetActive(false);
				m_oFilter_Middle.SetActive(false);
				m_oFilter_High.SetActive(true);
				break;
			}

			if (CLocalSaveData.m_SaveData.Option.Filter == level) {
				return false;
			}
			CLocalSaveData.m_SaveData.Option.Filter = level;

			return true;
		}
		
		/// <summary>
		/// Besides the indicators, switches the field effect quality in CRenderManager immediately.
		/// </summary>
		public bool ChangeEffect(eLEVEL level)
		{
			switch(level)
			{
			case eLEVEL.LOWLEVEL:
				m_oEffect_Low.SetActive(true);
				m_oEffect_Middle.SetActive(false);
				m_oEffect_High.SetActive(false);
				
				CRenderManager.FieldEffect.SetEffectQuality_Low();
				break;
			case eLEVEL.MIDLEVEL:
				m_oEffect_Low.SetActive(false);
				m_oEffect_Middle.SetActive(true);
				m_oEffect_High.SetActive(false);
				
				CRenderManager.FieldEffect.SetEffectQuality_Middle();
				break;
			case eLEVEL.HIGHLEVEL:
				m_oEffect_Low.SetActive(false);
				m_oEffect_Middle.SetActive(false);
				m_oEffect_High.SetActive(true);
				
				CRenderManager.FieldEffect.SetEffectQuality_High();
				break;
			}


			if (CLocalSaveData.m_SaveData.Option.Effect == level) {
				return false;
			}
			CLocalSaveData.m_SaveData.Option.Effect = level;

			return true;
		}
		
		public bool ChangeUnit(eLEVEL level)
		{
			switch(level)
			{
			case eLEVEL.LOWLEVEL:
				m_oUnit_Low.SetActive(true);
				m_oUnit_Middle.SetActive(false);
				m_oUnit_High.SetActive(false);
				break;
			case eLEVEL.MIDLEVEL:
				m_oUnit_Low.SetActive(false);
				m_oUnit_Middle.SetActive(true);
				m_oUnit_High.SetActive(false);
				break;
			case eLEVEL.HIGHLEVEL:
				m_oUnit_Low.SetActive(false);
				m_oUnit_Middle.SetActive(false);
				m_oUnit_High.SetActive(true);
				break;
			}
			
			if (CLocalSaveData.m_SaveData.Option.Unit == level) {
				return false;
			}
			CLocalSaveData.m_SaveData.Option.Unit = level;

			return true;
		}
		
		/// <summary>
		/// Shows the on or off piece and stores the flag; saving happens later in SaveOption.
		/// </summary>
		public void ChangeShare(bool bON)
		{
			m_oShareOn.SetActive(bON);
			m_oShareOff.SetActive(!bON);
			CLocalSaveData.m_SaveData.Option.FBShare = bON;
			
		}
		public void ChangeRequest(bool bOn)
		{
			m_oRequestOn.SetActive(bOn);
			m_oRequestOff.SetActive(!bOn);
			CLocalSaveData.m_SaveData.Option.FBRequest = bOn;
		}

		/// <summary>
		/// Changes only the indicators and the stored level; nothing here alters the screen. Same
		/// return rule as ChangeFilter.
		/// </summary>
		public bool ChangeResolution(eLEVEL level) { 
			switch(level)
			{
			case eLEVEL.LOWLEVEL:
			{
				if (CLocalSaveData.m_SaveData.Option.Resolution != level)
				{
				}

				m_oResolution_Low.SetActive(true);
				m_oResolution_Middle.SetActive(false);
				m_oResolution_High.SetActive(false);
			}
			break;
			case eLEVEL.MIDLEVEL:
			{
				if (CLocalSaveData.m_SaveData.Option.Resolution != level)
				{
				}
				
				m_oResolution_Low.SetActive(false);
				m_oResolution_Middle.SetActive(true);
				m_oResolution_High.SetActive(false);
			}
			break;
			case eLEVEL.HIGHLEVEL:
			{
				if (CLocalSaveData.m_SaveData.Option.Resolution != level)
				{
				}
				
				m_oResolution_Low.SetActive(false);
				m_oResolution_Middle.SetActive(false);
				m_oResolution_High.SetActive(true);
			}
			break;
			}


			if (CLocalSaveData.m_SaveData.Option.Resolution == level) {
				return false;
			}
			CLocalSaveData.m_SaveData.Option.Resolution = level;
			return true;
		}
		
		/// <summary>
		/// Copies the bars into the save data without writing it; SaveOption calls this before
		/// saving.
		/// </summary>
		public void UpdateSoundsSetting()
		{
			CLocalSaveData.m_SaveData.Option.BGMVolume = m_scrbarBGMVolume.value;
			CLocalSaveData.m_SaveData.Option.SEVolume = m_scrbarSEVolume.value;
			CLocalSaveData.m_SaveData.Option.VoiceVolume = m_scrbarVoiceVolume.value;
		}
	
		public void UpdateCameraSetting()
		{
			CLocalSaveData.m_SaveData.Option.CameraSpeed = m_scrbarCameraSpeed.value;
			CLocalSaveData.m_SaveData.Option.PinchIneria = m_scrbarPinchIneria.value;
			// Stored doubled: a bar at 0.5 saves 1.0, and LoadOption halves it back.
			CLocalSaveData.m_SaveData.Option.TapSensitivity = m_scrbarTapSensitivity.value * 2;
		}

		// 初期化
		public void ChangeDefault()
		{
			// 初期値でセットする
			this.SetSpec(eSPECTYPE.MIDSPEC);
			this.ChangeDefaultCamera ();
			this.ChangeDefaultSound ();
			CLocalSaveData.m_SaveData.SNS.LobiRecMode = 0;
			CLocalSaveData.Save (CLocalSaveData.eDATATYPE.SNS);
		}

		// サウンド初期化
		public void ChangeDefaultSound()
		{
			m_scrbarBGMVolume.value = 1.0f;
			m_scrbarSEVolume.value = 1.0f;
			m_scrbarVoiceVolume.value = 1.0f;
			
		}

		/// <summary>
		/// The tap sensitivity bar at 0.5 is saved as 1.0.
		/// </summary>
		public void ChangeDefaultCamera()
		{
			m_scrbarCameraSpeed.value = 0.5f;
			m_scrbarPinchIneria.value = 0.5f;
			m_scrbarTapSensitivity.value = 0.5f;
			
		}

		public void ChangeDefaultFacebook()
		{
			this.ChangeRequest(true);
			this.ChangeShare(true);
		}



		// リセット
		public void AllDefault () {
			// YesNoウィンドウを出す
			CUIYesNoOkWindow.Instance.OpenYesNo(
				TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 30),
				this.AllDefaultYesNo);
		}
		public void SoundDefault () {
			// YesNoウィンドウを出す
			CUIYesNoOkWindow.Instance.OpenYesNo(
				TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 30),
				this.SoundDefaultYesNo);
		}
		public void CameraDefault () {
			// YesNoウィンドウを出す
			CUIYesNoOkWindow.Instance.OpenYesNo(
				TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 30),
				this.CameraDefaultYesNo);
		}

		public void FacebokkDefault () {
			// YesNoウィンドウを出す
			CUIYesNoOkWindow.Instance.OpenYesNo(
				TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 30),
				this.FacebookDefaultYesNo);
		}

		// YesNoで押されたら
		public void AllDefaultYesNo(bool bYes)
		{
			if(bYes == true)
			{
				this.ChangeDefault();
			}
		}
		// YesNoで押されたら
		public void SoundDefaultYesNo(bool bYes)
		{
			if(bYes == true)
			{
				this.ChangeDefaultSound();
			}
		}
		// YesNoで押されたら
		public void CameraDefaultYesNo(bool bYes)
		{
			if(bYes == true)
			{
				this.ChangeDefaultCamera();
			}
		}
		
		/// <summary>
		/// Restores both Facebook switches to on.
		/// </summary>
		public void FacebookDefaultYesNo(bool bYes)
		{
			if(bYes == true)
			{
				this.ChangeDefaultFacebook();
			}
			
		}

		// ロード
		public void LoadOption()
		{
			// 設定の読み込み
			CLocalSaveData.cOption option = CLocalSaveData.m_SaveData.Option;

			// はじめ立ち上がったとき
			if (option.FirstStart == true) {
				// 初期の値にする
				this.ChangeDefault();

				// フラグをおとす
				CLocalSaveData.m_SaveData.Option.FirstStart = false;
			}else{
				// カスタムだった場合保存されている値で決定する
				if(option.SpecType == eSPECTYPE.CUSTOMSPEC) {
					// For a custom spec the saved levels are applied first; SetSpec below then
					// applies them again through its custom branch.
					this.ChangeEffect(option.Effect);
					this.ChangeUnit(option.Unit);
					this.ChangeFilter(option.Filter);
					this.ChangeResolution(option.Resolution);
				}

				// 設定をセットする
				this.SetSpec(option.SpecType);
				m_scrbarBGMVolume.value = option.BGMVolume;
				m_scrbarSEVolume.value = option.SEVolume;
				m_scrbarVoiceVolume.value = option.VoiceVolume;
				m_scrbarCameraSpeed.value = option.CameraSpeed;
				m_scrbarPinchIneria.value = option.PinchIneria;
				// Undoes the doubling done in UpdateCameraSetting: a stored 1.0 puts the bar at
				// 0.5.
				m_scrbarTapSensitivity.value = option.TapSensitivity * 0.5f;

				// Facebook
				this.ChangeShare(option.FBShare);
				this.ChangeRequest(option.FBRequest);
			}

		}

		/// <summary>
		/// Collects the bar values and spec type into the option data, writes it, then hands camera
		/// speed and pinch values to CViewerCameraCore; the tap sensitivity value is stored but not
		/// passed on here.
		/// </summary>
		public void SaveOption()
		{
			this.UpdateCameraSetting ();
			this.UpdateSoundsSetting ();
				CLocalSaveData.m_SaveData.Option.SpecType = m_eSpecType;
				CLocalSaveData.Save (CLocalSaveData.eDATATYPE.OPTION);
			CViewerCameraCore.SetOptionDragRate (m_scrbarCameraSpeed.value);
			CViewerCameraCore.SetOptionPinchRate (m_scrbarPinchIneria.value);
		}
	}
}
