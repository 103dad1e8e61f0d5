/*
 * Base view for the personal result section. Awake caches the rematch panel, the header skip
 * button and the achievement text from the result root, then resets them: rematch hidden, skip
 * shown, achievements cleared, end flags false. ExitPersonalResultSection does the reverse,
 * showing rematch and hiding skip. Missions are queued with AddMissionData and shown with
 * SetMissionData.
 */
using UnityEngine;


#region Ord Namespace
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Component;
using Ord.Client;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Menu;
#endregion


namespace Ord.Client.Menu
{
	public class CBattleResultPersonalBase : MonoBehaviour
	{
		private CAchievementText m_cAchievementText = null;
		

		protected GameObject	m_goSkipButton		= null;

		protected bool		m_EndAnimation		= false;

		
		protected bool		m_bEndValueSet		= false;


		private GameObject m_goRematchRoot = null;

		protected void Awake()
		{
			var rObj = CBattleResultManager.Instance.ResultRootObj;
			
			m_goRematchRoot	= rObj.transform.FindChild("Personal/Rematch").gameObject;

			m_goSkipButton	= rObj.transform.FindChild("Header/SkipButton").gameObject;

			m_cAchievementText = rObj.transform.FindChild("Personal/Achievement").GetComponent<CAchievementText>();

			ResetPersonalResultView();
		}
		
		protected void ResetPersonalResultView()
		{
			m_goRematchRoot.SetActive( false );

			m_goSkipButton.SetActive( true );

			m_cAchievementText.ResetData();

			m_EndAnimation		= false;

			m_bEndValueSet		= false;
		}

		/// <summary>
		/// When rematch is refused the button is disabled, its label takes the disabled color, and
		/// the tap hint on the return button is shown instead.
		/// </summary>
		public void ExitPersonalResultSection( bool rematchOk = true )
		{
			m_goRematchRoot.transform.FindChild("RematchButton").GetComponent<UIButton>().isEnabled = rematchOk;
			if( rematchOk == true ){
				m_goRematchRoot.transform.FindChild("RematchButton/Label").GetComponent<UILabel>().color = Color.white;
			} else {
				m_goRematchRoot.transform.FindChild("RematchButton/Label").GetComponent<UILabel>().color = m_goRematchRoot.transform.FindChild("RematchButton").GetComponent<UIButton>().disabledColor;
			}
			m_goRematchRoot.transform.FindChild("ReturnButton/UI_FingerTap").gameObject.SetActive( !rematchOk );
			m_goRematchRoot.SetActive( true );

			m_goSkipButton.SetActive( false );
		}

		public void AddMissionData( string missionTitle, int id, bool isComplete = false )
		{
			m_cAchievementText.AddAchievementData( missionTitle, id, isComplete );
		}

		protected void SetMissionData()
		{
			m_cAchievementText.SetAchievementData();
		}

	}

}
