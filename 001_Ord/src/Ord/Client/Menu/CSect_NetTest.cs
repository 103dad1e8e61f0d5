/*
 * Runs a debug section that drives the network battle flow. Its buttons connect with an auto-end
 * of none, 5, 15 or 60, force-end a battle, rematch or leave the room. Update writes debug text
 * each frame and enables buttons by index from the connection and field state. FixedUpdate ends a
 * game once the fixed clock passes m_fEndTime, schedules a random restart time, and repeats
 * rematches until m_iTestCount reaches CDebugParam.NetTestCount.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Battle;
namespace Ord.Client.Menu
{
    using Common = Ord.Common;
    [OrdStartUpResist("CSect_NetTest", 6000)]
    [OrdMenuResist("CSect_NetTest")]
    public class CSect_NetTest : CSect_Base
    {
        /// <summary>
        /// The end time chosen by the connect button, copied back into m_fEndTime on every rematch.
        /// </summary>
        float m_fSetTime;
        /// <summary>
        /// Compared directly with CFixTime.AbsTime after FtoI, so it is a point on that clock, not
        /// a duration added to the game start. PositiveInfinity disables auto-end and also marks
        /// that FixedUpdate has already ended the current game.
        /// </summary>
        float m_fEndTime;
        /// <summary>
        /// The Unity Time.time after which an automatic rematch is allowed; it stays infinite until
        /// FixedUpdate ends a game.
        /// </summary>
        float m_fAutoRestartTime;
        /// <summary>
        /// Set only when Update observes the GAME state. It gates rematch and leave, and is cleared
        /// by both.
        /// </summary>
        bool m_bStartedGame;
        /// <summary>
        /// Set to 1 on connect and incremented after each automatic rematch. For example, with
        /// NetTestCount 3 there are two rematches (1→2, 2→3), giving three games in all.
        /// </summary>
        int m_iTestCount;

        protected override void GUITable()
        {
            // Update and FixedUpdate address these entries by index: 0–3 connect, 4 end battle, 5
            // rematch, 6 leave. Reordering them changes which button gets enabled.
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData("接続(自動終了無)"  , "SimpleButton", "OnClickConnect0" ),
                new CUIPartsData("接続＋5秒終了"    , "SimpleButton", "OnClickConnect5" ),
                new CUIPartsData("接続＋15秒終了"   , "SimpleButton", "OnClickConnect15" ),
                new CUIPartsData("接続＋60秒終了"   , "SimpleButton", "OnClickConnect60" ),
                new CUIPartsData("バトル強制終了"    , "SimpleButton", "OnClickEndBattle" ),
                new CUIPartsData("再戦"   , "SimpleButton", "OnClickRestartGame" ),
                new CUIPartsData("退室"   , "SimpleButton", "OnClickLeaveGame" ),
            };
        }

        public override string Caption()
        {
            return CTrs.T("ネットワークフローテスト");
        }

        public override void Update()
        {
            base.Update();
            CDebugText.AddText(string.Format("FieldState {0}", CCLConnect.Listener.FieldState));
            CDebugText.AddText(string.Format("TestCount  {0}/{1}", m_iTestCount, CDebugParam.Instance.NetTestCount));
            // The end, rematch and leave buttons are disabled first on every frame, then
            // re-enabled only by the matching state below.
            PartsArray()[4].m_cButton.isEnabled = false;
            PartsArray()[5].m_cButton.isEnabled = false;
            PartsArray()[6].m_cButton.isEnabled = false;
            if (!CCLConnect.Listener.Connected)
            {
                PartsArray()[0].m_cButton.isEnabled = true;
                PartsArray()[1].m_cButton.isEnabled = true;
                PartsArray()[2].m_cButton.isEnabled = true;
                PartsArray()[3].m_cButton.isEnabled = true;
                CDebugText.AddText("game server noconnected.");
            }
            else
            {
                PartsArray()[0].m_cButton.isEnabled = false;
                PartsArray()[1].m_cButton.isEnabled = false;
                PartsArray()[2].m_cButton.isEnabled = false;
                PartsArray()[3].m_cButton.isEnabled = false;
                switch (CCLConnect.Listener.FieldState)
                {
                case Common.FieldState.GAME:
                    PartsArray()[4].m_cButton.isEnabled = true;
                    // Shows the remaining time on the fixed clock. For example, with an end of 15
                    // and AbsTime equal to 12 s, ItoF(FtoI(15) − AbsTime) prints 3.0.
                    CDebugText.AddText(string.Format("ingame remain {0:0.0}sec", 
                        CFixTime.ItoF( CFixTime.FtoI(m_fEndTime) - CFixTime.AbsTime )));
                    m_bStartedGame = true;
                    break;

                case Common.FieldState.RESULT:
                    CDebugText.AddText("result.");
                    break;

                case Common.FieldState.WAIT:
                default:
                    // Rematch and leave are offered only when the connection waits for a restart
                    // and a game has actually been seen.
                    if (CCLConnect.Instance.IsWaitRestart() && m_bStartedGame)
                    {
                        CDebugText.AddText("select next game.");
                        PartsArray()[5].m_cButton.isEnabled = true;
                        PartsArray()[6].m_cButton.isEnabled = true;
                    }
                    else
                    {
                        CDebugText.AddText("wait game start.");
                        PartsArray()[5].m_cButton.isEnabled = false;
                        PartsArray()[6].m_cButton.isEnabled = false;
                    }
                    break;
                }
            }
        }

        public override void OnBind()
        {
            // Set-up is skipped when the OfflineGamerServer debug parameter is on; the dummy map
            // is always initialized.
            if (!CDebugParam.Instance.OfflineGamerServer)
            {
                CCLConnect.Instance.ConnectSetUp();
            }

            m_bStartedGame = false;
            CMapMan.Instance.InitDummy();

            base.OnBind();
        }

        public override void OnSeparate()
        {
            base.OnSeparate();
        }

        //-------------------------------------------
        public void OnClickConnect()
        {
            // Does nothing while connected. It resets the count and holds off automatic rematch
            // until the first game ends.
            if (!CCLConnect.Listener.Connected)
            {
                m_iTestCount = 1;
                m_fAutoRestartTime = float.PositiveInfinity;
                CCLConnect.Instance.ConnectEntryBattle();

            }
        }

        //-------------------------------------------
        public void OnClickConnect0()
        {
            // With infinity, FixedUpdate never ends the game, and because m_fAutoRestartTime also
            // stays infinite, no rematch follows.
            m_fSetTime = m_fEndTime = float.PositiveInfinity;
            OnClickConnect();
        }

        //-------------------------------------------
        public void OnClickConnect5()
        {
            m_fSetTime = m_fEndTime = 5f;
            OnClickConnect();
        }

        //-------------------------------------------
        public void OnClickConnect15()
        {
            m_fSetTime = m_fEndTime = 15f;
            OnClickConnect();
        }

        //-------------------------------------------
        public void OnClickConnect60()
        {
            m_fSetTime = m_fEndTime = 60f;
            OnClickConnect();
        }

        //-------------------------------------------
        public void OnClickEndBattle()
        {
            if (CCLConnect.Listener.FieldState == Common.FieldState.GAME)
            {
                CCLConnect.Instance.EndGameField();
            }
        }

        //-------------------------------------------
        public void OnClickRestartGame()
        {
            // Restores the end time chosen at connect, so every rematch uses the same value;
            // m_bStartedGame stays false until Update sees GAME again.
            if (m_bStartedGame && CCLConnect.Listener.FieldState == Common.FieldState.WAIT)
            {
                m_fEndTime = m_fSetTime;
                m_bStartedGame = false;
                CCLConnect.Instance.ConnectEntryBattle();

            }
        }

        //-------------------------------------------
        public void OnClickLeaveGame()
        {

            if (m_bStartedGame && CCLConnect.Listener.FieldState == Common.FieldState.WAIT)
            {
                CCLConnect.Instance.ExitGameRoom();
                m_bStartedGame = false;

            }
        }

        /// <summary>
        /// 固定ルーチン
        /// </summary>
        public override void FixedUpdate()
        {
            // Ends the test game once the fixed clock passes m_fEndTime, but only while the field
            // is in GAME.
            if (CFixTime.AbsTime > CFixTime.FtoI(m_fEndTime) && 
                CCLConnect.Listener.FieldState == Common.FieldState.GAME)
            {
                //***** 試験終了
                OnClickEndBattle();
                // Setting infinity stops this branch from firing again and satisfies the rematch
                // condition below.
                m_fEndTime = float.PositiveInfinity;
                // The rematch waits a random interval between the NetTestIntervalMin and
                // NetTestIntervalMax debug parameters, measured from now.
                m_fAutoRestartTime = Time.time + Random.Range(CDebugParam.Instance.NetTestIntervalMin, CDebugParam.Instance.NetTestIntervalMax);
            }

            // All five must hold: tests remain, the delay has passed, a game was seen, the field
            // is WAIT, and this routine ended the last game.
            if (m_iTestCount < CDebugParam.Instance.NetTestCount && m_fAutoRestartTime < Time.time && m_bStartedGame &&
                CCLConnect.Listener.FieldState == Common.FieldState.WAIT && m_fEndTime == float.PositiveInfinity)
            {
                OnClickRestartGame();
                m_iTestCount++;
            }

            // The base fixed update runs after the test logic.
            base.FixedUpdate();

        }

    }
}
