/*
 * Runs the player search screen. On bind it switches the menu to the home-town view, locks camera
 * movement and fades in. On leaving it unlocks the camera, re-enables the header buttons and hides
 * the search UI root. Initialize wires the decision button to OnClickSearch, which hands the
 * search to the CRivalPlayerSearch component. Back and home close an open detail view first.
 */
using UnityEngine;

using Ord.Common;
using Ord.Client;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_PlayerSearch")]
	public class CSect_PlayerSearch : CSect_Base
	{

		private CRivalPlayerSearch		m_cRivalPlayerSearch;
		private Transform		m_tUIRoot;
		
		protected override void GUITable()
		{
			m_pData = new CUIPartsData[] {
				new CUIPartsData( CTrs.T("戻る"),		"BackButton",	"OnClickBack",		null ),
				new CUIPartsData( CTrs.T("ホーム"),	"HomeButton",	"OnClickHome",	null ),
			};
		}
		
		public override void  OnBind()
		{
			base.OnBind();

			// s_bNoFade is set before SetHomeTown(true), and this section then runs its own
			// FadeIn(0.2f).
			CHomeTown.s_bNoFade = true;
			CMenuMan.Instance.SetHomeTown( true );

			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
			CMenuMan.Header.HomeButton.SetActive( true );
			CMenuMan.Header.HelpButton.SetActive( false );

			CFadeManager.FadeIn( 0.2f );
		}
		
		public override void OnSeparate()
		{
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);

			base.OnSeparate();
			
			if ( CMenuMan.Header.HomeButton != null )
			{
				CMenuMan.Header.HomeButton.SetActive( true );
			}
			if ( CMenuMan.Header.HelpButton != null )
			{
				CMenuMan.Header.HelpButton.SetActive( true );
			}

			// Hides the root found in Initialize; m_tUIRoot is assigned nowhere else.
			m_tUIRoot.gameObject.SetActive( false );
		}

		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();
			Initialize();
		}
		
		private void Initialize()
		{
			m_cRivalPlayerSearch		= m_oMyPrefabs[ 0 ].GetComponent<CRivalPlayerSearch>();
			m_cRivalPlayerSearch.Initialize();

			// UI_RivalPlayerSearch is made active here. EventDelegate.Set replaces the
			// DecisionButton click handlers with OnClickSearch.
			m_tUIRoot	= m_oMyPrefabs[ 0 ].transform.FindChild("UI_RivalPlayerSearch");
			m_tUIRoot.gameObject.SetActive( true );

			EventDelegate.Set		( m_tUIRoot.FindChild("DecisionButton").GetComponent<UIButton>().onClick, OnClickSearch );
			
		}

		public override void Update()
		{
			base.Update();
		}

		public override string Caption()
		{
			return CTrs.T( TextManager.Instance.GetText(eTEXT.HOMETOWN, 38 ) );
		}
		
		public override string[] MyPrefabName()
		{
			return new string[]{
				"MenuPanel/Rival_PlayerSearch",
			};
		}
		
		
		
		public void OnClickBack()
		{
			// With the detail view open, back only closes it and stays in this section. Otherwise
			// it returns to CSect_RivalMenu.
			if ( m_cRivalPlayerSearch.isDetailView() )
			{
				CHomeTown_PlayerPage.SimpleClose();
			}
			else
			{
				OnClickJumpSect("CSect_RivalMenu");
			}
		}
		public void OnClickHome()
		{
			// Home closes an open detail view first and then always goes to the main menu.
			if ( m_cRivalPlayerSearch.isDetailView() )
			{
				CHomeTown_PlayerPage.SimpleClose();
			}
			else
			{
			}

			OnClickJumpSect(Sect_MainMenu);
		}

		public void OnClickSearch()
		{
			// Ignored while IsOnline2 is set, so neither the search nor its sound runs.
			if ( CCLConnect.Instance.IsOnline2 )	return;
			
			m_cRivalPlayerSearch.OnClickSearch();

			Sound.CSoundMan.Play("SE_c_0002");
		}



		protected override void	CreateUIParts()
		{
			base.CreateUIParts();
			
			PartsOff();
		}


		/// <summary>
		/// 不必要パーツをオフにする
		/// </summary>
		private void PartsOff()
		{

		}
	}
}
