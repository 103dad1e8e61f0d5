/*
 * Event selection section shown on the battle-mode panel, leading to the event list, the token
 * shop, back to battle mode or home. Update binds CBattleEventMenu once per visit and initialises
 * it. When leaving for the token shop, which uses the same two prefabs, OnSeparate skips the base
 * teardown.
 */
namespace Ord.Client.Menu
{
  using Ord.Client.Sound;
  using Ord.Common;
  using UnityEngine;

  /** Sect_BattleMode_EventSelect */
  [OrdMenuResist("CSect_BattleMode_EventSelect")]
  public class CSect_BattleMode_EventSelect : CSect_Base
  {

      /// <summary>
      /// Null after every OnSeparate, so Update rebinds and initialises it on the next visit and
      /// clears m_bTokenShop at the same time.
      /// </summary>
      private CBattleEventMenu m_cBattleEventMenu;

      //戻るのにガワのOnBindをかけると前と同じデータになってしまうのでOnBindはスキップ
      private bool m_bTokenShop;

    public CSect_BattleMode_EventSelect() { }

    /// <summary>ボタンテーブル</summary>
    protected override void GUITable()
    {
      this.m_pData = new CSect_Base.CUIPartsData[]
      {
        new CSect_Base.CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSectBattleMode", null ),
        new CSect_Base.CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome", null ),
        new CSect_Base.CUIPartsData( CTrs.T("景品交換"), "MenuPanel/BattleMode/UI_Home_BattleEventMenu/TokenShop/ShopButton", "OnClickTokenShop", null ),
        new CSect_Base.CUIPartsData( CTrs.T("イベント一覧"), "MenuPanel/BattleMode/UI_Home_BattleEventMenu/Event", "OnClickEvent", null )
      };
    }

      public override void Update()
      {
          base.Update();

          if (m_cBattleEventMenu == null)
          {
              m_bTokenShop = false;
              m_cBattleEventMenu = m_oMyPrefabs[1].GetComponent<CBattleEventMenu>();
              // The event mode check runs before the selection list is initialised.
              m_cBattleEventMenu.CheckEventMode();
              m_cBattleEventMenu.InitEventSelect();
          }
      }

      public override void OnBind()
      {
          CMenuMan.BackBlack = true;

          base.OnBind();
          CMenuMan.Header.HelpButton.SetActive(false);
      }
      public override void OnSeparate()
      {
          // Only a move to the token shop skips base.OnSeparate; back, home and event exits all
          // run it.
          if (!m_bTokenShop)
          {   //戻るボタンで帰ってきた場合

              base.OnSeparate();
          }

          m_cBattleEventMenu = null;
          CMenuMan.BackBlack = false;
      }

      public void OnClickJumpSectBattleMode()
      {
          OnClickJumpSect("CSect_BattleMode");
      }

      public void OnClickJumpSectBackHome()
      {
          OnClickJumpSect(CSect_Base.Sect_MainMenu);
      }

      public void OnClickEvent()
      {
          CSoundMan.Play("SE_c_0002");
          OnClickJumpSect("CSect_BattleMode_Event");
      }

      public void OnClickTokenShop()
      {
          CSoundMan.Play("SE_c_0002");
          // Set before the jump so OnSeparate, which runs on the switch, sees it.
          m_bTokenShop = true;
          OnClickJumpSect("CSect_BattleMode_TokenShop");
      }

      public override string Caption()
      {
          var str = TextManager.Instance.GetText( eTEXT.HOMETOWN, 66 );
          return CTrs.T( str );
      }

      public override string[] MyPrefabName()
      {
          // Same paths as the token shop section, which is what lets the two sections share the
          // panel.
          return new string[] {
            "MenuPanel/BattleMode",
            "MenuPanel/BattleMode/UI_Home_BattleEventMenu"
            };
      }

  }
}
