/*
 * Runs the stamp settings screen. Leaving by Back or Home first calls cCollectionEmotion.Submit
 * and sets m_bWaitConnectEmotion plus a route flag. Update waits until IsOnline is false and then
 * runs JumpSectBack or JumpSectBackHome. While the screen is bound, the view controller's
 * m_areaLimitBounce is forced to 1. OnSeparate restores it from the value saved in OnBind.
 */
using Ord.Client.Menu;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CollectionEmotion")]
    public class CSect_CollectionEmotion : CSect_Base {
        CCollectionEmotion cCollectionEmotion;
		string m_sJumpSectName;

		bool m_bWaitConnectEmotion;		// スタンプ通信待ちか
		bool m_bStandBackHome;			// ホームに戻るボタンを押したか
		bool m_bStandBack;				// バックボタンを押したか
		
		float m_fBounceBackup;			// 移動限界まで行くとダルまるバウンドを無くす用


		// UIテーブルを指定
		protected override void GUITable()
		{
			m_pData = new CSect_Base.CUIPartsData[]
			{
				new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectBack", "CSect_CollectionMenu"),
				new CSect_Base.CUIPartsData(CTrs.T("ヘルプ"), "HelpButton", "OnClickHelp", null),
				new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome", null),
			};
		}
		
		public override string Caption() {
			string sKey = TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 68);
			return CTrs.T(sKey);
		}
		
		public override string[] MyPrefabName() { return new string[] { "MenuPanel/Emotion" }; }
		
		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();
			InitializeCollectionEmotion();
		}
		
		// 表示開始
		public override void OnBind()
		{
			base.OnBind();
			
			// 移動限界を取得後、1で上書き
			m_fBounceBackup = CMenuMan.Instance.ViewController.m_areaLimitBounce;
			CMenuMan.Instance.ViewController.m_areaLimitBounce = 1.0f;
			
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
			CMenuMan.Header.RootObj.SetActive(true);
			CMenuMan.Header.HomeButton.SetActive(true);
			CFadeManager.FadeIn();
		}
		
		void InitializeCollectionEmotion()
		{
			// The component is found by GUI path rather than through m_oMyPrefabs. The object is
			// activated only after Initialize has run.
			GameObject UI_Script = CMenuMan.Instance.GetGUIParts("MenuPanel/Emotion");		
			cCollectionEmotion = UI_Script.GetComponent<CCollectionEmotion>();
			cCollectionEmotion.Initialize();
			
			UI_Script.SetActive(true);
		}
		
		void FinalizeCollectionEmotion()
		{
			// The null check covers a finalize before InitStartUpdate has assigned the component.
			// This method is reached from both jump methods and from OnSeparate.
			if (cCollectionEmotion != null)
				cCollectionEmotion.FinalizeEmotion();
		}
		
		public override void OnSeparate() {

			// 移動限界を元に戻す
			CMenuMan.Instance.ViewController.m_areaLimitBounce = m_fBounceBackup;
			
			base.OnSeparate();
			FinalizeCollectionEmotion();
		}
		
		public override void Update()
		{
			base.Update();
			
			// スタンプ変更が送信中か判定
			if( m_bWaitConnectEmotion )
			{
				
				// 通信終了の監視
				if( CCLConnect.Instance.IsOnline == false )
				{
					
					// ホームボタン遷移
					if( m_bStandBackHome )
					{
						// Each route clears its own flag and the wait flag, so the jump runs once.
						JumpSectBackHome();
						m_bStandBackHome = false;
						m_bWaitConnectEmotion = false;
					}
					// バックボタン遷移
					if( m_bStandBack )
					{
						JumpSectBack();
						m_bStandBack = false;
						m_bWaitConnectEmotion = false;
					}
					
				}
				
				// While waiting, the rest of Update is skipped even after the connection ends.
				return;
				
			}
		}

		/// <summary>
		/// Sect_MenuMainに飛ばず時に余計に画面遷移させないメソッド
		/// </summary>
		public void OnClickJumpSectBack(string sectName)
		{
			// 通信中なら何もしない
			if( cCollectionEmotion.m_bServerConnect )
			{
				return;
			}
			
			// 処理待ちへ移行
			m_bWaitConnectEmotion = true;
			// 遷移フラグをオン
			m_bStandBack = true;
				
      		// スタンプ変更を送信
			cCollectionEmotion.Submit();
			
		}
		
		/// <summary>
		/// Sect_MenuMainに飛ばず時に余計に画面遷移させないメソッド
		/// </summary>
		public void OnClickJumpSectBackHome()
		{
			// 通信中なら何もしない
			if( cCollectionEmotion.m_bServerConnect )
			{
				return;
			}
			
			// 処理待ちへ移行
			m_bWaitConnectEmotion = true;
			// 遷移フラグをオン
			m_bStandBackHome = true;
			
      		// スタンプ変更を送信
			cCollectionEmotion.Submit();
			
		}
		
		/// <summary>
		/// バックボタン遷移
		/// </summary>
		public void JumpSectBack()
		{
			// Fixed target; the sectName passed to OnClickJumpSectBack is not used.
			m_sJumpSectName = "CSect_CollectionMenu";

			OnClickJumpSect(m_sJumpSectName);
			FinalizeCollectionEmotion();
		}
		
		/// <summary>
		/// ホームボタン遷移
		/// </summary>
		public void JumpSectBackHome()
		{
			// Unlocks the camera and hides the header before jumping to the main menu.
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
			CMenuMan.Header.RootObj.SetActive(false);
			FinalizeCollectionEmotion();
			
			OnClickJumpSect(CSect_Base.Sect_MainMenu);
		}

		/// <summary>
		/// ヘルプ
		/// </summary>
		public void OnClickHelp()
		{
			CTutorial.Instance.StartPlaymakerFSM("Emotionhelp");
		}
	}


}
