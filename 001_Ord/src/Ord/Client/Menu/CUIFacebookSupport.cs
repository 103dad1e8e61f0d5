/*
 * Manages a five-slot friend supporter list. Awake binds each slot's widgets under List/Supporter1
 * to Supporter5 and registers shared click handlers for them. Because the handlers are shared,
 * each one finds its slot by comparing UIButton.current with the slot's buttons. A slot shows
 * either a profile view or an invitation view: SetPlayerData fills one slot by index and switches
 * it to profile, and ResetData puts every slot back to invitation. Clicks are passed by method
 * name to CMenuMan's current section, with user or Facebook ids as arguments.
 */
using UnityEngine;
using Ord.Client.Render;
using Ord.Client.Render.UI;


namespace Ord.Client.Menu
{
	public class CUIFacebookSupport : MonoBehaviour {

		//ー　パラメータ　ー
		// フレンドの人数分セット
		class cSupportPlayer
		{
			public int		No;
			public int		UserId;
			public string	FbId;
			
			public CTextureChange		IconTex;
			public UILabel				Name;
			public UILabel				SecondName;
			public UIButton				SupplySendButton;
			public UISprite				SupplySendSprite;
			public UIButton				InviteButton;
			public UIButton				DeleteButton;
			public UIButton				FaceIconButton;
			public GameObject			goProfile;
			public GameObject			goInvite;
			public GameObject			goSupRoot;

			public bool					bSupplySendOk;
		}

		/// <summary>
		/// The slot count is fixed here, so the hierarchy needs children from Supporter1 up to
		/// Supporter5.
		/// </summary>
		cSupportPlayer[]				m_SupportPlayer = new cSupportPlayer[5];

		UIButton						m_SupplyGetButton;


		void Awake()
		{
			Transform root = this.transform.FindChild("UI_FacebookSupport/List");

			for(int i=0; i<m_SupportPlayer.Length; i++)
			{
				cSupportPlayer info = new cSupportPlayer();

				// Child names start at 1, so slot index 0 maps to Supporter1.
				Transform t = root.FindChild(string.Format("Supporter{0}", i+1));

				info.No = i;
				info.IconTex = t.FindChild("Profile/Face/FaceSprite").GetComponent<CTextureChange>();
				info.Name = t.FindChild("Profile/NameFrame/UserName").GetComponent<UILabel>();
				info.SecondName = t.FindChild("Profile/NameFrame/SecondName").GetComponent<UILabel>();
					
				// The same SupporterButton object supplies both the sprite and the button.
				info.SupplySendSprite = t.FindChild("Profile/SupporterButton").GetComponent<UISprite>();
				info.SupplySendButton = t.FindChild("Profile/SupporterButton").GetComponent<UIButton>();
				EventDelegate.Add(info.SupplySendButton.onClick, OnClickSupplySendButton);
				info.DeleteButton = t.FindChild("Profile/DeleteButton").GetComponent<UIButton>();
				EventDelegate.Add(info.DeleteButton.onClick, OnClickDeletePlayerButton);
				info.InviteButton = t.FindChild("Invitation/InvisibleButton").GetComponent<UIButton>();
				EventDelegate.Add(info.InviteButton.onClick, OnClickInviteButton);

				info.FaceIconButton = t.FindChild("Profile/Face").GetComponent<UIButton>();
				EventDelegate.Add(info.FaceIconButton.onClick, OnClickPlayerFaceIcon);

				info.goProfile = t.FindChild("Profile").gameObject;
				info.goInvite = t.FindChild("Invitation").gameObject;
					
				info.goSupRoot = t.gameObject;

				m_SupportPlayer[i] = info;
			}

			m_SupplyGetButton = this.transform.FindChild("UI_FacebookSupport/GetButton").GetComponent<UIButton>();
			EventDelegate.Add(m_SupplyGetButton.onClick, OnClickSupplyGetButton);
		}

		void Update () 
		{
		}

		public void ResetData()
		{
			foreach( cSupportPlayer info in m_SupportPlayer )
			{
				info.goProfile.SetActive(false);
				info.goInvite.SetActive(true);
			}
		}

		public void SetItemRender(bool isView)
		{
			foreach( cSupportPlayer info in m_SupportPlayer )
			{
				info.goSupRoot.SetActive(isView);
			}
		}

		// プレイヤーデータをセット
		public void SetPlayerData(int no, int userId, string fbId, string iconName, string userName, string secondName,bool bSupplyOk)
		{
			// No range check is made, so no must be 0 to 4.
			cSupportPlayer info = m_SupportPlayer[no];

			info.IconTex.ChangeUITexture(iconName);
			info.UserId = userId;
			info.FbId = fbId;
			info.Name.text = userName;
			info.SecondName.text = secondName;
			info.bSupplySendOk = bSupplyOk;

			// A send-allowed friend gets the delete button and the Button26 sprite; otherwise
			// delete is hidden and Button27 is used.
			if(bSupplyOk)
			{
				info.DeleteButton.gameObject.SetActive(true);
				info.SupplySendButton.normalSprite = "Button26";
			}
			else
			{
				info.DeleteButton.gameObject.SetActive(false);
				info.SupplySendButton.normalSprite = "Button27";
			}

			info.goProfile.SetActive(true);
			info.goInvite.SetActive(false);
		}

		
		/// <summary>
		/// The enabled state and the gray-out switch are always set together, in opposite senses.
		/// </summary>
		public void SetSupplyGetButtonStatus(bool bPushOk)
		{
			if(bPushOk)
			{
				m_SupplyGetButton.isEnabled = true;
				m_SupplyGetButton.GetComponent<CNGUIGrayOutSwitcher>().isGrayout = false;
			}
			else
			{
				m_SupplyGetButton.isEnabled = false;
				m_SupplyGetButton.GetComponent<CNGUIGrayOutSwitcher>().isGrayout = true;
			}
		}

		public void OnClickSupplyGetButton()
		{
			CMenuMan.Instance.CurrentSect.CallMethod("OnClickSupplyGetButton");
		}

		public void OnClickInviteButton()
		{
			CMenuMan.Instance.CurrentSect.CallMethod("OnClickInviteButton");
		}

		/// <summary>
		/// A matching slot that may send passes its user id and Facebook id as strings; otherwise
		/// the section is told about the error. Either way the loop stops at the first match.
		/// </summary>
		public void OnClickSupplySendButton()
		{
			foreach(cSupportPlayer info in m_SupportPlayer)
			{
				if( info.SupplySendButton == UIButton.current )
				{
					if(info.bSupplySendOk)
					{
						string[] datas = new string[]{info.UserId.ToString(), info.FbId};
						CMenuMan.Instance.CurrentSect.CallMethod("OnClickSupplySendButton", datas);
						break;
					}
					else
					{
						CMenuMan.Instance.CurrentSect.CallMethod("OnClickSupplySendError");
						break;
					}
				}
			}
		}

		public void OnClickDeletePlayerButton()
		{
			foreach(cSupportPlayer info in m_SupportPlayer)
			{
				if( info.DeleteButton == UIButton.current )
				{
					// Only the Facebook id is forwarded for deletion.
					CMenuMan.Instance.CurrentSect.CallMethod("OnClickDeletePlayerButton", info.FbId);
				}
			}
		}

		public void OnClickPlayerFaceIcon()
		{
			foreach(cSupportPlayer info in m_SupportPlayer)
			{
				if( info.FaceIconButton == UIButton.current )
				{
					// The profile page is chosen by user id.
					CMenuMan.Instance.CurrentSect.CallMethod("OnClickPlayerPage", info.UserId);
				}
			}
		}
	}
}
