/*
 * Builds and sends a support inquiry form. Open records the inquiry type and shows the panel.
 * OnClickSend assembles the body from the player ID, device, OS, language and every labeled input,
 * looks up the category and title for the type, and posts it through the web API. The isConnect
 * flag blocks repeat sends from the moment of sending until the result dialog is dismissed. A
 * successful send clears the inputs and leaves the support screen.
 */
using Ord.Client.Common;
using Ord.Common;
using Ord.Common.Enum;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Menu
{
	public class CUIRegistContact : MonoBehaviour
	{
		private static readonly string PlayerIDFormat = "PlayerID:\n{0}\n";
		private static readonly string DeviceInfoFormat = "端末情報:\n{0}\n";
		private static readonly string OSInfoFormat = "OS:\n{0}\n";
		private static readonly string LanguageInfoFormat = "言語:\n{0}\n";
		private static readonly string OtherInfoFormat = "{0}:\n{1}\n";
		/// <summary>
		/// Both tables cover all four ContactType members; Purchase and AppliDefect map to the same
		/// category string, so only the title tells them apart.
		/// </summary>
		private static readonly Dictionary<CUIRegistContact.ContactType, string> ContanctCatDic = new Dictionary<CUIRegistContact.ContactType, string>
		{
			{
				CUIRegistContact.ContactType.Purchase,
				"applidefect"
			},
			{
				CUIRegistContact.ContactType.Demand,
				"demand"
			},
			{
				CUIRegistContact.ContactType.AppliDefect,
				"applidefect"
			},
			{
				CUIRegistContact.ContactType.Other,
				"other"
			}
		};
		private static readonly Dictionary<CUIRegistContact.ContactType, string> ContactTitleDic = new Dictionary<CUIRegistContact.ContactType, string>
		{
			{
				CUIRegistContact.ContactType.Purchase,
				"神の城・GP"
			},
			{
				CUIRegistContact.ContactType.Demand,
				"意見・要望"
			},
			{
				CUIRegistContact.ContactType.AppliDefect,
				"不具合報告"
			},
			{
				CUIRegistContact.ContactType.Other,
				"その他"
			}
		};
		[SerializeField, Header("メールアドレスUIInput")]
		private UIInput mailAddressInput;
		[SerializeField, Header("その他")]
		private List<CUIRegistContact.InputNameSet> otherInputList;
		/// <summary>
		/// Set by Open and read at send time to pick the category and title.
		/// </summary>
		private CUIRegistContact.ContactType contactType;
		/// <summary>
		/// True from the start of a send until the result dialog is closed; while it is set,
		/// OnClickSend returns at once.
		/// </summary>
		private bool isConnect;

		public void Open(CUIRegistContact.ContactType type)
		{
			this.contactType = type;
			// Reset here as well, so reopening the panel allows a send even when no callback
			// cleared the flag.
			this.isConnect = false;
			base.gameObject.SetActive(true);
		}

		public void OnClickSend()
		{
			if (this.isConnect)
			{
				return;
			}
			string name = string.Empty;
			// Without a connection listener the name stays empty.
			if (CCLConnect.Listener != null)
			{
				name = CCLConnect.Listener.PlayerData.name;
			}
			string content = this.CreateContentText(this.otherInputList);
			string category = CUIRegistContact.ContanctCatDic[this.contactType];
			string mailAddress = this.mailAddressInput.value;
			string title = CUIRegistContact.ContactTitleDic[this.contactType];
			CLogMan.Log<string>(string.Concat(new string[]
			{
				"お問い合わせ送信\n catgory:",
				category,
				"\n username:",
				name,
				"\n MailAddress:",
				mailAddress,
				"\n title:",
				title,
				"\n content:\n",
				content,
				"\n \n以上。"
			}));
			// Set before the request so that a second tap while waiting is ignored.
			this.isConnect = true;
			if (CWebAPIAccess.Instance != null)
			{
				CWebAPIAccess.Instance.RegistContact(category, name, mailAddress, title, content, new Action<bool>(this.OnSendCallBack));
			}
			else
			{
				// With no web API instance nothing is sent; the inputs are cleared, but isConnect
				// stays set until Open runs again.
				this.ClearInput();
			}
		}

		private void OnSendCallBack(bool isSuccess)
		{
			if (isSuccess)
			{
				this.ClearInput();
			}
			eCOMMON_WINDOW messageId = (!isSuccess) ? eCOMMON_WINDOW.FAIL_SEND_FORM : eCOMMON_WINDOW.SUCCESS_SEND_FORM;
			string message = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)messageId);
			// Both outcomes use the OK label for the single button.
			eCOMMON_WINDOW buttonTextId = (!isSuccess) ? eCOMMON_WINDOW.OK : eCOMMON_WINDOW.OK;
			string okButtonString = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)buttonTextId);
			// isConnect is cleared only when the dialog is dismissed, so no new send can start
			// while the result is on screen.
			CUIYesNoOkWindow.Instance.OpenOk(message, delegate(bool isYes)
			{
				this.isConnect = false;
				if (isSuccess)
				{
					// The panel leaves the screen only when the current section is the support
					// section; otherwise it stays as it is.
					CSect_Support cSect_Support = CMenuMan.Instance.CurrentSect as CSect_Support;
					if (cSect_Support != null)
					{
						cSect_Support.OnPushBackButton();
					}
				}
			}, okButtonString);
		}

		private string CreateContentText(List<CUIRegistContact.InputNameSet> inputList)
		{
			string contentText = string.Empty;
			if (CCLConnect.Listener != null)
			{
				contentText = string.Format(CUIRegistContact.PlayerIDFormat, CCLConnect.Listener.LoginPlayerID);
			}
			string deviceModel = string.Empty;
			string operatingSystem = string.Empty;
			deviceModel = SystemInfo.deviceModel;
			operatingSystem = SystemInfo.operatingSystem;
			contentText += string.Format(CUIRegistContact.DeviceInfoFormat, deviceModel);
			contentText += string.Format(CUIRegistContact.OSInfoFormat, operatingSystem);
			contentText += string.Format(CUIRegistContact.LanguageInfoFormat, CLocalSaveData.m_SaveData.Other.UseLanguage.ToString());
			// Each entry adds a block: name Detail with value crash gives "Detail:", a line break,
			// "crash" and another line break. Entries without a UIInput are skipped, and Unity's
			// null check also skips destroyed objects.
			foreach (CUIRegistContact.InputNameSet inputSet in inputList)
			{
				if (!(inputSet.uiInput == null))
				{
					string otherInfo = string.Format(CUIRegistContact.OtherInfoFormat, inputSet.inputName, inputSet.uiInput.value);
					contentText += otherInfo;
				}
			}
			return contentText;
		}

		/// <summary>
		/// Blanks the mail address and every wired input, skipping entries that have no UIInput, as
		/// CreateContentText does.
		/// </summary>
		private void ClearInput()
		{
			this.mailAddressInput.value = string.Empty;
			foreach (CUIRegistContact.InputNameSet inputSet in this.otherInputList)
			{
				if (!(inputSet.uiInput == null))
				{
					inputSet.uiInput.value = string.Empty;
				}
			}
		}

		[Serializable]
		public class InputNameSet
		{
			/// <summary>
			/// The label written into the inquiry body, followed by the value of the paired field.
			/// </summary>
			public string inputName;
			public UIInput uiInput;
		}

		public enum ContactType
		{
			Purchase,
			Demand,
			AppliDefect,
			Other
		}
	}
}
