/*
 * Quantity-picker purchase dialog, reached as a singleton found among the menu's GUI parts. The
 * first Instance access looks up the child widgets and wires the buttons, so every use goes
 * through Instance. The two openers set the title and choose which widget groups show; OpenOption
 * then resets the quantity to 1, stores the unit price and callback, and refreshes the labels.
 * Plus and minus keep the quantity within 1 to 99. Buy or Cancel closes the dialog and passes the
 * choice and quantity to the callback.
 */
using UnityEngine;
using System;
using Ord.Client.Sound;


namespace Ord.Client.Render.UI.MenuParts {
	/// <summary>
	/// 購入するオプション画面
	/// </summary>
	public class CUIBuyOption : MonoBehaviour {
		// シングルトンであることを表す変数
		private static CUIBuyOption s_instance;
		public static CUIBuyOption Instance {
			get {
				// Initialize runs only on this first lookup, so the long-press components below
				// are added once.
				if (s_instance == null) {
					s_instance = Ord.Client.Menu.CMenuMan.Instance.GetGUIParts("MenuPanel/MenuParts/BuyOption").GetComponent<CUIBuyOption>();
					s_instance.Initialize();
				}
					
				return s_instance;
			}
		}


		private Transform               m_tUIRoot = null;
		private UILabel					m_cTotalLabelPrice = null;
		private UILabel					m_cNumLabel = null;
		private UISprite				m_cIllustSprite = null;


		private UILabel m_cTotalLabelPriceEnergyBottle = null;
		private UILabel m_cTotalAmountEnergyBottle = null;
		private UILabel m_cTotalGreatEnergy = null;



		// タイトルラベル
		private UILabel m_cTitleLabel = null;


		private GameObject m_cMinusButtonObject = null;
		private GameObject m_cPlusButtonObject = null;


		/// <summary>
		/// Kept between 1 and 99 by the plus and minus handlers and reset to 1 by OpenOption.
		/// </summary>
		private int m_iOptionNum = 1;		// オプション数
		private int m_iSinglePrice = 0;		// １つ当たりの値段
		/// <summary>
		/// Called with true and the quantity on Buy, or false and the quantity on Cancel.
		/// </summary>
		private Action<bool, int> m_CallBackFunction = null;   // 購入か解約


		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize() {
			m_tUIRoot = this.transform.FindChild("UI_BuyOption");
			m_cTitleLabel = m_tUIRoot.FindChild("Title").GetComponent<UILabel>();
			m_cTotalLabelPrice = m_tUIRoot.FindChild("Price/Label").GetComponent<UILabel>();
			m_cNumLabel = m_tUIRoot.FindChild("Num/Label").GetComponent<UILabel>();
			m_cIllustSprite = m_tUIRoot.FindChild("Illust").GetComponent<UISprite>();

			m_cTotalLabelPriceEnergyBottle = m_tUIRoot.FindChild("GPIcon/Cost").GetComponent<UILabel>();
			m_cTotalAmountEnergyBottle = m_tUIRoot.FindChild("EnergyIcon/Cost").GetComponent<UILabel>();
			m_cTotalGreatEnergy = m_tUIRoot.FindChild("Confirm_GreatEnergy/Label").GetComponent<UILabel>();

			m_cMinusButtonObject = m_tUIRoot.FindChild("Buttons/MinusButton").gameObject;
			m_cPlusButtonObject = m_tUIRoot.FindChild("Buttons/PlusButton").gameObject;

			EventDelegate.Set(m_tUIRoot.FindChild("Buttons/CancelButton").GetComponent<UIButton>().onClick, this.OnClickCancelButton);
			EventDelegate.Set(m_tUIRoot.FindChild("Buttons/BuyButton").GetComponent<UIButton>().onClick, this.OnClickBuyButton);
			EventDelegate.Set(m_tUIRoot.FindChild("Buttons/MinusButton").GetComponent<UIButton>().onClick, this.OnClickNumMinusButton);
			EventDelegate.Set(m_tUIRoot.FindChild("Buttons/PlusButton").GetComponent<UIButton>().onClick, this.OnClickNumPlusButton);

			// Each button also gets a CNGUIButtonLongPressedChecker that calls the same plus or
			// minus handler.
			m_cPlusButtonObject.AddComponent<CNGUIButtonLongPressedChecker>();
			m_cPlusButtonObject.GetComponent<CNGUIButtonLongPressedChecker>().SetCallBack(this.OnClickNumPlusButton, false);
			
			m_cMinusButtonObject.AddComponent<CNGUIButtonLongPressedChecker>();
			m_cMinusButtonObject.GetComponent<CNGUIButtonLongPressedChecker>().SetCallBack(OnClickNumMinusButton, false);
		}

		/// <summary>
		/// 画面内値段数の表示
		/// </summary>
		private void CalcParamText() {
			m_cNumLabel.text = m_iOptionNum.ToString();
			// For example, 3 items at 120 show 360 in both price labels, 3000 as the energy
			// amount, and text 476 formatted with 3.
			m_cTotalLabelPrice.text = (m_iOptionNum * m_iSinglePrice).ToString();

			m_cTotalLabelPriceEnergyBottle.text = m_cTotalLabelPrice.text;

			m_cTotalGreatEnergy.text = string.Format(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 476), m_iOptionNum);
			m_cTotalAmountEnergyBottle.text = (m_iOptionNum * 1000).ToString();
		}


