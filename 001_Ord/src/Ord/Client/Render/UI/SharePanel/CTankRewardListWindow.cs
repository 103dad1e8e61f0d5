/*
 * Specializes the rank list window for the tank reward list. Instance finds the component through
 * CMenuMan on first use. It then rebinds the UI references through SetUIRoot on every access,
 * which also hooks the tween-finish and close-button handlers. Update drives the base class's open
 * and season updates each frame.
 */
using UnityEngine;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI.SharePanel
{
	public class CTankRewardListWindow : CUIGodRankListWindow 
	{
		public CTankRewardListWindow()
		{

		}

		private static CTankRewardListWindow m_cTankRewardListWindow = null;
		public static CTankRewardListWindow Instance
		{
			get
			{
				if ( m_cTankRewardListWindow == null ) 
				{
					m_cTankRewardListWindow = CMenuMan.Instance.GetGUIParts("SharePartsPanel/TankRewardListWindow").GetComponent<CTankRewardListWindow>();
				}

				// Runs on every access, not only the first, so each use of Instance looks up all
				// the child parts again.
				m_cTankRewardListWindow.SetUIRoot(m_cTankRewardListWindow.transform.FindChild("UI_TankRewardListWindow"));

				return m_cTankRewardListWindow;
			}
		}

		public override void Open()
		{
			base.Open();
		}

		public override void Close()
		{
			base.Close();
		}

		private void SetUIRoot(Transform trans)
		{
			m_tUIRoot = trans;
			
			m_tScrollRoot = m_tUIRoot.FindChild("List/UI_ScrollView_Template/ScrollView/Items");
			
			m_gScrollBar = m_tUIRoot.FindChild("List/UI_ScrollView_Template/ScrollBar").gameObject;
			m_cScrollBar = m_gScrollBar.GetComponent<UIScrollBar>();
			
			m_gOriginalItem = m_tScrollRoot.FindChild("Item00").gameObject;
			m_cScrollView = m_tUIRoot.FindChild("List/UI_ScrollView_Template/ScrollView/").GetComponent<UIScrollView>();
			
			m_tTween = m_tUIRoot.FindChild("List");
			
			// スクロールバーの前景スプライト
			m_cScrollBarSprite = m_gScrollBar.transform.FindChild("Bar_Foreground").GetComponent<UISprite>();
			
			// トゥイーンに処理設定
			TweenScale[] cTweenScales = m_tTween.GetComponents<TweenScale>();
			foreach( TweenScale cTweenScale in cTweenScales)
			{
				// Set replaces any earlier delegate, so repeated rebinding does not stack
				// handlers.
				EventDelegate.Set(cTweenScale.onFinished, new EventDelegate.Callback(OnFinishTweenScale));
			}
			
			// クローズボタン設定
			Transform tCloseButton = m_tUIRoot.FindChild("BlackPlate");
			EventDelegate.Set(tCloseButton.GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnClickCloseButton));
		}

		void Update()
		{
			UpdateOpen();

			UpdateSeason();
		}

		private void OnClickCloseButton()
		{	
			Close();
		}

		/// <summary>
		/// Maps the current level index to a scrollbar value and clamps it to 0 to 1. For index 5:
		/// (-220 + 600) / 2440 ≈ 0.156. For index 0 or 1 the result is negative, so the bar is
		/// clamped to 0.
		/// </summary>
		protected override void FocusNowLevel()
		{
			// 紫（報酬）タンクの横幅サイズ＝120
			float fValue = (-220f + 120f*m_iNowLevelIndex) / 2440f;
			if(fValue < 0) fValue = 0;
			if(fValue > 1) fValue = 1;
			m_cScrollBar.value = fValue;
		}


	}

}
