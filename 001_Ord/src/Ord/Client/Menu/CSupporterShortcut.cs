/*
 * Holds a jump target for the supporter shortcut button on the quest theater skip panel.
 * SetShortCut stores a section name and, for a real mode, puts that mode's text on the button
 * label. ClickShortCut records the press, and GetJumpSection hands back the section only after a
 * press. Clear resets both the press and the section.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	public class CSupporterShortcut : MonoBehaviour {

		//==========================================================
		// Static
		//==========================================================
		public static CSupporterShortcut GetInstance()
		{
			if( CMenuMan.Instance == null )
			{
				return null;
			}

			GameObject go = CMenuMan.Instance.GetGUIParts( "SharePartsPanel/Theater/UI_QuestTheater/SkipButtonPanel/UI_SupporterShortCut" );
			if( go == null )
			{
				return null;
			}
			return go.GetComponent<CSupporterShortcut>();
		}

		//==========================================================
		// Unity
		//==========================================================
		void Awake()
		{
		}

		void Start()
		{
		}

		void Update()
		{
		}

		//==========================================================
		// Method
		//==========================================================
		public void Clear()
		{
			m_bIsPush = false;
			SetShortCut( string.Empty, eMODE_NAME.NULL );
		}

		public void OpenShortCut( bool bDisplay )
		{
			gameObject.SetActive( bDisplay );
		}

		public void ClickShortCut()
		{
			m_bIsPush = true;
		}

		public string GetJumpSection()
		{
			// Until the button is pressed, callers get an empty string, so an empty result means
			// no jump.
			if( !m_bIsPush )
			{
				return string.Empty;
			}

			return m_sJumpSection;
		}

		public void SetShortCut( string sSectionName, eMODE_NAME eMode )
		{
			m_sJumpSection = sSectionName;

			// With eMODE_NAME.NULL the label keeps its current text; only the section is replaced.
			if( eMode != eMODE_NAME.NULL )
			{
				UILabel uiLabel = GetComponentInChildren<UILabel>();
				uiLabel.text = TextManager.Instance.GetText( eTEXT.MODE_NAME, (int)eMode );
			}
		}


		//==========================================================
		// member field
		//==========================================================
		private string m_sJumpSection = string.Empty;
		private bool m_bIsPush = false;
	}
}
