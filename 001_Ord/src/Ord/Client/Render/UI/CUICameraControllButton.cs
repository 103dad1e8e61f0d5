/*
 * Holds a camera-control button's state: a mode number that stays 0 here and a follow flag whose
 * setter swaps the icon between UnitFocusON and UnitFocusOFF. Awake clears PushCallBack and sets
 * the flag without touching the sprite, so callers assign the callback after Awake for presses to
 * do anything.
 */
using UnityEngine;
using System;


namespace Ord.Client.Render.UI {
	public class CUICameraControllButton : MonoBehaviour {	
		private int m_ModeNo;
		public int ModeNo {
			get{
				return m_ModeNo;
			}
		}

		private bool m_FollowMode;
		public bool FollowMode {
			get{
				return m_FollowMode;
			}
			set{
				m_FollowMode = value;
				if (value) m_IconSprite.spriteName = "UnitFocusON";
				else m_IconSprite.spriteName = "UnitFocusOFF";
			}
		}

		// アイコン
		private UISprite m_IconSprite;

		
		/// <summary>
		/// ボタン押下時のコールバック
		/// </summary>
		public Action PushCallBack;


		/// <summary>
		/// Awake
		/// </summary>
		void Awake() {
			m_IconSprite = this.transform.FindChild("Button/Icon").GetComponent<UISprite>();
			m_ModeNo = 0;
			m_FollowMode = false;
			PushCallBack = null;
		}
	
	
		/// <summary>
		/// Update
		/// </summary>
		void Update() {
		
		}

		/// <summary>
		/// ボタン
		/// </summary>
		public void OnPushChangeButton() {
			if (PushCallBack != null) {
				PushCallBack();
			}
		}
	}
}
