/*
 * Shows a confirmation panel for one Ex potential. Setup fills the name, description and cost
 * labels, enables or greys out the OK button, and stores the two callbacks. Each button runs its
 * callback if one was set, then hides the panel, so the owner calls Setup again and reactivates
 * the panel for the next item.
 */
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CCraftGrowthExDetail : MonoBehaviour
	{
		[SerializeField]
		private AttachObject attach;

		private int potentialID;
		private int needExp;
		private System.Action<int,int> onClickOK;
		private System.Action onCancel;
		
		public void Setup(int _potentialID, int _needExp, bool _isButtonOK, System.Action<int,int> _onClickOK, System.Action _onClickCancel)
		{
			//* オブジェクト初期化
			this.potentialID = _potentialID;
			this.needExp = _needExp;


			//* ポテンシャル情報セットアップ
			attach.PotentialNameLabel.text = CCraftGrowthExMenu.GetPotentialName(_potentialID);
			attach.PotentialDescLabel.text = CCraftGrowthExMenu.GetPotentialDesc(_potentialID);
			// The "#,0" format groups thousands by the current culture, so a cost of 12345 shows
			// as "12,345".
			attach.NeedExpLabel.text = string.Format("{0:#,0}", _needExp);
			attach.OKButton.isEnabled = _isButtonOK;
			// The label colour is set as well as the button state, so a disabled OK also reads as
			// disabled.
			attach.OKButtonLabel.color = _isButtonOK ? Color.white : Color.gray;

			this.onClickOK = _onClickOK;
			this.onCancel = _onClickCancel;
		}

		public void OnClickOK()
		{
			if (onClickOK != null) this.onClickOK.Invoke(potentialID, needExp);
			gameObject.SetActive(false);
		}

		public void OnClickCancel()
		{
			if (onCancel != null) this.onCancel.Invoke();
			gameObject.SetActive(false);
		}

		[System.Serializable]
		public class AttachObject
		{
			public UILabel PotentialNameLabel;
			public UILabel PotentialDescLabel;
			public UILabel NeedExpLabel;
			public UIButton OKButton;
			public UILabel OKButtonLabel;
		}
	}
}
