/*
 * Defines PlayMaker actions in the "OrdWars" category that drive the quest theater and menu UI.
 * Each OnEnter reads its inspector fields and calls into singleton managers such as CUITheater,
 * CQuestMan and CMenuMan. Most of them then call Finish so the state machine can move on. The
 * text-showing actions (select, talk, system, information) resolve their text through
 * CUtil_SetTalk, either from an enum name via TextManager or from an ID in CActReadCSV.DicText.
 * That dictionary must be loaded before these actions run. CActSetSelect binds its own click
 * handlers to five select buttons, and each click closes the window and sends an evCLICKSELECTn
 * event back to the FSM.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Ord.Client.Render.UI.SharePanel;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("選択肢ボタンの表示／非表示")]
    [ActionCategory("OrdWars")]
    public class CActSetSelect : CActBase
    {
        /// <summary>
        /// When true, OnEnter only closes the select window, so num and Selectors have no effect.
        /// </summary>
        public bool bClose = false;
        /// <summary>
        /// Number of entries copied from Selectors into the opened window. It must not exceed the
        /// length of Selectors, which is five by default, or the copy loop indexes past the end.
        /// </summary>
        public int num = 2;
        /// <summary>
        /// Five slots, one for each of the five buttons that OnEnter wires up.
        /// </summary>
        public string[] Selectors =
            {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty
            };

        /// <summary>
        /// When true, each Selectors entry is read as a decimal CSV ID rather than shown as literal
        /// text.
        /// </summary>
        public bool m_bCSV = true;

        public override void OnEnter()
        {

            // Sized to num, so the window receives exactly num texts even though Selectors may
            // hold more.
            string[] temp = new string[num];
            for(int i = 0; i < num; ++i)
            {
                temp[i] = Selectors[i];
                if (m_bCSV)
                {
                    int ID;
                    try
                    {
                        // A non-numeric entry such as "abc" or an empty string throws here. The
                        // catch turns it into ID -1, and ReadCSV(-1) gives an empty string unless
                        // the dictionary holds that key, or "No CSV" if nothing is loaded.
                        ID = int.Parse(Selectors[i]);
                    }
                    catch
                    {
                        ID = -1;
                    }

                    temp[i] = CUtil_SetTalk.ReadCSV(ID);
                }
            }

            if (bClose)
            {
                CUITheater.Instance.SelectWindow.Close();
            }
            else
            {
                // Only num texts are passed, but handlers are still bound to all five buttons
                // below, so m_gSelect must hold at least five objects that carry a UIButton.
                CUITheater.Instance.SelectWindow.Open(temp);

                UIButton btn0 = CUITheater.Instance.SelectWindow.m_gSelect[0].GetComponent<UIButton>();
                // EventDelegate.Set replaces the button's existing onClick list, so entering this
                // state again rebinds to this action instead of stacking handlers.
                EventDelegate.Set(btn0.onClick, this.onClick0);

                UIButton btn1 = CUITheater.Instance.SelectWindow.m_gSelect[1].GetComponent<UIButton>();
                EventDelegate.Set(btn1.onClick, this.onClick1);

                UIButton btn2 = CUITheater.Instance.SelectWindow.m_gSelect[2].GetComponent<UIButton>();
                EventDelegate.Set(btn2.onClick, this.onClick2);

                UIButton btn3 = CUITheater.Instance.SelectWindow.m_gSelect[3].GetComponent<UIButton>();
                EventDelegate.Set(btn3.onClick, this.onClick3);

                UIButton btn4 = CUITheater.Instance.SelectWindow.m_gSelect[4].GetComponent<UIButton>();
                EventDelegate.Set(btn4.onClick, this.onClick4);
            }


            // Finishes at once. The handlers stay bound to this instance and fire later,
            // independent of the action's lifetime.
            Finish();
        }

        /// <summary>
        /// Every handler closes the window before sending its event. The FSM needs transitions
        /// named evCLICKSELECT0 through evCLICKSELECT4 for the clicks to lead anywhere.
        /// </summary>
        public void onClick0()
        {
            CUITheater.Instance.SelectWindow.Close();
            this.Fsm.Event(FsmEvent.GetFsmEvent("evCLICKSELECT0"));
        }

        public void onClick1()
        {
            CUITheater.Instance.SelectWindow.Close();
            this.Fsm.Event(FsmEvent.GetFsmEvent("evCLICKSELECT1"));
        }

        public void onClick2()
        {
            CUITheater.Instance.SelectWindow.Close();
            this.Fsm.Event(FsmEvent.GetFsmEvent("evCLICKSELECT2"));
        }

        public void onClick3()
        {
            CUITheater.Instance.SelectWindow.Close();
            this.Fsm.Event(FsmEvent.GetFsmEvent("evCLICKSELECT3"));
        }

        public void onClick4()
        {
            CUITheater.Instance.SelectWindow.Close();
            this.Fsm.Event(FsmEvent.GetFsmEvent("evCLICKSELECT4"));
        }
    }

    /// <summary>
    /// Shared static helpers that turn an inspector value into display text for the talk, system,
    /// information and select actions.
    /// </summary>
    public class CUtil_SetTalk
    {
        //列挙型の変換
        public static string ConvertEnum(string originalText)
        {
            string sText = originalText;

            string s = originalText;
            // Enum.Parse throws ArgumentException when the name is not a member of eCOMMON_WINDOW.
            // Nothing here catches it, so a mistyped m_sText with m_bEnum set propagates out of
            // OnEnter.
            Ord.Common.Enum.eCOMMON_WINDOW cs = (Ord.Common.Enum.eCOMMON_WINDOW)(Ord.Common.Enum.eCOMMON_WINDOW)Enum.Parse(typeof(Ord.Common.Enum.eCOMMON_WINDOW), s);
            // The enum's integer value serves as the index into the COMMON_WINDOW text table.
            sText = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, (int)cs);

            return sText;
        }

        public static string ReadCSV(int ID)
        {
            string desc = string.Empty;
            // Null means the CSV has not been read yet. The caller then gets the visible marker
            // "No CSV" instead of an exception.
            if (CActReadCSV.DicText == null)
            {
                CLogMan.Log("！！！CSVをまだ読み込んでいません！！！");
                desc = "No CSV";
            }
            else if (CActReadCSV.DicText.ContainsKey(ID))
            {
                string temp = CActReadCSV.DicText[ID];
                // Inline "<br>" markers become the platform line break, so "A<br>B" is shown on
                // two lines.
                desc = temp.Replace("<br>", System.Environment.NewLine);
            }

            return desc;
        }
    }


    /// <summary>
    /// Opens the normal or Opeko talk window, fills it with text, speaker and presentation
    /// settings, and can optionally pan the camera to a party.
    /// </summary>
    [Tooltip("TalkWindowに文章と発言者番号を送る")]
    [ActionCategory("OrdWars")]
    public class CActSetTalk : CActBase
    {

        public string m_sText;

        public string m_sSpeakerName;

        public Ord.Common.Enum.eUNIT_NAME m_eUnitID;

        public bool m_IsOpeko;

        public bool m_bUseSupporterIcon;

        public bool m_bCameraFocus;

        public int m_iTargetParty;

        public float m_fFocusTime;

        public bool m_bViewWindow;

        public bool m_bClearMonochrome = true;

        public TalkBelong m_eBelongPT;

        public TalkIconPos m_eIconPos;

        public TalkWindowPos m_eWindowPos;

        public bool m_bReverse;

        public TalkWindowPos m_eOpekoWindowPos = TalkWindowPos.DOWN;

        public bool m_bOpekoReverse;

        public bool m_bCustomWindowPos;

        public float m_fCustomWindowPos;

        public bool m_bHideIcon;

        public TalkFaceExpression m_eFace;

        public bool m_bFullBody;

        public float m_fScrollLetterTime = 0.1f; // 1文字出てくる時間

        public int m_iBlinkWait = 2;

        public float m_fBlinkCycle = 4.0f;

        public bool m_bNoBlink;

        public bool m_bNoColliderBlock = false;

        public bool m_bPopUpTalkWindow = true;

        public Vector2 m_vIconPos;

        public Vector2 m_vIconPos_English;

        public Vector2 m_vIconPos_Chinese;

        public bool m_IsThird = false;

        public string m_sImageName;

        public bool m_bEnum = false;

        public bool m_bTongari = true;
        public int m_iCSVID = 0;
        public int m_iCSVID_ActorName = 0;
        public bool m_bCSV = true;
        public bool m_bCSV_ActorName = true;
        public bool m_bViewTriangle = true;
        public bool m_bViewTimer = false;
        public float m_fTimerIn;
        public float m_fTimerOut;
        

        /// <summary>
        /// Only these fields are restored. Every other field keeps its declared default or its last
        /// inspector value.
        /// </summary>
        public override void Reset()
        {
            m_sText = string.Empty;
            m_sSpeakerName = string.Empty;
            m_eUnitID = Ord.Common.Enum.eUNIT_NAME.HERO;
            m_IsOpeko = false;
            m_bCameraFocus = false;
            m_iTargetParty = 0;
            m_fFocusTime = 0.2f;
            m_bViewWindow = true;
            m_bClearMonochrome = true;
        }

        public override void OnEnter()
        {

            // Open吹き出しをON
            Ord.Client.Menu.CQuestMan.Instance.m_cTheater.SetTalkWindowView( m_bViewWindow, m_IsOpeko );

            // オペコだったら、オペ子ウィンドウ
            if( m_IsOpeko )
            {
                // In Opeko mode, the Opeko window and both the sprite base and its parts all
                // follow m_bViewWindow together.
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.TalkWindow_Opeko.View( m_bViewWindow );
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.OpekoSprite.ViewBase( m_bViewWindow );
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.OpekoSprite.ViewParts( m_bViewWindow );
            }
            else
            {
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.TalkWindow.View( m_bViewWindow );
            }

            // po対応
            Vector2 pos = this.m_vIconPos;
            // Picks the icon offset for the saved language. Japanese and any language not listed
            // keep m_vIconPos.
            switch( CLocalSaveData.m_SaveData.Other.UseLanguage )
            {
                case Ord.Client.eLANGUAGE.JAPANESE:
                    break;

                case Ord.Client.eLANGUAGE.ENGLISH:
                    pos = this.m_vIconPos_English;
                    break;

                case Ord.Client.eLANGUAGE.CHINESE_TRADITIONAL:
                    pos = this.m_vIconPos_Chinese;
                    break;
            }

            // Text, speaker and camera focus are handled only when the window is shown. The
            // monochrome clearing below runs in both cases.
            if (m_bViewWindow)
            {
                // When both m_bEnum and m_bCSV are set, the CSV lookup runs second and overwrites
                // the enum text. The field itself keeps the enum name, so re-entering the state
                // converts it again.
                string sText = m_sText;
                if( m_bEnum )
                    sText = CUtil_SetTalk.ConvertEnum( m_sText );
                
                if (m_bCSV) sText = CUtil_SetTalk.ReadCSV(m_iCSVID);
                // This writes into the field itself, so a speaker name typed in the inspector is
                // replaced by the CSV text from then on.
                if (m_bCSV_ActorName) m_sSpeakerName = CUtil_SetTalk.ReadCSV(m_iCSVID_ActorName);

                // Set吹き出し
                Ord.Client.Menu.CQuestMan.Instance.m_cTheater.SetTalkWindowB(
                    sText, m_sSpeakerName, m_eUnitID, m_IsOpeko, m_eIconPos, m_eWindowPos,
                    m_bCustomWindowPos, m_fCustomWindowPos, m_bHideIcon, m_eBelongPT,
                    m_eFace, m_bFullBody, m_iBlinkWait, m_fBlinkCycle, m_bNoBlink,
                    m_eOpekoWindowPos, m_fScrollLetterTime, m_bNoColliderBlock, m_bPopUpTalkWindow, pos, m_bOpekoReverse, m_IsThird, m_sImageName,
                    m_bTongari, m_bViewTriangle, m_bViewTimer, m_fTimerIn, m_fTimerOut, m_bUseSupporterIcon );

                // カメラフォーカス
                if( m_bCameraFocus )
                {
                    // The party number is turned into the string key of s_dtAgentsAll. If no agent
                    // is registered under that key, the camera does not move.
                    string party = Ord.Client.CDef.PartyID_ItoS( m_iTargetParty );
                    if( Ord.Client.Battle.CPartyAgent.s_dtAgentsAll.ContainsKey( party ) )
                    {
                        Ord.Client.Battle.CPartyAgent agent = Ord.Client.Battle.CPartyAgent.s_dtAgentsAll[ party ];

                        // カメラを移動（カメラを止める命令ないので、より強制的にカメラ移動カギをOFF）
                        Ord.Client.Menu.CMenuMan.Instance.ViewController.MoveCameraCv( agent.transform.position, m_fFocusTime );
                        // Set after the move is issued, so camera following is forced off and does
                        // not pull the view away from the focused party.
                        CGUIMan.Instance.CameraFollowForceQuit = true;
                    }
                }
            }

            // 戦場の白黒を解除
            if( m_bClearMonochrome )
                Ord.Client.Battle.CPartyAgent.ClearBackToPortal();
            Finish();
        }
    }

    /// <summary>
    /// Same text precedence as the talk action: literal text, then the enum conversion, then the
    /// CSV lookup, with each later step overwriting the earlier one.
    /// </summary>
    [Tooltip("SystemWindowに文章を送る")]
    [ActionCategory("OrdWars")]
    public class CActSetSystem : CActBase
    {
        public string m_sText;
        public bool m_bViewWindow;
        public bool m_bCSV = true;
        public int m_iCSVID = 0;

        public bool m_bEnum = false;

        public override void Reset()
        {
            m_sText = string.Empty;
            m_bViewWindow = true;
        }

        public override void OnEnter()
        {
            // Open吹き出しをON
            Ord.Client.Render.UI.SharePanel.CUITheater.Instance.SystemWindow.View( m_bViewWindow );
            
            // Text is set only when shown. Hiding only calls View(false) and leaves the previous
            // text in the window.
            if( m_bViewWindow )
            {
                string sText = m_sText;
                if( m_bEnum )
                    sText = CUtil_SetTalk.ConvertEnum( m_sText );

                if (m_bCSV) sText = CUtil_SetTalk.ReadCSV(m_iCSVID);

                // Set吹き出し
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.SystemWindow.Set( sText );
            }
            Finish();
        }
    }


    /// <summary>
    /// Shows or hides the clear mark on the system window, independent of its text.
    /// </summary>
    [Tooltip("SystemWindowにクリアマークを押す")]
    [ActionCategory("OrdWars")]
    public class CActSetSystemStamp : CActBase
    {
        public bool m_bViewStamp;

        public override void Reset()
        {
            m_bViewStamp = true;
        }

        public override void OnEnter()
        {
            // クリアしたマーク
            Ord.Client.Render.UI.SharePanel.CUITheater.Instance.SystemWindow.ViewStamp( m_bViewStamp );
            Finish();
        }
    }

    /// <summary>
    /// Overwrites the static challenge quest ID, which is read elsewhere for battle processing. The
    /// value persists after this state.
    /// </summary>
    [ActionCategory("OrdWars")]
    [Tooltip("クエストIDを書き換える")]
    public class CActSetQuestID : CActBase
    {
        public int questID;

        public override void OnEnter()
        {
            //戦闘処理用のIDを変更
            Ord.Client.Menu.CQuest.s_ChallengeQuestID = questID;
            Finish();
        }

    }
    // ミッション開始
    [Tooltip("ミッション開始演出を表示")]
    [ActionCategory("OrdWars")]
    public class CActSetMission : CActBase
    {
        public bool m_bViewWindow;
        public int m_iMissionNo;

        public override void Reset()
        {
            m_bViewWindow = true;
            m_iMissionNo = 1;
        }

        public override void OnEnter()
        {
            // Showing goes through CQuestMan's request path with the mission number. Hiding talks
            // to the mission window directly and ignores m_iMissionNo.
            if( m_bViewWindow )
                Ord.Client.Menu.CQuestMan.Instance.RequestViewMissionStart( m_iMissionNo );
            else
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.MissionWindow.ViewMainMissionStart( m_bViewWindow );
            Finish();
        }
    }

    // ミッションクリア
    [ActionCategory("OrdWars")]
    [Tooltip("ミッションクリア演出を表示")]
    public class CActSetMissionClear : CActBase
    {
        public int m_iMissionNo;

        public override void Reset()
        {
            m_iMissionNo = 1;
        }

        public override void OnEnter()
        {
            // Has no visibility flag, so entering this state always requests the clear
            // presentation.
            Ord.Client.Menu.CQuestMan.Instance.RequestViewMissionClear( m_iMissionNo );
            Finish();
        }
    }

    /// <summary>
    /// Adds or removes one entry of the information window, keyed by m_iID.
    /// </summary>
    [ActionCategory("OrdWars")]
    [Tooltip("InformationWindowに文章を送る")]
    public class CActSetInformation : CActBase
    {
        public string m_sText;
        public bool m_bViewWindow;
        public int m_iID;

        public bool m_bEnum = false;
        public int m_iCSVID = 0;
        public bool m_bCSV = true;

        public override void Reset()
        {
            m_sText = string.Empty;
            m_bViewWindow = true;
        }

        public override void OnEnter()
        {
            if( m_bViewWindow )
            {
                string sText = m_sText;
                if( m_bEnum )
                    sText = CUtil_SetTalk.ConvertEnum( m_sText );

                if (m_bCSV) sText = CUtil_SetTalk.ReadCSV(m_iCSVID);

                // The same m_iID is what a later entry with m_bViewWindow false uses to remove
                // this text.
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.InformationWindow.Add( sText, m_iID );
            }
            else
            {
                // Removal uses only the ID, so text, enum and CSV settings are ignored on this
                // path.
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.InformationWindow.Remove( m_iID );
            }
            Finish();
        }
    }

    [Tooltip("スキップボタン表示")]
    [ActionCategory("OrdWars")]
    public class CActSkipButton : CActBase
    {
        public bool bSkipButton;
        public int popupID;
        public bool DirectInput = true;
        public string popupEventName;
        public string EventName = "evCLICKSKIP";

        public override void OnEnter()
        {
            // DirectInput picks EventName. Otherwise popupEventName is the event that the skip
            // button will send.
            string evname = EventName;
            if( !DirectInput )
                evname = popupEventName;
            // The skip event is registered before the button's visibility is set, so a shown
            // button already has its target event.
            Ord.Client.Menu.CQuestMan.Instance.SetSkipEvent( evname );
            Ord.Client.Render.UI.SharePanel.CUITheater.Instance.SkipButton.View( bSkipButton );
            this.Finish();
        }
    }

    [Tooltip("上下に黒幕")]
    [ActionCategory("OrdWars")]
    public class CActTheaterMode : CActBase
    {
        public bool bTop;
        public bool bBottom;

        void Start()
        {
        }

        void Update()
        {
        }

        public override void OnEnter()
        {
            // Each flag controls its own black bar, so a single bar can be shown alone.
            CUITheater.Instance.TheaterMode.Play( bTop, bBottom );
            Finish();
        }
    }

    [Tooltip("詳細ユニット表示")]
    [ActionCategory("OrdWars")]
    public class CActDispUnitDeteals : CActBase
    {
        public int UnitNo;
        public bool DispType;
        public bool Disp;

        public override void OnEnter()
        {

            // Looks up CDeckEdit by its fixed menu path and forwards UnitNo and both flags to its
            // detail display.
            Ord.Client.Menu.CMenuMan.Instance.GetGUIParts("MenuPanel/DeckEdit/DeckArea").GetComponent<Ord.Client.Menu.CDeckEdit>().PlayMakerDetails(UnitNo, DispType, Disp);

            Finish();
        }
    }


    [Tooltip("タイトルロゴ・PushStartを表示・非表示")]
    [ActionCategory("OrdWars")]
    public class CActTitleUIDisp : CActBase
    {
        public bool bDisp;

        public override void Reset()
        {
            bDisp = false;
    }

    public override void OnEnter()
    {
            // Both title children receive the same bDisp. A child that is not found under
            // TitleRoot is skipped by the null check.
            GameObject obj = Ord.Client.CTool.GetChildObject_ByName( Ord.Client.Menu.CMenuMan.Instance.TitleRoot, "UI_Title" );
            if( obj != null )
                obj.SetActive( bDisp );

            obj = Ord.Client.CTool.GetChildObject_ByName( Ord.Client.Menu.CMenuMan.Instance.TitleRoot, "Title_TAPTOSTART" );
            if( obj != null )
                obj.SetActive( bDisp );
            Finish();
        }
    }

    [Tooltip("2択の表示")]
    [ActionCategory("OrdWars")]
    public class CActSetChoice : CActBase
    {
        /// <summary>
        /// The two entries are passed to the choice window as written, with no CSV or enum lookup.
        /// </summary>
        public string[] Selectors =
            {
                string.Empty,
                string.Empty
            };

        public override void OnEnter()
        {
            Ord.Client.Render.UI.SharePanel.CUITheater.Instance.ChoiceWindow.Open( Selectors );
            Finish();
        }
    }

    [Tooltip("2択の非表示")]
    [ActionCategory("OrdWars")]
    public class CActCloseChoice : CActBase
    {
        public override void OnEnter()
        {
            CUITheater.Instance.ChoiceWindow.Close();
            Finish();
        }
    }

    [Tooltip("初期部隊選択窓の表示")]
    [ActionCategory("OrdWars")]
    public class CActInitialTroopsChoice : CActBase
    {
        public override void OnEnter()
        {
            // Opens the initial troops selection window.
            Ord.Client.Render.UI.SharePanel.CUIInitialTroops.Instance.Open();
            Finish();
        }
    }

    [Tooltip("初期部隊ボタン制限")]
    [ActionCategory("OrdWars")]
    public class CActInitialTroopsButtonEnable : CActBase
    {
        public bool Enable;
        public override void OnEnter()
        {
            // Enables or disables that window's buttons.
            Ord.Client.Render.UI.SharePanel.CUIInitialTroops.Instance.EnableButton( Enable );
            Finish();
        }
    }

    [Tooltip("オペ子指定位置移動")]
    [ActionCategory("OrdWars")]
    public class CActSetOpekoPosition : CActBase
    {
        public bool Disp;
        public Vector2 Position;
        
        public override void Reset()
        {
            Disp = true;
            Position = Vector2.zero;
        }

        public override void OnEnter()
        {

            // FindChild searches only direct children of QuestTheater for "Opeko_Sprite".
            GameObject obj = Ord.Client.Menu.CMenuMan.Instance.QuestTheater.transform.FindChild("Opeko_Sprite").gameObject;
            obj.SetActive( Disp );
            // The Vector2 converts implicitly to a Vector3 with z set to 0, so any depth offset on
            // the sprite is cleared.
            obj.transform.localPosition = Position;
        }
    }

    [ActionCategory("OrdWars")]
    [Tooltip("オペコ出現エフェクト")]
    public class CActOpekoAventEffect : CActBase
    {
        public bool EffectAdvent = true;
        public bool AdventAnim = true;
        public bool DisappearanceAnim;
        public bool EffectSpecial;
        public bool SpecialAnim;

        public override void OnEnter()
        {
            // The two particle effects are independent of each other and of the animation choice
            // below.
            if( EffectAdvent )
                CUITheater.Instance.OpekoSprite.EffectManager.AdventParticleOn();
            if( EffectSpecial )
                CUITheater.Instance.OpekoSprite.EffectManager.SpecialParticleOn();

            // Only one animation runs, in priority order advent, then disappearance, then special.
            // With both AdventAnim and SpecialAnim set, only AnimOn(true) is called.
            if( AdventAnim )
                CUITheater.Instance.OpekoSprite.EffectManager.AnimOn( true );
            else if( DisappearanceAnim )
                CUITheater.Instance.OpekoSprite.EffectManager.AnimOn( false );
            else if( SpecialAnim )
                CUITheater.Instance.OpekoSprite.EffectManager.SpAnimOn();
        }
    }

    [ActionCategory("OrdWars")]
    [Tooltip("ユーザー情報・コンフィグアイコンを表示・非表示")]
    public class CActHomeTownUIDisp : CActBase
    {
        public bool bDisp;

        public override void Reset()
        {
            bDisp = false;
        }

        public override void OnEnter()
        {
            // Finds CHomeTown by its fixed menu path and toggles the user info and config icons
            // with bDisp.
            Ord.Client.Menu.CMenuMan.Instance.GetGUIParts( "MenuPanel/HomeTown" ).GetComponent<Ord.Client.Menu.CHomeTown>().DispHomeTownUI( bDisp );
            Finish();
        }
    }
}
