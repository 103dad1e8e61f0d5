namespace Ord.Client.Menu
{
	using HutongGames.PlayMaker;
	using HutongGames.PlayMaker.Actions;

	using System;
	using System.Collections;

	using UnityEngine;

	using Ord.Client.Battle;
	using Ord.Client.Common;
	using Ord.Client.Render;
	using Ord.Client.Render.Header;
	using Ord.Client.Render.UI.ShareParts;
	using Ord.Client.Render.UI.SystemPanel;
	using Ord.Client.Sound;
	using Ord.Common;
	using Ord.Common.Enum;

	using HashTable = System.Collections.Hashtable;

	public class CSect_BattleBase : CSect_Base
	{
		public void ExitBattleWorld()
		{
			// World and event battles need no extra teardown here; practice leaves the quest and
			// goes to the deck screen; single play hands exit to the quest component.
			switch ( CMenuMan.Instance.BattleMode )
			{
				case eBATTLEMODE.WORLD:
				case eBATTLEMODE.EVENT:
					{
						break;
					}
				case eBATTLEMODE.TRAINING:
					{
						CCLConnect.Instance.ExitQuest();

						CMenuMan.Instance.SetBattleScene( false );
						CMapMan.Instance.GameStop();

						CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_DeckOrganize");

						break;
					}
				case eBATTLEMODE.SINGLE:
					{
						// Expects the quest panel to exist under the root GUI; if missing,
						// FindChild returns null and this throws.
						CMenuMan.Instance.RootGUI.transform.FindChild( "MenuPanel/Quest" ).GetComponent<CQuest>().QuestExit();

						break;
					}
			}
		}
	}

	/// <summary>
	/// ワールドランキングマッチで戦闘中
	/// </summary>
	[OrdMenuResist( "CSect_BattleWorld" )]
	public class CSect_BattleWorld : CSect_BattleBase
	{
		public CSect_BattleWorld() : base()
		{
		}

		// ページテーブル
		protected override void GUITable()
		{
			m_pData = null;
		}
		
		public override string Caption()
		{
			return string.Empty;
		}

		/// <summary>
		/// Subclasses can return false to hold the screen when the game shuts down.
		/// </summary>
		protected virtual bool CanShutdown()
		{
			return true;
		}

		public override void Update()
		{
			base.Update();

			// A network error is checked first and wins over a finished game.
			if ( CCLConnect.Instance.IsNetworkError() ) {
				OnClickJumpSect( "CSect_NetworkError" );
				return;
			}

			if( CanShutdown() && CMapMan.Instance.IsShutdownGame() ) {
				OnClickJumpSect( "CSect_BattleResult1" );
			}
		}
		
		/// <summary>
		/// バインド時の処理
		/// </summary>
		public override void OnBind()
		{
			base.OnBind();

			// Quest battles reset the event score and BP before showing the battle scene; world
			// and event battles save a relay point and load the battle scene.
			if ( CMenuMan.Instance.IsQuest() ) {
				// クエストバトルの処理.
				CQuestResult.EventScoreClear();
				CQuestResult.s_iBP = 0;
				CMenuMan.Instance.QuestRoot.SetActive( true );
				CMenuMan.Instance.SetBattleScene( true );
			} else
			if (CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING)
			{
				// 練習試合の処理. The battle is seen through the battle's camera (the deck's screen left no 3D
				// camera on, and the battle's start looks for the main one), as the quest's battle section does.
				CMenuMan.Instance.Set3DCamera( CMenuMan.eCAMERATYPE.BATTLEFIELD );
				CMenuMan.Instance.SetBattleScene(true);
			} else {

				// ヘルプUI開いておいてチュートリアル始める
				if ( CMenuMan.Instance.BattleMode == eBATTLEMODE.WORLD && CDebugParam.Instance.BattleGuide.GuideOn ) {
					CMenuMan.Instance.QuestRoot.SetActive(true);
				}

				CLocalSaveData.SaveRelayPoint( "WorldBattle" );
				CFadeManager.FadeOut( 0.0f, null, null );

				CMenuMan.Instance.SetBattleSceneLoad();
			}
		}

		/// <summary>
		/// セパレート時の処理
		/// </summary>
		public override void OnSeparate()
		{
			CMapMan.Instance.GameStop();

			// Hides the quest root only in the case that OnBind turned it on for the guide.
			if ( CMenuMan.Instance.BattleMode == eBATTLEMODE.WORLD && CDebugParam.Instance.BattleGuide.GuideOn ) {
				if( CMenuMan.Instance.QuestRoot != null )
					CMenuMan.Instance.QuestRoot.SetActive(false);
			}

			base.OnSeparate();
		}
	}

	/// <summary>
	/// クエストメニュー (ワールドマップ）
	/// </summary>
	[OrdMenuResist( "CSect_BattleQuest" )]
	public class CSect_BattleQuest : CSect_BattleBase
	{
		// クエスト
		CQuest m_cQuest = null;
		string m_sJumpSectName = null;
		bool m_bHelpMode = false;

		
		public CSect_BattleQuest() : base()
		{
		}


		/// <summary>
		/// 画面上部ボタンの定義
		/// </summary>
		/// 
		protected override void GUITable()
		{
			m_pData = new CUIPartsData[] {
				new CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSectBack" , "CSect_BattleMode" ),
				new CUIPartsData( CTrs.T("ヘルプ"), "HelpButton", "OnClickBattleModeHelp", null ),
				new CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome", Sect_MainMenu)
			};
		}
		
		
		/// <summary>
		/// ページ最上部の表記.
		/// </summary>
		public override string Caption()
		{
			return CTrs.T( TextManager.Instance.GetText(eTEXT.HOMETOWN, 4));
		}


		/// <summary>
		/// 使用するUIプレハブの名前
		/// </summary>
		public override String[] MyPrefabName()
		{
			return new String[1] {
				"MenuPanel/Quest"
			};
		}


		/// <summary>
		/// バインド時の処理
		/// </summary>
		public override void OnBind()
		{
			base.OnBind();

			m_bHelpMode = false;
			CMenuMan.Header.RootObj.SetActive( true );

			CMenuMan.Instance.SetWorldMap( true );
		}


		/// <summary>
		/// セパレート時の処理
		/// </summary>
		public override void OnSeparate()
		{
			m_cQuest = null;
			base.OnSeparate();
		}


		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();

			if ( m_cQuest == null ) {
				// The quest component is fetched on the first Update after bind, since the prefab
				// is not ready earlier.
				m_cQuest = m_oMyPrefabs[0].GetComponent<CQuest>();
				m_cQuest.m_bBackButton = false;
			} else
			if ( !m_bHelpMode ) {
				if ( m_cQuest.m_bJumpSect ) {
					m_cQuest.m_bFade = false;
					OnClickJumpSect( "CSect_BattleQuest2" );
				} else
				if ( m_cQuest.m_bBackHome ) {
					// Target set by the back or home header button; both run the same hometown
					// exit.
					OnClickJumpSect( m_sJumpSectName );
				}
			}

			// Help mode ends when the tutorial FSM stops playing.
			if ( m_bHelpMode && !CTutorial.Instance.m_bTutorialPlay )
			{
				m_cQuest.SetHelpMode( false );
				m_bHelpMode = false;
			}
			
		}
		
		/// <summary>
		/// アクション
		/// ヘッダーから予め設定した戻るボタンを押した時に呼ばれる.
		/// </summary>
		public void OnClickJumpSectBack( string sectName )
		{
			// Ignored while the quest component is busy or help is open, so no second exit starts.
			if( m_cQuest.m_bButtonAct || m_bHelpMode ) {
				return;
			}

			m_sJumpSectName = sectName;
			m_cQuest.BackHometown();
			m_cQuest.m_bBackButton = true;
		}

		/// <summary>
		/// アクション
		/// ヘッダーから予め設定した戻るボタンを押した時に呼ばれる.
		/// </summary>
		public void OnClickJumpSectBackHome(string sectName)
		{
			if (m_cQuest.m_bButtonAct || m_bHelpMode) {
				return;
			}

			m_sJumpSectName = sectName;
			m_cQuest.BackHometown();
			m_cQuest.m_bBackButton = true;
		}


		/// <summary>
		/// 年代変更ボタンを押した時
		/// </summary>
		public void OnClickAgeChange()
		{
			if (m_cQuest.m_bButtonAct || m_bHelpMode) {
				return;
			}

			m_cQuest.m_bBackButton = true;
			m_cQuest.ChangeAge();
		}


		/// <summary>
		/// バトルモードヘルプを押した時
		/// </summary>
		public void OnClickBattleModeHelp()
		{
			// Help is refused once a back action has started.
			if ( m_cQuest.m_bBackButton ) {
				return;
			}

			m_cQuest.SetHelpMode( true );
			CTutorial.Instance.StartPlaymakerFSM( "WorldMapHelp", null, true, true );
			m_bHelpMode = true;
		}
	}


	[OrdMenuResist( "CSect_BattleQuest2" )]
	public class CSect_BattleQuest2 : CSect_BattleBase
	{
		// クエスト
		CQuest m_cQuest = null;

		public CSect_BattleQuest2() : base()
		{
		}


		/// <summary>
		/// 画面上部ボタンの定義
		/// </summary>
		/// 
		protected override void GUITable()
		{
			m_pData = new CUIPartsData[] {
				new CUIPartsData( CTrs.T("戻る")  , "BackButton", "OnClickJumpChapter" ),
				new CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBack" ),
			};
		}
		



		/// <summary>
		/// ページ最上部の表記.
		/// </summary>
		public override string Caption()
		{
			return CTrs.T( TextManager.Instance.GetText(eTEXT.HOMETOWN, 25));
		}


		/// <summary>
		/// 使用するUIプレハブの名前
		/// </summary>
		public override String[] MyPrefabName()
		{
			return new String[2] {
				"MenuPanel/Quest",
				"MenuPanel/Quest/SelectChapter"
			};
		}


		/// <summary>
		/// バインド時の処理
		/// </summary>
		public override void OnBind()
		{
			base.OnBind();
			// Back from a quest's result the header, which the battle hid, shows its back and home buttons again.
			CMenuMan.Header.RootObj.SetActive( true );
			// チュートリアル固定の表示猶予メッセージに合わせてヘルプボタンを邪魔にならないように隠す
			CMenuMan.Header.HelpButton.SetActive(false);
		}

		public override void OnSeparate()
		{
			base.OnSeparate();

			// Header may already be gone during teardown, so it is null-checked.
			if( CMenuMan.Header != null && CMenuMan.Header.HelpButton != null ) {
				CMenuMan.Header.HelpButton.SetActive(true);
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();

			if ( m_cQuest == null ) {
				m_cQuest = m_oMyPrefabs[0].GetComponent<CQuest>();
			} else if ( m_cQuest.m_bJumpSect ) {
				OnClickJumpSect( "CSect_BattleQuest" );
			} else if( m_cQuest.m_bGoQuestBattle ) {
				// Cleared before the jump so the quest battle screen is entered only once.
				m_cQuest.m_bGoQuestBattle = false;
				OnClickJumpSect( "CSect_BattleQuest3" );
			} else if ( m_cQuest.m_bBackHome ) {
				OnClickJumpSect( Sect_MainMenu );
			}

		}

		/// <summary>
		/// アクション
		/// 戻るボタンを押した時に呼ばれる.
		/// </summary>
		public void OnClickJumpChapter()
		{
			// Back is blocked while the component is busy or the quest-clear state is showing.
			if( m_cQuest.m_bButtonAct || m_cQuest.m_eQuestState == CQuest.eQUESTSTATE.QUESTCLEAR ) {
				return;
			}

			m_cQuest.m_bBackButton = true;
			m_cQuest.BackChapter();

		}

		/// <summary>
		/// アクション
		/// ヘッダーから予め設定した戻るボタンを押した時に呼ばれる.
		/// </summary>
		public void OnClickJumpSectBack()
		{
			if( m_cQuest.m_bButtonAct || m_cQuest.m_eQuestState == CQuest.eQUESTSTATE.QUESTCLEAR ) {
				return;
			}

			m_cQuest.BackHometown();
			m_cQuest.m_bBackButton = true;

		}
		
	}
	
	[OrdMenuResist( "CSect_BattleQuest3" )]
	public class CSect_BattleQuest3 : CSect_BattleBase
	{
		CQuest m_cQuest = null;
		

		public CSect_BattleQuest3() : base()
		{
		}


		/// <summary>
		/// ページ最上部の表記.
		/// </summary>
		public override string Caption()
		{
			return CTrs.T( TextManager.Instance.GetText(eTEXT.HOMETOWN, 25));
		}


		/// <summary>
		/// 使用するUIプレハブの名前
		/// </summary>
		public override String[] MyPrefabName()
		{
			return new String[2] {
				"MenuPanel/Quest",
				"MenuPanel/Quest/UI_QuestDetail"
			};
		}


		/// <summary>
		/// 画面上部ボタンの定義
		/// </summary>
		/// 
		protected override void GUITable()
		{
			m_pData = new CUIPartsData[] {
				new CUIPartsData( CTrs.T("戻る")  , "BackButton", "OnClickJumpStory" ),
				new CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBack" ),
				new CUIPartsData( CTrs.T("部隊確認"), "MenuPanel/Quest/UI_QuestDetail/DeckConfirm", "OnClickDeck" ),
				new CUIPartsData( CTrs.T("ミッション確認"), "MenuPanel/Quest/UI_QuestDetail/MissionConfirm", "OnClickMission" ),
				new CUIPartsData( CTrs.T("出撃"), "MenuPanel/Quest/UI_QuestDetail/SortieSprite", "OnClickJumpBattle" ),
				new CUIPartsData( CTrs.T("戻る"), "MenuPanel/Quest/UI_QuestDetail/OtherHit", "OnClickJumpStoryBG" ),
				new CUIPartsData( CTrs.T("部隊確認02"), "MenuPanel/Quest/UI_QuestDetail02/DeckConfirm", "OnClickDeck" ),
				new CUIPartsData( CTrs.T("ミッション確認02"), "MenuPanel/Quest/UI_QuestDetail02/MissionConfirm", "OnClickMission" ),
				new CUIPartsData( CTrs.T("出撃02"), "MenuPanel/Quest/UI_QuestDetail02/SortieSprite", "OnClickJumpBattle" ),
				new CUIPartsData( CTrs.T("戻る02"), "MenuPanel/Quest/UI_QuestDetail02/OtherHit", "OnClickJumpStoryBG" ),
				new CUIPartsData( CTrs.T("購入素材02"), "MenuPanel/Quest/UI_QuestDetail02/Material/Dismantling", "OnClickOpenQuestMaterial" ),
				new CUIPartsData( CTrs.T("エナジーボトル購入02"), "MenuPanel/Quest/UI_QuestDetail02/Material/Energy_Bottle", "OnClickBuyEnergyBottle" ),
				new CUIPartsData( CTrs.T("購入GP02"), "MenuPanel/Quest/UI_QuestDetail02/GP/Dismantling", "OnClickOpenQuestGP" ),
			};
		}
		
		public void OnClickOpenQuestMaterial()
		{
			m_cQuest.OpenQuestMaterial();
		}

		public void OnClickBuyEnergyBottle()
		{
			m_cQuest.BuyEnergyBottle();
		}

		public void OnClickOpenQuestGP()
		{
			m_cQuest.OpenQuestGP();
		}
		
		public override void OnBind()
		{
			base.OnBind();
			// チュートリアル固定の表示猶予メッセージに合わせてヘルプボタンを邪魔にならないように隠す
			CMenuMan.Header.HelpButton.SetActive(false);
		}

		public override void OnSeparate()
		{
			base.OnSeparate();

			if( CMenuMan.Header != null && CMenuMan.Header.HelpButton != null ) {
				CMenuMan.Header.HelpButton.SetActive(true);
			}

			m_cQuest = null;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();

			if ( m_cQuest == null ) {
				m_cQuest = m_oMyPrefabs[0].GetComponent<CQuest>();
				// Detail setup runs once per bind; m_bGoBattle is reset so the sortie button works
				// again.
				m_cQuest.SetQuestDetailsFirst();
				m_cQuest.m_bGoBattle = false;
				CTutorial.Instance.CheckIconSorty();
			} else if(m_cQuest.m_bJumpSect) {
				OnClickJumpSect( "CSect_BattleQuest2" );
			} else if (m_cQuest.m_bGoQuestBattle) {
				// With the debug quest-battle skip on, the battle is skipped and the result screen
				// opens at once.
				if ( !CDebugParam.Instance.QuestBattleSkip ) {

					// With the scene merger the jump waits until the map is loaded; without it,
					// for the quest's own map-load flag, which is then reset.
					if ( CSceneMerger.Instance != null )
          			{
          				if( !CMenuMan.Instance.IsLoadingMap() )
          				{
						    CMenuMan.Instance.SetFacilityRoot( true );
						    m_cQuest.m_bGoQuestBattle = false;
						    CLoadingScreen.Instance.SetOpekoAdvice( false, true );
						    OnClickJumpSect( "CSect_BattleQuest4" );
						}
					}
					else if( m_cQuest.m_bLoadQuestMapComp )
					{
						m_cQuest.m_bGoQuestBattle = false;
						m_cQuest.m_bLoadQuestMapComp = false;
						CLoadingScreen.Instance.SetOpekoAdvice( false, true );
						OnClickJumpSect( "CSect_BattleQuest4" );
					}
				} else {
					CFadeManager.FadeIn( 0.2f, null, null );
					OnClickJumpSect( "CSect_QuestResult2" );
					m_cQuest.m_bGoQuestBattle = false;
				}
			} else if ( m_cQuest.m_bBackHome ) {
				OnClickJumpSect( Sect_MainMenu );
			}

		}

		/// <summary>
		/// アクション
		/// ストーリージャンプ
		/// </summary>
		public void OnClickJumpStory()
		{
			if( m_cQuest.m_bGoBattle ) {
				return;
			}

			m_cQuest.m_bBackButton = true;
			m_cQuest.BackStory();
		}

		/// <summary>
		/// アクション
		/// ストーリーBG部分ジャンプ
		/// </summary>
		public void OnClickJumpStoryBG()
		{
			if( m_cQuest.m_bGoBattle ) {
				return;
			}
			CSoundMan.Play( "SE_c_0002" );
			m_cQuest.m_bBackButton = true;
			m_cQuest.BackStory();
		}

		/// <summary>
		/// アクション
		/// ヘッダーから予め設定した戻るボタンを押した時に呼ばれる.
		/// </summary>
		public void OnClickJumpSectBack()
		{
			if( m_cQuest.m_bGoBattle ) {
				return;
			}

			m_cQuest.BackHometown();
			m_cQuest.m_bBackButton = true;

		}

		/// <summary>
		/// 出撃ボタンを押した時
		/// </summary>
		public void OnClickJumpBattle()
		{
			// m_bGoBattle locks out the other buttons until the next bind.
			if( m_cQuest.m_bGoBattle ) {
				return;
			}

			m_cQuest.CheckLobiApproval();
			m_cQuest.m_bGoBattle = true;
		}
		/// <summary>
		/// 部隊確認を押した時
		/// </summary>
		public void OnClickDeck()
		{
			m_cQuest.QuestTroopsOpen();
		}

		/// <summary>
		/// ミッション確認を押した時
		/// </summary>
		public void OnClickMission()
		{
			m_cQuest.QuestMissionOpen();
		}

		/// <summary>
		/// 難易度変更を押した時
		/// </summary>
		public void ChangeDifficulty(string buttonName)
		{
			if( m_cQuest.m_bGoBattle ) {
				return;
			}

			if( buttonName == "Right" ) {
				m_cQuest.ChangeDifficulty( true );
			} else {
				m_cQuest.ChangeDifficulty( false );
			}
		}
		

	}

	/// <summary>
	/// クエストメニュー（戦闘中）
	/// </summary>
	[OrdMenuResist( "CSect_BattleQuest4" )]
	public class CSect_BattleQuest4 : CSect_BattleBase
	{
		public CSect_BattleQuest4() : base()
		{
		}
		
		/// <summary>
		/// ページ最上部の表記.
		/// </summary>
		public override string Caption()
		{
			return CTrs.T( "クエストバトル戦闘中" );
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			base.Update();

			// 戦闘終了.
			if ( CMapMan.Instance.IsShutdownGame() ) {
				OnClickJumpSect( "CSect_QuestResult2" );
			}
		}

		/// <summary>
		/// セパレート時の処理
		/// </summary>
		public override void OnSeparate()
		{
			// マルチパネルプレイマデータの初期化.
			if ( CMenuMan.Instance != null && CMenuMan.Instance.QuestRoot != null ) {
				CTheaterWindow theater = CMenuMan.Instance.QuestRoot.GetComponent<CTheaterWindow>();
				if ( theater != null ) {
					theater.Finalize_PlayMaker();
				}
			}

			CActDeckEditUIOnOff.ResetUI();

			base.OnSeparate();

			// The game field is ended even on restart; only reactivating the quest root is skipped
			// then.
			CCLConnect.Instance.EndGameField();

			// リスタートする時は行わない.
			if ( CMenuMan.Instance.StopPlaymode ) {
				return;
			}
			
			CMenuMan.Instance.QuestRoot.SetActive( true );
		}

		/// <summary>
		/// バインド時の処理
		/// </summary>
		public override void OnBind()
		{
			// Everything is prepared before base.OnBind, unlike other sections that call base
			// first.
			CLobiRecController.Instance.OnBattleStart();

			CQuestResult.EventScoreClear();
			CQuestResult.s_iBP = 0;
			CMenuMan.Instance.QuestRoot.SetActive( true );
			CMenuMan.Instance.SetBattleScene( true );

			CLocalSaveData.SaveRelayPoint( "QuestBattle" );
			CMenuMan.Instance.Set3DCamera( CMenuMan.eCAMERATYPE.BATTLEFIELD );

			base.OnBind();
		}

	}

}
