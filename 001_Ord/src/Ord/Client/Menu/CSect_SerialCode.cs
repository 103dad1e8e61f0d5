/*
 * Serial code entry section inside the config menu. The CConfig component, fetched lazily in
 * Update from the MenuPanel/Config prefab, does the sending. While its m_bSerialCode flag is set,
 * resending and every navigation handler here return at once. Separation tears down the whole
 * section only when leaving for the main menu; going back to config just hides the serial code
 * panel.
 */
using Ord.Common;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_SerialCode")]
	public class CSect_SerialCode : CSect_Base
	{
		/// <summary>
		/// Set only by JumpSectHome; OnSeparate reads it to decide whether the base teardown runs.
		/// </summary>
		private bool m_bHometown;

		private CConfig m_cConfig;

		public CSect_SerialCode()
		{
		}

		protected override void GUITable()
		{
			this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "JumpSectConfig", null), new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "JumpSectHome", null), new CSect_Base.CUIPartsData(CTrs.T("キャンセル"), "MenuPanel/Config/UI_SerialCode/BG/Chancel", "JumpSectConfig", null), new CSect_Base.CUIPartsData(CTrs.T("決定"), "MenuPanel/Config/UI_SerialCode/BG/OK", "OnClickSerialCodeSend", null) };
		}

		public override void OnBind()
		{
			this.m_bHometown = false;
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
			CMenuMan.Instance.SetHomeTown(true);
			CMenuMan.Header.HelpButton.SetActive(false);
			base.OnBind();
		}

		public override string Caption()
		{
			return CTrs.T("シリアルコード");
		}

		public override string[] MyPrefabName()
		{
			return new string[] { "MenuPanel/Config/UI_SerialCode", "MenuPanel/Config" };
		}

		public void OnClickSerialCodeSend()
		{
			if (this.m_cConfig.m_bSerialCode)
			{
				return;
			}
			this.m_cConfig.SerialCodeSend();
		}

		public void JumpSectConfig()
		{
			if (this.m_cConfig.m_bSerialCode)
			{
				return;
			}
			base.OnClickJumpSect("CSect_Config");
		}

		public void JumpSectHome()
		{
			if (this.m_cConfig.m_bSerialCode)
			{
				return;
			}
			this.m_bHometown = true;
			base.OnClickJumpSect(CSect_Base.Sect_MainMenu);
		}

		public override void OnSeparate()
		{
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
			if (!this.m_bHometown)
			{
				// Only the serial code panel at index 0 is hidden, so the MenuPanel/Config panel
				// at index 1 stays up for the config section being entered.
				if (this.m_oMyPrefabs != null)
				{
					this.m_oMyPrefabs[0].SetActive(false);
				}
			}
			else
			{
				base.OnSeparate();
			}
			if (CMenuMan.Header != null && CMenuMan.Header.HelpButton != null)
			{
				CMenuMan.Header.HelpButton.SetActive(true);
			}
		}

		public override void Update()
		{
			base.Update();
			if (this.m_cConfig == null)
			{
				this.m_cConfig = this.m_oMyPrefabs[1].GetComponent<CConfig>();
				return;
			}
		}
	}

}
