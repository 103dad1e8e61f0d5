/*
 * Runs a debug sound-test page with one row per cue category: BGM, SE, ambient, jingle and four
 * voice groups. On the first Update the base marks ready, each of the eight GUI rows gets a
 * COneKind. That object holds the row's label, the scroll bar under the row's parent and a cue
 * list from CSoundMan. Voice cues are split into the four groups by one character of their name.
 * Each frame, COneKind.Update turns the scroll position into a cue index and refreshes the label.
 * A row's button either plays that cue or stops the current one and steps forward, and leaving the
 * page stops all sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Ord.Common;
using Ord.Component;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
    /// <summary>
    /// Class: サウンドテストページクラス
    /// <summary>
    [OrdStartUpResist("CSect_SoundTest", 6000)]
    [OrdMenuResist("CSect_SoundTest")]
    public class CSect_SoundTest : CSect_Base
    {
        #region データ構造体
        /// <summary>
        /// 種類ID
        /// </summary>
        private enum eKIND
        {
            /// <summary>
            /// The order must match the GUI table rows, the cue-list assignments and the click
            /// handlers, which all use the same index. The names also become each row's label head.
            /// </summary>
            BGM,
            SE,
            AMBIENT,
            JINGLE,
            VOICE_AH,
            VOICE_IN,
            VOICE_O,
            VOICE_PZ,

            /// <summary>
            /// MAX sizes m_pcKind to eight entries, one per category above it.
            /// </summary>
            MAX,
        }

        /// <summary>
        /// シートごとの管理クラス
        /// </summary>
        private class COneKind
        {
            /// <summary>
            /// Row title printed first in the label.
            /// </summary>
            public string        m_sHead;
            public UILabel       m_cLabel;
            public UIScrollBar   m_cScrollBar;

            /// <summary>
            /// Cue names in scroll order. Trigger and Update both return early when the list is
            /// empty.
            /// </summary>
            public List<string>  m_lsCueName;
            /// <summary>
            /// Index picked from the scroll bar in each Update and clamped to the list range.
            /// Trigger plays this index.
            /// </summary>
            public int           m_iCurrent;
            /// <summary>
            /// Set to m_iCurrent at the end of each Update.
            /// </summary>
            public int           m_iLast;
            /// <summary>
            /// Holds -1 when no cue started by this row is being tracked, and the started index
            /// otherwise. Increment resets it.
            /// </summary>
            public int           m_iPlaying = -1;

            /// <summary>
            /// A handle exists from construction, so GetStatus can be queried in Trigger and Update
            /// before anything has played.
            /// </summary>
            public CriAtomExPlayback m_cPlayback = new CriAtomExPlayback(0);

            /// <summary>
            /// クリック判定
            /// </summary>
            public void Trigger()
            {
                // 空なら何もしない
                if (m_lsCueName.Count == 0)
                {
                    return;
                }

                // A click while a cue is playing stops it and moves the selection one step instead
                // of restarting it. The next click plays the new selection.
                if (m_cPlayback.GetStatus() == CriAtomExPlayback.Status.Playing)
                {
                    // 頭出し
                    m_cPlayback.Stop();
                    Increment();
                }
                else
                {
                    // 再生処理
                    m_cPlayback = CSoundMan.Play(m_lsCueName[m_iCurrent]);
                    m_iPlaying  = m_iCurrent;
                }
            }

            /// <summary>
            /// 更新
            /// </summary>
            public void Update()
            {
                if (m_lsCueName.Count == 0)
                {
                    return;
                }

                // 再生終了検知
                if (
                    m_cPlayback.GetStatus() == CriAtomExPlayback.Status.Removed ||
                    m_cPlayback.GetStatus() == CriAtomExPlayback.Status.PlayEnd
                    )
                {
                    if(m_iPlaying >= 0)
                    { 
                        Increment();
                    }
                }

                //---------------------

                // 表示位置
                m_iCurrent = (int)(m_lsCueName.Count * m_cScrollBar.scrollValue);
                if (m_iCurrent < 0)
                {
                    m_iCurrent = 0;
                }
                if (m_iCurrent >= m_lsCueName.Count)
                {
                    m_iCurrent = m_lsCueName.Count-1;
                }

                // ラベル更新
                m_cLabel.text = string.Format("{0} ({1}/{2})[{3}] {4}" , 
                    m_sHead,
                    m_iCurrent+1,
                    m_lsCueName.Count,
                    m_lsCueName[m_iCurrent],
                    m_iPlaying >= 0 ? "Playing" : string.Empty
                    );

                //---------------------

                // 更新
                m_iLast = m_iCurrent;
            }

            private void Increment()
            {
                m_iPlaying = -1;
                // One step is 1/(Count-1) of the bar. With 10 cues, 0.5 (index 5) becomes about
                // 0.611, which the next Update maps to index 6.
                m_cScrollBar.scrollValue += 1f / (m_lsCueName.Count - 1);
                // Clamped so that stepping from the last cue stays at 1.0, which maps back to the
                // last index.
                m_cScrollBar.scrollValue = Mathf.Clamp(m_cScrollBar.scrollValue, 0f, 1f);
            }
        }
        #endregion

        /// <summary>
        /// Entries stay null until the first ready Update builds them.
        /// </summary>
        private COneKind[] m_pcKind = new COneKind[(int)eKIND.MAX];

        /// <summary>
        /// GUIテーブル
        /// </summary>
        protected override void GUITable()
        {
            // Row order follows eKIND. Update pairs row i's object with m_pcKind[i], and each
            // handler triggers the same index.
            m_pData = new CUIPartsData[]{
                new CUIPartsData("BGM"    ,"WorkPanel/SoundTest/UI_SoundTest/00BGM/Button"        ,"OnClickBGM"),
                new CUIPartsData("SE"     ,"WorkPanel/SoundTest/UI_SoundTest/01SE/Button"         ,"OnClickSE"),
                new CUIPartsData("Ambient","WorkPanel/SoundTest/UI_SoundTest/02Ambient/Button"    ,"OnClickAmbient"),
                new CUIPartsData("Jingle" ,"WorkPanel/SoundTest/UI_SoundTest/03Jingle/Button"     ,"OnClickJingle"),
                new CUIPartsData("VoiceA_H","WorkPanel/SoundTest/UI_SoundTest/04Voice1/Button" ,"OnClickVoice1"),
                new CUIPartsData("VoiceI_N","WorkPanel/SoundTest/UI_SoundTest/05Voice2/Button" ,"OnClickVoice2"),
                new CUIPartsData("VoiceO","WorkPanel/SoundTest/UI_SoundTest/06Voice3/Button"   ,"OnClickVoice3"),
                new CUIPartsData("VoiceP_Z","WorkPanel/SoundTest/UI_SoundTest/07Voice4/Button" ,"OnClickVoice4"),
                };
        }

        /// <summary>
        /// MyPrefab
        /// </summary>
        /// <returns>取得する指定文字列</returns>
        public override string[] MyPrefabName()
        {
            return new string[] { "WorkPanel/SoundTest/UI_SoundTest" };
        }

        /// <summary>
        /// 見出し
        /// </summary>
        /// <returns>文字列</returns>
        public override string Caption()
        {
            return CTrs.T("サウンドテスト");
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            // With the no-sound debug flag set or BootSection false, nothing runs, not even
            // base.Update.
            if( CDebugParam.Instance.NoSound == true ){
                return;
            }
            if( CMenuMan.BootSection() == false ){
                return;
            }

            base.Update();

            if(m_bIsReadyUpdate == true)
            { 
                // A null first entry means the one-time setup has not run yet.
                if (m_pcKind[0] == null)
                {
                    for (int i = 0; i < m_pData.Length; i++)
                    {
                        m_pcKind[i] = new COneKind();
                        m_pcKind[i].m_cLabel = m_pData[i].m_oObject.GetComponentInChildren<UILabel>();
                        // The scroll bar is found from the button's parent, so it has to sit
                        // within the same row object as the button.
                        m_pcKind[i].m_cScrollBar = m_pData[i].m_oObject.transform.parent.gameObject.GetComponentInChildren<UIScrollBar>();
                        // Starts each row at its first cue.
                        m_pcKind[i].m_cScrollBar.scrollValue = 0f;
                        // The "F" format gives the enum name, for example VOICE_AH, as the label
                        // head.
                        m_pcKind[i].m_sHead = ((eKIND)i).ToString("F");
                    }


                    #region CueList取得
                    // These search strings differ from the eKIND names. They are what GetCueList
                    // receives for each category.
                    m_pcKind[0].m_lsCueName = CSoundMan.GetCueList( "BGM" );
                    m_pcKind[1].m_lsCueName = CSoundMan.GetCueList( "SE" );
                    m_pcKind[2].m_lsCueName = CSoundMan.GetCueList( "Amb" );
                    m_pcKind[3].m_lsCueName = CSoundMan.GetCueList( "Jin" );

                    // ボイスは細分化
                    List<string> lsTemp = CSoundMan.GetCueList( "Voi" );
                    m_pcKind[4].m_lsCueName = new List<string>();
                    m_pcKind[5].m_lsCueName = new List<string>();
                    m_pcKind[6].m_lsCueName = new List<string>();
                    m_pcKind[7].m_lsCueName = new List<string>();
                    for( int i=0; i<lsTemp.Count; i++ )
                    {
                        // The character at index 4 of each voice cue picks the group. For example,
                        // "K" goes to list 5, "O" to list 6 and any other character outside A–N to
                        // list 7.
                        string sHead = lsTemp[i].Substring( 4, 1 );
                        switch( sHead )
                        {
                            case "A":
                            case "B":
                            case "C":
                            case "D":
                            case "E":
                            case "F":
                            case "G":
                            case "H":
                                m_pcKind[4].m_lsCueName.Add( lsTemp[i] );
                                break;
                            case "I":
                            case "J":
                            case "K":
                            case "L":
                            case "M":
                            case "N":
                                m_pcKind[5].m_lsCueName.Add( lsTemp[i] );
                                break;
                            case "O":
                                m_pcKind[6].m_lsCueName.Add( lsTemp[i] );
                                break;
                            default:
                                m_pcKind[7].m_lsCueName.Add( lsTemp[i] );
                                break;
                        }
                    }
                    #endregion
                }
            }

            // This loop runs even before the lists exist, so entries not yet built are skipped.
            for( int i=0; i<m_pData.Length; i++ ){
                if( m_pcKind[i] != null ){
                    m_pcKind[i].Update();
                }
            }
        }

        /// <summary>
        /// 生成直後
        /// </summary>
        public override void OnBind()
        {
            base.OnBind();
        }

        /// <summary>
        /// 削除直前
        /// </summary>
        public override void OnSeparate()
        {
            // Stops all sound before the base teardown, so a cue started on this page does not
            // keep playing after leaving.
            CSoundMan.AllStop();
            base.OnSeparate();
        }

        //---------------------------------------------------------------

        /// <summary>
        /// GUIパーツイベント
        /// </summary>
        public void OnClickBGM()
        {
            // Each handler uses its eKIND index and relies on the setup in Update having built
            // m_pcKind, which happens only after a ready frame.
            m_pcKind[0].Trigger();
        }
        public void OnClickSE()
        {
            m_pcKind[1].Trigger();
        }
        public void OnClickAmbient()
        {
            m_pcKind[2].Trigger();
        }
        public void OnClickJingle()
        {
            m_pcKind[3].Trigger();
        }
        public void OnClickVoice1()
        {
            m_pcKind[4].Trigger();
        }
        public void OnClickVoice2()
        {
            m_pcKind[5].Trigger();
        }
        public void OnClickVoice3()
        {
            m_pcKind[6].Trigger();
        }
        public void OnClickVoice4()
        {
            m_pcKind[7].Trigger();
        }
    }
}
