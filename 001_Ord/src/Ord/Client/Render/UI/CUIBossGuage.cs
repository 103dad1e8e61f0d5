#undef DEBUG_CODE_ON
using UnityEngine;
using Ord.Client.Render.Data;
using Ord.Client.Sound;


namespace Ord.Client.Render.UI {
	/// <summary>
	/// ボス対戦用の敵表示
	/// </summary>
	public class CUIBossGuage : MonoBehaviour {

		/// <summary>
		/// 読み込みが終わったかをセットする
		/// </summary>
		public bool NoRender {
			// true hides the whole gauge object, and false shows it.
			set {
				this.gameObject.SetActive(!value);
			}
		}

		public string IconName {
			set {
				// The texture returned straight away is assigned now. The callback may replace it
				// once the asset bundle load finishes.
				m_texBossIcon.mainTexture = (Texture)CRenderDef.GetABTexture(value, GetABUnitIllust);
			}
		}


		private float m_GuageValue;					// ゲージの情報をもたせておく

		// Sounds started paused by DelaySoundPlay that are still waiting for their delay.
		private System.Collections.Generic.List<CriAtomExPlayback> m_DelayedSounds = new System.Collections.Generic.List<CriAtomExPlayback>();

		// ゲージ
		private UISprite m_spHPGuage;


		// ユニットアイコン
		private UITexture m_texBossIcon;


		/// <summary>
		/// ユニットイラスト読み込み完了時
		/// </summary>
		/// <param name="obj">読み込んだテクスチャ</param>
		private void GetABUnitIllust(Object obj) {
			// A null load result keeps whatever texture is already set.
			if (obj != null) {
				m_texBossIcon.mainTexture = (Texture2D)obj;
			}
		}


		#region 標準関数
		/// <summary>
		/// 起動
		/// </summary>
		private void Awake() {


			// ゲージの親
			m_spHPGuage			= this.transform.FindChild("HPGuage_Back/HPGuage_Front").gameObject.GetComponent<UISprite>();

			// ボスアイコン
			m_texBossIcon		= this.transform.FindChild("Frame/GuageFrame/NameFrame/Unit_Illust").gameObject.GetComponent<UITexture>();

			m_GuageValue = 0.0f;
		}



		/// <summary>
		/// リセット引数なし
		/// </summary>
		public void ResetData() {
			// The gauge is reset to full, but Update overwrites this from CRenderData on the next
			// frame.
			m_GuageValue = 1.0f;
			IconName = "crd_base";
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update() {
			// The value is pulled from shared render data every frame. m_BossHP is used directly
			// as the fill amount, so it is expected to be in the range 0 to 1.
			UpdateClassData();
			UpdateGuage();
		}
		#endregion



		#region 自作関数
		/// <summary>
		/// ClassDataの情報を取得・更新
		/// </summary>
		public void UpdateClassData() {
			m_GuageValue = CRenderData.VictoryGuageData.m_BossHP;
		}


		/// <summary>
		/// ゲージ更新
		/// </summary>
		private void UpdateGuage() {
			float value = m_GuageValue;
			m_spHPGuage.fillAmount = value;
		}


		/// <summary>
		/// 勝利テキストをセットする
		/// </summary>
		/// <param name="text"></param>
		public void SetVictoryText(string text) {
			
		}

		/// <summary>
		/// ボスアイコン変更
		/// </summary>
		public void SetTargetIcon(string iconName) {
			this.IconName = iconName;
		}
		#endregion

		/// <summary>
		/// サウンドを指定時間後に再生する
		/// </summary>
		/// <param name="sCueName">cue名</param>
		/// <param name="delayTime">遅延時間</param>
		/// <returns>コールバック戻り値型</returns>
		public CriAtomExPlayback DelaySoundPlay(string sCueName, float delayTime) {

			// The sound starts paused and a coroutine resumes it once the delay has passed.
			CriAtomExPlayback playback = CSoundMan.Play(sCueName);
			if (delayTime > 0.0f && isActiveAndEnabled) {
				playback.Pause();
				m_DelayedSounds.Add(playback);
				StartCoroutine(ResumeDelayedSound(playback, delayTime));
			}
			return playback;
		}

		private System.Collections.IEnumerator ResumeDelayedSound(CriAtomExPlayback playback, float delayTime) {
			yield return new WaitForSeconds(delayTime);
			if (m_DelayedSounds.Remove(playback)) {
				playback.Resume(CriAtomEx.ResumeMode.PausedPlayback);
			}
		}

		private void OnDisable() {
			// Waiting coroutines stop here, so any sound still paused is played now.
			foreach (CriAtomExPlayback playback in m_DelayedSounds) {
				playback.Resume(CriAtomEx.ResumeMode.PausedPlayback);
			}
			m_DelayedSounds.Clear();
		}
	}
}
