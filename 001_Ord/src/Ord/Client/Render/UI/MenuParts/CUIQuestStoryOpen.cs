/*
 * Shows a popup when story chapters become available. CheckQuestOpen reads a bit mask of chapter
 * IDs already announced from score 113 and walks every chapter ID. Each chapter not yet announced
 * that meets the unlock rule for the current place gets its subtitle added as one line, and its
 * bit is set. In the hometown the rule is tutorial progress and iGodRank; elsewhere it is a
 * cleared quest. The mask is then written back. If anything opened, the window shows and
 * CoQuestOpenAct locks the camera and ignores the close button for 1.5 seconds.
 * OnClickCloseQuestOpen hides the window and frees the camera.
 */
using Ord.Client.Menu;
using Ord.Client.Render.UI;
using Ord.Client.Sound;
using Ord.Common;
using System.Collections;
using UnityEngine;

namespace Ord.Client.Render.UI.MenuParts
{
    /// <summary>
    /// クエスト開放処理
    /// </summary>
    public class CUIQuestStoryOpen : MonoBehaviour
    {
        private static CUIQuestStoryOpen s_instance;
        private GameObject m_obj;
        private bool m_bQuestOpenLock;

        public bool m_bOpen;

        #region Singleton
        /// <summary>
        /// Singleton
        /// </summary>
        public static CUIQuestStoryOpen Instance
        {
            get
            {
                if( s_instance == null )
                {
                    s_instance = CMenuMan.Instance.GetGUIParts( "MenuPanel/MenuParts/UI_QuestStoryOpen" ).GetComponent<CUIQuestStoryOpen>();
                    // Awake is called directly so the close button is wired even if Unity has not
                    // run Awake on the panel yet.
                    s_instance.Awake();
                }

                return s_instance;
            }
        }
        #endregion


        private void Awake()
        {
            // The m_obj check stops a second Awake, from Unity after the getter's call, from
            // adding the close delegate twice.
            if ( m_obj == null )
            {
                m_obj = this.gameObject;

                // クエスト開放ウィンドウのクローズボタンにイベントを設定
                EventDelegate evQOC = new EventDelegate( this, "OnClickCloseQuestOpen" );
                m_obj.transform.FindChild("Window/CloseButton").GetComponent<UIButton>().onClick.Add( evQOC );
            }
        }

        /// <summary>
        /// ボタン押下、クローズ
        /// </summary>
        public void OnClickCloseQuestOpen()
        {
            // 演出中は本処理に入らない。
            if( m_bQuestOpenLock ){ return; }

            m_obj.SetActive( false );
            // Camera movement is restored only here, not when the lock expires.
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( true );
            m_bOpen = false;
        }

        /// <summary>
        /// クエスト開放を確認
        /// </summary>
        public void CheckQuestOpen( bool bHomeTown )
        {
            MQuestChapterMasterData masterData;

            // 通知済を取得
            int iSendData = CCLConnect.Instance.ScoreData.GetScore( Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 113 );
            int mask;

            // 通知が未通知の場合、ストーリーオープン条件を確認
            int iGodRank = 0;
            int iStoryLestSize = 0; // 進捗状況.ストーリーレスサイズ

            // Outside the hometown both values stay 0, but that branch does not use them.
            if ( bHomeTown ){
                // ホームタウンにいる場合はランク&レス数を取得
                iGodRank = CCLConnect.Instance.ScoreData.GetScore( Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 41 );
                iStoryLestSize = CCLConnect.Instance.m_iTutorialState;
            }
            
            m_bOpen = false;
            string questText = string.Empty;

            foreach( int id in MQuestChapterMaster.Instance.GetIDs() )
            {
                // 初回クエストは飛ばす
                if( id == 1 ){
                    continue;
                }

                // 判定マスクを設定
                mask = 1 << id;

                // 通知が未通知の場合
                if( ( iSendData & mask ) == 0 )
                {
                    MQuestChapterMaster.Instance.TryGetMasterData( id, out masterData );
                    // Chapters with all three conditions at 0 are never announced.
                    if ( masterData.First_lanch_condition_id == 0 && masterData.God_rank_condition_id == 0 && masterData.Quest_clear_condition_id == 0 ){
                        // 常時アンロックタイプを除く
                        continue;
                    }

                    if ( bHomeTown ){
                        if ( masterData.Quest_clear_condition_id != 0 ){
                            // ストーリークリア条件クエストを除く
                            continue;
                        }

                        // ストーリー進捗とランクが開放条件を満たしている場合
                        if( masterData.First_lanch_condition_id <= iStoryLestSize &&
                            masterData.God_rank_condition_id <= iGodRank ){
                            // 表示用文字列が空白でないなら、文字列の間に改行を入れる。
                            if ( questText != string.Empty ){
                                questText += "\n";
                            }
                            // The subtitle text index is Chapter_no + 1.
                            questText = questText + TextManager.Instance.GetText( eTEXT.QUEST_SUBTILTE, ( masterData.Chapter_no + 1 ) );
                            m_bOpen = true;

                            // 通知済にする。
                            iSendData += mask;
                        }
                    }else{
                        // Outside the hometown, only chapters gated purely by a cleared quest are
                        // considered.
                        if ( masterData.First_lanch_condition_id != 0 || masterData.God_rank_condition_id != 0){
                            // ホームタウン以外では、条件が入っているものを除く
                            continue;
                        }

                        // 条件クエストをクリアしている場合
                        if( CQuest.s_cQuestData.IsClear( masterData.Quest_clear_condition_id ) ){

                            // 表示用文字列が空白でないなら、文字列の間に改行を入れる。
                            if ( questText != string.Empty ){
                                questText += "\n";
                            }
                            questText = questText + TextManager.Instance.GetText( eTEXT.QUEST_SUBTILTE, ( masterData.Chapter_no + 1 ) );
                            m_bOpen = true;

                            // 通知済にする。
                            iSendData += mask;
                        }
                    }
                }
            }

            // 通知3（ストーリーオープン）データを更新
            CCLConnect.Instance.ScoreData.SetScore( Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 113, iSendData );

            if ( m_bOpen )
            {
                // クエスト開放ウィンドウをオープン
                m_obj.SetActive( true );
                StartCoroutine( CoQuestOpenAct( questText ) );
            }
        }

        /// <summary>
        /// オープン時の演出
        /// </summary>
        private IEnumerator CoQuestOpenAct( string sOpenQuest )
        {
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( false );
            m_bQuestOpenLock = true;
            Transform tQuestOpen = m_obj.transform;
            tQuestOpen.FindChild("Window/Label").GetComponent<UILabel>().text = sOpenQuest;
            float requestTime = Time.time;
            // The lock clears itself once more than 1.5 seconds have passed since the animation
            // started.
            while( m_bQuestOpenLock )
            {
                if( Time.time - requestTime > 1.5f )
                {
                    m_bQuestOpenLock = false;
                }
                yield return 0;
            }
        }
    }
}
