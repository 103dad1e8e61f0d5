/*
 * Shows the login bonus calendar: up to three pages of fourteen day slots, with the days already
 * collected marked. For a new bonus it also animates that day's slot and pops up a reward detail
 * box. OpenLoginBonus picks the page and sets the collected labels. PlayLoginBonus calls it, moves
 * the get effect onto the current day, fills the detail box from the reward master data and starts
 * StartAnimation. That coroutine and OnTapBackBlack share m_isDetailOpen and m_isCloseOk: the
 * first tap closes the detail box, and a later tap closes the window once the coroutine allows it.
 */
using System.Collections;
using UnityEngine;
using Ord.Common;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Sound;
using Ord.Client.Render.UI.SharePanel;

namespace Ord.Client.Render.UI.MenuParts
{
	public class CUILoginBonus : MonoBehaviour
	{
		/// <summary>
		/// Day slots per page. The page number is (getNo - 1) / 14 + 1.
		/// </summary>
		private const int LOGINBONUS_CYCLE = 14;

		//------------------------------------------------------------//

		private static CUILoginBonus s_instance;
		private Transform m_tItemRoot;
		private Transform m_tGetEffect;

		[SerializeField]
		private float m_OpenDetailViewWaitTime;

		[SerializeField]		
		private float m_CloseWaitTime;

		private bool m_isDetailOpen;
		private bool m_isCloseOk;

		/// <summary>
		/// Setting this switch in the inspector plays bonus DbgNo once on the next Update, and the
		/// switch then clears itself.
		/// </summary>
		public bool DbgSet;
		public int DbgNo;

		private int m_CurrentPage;

		//------------------------------------------------------------//

		public CUILoginBonus()
		{
		}

		//------------------------------------------------------------//

		public static CUILoginBonus Instance
		{
			get
			{
				if (s_instance == null)
				{
					// Found through the menu manager on first access and cached after that.
					s_instance = CMenuMan.Instance.GetGUIParts("MenuPanel/MenuParts/LoginBonusWindow").GetComponent<CUILoginBonus>();
					s_instance.Awake();
				}

				return s_instance;
			}
		}

		//------------------------------------------------------------//

		private void Awake()
		{
		}

		//------------------------------------------------------------//

		private void Update()
		{
			if (DbgSet)
			{
				DbgSet = false;
				PlayLoginBonus(DbgNo);
			}

			//戻るキー
			if (CBackButtonProcess.isPush)
			{
				OnTapBackBlack();
			}
		}

		//------------------------------------------------------------//
		public void OpenLoginBonus(int getNo)
		{
			MLoginBonusMasterData loginBonusData;
			// For an unknown bonus number loginBonusData stays null, and the window is left
			// untouched.
			MLoginBonusMaster.Instance.TryGetMasterData(getNo, out loginBonusData);

			if (loginBonusData == null)
			{
				return;
			}

			gameObject.SetActive(true);
			// 3D camera control stays off until OnTapBackBlack closes the window.
			CMenuMan.Instance.Set3DCameraControl(false);

			CSoundMan.Play ("SE_b_0089");

			transform.FindChild("LoginChallenge/Page1").gameObject.SetActive(false);
			transform.FindChild("LoginChallenge/Page2").gameObject.SetActive(false);
			transform.FindChild("LoginChallenge/Page3").gameObject.SetActive(false);

			// For example, getNo 20 gives 19 / 14 + 1 = page 2. Day 14 stays on page 1, and day 28
			// is the last day of page 2.
			m_CurrentPage = (getNo - 1) / LOGINBONUS_CYCLE + 1;
			m_tItemRoot = transform.FindChild("LoginChallenge/Page" + m_CurrentPage.ToString()).transform;
			m_tItemRoot.gameObject.SetActive(true);

			// The effect is looked up only once, under whichever page is open at that moment, and
			// reused afterwards. PlayLoginBonus reparents it onto a day slot.
			m_tGetEffect = m_tGetEffect ?? m_tItemRoot.FindChild("GetEffect").transform;

			for (int i = 0; i < LOGINBONUS_CYCLE; i++)
			{
				// All fourteen labels are cleared before the collected days are marked again.
				m_tItemRoot.FindChild(string.Format("Day{0:D2}/GetLabel", i + 1)).gameObject.SetActive(false);
			}

			m_tGetEffect.gameObject.SetActive(false);

			m_isDetailOpen = false;
			// When the window is opened without the animation, it can be dismissed on the first
			// tap.
			m_isCloseOk = true;

			if (getNo > LOGINBONUS_CYCLE)
			{
				// Converts the number to a day within its page. getNo 20 on page 2 becomes 6, so
				// Day01 to Day06 get their labels.
				getNo -= LOGINBONUS_CYCLE * (m_CurrentPage - 1);
			}

			for (int i = 0; i < getNo; i++)
			{
				m_tItemRoot.FindChild(string.Format("Day{0:D2}/GetLabel", i + 1)).gameObject.SetActive(true);
			}
		}

			
		//------------------------------------------------------------//

