/*
 * Switches the growth screen between the growth potential view and the Ex view. ChangeMode shows
 * one view's menu, title and light, hides the other view's, and shows only the button that leads
 * to the view not on screen. The mode is remembered, so Show brings it back. The Ex menu calls
 * ButtonEnabled to lock both switch buttons while a request runs.
 */
using UnityEngine;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
	public class CCraftGrowthPotentialModeSelect : MonoBehaviour
	{
		[SerializeField]
		private AttachObject attach;
		/// <summary>
		/// Starts as Growth, the first enum value, until ChangeMode stores another mode.
		/// </summary>
		private DispMode dispMode;
		private static readonly string SET_SE_NAME = "SE_m_0004" ;

		public void Show(bool _isShow)
		{
			gameObject.SetActive(_isShow);
			// On show, the buttons are re-enabled and the stored mode is applied again.
			if(_isShow){
				ButtonEnabled(true);
				ChangeMode(dispMode);
			}
		}

		public void ButtonEnabled(bool _enabled)
		{
			attach.ExButton.isEnabled = _enabled;
			attach.GrowthButton.isEnabled = _enabled;
		}

		public void LightEnabled(bool _enabled)
		{
			// Turning lights on lights only the one for the current mode; turning them off hides
			// both.
			if(_enabled){
				bool isGrowth = dispMode == DispMode.Growth;
				attach.GrowthLight.gameObject.SetActive(isGrowth);
				attach.ExLight.gameObject.SetActive(!isGrowth);
			}else{
				attach.GrowthLight.gameObject.SetActive(false);
				attach.ExLight.gameObject.SetActive(false);
			}
		}


		public void ChangeMode(DispMode _dispMode)
		{
			bool isGrowth = (_dispMode == DispMode.Growth);

			// 成長
			attach.GrowthPotentialMenu.SetActive(isGrowth);
			attach.GrowthPotentialTitleLabel.SetActive(isGrowth);
			attach.GrowthLight.SetActive(isGrowth);
			// The growth button appears only in the Ex view, and the Ex button only in the growth
			// view.
			attach.GrowthButton.gameObject.SetActive(!isGrowth);

			// Ex
			attach.ExMenu.SetActive(!isGrowth);
			attach.ExTitleLabel.SetActive(!isGrowth);
			attach.ExLight.SetActive(!isGrowth);
			attach.ExButton.gameObject.SetActive(isGrowth);

			dispMode = _dispMode;
		}

		public void OnClickPotential()
		{
			ChangeMode(DispMode.Growth);
			CSoundMan.Play(SET_SE_NAME);
		}

		public void OnClickEx()
		{
			ChangeMode(DispMode.Ex);
			CSoundMan.Play(SET_SE_NAME);
		}

		public enum DispMode
		{
			Growth,
			Ex
		}

		[System.Serializable]
		public class AttachObject
		{
			[Header("成長")]
			public GameObject GrowthPotentialMenu;
			public GameObject GrowthPotentialTitleLabel;
			public UIButton GrowthButton;
			public GameObject GrowthLight;

			[Header("Ex")]
			public GameObject ExMenu;
			public GameObject ExTitleLabel;
			public UIButton ExButton;
			public GameObject ExLight;
		}
	}
}