		/// <summary>
		/// アークベリー購入画面起動
		/// </summary>
		/// <param name="callback"></param>
		public void OpenArcBerryOption(int singlePrice, Action<bool, int> callback = null) {
			// Only this opener sets the illustration sprite; the energy-bottle opener hides Illust
			// instead.
			SetSpriteName("ArcBerry");
			m_cTitleLabel.text = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 325);

			m_tUIRoot.FindChild("Price").gameObject.SetActive(true);
			m_tUIRoot.FindChild("Illust").gameObject.SetActive(true);

			m_tUIRoot.FindChild("IllustEnergy").gameObject.SetActive(false);
			m_tUIRoot.FindChild("Confirm_GreatEnergy").gameObject.SetActive(false);
			m_tUIRoot.FindChild("EnergyIcon").gameObject.SetActive(false);
			m_tUIRoot.FindChild("GPIcon").gameObject.SetActive(false);

			// The shared setup runs after the group visibility, so the labels are refreshed for
			// whichever group is shown.
			this.OpenOption(singlePrice, callback);
		}


		/// <summary>
		/// エネルギー補充瓶購入画面起動
		/// </summary>
		/// <param name="callback"></param>
		public void OpenEnergyBottleOption(int singlePrice, Action<bool, int> callback = null) {
			m_cTitleLabel.text = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 481);
			m_tUIRoot.FindChild("IllustEnergy").gameObject.SetActive(true);
			m_tUIRoot.FindChild("Confirm_GreatEnergy").gameObject.SetActive(true);
			m_tUIRoot.FindChild("EnergyIcon").gameObject.SetActive(true);
			m_tUIRoot.FindChild("GPIcon").gameObject.SetActive(true);

			m_tUIRoot.FindChild("Price").gameObject.SetActive(false);
			m_tUIRoot.FindChild("Illust").gameObject.SetActive(false);


			this.OpenOption(singlePrice, callback);
		}


		/// <summary>
		/// 画面起動、必要情報登録
		/// </summary>
		/// <param name="callback"></param>
		public void OpenOption(int singlePrice, Action<bool, int> callback = null) {
			this.gameObject.SetActive(true);
			m_tUIRoot.gameObject.SetActive(true);
			m_cPlusButtonObject.SetActive(true);
			// Opening at quantity 1 shows plus and hides minus.
			m_cMinusButtonObject.SetActive(false);
			m_iOptionNum = 1;
			m_iSinglePrice = singlePrice;
			m_CallBackFunction = callback;
			this.CalcParamText();
		}


		/// <summary>
		/// 画面終了
		/// </summary>
		public void Close() {
			this.gameObject.SetActive(false);
			m_tUIRoot.gameObject.SetActive(false);
		}


		/// <summary>
		/// 購入決定
		/// </summary>
		private void OnClickBuyButton() {
			CSoundMan.Play("SE_c_0002");
			// The dialog closes before the callback runs. The callback is then cleared, so later
			// clicks invoke nothing until OpenOption stores another.
			this.Close();
			if (m_CallBackFunction != null) {
				m_CallBackFunction.Invoke(true, m_iOptionNum);
				m_CallBackFunction = null;
			}
		}

		/// <summary>
		/// 購入キャンセル
		/// </summary>
		private void OnClickCancelButton() {
			CSoundMan.Play("SE_c_0003");
			this.Close();
			// Cancel also passes the current quantity, with false as the flag.
			if (m_CallBackFunction != null) {
				m_CallBackFunction.Invoke(false, m_iOptionNum);
				m_CallBackFunction = null;
			}
		}

		/// <summary>
		/// 数値変更ボタン（＋）を押した時
		/// </summary>
		private void OnClickNumPlusButton() {
			CSoundMan.Play("SE_c_0002");

			// Both buttons are shown first; plus is hidden on reaching 99, for example at the step
			// from 98 to 99.
			m_cMinusButtonObject.SetActive(true);
			m_cPlusButtonObject.SetActive(true);
			m_iOptionNum++;
			if (m_iOptionNum >= 99) {
				m_cPlusButtonObject.SetActive(false);
				m_iOptionNum = 99;
			}
			this.CalcParamText();
		}


		/// <summary>
		/// 数値変更ボタン（ー）を押した時
		/// </summary>
		private void OnClickNumMinusButton() {
			CSoundMan.Play("SE_c_0002");

			m_cPlusButtonObject.SetActive(true);
			m_cMinusButtonObject.SetActive(true);
			m_iOptionNum--;
			// Going from 2 to 1 leaves minus visible. Only a press at 1, which gives 0, hides
			// minus and clamps back to 1.
			if (m_iOptionNum < 1) {
				m_cMinusButtonObject.SetActive(false);
				m_iOptionNum = 1;
			}
			this.CalcParamText();
		}


		/// <summary>
		/// アイコンの名前セット
		/// </summary>
		/// <param name="name"></param>
		public void SetSpriteName(string name) {
			m_cIllustSprite.spriteName = name;
		}

	}

}
