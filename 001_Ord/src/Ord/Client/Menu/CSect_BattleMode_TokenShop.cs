/*
 * Token shop section using the same BattleMode prefabs as the event select section. Update binds
 * CBattleEventMenu and calls InitTokenShop once per visit. OnSeparate runs the base teardown only
 * when the home button was used, so going back to event select keeps the shared panel.
 */
namespace Ord.Client.Menu
{
  using Ord.Client.Sound;
  using Ord.Common;
  using UnityEngine;

  /** Sect_BattleMode_TokenShop */
  [OrdMenuResist("CSect_BattleMode_TokenShop")]
  public class CSect_BattleMode_TokenShop : CSect_Base
  {

        //景品交換セクション用
        private CBattleEventMenu m_cBattleEventMenu;

        //戻るのにガワのOnBindをかけると前と同じデータになってしまうのでOnBindはスキップ
        private bool m_bBackHome;

        public CSect_BattleMode_TokenShop() { }

    /// <summary>ボタンテーブル</summary>
    protected override void GUITable()
    {
      this.m_pData = new CSect_Base.CUIPartsData[]
            {
        new CSect_Base.CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSectEventMenu", null ),
        new CSect_Base.CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome", null )
      };
    }

      public override void Update()
      {
          base.Update();

          if (m_cBattleEventMenu == null)
          {

              // Reset on each visit so an earlier home exit does not carry over.
              m_bBackHome = false;
              m_cBattleEventMenu = m_oMyPrefabs[1].GetComponent<CBattleEventMenu>();
              m_cBattleEventMenu.InitTokenShop();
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
          // Going back to event select skips base.OnSeparate, leaving the shared prefabs for that
          // section; only a home exit runs it.
          if (m_bBackHome)
          {   //戻るボタンでここから戻るのにホームボタンのチェックで帰ると裏非表示->表示にトランスしなくなる問題がある
              base.OnSeparate();
          }

          m_cBattleEventMenu = null;
          CMenuMan.BackBlack = false;
      }

      public void OnClickJumpSectBackHome()
      {
          // Set before the jump so OnSeparate sees it during the switch.
          m_bBackHome = true;
          OnClickJumpSect(CSect_Base.Sect_MainMenu);
      }

      public void OnClickJumpSectEventMenu()
      {
          CSoundMan.Play("SE_c_0002");
          OnClickJumpSect("CSect_BattleMode_EventSelect");
      }

      public override string Caption()
      {
          var str = TextManager.Instance.GetText( eTEXT.HOMETOWN, 14 );
          return CTrs.T( str );
      }

      public override string[] MyPrefabName()
      {
          return new string[] {
            "MenuPanel/BattleMode",
            "MenuPanel/BattleMode/UI_Home_BattleEventMenu"
            };
      }
  }
}