		public void PlayLoginBonus(int getNo)
		{
			MLoginBonusMasterData loginBonusData;
			MLoginBonusMaster.Instance.TryGetMasterData(getNo, out loginBonusData);

			if (loginBonusData == null)
			{
				return;
			}

			OpenLoginBonus (getNo);

			if (getNo > LOGINBONUS_CYCLE)
			{
				getNo -= LOGINBONUS_CYCLE * (m_CurrentPage - 1);
			}

			// Today's label is hidden again so that the get effect, moved onto this slot, stands
			// in its place.
			m_tItemRoot.FindChild(string.Format("Day{0:D2}/GetLabel", getNo)).gameObject.SetActive(false);

			m_tGetEffect.parent = m_tItemRoot.FindChild(string.Format("Day{0:D2}", getNo)).transform;
			m_tGetEffect.localPosition = Vector3.zero;
			m_tGetEffect.localScale = Vector3.one;
			m_tGetEffect.gameObject.SetActive(true);

			//報酬情報詳細画面
			MRewardTableMasterData rewardTableData;
			// Takes the first reward row whose Reward_id matches the bonus's reward set, so at
			// least one row must match. Its ID then fetches the full record.
			MRewardTableMasterData[] rewardTableDatas = MRewardTableMaster.Instance.FindData(x => x.Reward_id == loginBonusData.Reward_set_login);
			MRewardTableMaster.Instance.TryGetMasterData(rewardTableDatas[0].ID, out rewardTableData);
			
			Transform windowRoot = transform.FindChild("LoginChallenge/ChallengeDetail").transform;

			UILabel detailLabel = windowRoot.FindChild("Label").GetComponent<UILabel>();
			UISprite iconIcon = windowRoot.FindChild("Item/IconTexture").GetComponent<UISprite>();
			GameObject iconUnit = windowRoot.FindChild("Item/Unit").gameObject;
			iconIcon.gameObject.SetActive(false);
			iconUnit.gameObject.SetActive(false);

			// Categories not listed here leave both icons hidden and the label text unchanged.
			switch (rewardTableData.Categoly)
			{
			case (int)Ord.Common.Enum.eREWARD_CATEGORY.CURRENCY:
			case (int)Ord.Common.Enum.eREWARD_CATEGORY.USEABLE_ITEM:
				iconIcon.gameObject.SetActive(true);
				detailLabel.text = CRenderDef.GetItemNo2ItemName(rewardTableData.Name_reward) + " x " + rewardTableData.Num_rewards.ToString();
				iconIcon.spriteName = CRenderDef.GetItemNo2Name(rewardTableData.Name_reward);
				break;
			case (int)Ord.Common.Enum.eREWARD_CATEGORY.ARC_BELLY:
				iconIcon.gameObject.SetActive(true);
				detailLabel.text = TextManager.Instance.GetText(eTEXT.ITEM_NAME, 325) + " x " + rewardTableData.Num_rewards.ToString();
				iconIcon.spriteName = "ArcBerry";
				break;
			case (int)Ord.Common.Enum.eREWARD_CATEGORY.SUMMON_STONE:
				iconIcon.gameObject.SetActive(true);
				detailLabel.text = TextManager.Instance.GetText(eTEXT.ITEM_NAME, 539) + " x " + rewardTableData.Num_rewards.ToString();
				iconIcon.spriteName = "Summon_Stone_001";
				break;
			case (int)Ord.Common.Enum.eREWARD_CATEGORY.EVENT_TOKEN:
				iconIcon.gameObject.SetActive(true);
				detailLabel.text = TextManager.Instance.GetText(eTEXT.ITEM_NAME, 487) + " x " + rewardTableData.Num_rewards.ToString();
				iconIcon.spriteName = "Token_Icon";
				break;
			case (int)Ord.Common.Enum.eREWARD_CATEGORY.SUB_TITLE:
				MPlayerTitleMasterData data;
				MPlayerTitleMaster.Instance.TryGetMasterData(rewardTableData.Name_reward, out data);
				detailLabel.text = TextManager.Instance.GetText(eTEXT.ITEM_NAME, 100) + TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, data.ID);

				iconIcon.gameObject.SetActive(true);
				iconIcon.spriteName = "NickName_Icon";
				break;
			case (int)Ord.Common.Enum.eREWARD_CATEGORY.CARD:
				detailLabel.text = TextManager.Instance.GetText(eTEXT.UNIT_NAME, rewardTableData.Name_reward);
				iconUnit.gameObject.SetActive(true);
				iconUnit.GetComponent<CUIUnitDisp>().SetUnitInfo(rewardTableData.Name_reward, CUIUnitDetails.eDETAILSTYPE.ALLUNIT, null);
				break;
			}

			StartCoroutine(StartAnimation());
		}

		/// <summary>
		/// 演出本体
		/// </summary>
		IEnumerator StartAnimation()
		{
			// Taps do nothing until the detail box has opened and been closed by a tap, and
			// m_CloseWaitTime has passed.
			m_isCloseOk = false;
			m_isDetailOpen = false;

			yield return new WaitForSeconds(m_OpenDetailViewWaitTime);

			RewardDetailOpen();

			// Polls once per frame until RewardDetailClose clears the flag.
			while (m_isDetailOpen)
			{
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForSeconds(m_CloseWaitTime);
			
			m_isCloseOk = true;
		}

		private void RewardDetailOpen()
		{
			m_isDetailOpen = true;
			transform.FindChild("LoginChallenge/ChallengeDetail").gameObject.SetActive(true);

			CSoundMan.Play("SE_m_0013");
		}

		private void RewardDetailClose()
		{
			m_isDetailOpen = false;
			transform.FindChild("LoginChallenge/ChallengeDetail").gameObject.SetActive(false);
		}

		public void OnTapBackBlack()
		{
			// A tap first closes the detail box. The window itself closes only when m_isCloseOk is
			// set, and camera control is then restored.
			if (m_isDetailOpen)
			{
				RewardDetailClose();
			}
			else if (m_isCloseOk)
			{
				gameObject.SetActive(false);
				CMenuMan.Instance.Set3DCameraControl(true);
			}
		}
	}
}
