/*
 * Drives the quest scenario talk scenes: it sets up a speech balloon or the Opeko-style window for
 * each line of dialogue, types the text out letter by letter, animates the speaker's blink, and
 * can show or hide the window on timers. ClearWindow, run from OnEnable, looks up the player-name
 * label and the "next" collider and wires the next and skip handlers. SetTalkWindowB then loads
 * one line of dialogue into the shared typing and blink fields, and Update advances those fields
 * every frame. The "next" collider is turned off while a line is typing and is restored afterwards
 * from m_bClickEnableNextStore. SetTheaterInput and SetTalkWindowView also write that stored value
 * or restore from it.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render;
using Ord.Client.PlayerData;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;

namespace Ord.Client.Menu
{
    /// <summary>
    /// クエストシナリオ演出用のメニューウィンドウ.
    /// </summary>
    public class CTheaterWindow : CWrapBehaviour
    {
        /// <summary>
        /// 3人目か
        /// </summary>
        private bool m_bIsThird = false;

        /// <summary>
        /// 会話テキスト
        /// </summary>
        private string m_sTalkText;

        #region フキダシ.
        /// <summary>
        /// ユニットID.
        /// </summary>
        private eUNIT_NAME m_eUnitID;
        #endregion

        #region OPEKO.
        /// <summary>
        /// オペコか.
        /// </summary>
        private bool m_bIsOpeko = false;
        #endregion

        /// <summary>
        /// 会話中に各処理を止めない設定か
        /// </summary>
        private bool m_bNoColliderBlock = false;

        /// <summary>
        /// ヘルプアイコンの座標
        /// </summary>
        private Vector2 m_vIconPos;

        /// <summary>
        /// 瞬きの有無
        /// </summary>
        private bool m_bNoBlink = false;

        /// <summary>
        /// FullBody表示か
        /// </summary>
        private bool m_bFullBody = false;

        /// <summary>
        /// 協力者フェイスアイコン使用か.
        /// </summary>
        private bool m_bUseSupporterIcon = false;

        // 文字送りに関するパラメータ.
        private float m_letterTime = 0.1f;

        /// <summary>
        /// プレイヤー名ラベル。クエスト開始時に面倒なことするので初期化タイミングをスタート時にする.
        /// </summary>
        private UILabel m_cPlayerNameLabel = null;

        #region 途中で.
        /// <summary>
        /// この会話演出における完全なテキスト.
        /// </summary>
        private string m_sFullText;

        /// <summary>
        /// この会話演出における完全なテキストの文字数.
        /// </summary>
        private int m_iFullTextLength;

        /// <summary>
        /// この会話演出において表示中のテキスト.
        /// </summary>
        private string m_sNowText;

        /// <summary>
        /// この会話演出において現在表示している文字数.
        /// </summary>
        private int m_iNowTextLength;

        /// <summary>
        /// 文字送り用のストレージタイム.
        /// </summary>
        private float m_storageTime;

        /// <summary>
        /// 文字送り中か.
        /// </summary>
        private bool m_bNowTyping = false;
        #endregion

        #region 任意のタイミングでViewするための情報
        /// <summary>
        /// 任意のタイミングでViewするタイマーを使うか.
        /// </summary>
        public bool m_bViewTimer = false;

        /// <summary>
        /// ViewするまでのTimer
        /// </summary>
        public float m_fOnTimer = 0f;

        /// <summary>
        /// ViewしないまでのTimer
        /// </summary>
        public float m_fOffTimer = 0f;

        /// <summary>
        /// ViewTimerの状態.
        /// 0:停止中, 1:On待ち中, 2:Off待ち中
        /// </summary>
        public int m_iViewTimerStep = 0;
        #endregion

        #region 定数の可変版.
        /// <summary>
        /// Enabled state of the "next" collider that is put back when typing ends or the window
        /// closes; SetTheaterInput writes it, and SetTalkWindowB takes a fresh copy of the collider
        /// state before it disables the collider for typing.
        /// </summary>
        private bool m_bClickEnableNextStore = true;

        // 位置に関して
        public Vector3 TalkWindowPosTop = new Vector3(0f, 79f, 0f);
        /// <summary>
        /// Base positions of the balloon window for UP and other positions; a custom offset is
        /// added only to Y, so fCustomWindowPos 20 with UP gives (0, 99, 0).
        /// </summary>
        public Vector3 TalkWindowPosDown = new Vector3(0f, -171f, 0f);
        /// <summary>
        /// Start and end points of the end-mark tween; the Right pair is used when the icon sits on
        /// the left, and the Left pair when the icon is on the right.
        /// </summary>
        public Vector3 EndMarkFromRight = new Vector3(194f, 37f, 0f);
        public Vector3 EndMarkToRight = new Vector3(194f, 41f, 0f);
        public Vector3 EndMarkFromLeft = new Vector3(112f, 37f, 0f);
        public Vector3 EndMarkToLeft = new Vector3(112f, 41f, 0f);
        /// <summary>
        /// Face positions shared by the third-speaker face and the supporter face; a LEFT icon
        /// position uses ThirdIconPosLeft and puts the message on the right.
        /// </summary>
        public Vector3 ThirdIconPosLeft = new Vector3(54f, -80f, 0f);
        public Vector3 ThirdIconPosRight = new Vector3(373f, -80f, 0f);
        #endregion

        #region この演出独自のブリンク周期と幅.
        /// <summary>
        /// Seconds counted down in blink phase 0 before the next blink starts; SetTalkWindowB
        /// overwrites it for each line.
        /// </summary>
        private float m_fBlinkCycle = 4.0f; // 平均何秒で瞬きするか
        /// <summary>
        /// Frames held in each of blink phases 1 to 3; with 2, the three phases last about six
        /// frames in total before phase 0 returns.
        /// </summary>
        private int m_iBlinkWait = 2; // 瞬きの演出での、フレームの停止時間.
        #endregion

        /// <summary>
        /// 話す際の、連続タイピング用のカーソル.
        /// </summary>
        private BoxCollider m_cNextCollider = null;

        /// <summary>
        /// 瞬きタイミング判定用.
        /// </summary>
        private float nextBlink;

        /// <summary>
        /// 瞬きタイミング判定用.
        /// </summary>
        private int NowBlinkPhase;

        /// <summary>
        /// 瞬きタイミング判定用.
        /// </summary>
        private int wait;

        /// <summary>
        /// 顔画像ファイル名の、番号を抜いた部分.
        /// </summary>
        private string m_sBaseFaceString = string.Empty;

        /// <summary>
        /// 「次へ」が1つでも有効か、返します.
        /// プレイヤースキップ・コルーチンスキップだけ映っているかもしれないため.
        /// </summary>
        public bool IsEnableNextButton
        {
            // Returns false when ClearWindow has not yet found the collider or its object is
            // inactive; otherwise it reports the collider's enabled flag, which is off while a
            // blocking line is still typing.
            get
            {
                if ((m_cNextCollider == null) ||
                    (m_cNextCollider.gameObject.activeInHierarchy == false))
                    return false;

                // Reads the Collider component on the same object as the BoxCollider, which is the
                // flag that typing and SetTheaterInput toggle.
                return m_cNextCollider.GetComponent<Collider>().enabled;
            }
        }

        public bool IsEnableSkipButton
        {
            get
            {
                // Defers entirely to the skip button's own enabled state on the shared theater UI.
                return CUITheater.Instance.SkipButton.IsEnable();
            }
        }

        #region "初期化."

        /// <summary>
        /// 初期化.
        /// </summary>
        public override void Awake()
        {
            // Resets the typing buffers before base initialisation, so UpdateTalkText sees empty
            // text until SetTalkWindowB is called.
            m_sFullText = string.Empty;
            m_sNowText = string.Empty;
            m_iFullTextLength = 0;
            m_iNowTextLength = 0;
            base.Awake();
        }

        #endregion

        #region メニューのイベント.

        /// <summary>
        /// イネーブル時の処理.
        /// </summary>
        public override void OnEnable()
        {
            // When BootSection returns false, neither ClearWindow nor the base OnEnable runs, so
            // the label and collider references stay unset.
            if (CMenuMan.BootSection() == false)
                return;

            // Must run before any SetTalkWindowB call, because that method reads
            // m_cPlayerNameLabel and m_cNextCollider without null checks.
            ClearWindow();

            base.OnEnable();
        }

        /// <summary>
        /// ディセーブル時の処理.
        /// </summary>
        public override void OnDisable()
        {
            // Same boot gate as OnEnable, so the base disable handling is skipped when the enable
            // handling was skipped.
            if (CMenuMan.BootSection() == false) { return; }
            base.OnDisable();
        }

        #endregion

        #region Update.
        /// <summary>
        /// Update.
        /// </summary>
        public override void Update()
        {
            // The view timer runs only after SetTalkWindowB has turned it on; blink and typing run
            // every frame, each gated by its own flag.
            if (m_bViewTimer == true)
            { UpdateViewTimer(); }
            UpdateBlink();
            UpdateTalkText();
        }
        /// <summary>
        /// PlayMaker側から必ず呼び出される終了処理.
        /// </summary>
        public void Finalize_PlayMaker()
        {
            // Clears the field effects first and then the theater UI state, ending with all
            // created UI cleared.
            CRenderManager.FieldEffect.DeleteAllTargetEffect();

            CUITheater.Instance.OnFinalizePlayMaker();

            // 演出終了時のチュートリアル画面.
            CUITheater.Instance.OpenStoneTapTutorial(false, false, false);

            // かいわシーン終了時のイベント.
            CUITheater.Instance.CreateUI.AllClear();
        }

        /// <summary>
        /// オペコを開く
        /// </summary>
        private void SetOpeko(bool bOpeko)
        {
            // オペコ
            CUITheater.Instance.OpekoSprite.View(bOpeko);
            // Toggles every Opeko part together with its talk window; ClearWindow calls this with
            // false to hide them all.
            CUITheater.Instance.OpekoSprite.ViewBase(bOpeko);
            CUITheater.Instance.OpekoSprite.ViewParts(bOpeko);
            CUITheater.Instance.OpekoSprite.ViewFaceIcon(bOpeko);
            CUITheater.Instance.TalkWindow_Opeko.View(bOpeko);

        }
        #endregion
        #region 必要なものをNormalスレッド中に事前に作成するメソッド
        /// <summary>
        /// ウィンドウの初期化.
        /// </summary>
        public void ClearWindow()
        {
            // 事前に:ロードしてなきゃ、利用できないもの.
            m_cPlayerNameLabel = CMenuMan.Instance.QuestTheater.transform.FindChild("ReferenceTalk").transform.FindChild("User_Name").GetComponent<UILabel>();
            

            // PlayMaker側と関連しているものの初期化.
            CUITheater.Instance.OnInitializePlayMaker();

            // Starts each cleared window with the Opeko sprite and window hidden; SetTalkWindowB
            // shows them again per line.
            SetOpeko(false);

            // 次だめ.
            Transform trNext = CMenuMan.Instance.QuestTheater.transform.FindChild("NextCollider");
            // The click trigger and its OnClickNext handler are added only when the trigger is
            // missing, so repeated ClearWindow calls do not stack duplicate handlers.
            UIEventTrigger eventNext = trNext.GetComponent<UIEventTrigger>();
            if (eventNext == null) // ない時だけ足して、あとはおもんない引数を受けとって回収するように回避する.
            {
                eventNext = trNext.gameObject.AddComponent<UIEventTrigger>();
                // The handler is bound by method name on the quest manager instance, so
                // OnClickNext must exist under that exact name.
                EventDelegate.Add(eventNext.onClick, new EventDelegate(CQuestMan.Instance, "OnClickNext"));
            }
            // The collider reference is refreshed and forced on and active on every clear, which
            // undoes any disabled state left from a previous scene.
            m_cNextCollider = trNext.GetComponent<BoxCollider>();
            m_cNextCollider.GetComponent<Collider>().enabled = true;
            m_cNextCollider.gameObject.SetActive(true);

            // 飛ばす
            EventDelegate.Set(CUITheater.Instance.SkipButton.Button.onClick, new EventDelegate(CQuestMan.Instance, "OnClickSkip"));
            // The skip handler is bound with EventDelegate.Set, which replaces the existing
            // handlers, so repeated clears leave a single OnClickSkip; its collider is then
            // re-enabled.
            CUITheater.Instance.SkipButton.ActivateCollider(true);

            // 選択肢の初期化.
            CUITheater.Instance.SelectWindow.Initialize();

            // 自分ウィンドウバグの為の措置.
            CUITheater.Instance.SetTalk.Reset();
            // Stops any unfinished typing so Update does not keep writing old text into the
            // labels.
            m_bNowTyping = false;
        }

        /// <summary>
        /// クエストシナリオ演出(自分キャラ喋る)の入力処理を再設定する
        /// </summary>
        public void SetTheaterInput(bool bSealClickNext, bool bSealClickSkip)
        {
            // Before ClearWindow has found the collider, only the skip button is affected and the
            // stored next state is left as it was.
            if (m_cNextCollider)
            {
                m_cNextCollider.GetComponent<Collider>().enabled = !bSealClickNext;
                // Also updates the stored value so the seal survives the restore that happens when
                // typing finishes.
                m_bClickEnableNextStore = !bSealClickNext;
            }
            CUITheater.Instance.SkipButton.ActivateCollider(!bSealClickSkip);
        }
        #endregion

        

        #region ここにある他のパブリック.
        /// <summary>
        /// ウィンドウを開いたり閉じたり.
        /// </summary>
        public void OpenWindow(bool bOpen)
        {
            // 本体を開閉.
            CUITheater.Instance.View(bOpen);

            // 関係するものは基本閉じる..
            CUITheater.Instance.MissionWindow.ViewMainMissionStart(false);
            // Opening and closing both hide the mission start, system window, balloons, skip
            // button and Opeko; SetTalkWindowB shows the needed parts again for each line.
            CUITheater.Instance.SystemWindow.View(false);

            // フキダシもぜんぶ閉じる.
            CUITheater.Instance.TalkWindow.View(false);
            CUITheater.Instance.TalkWindow_Opeko.View(false);

            // スキップボタン.
            CUITheater.Instance.SkipButton.View(false);

            // オペコ.
            CUITheater.Instance.OpekoSprite.View(false);

            // 開くときにうしなっちゃうやつ.
            if (bOpen == false) {
                // The theater mode is stopped only on close; opening leaves it as it is.
                CUITheater.Instance.TheaterMode.Play(false, false);
            }
        }

        /// <summary>
        /// フキダシ会話ウィンドウで会話テキストを表示.
        /// </summary>
        public void SetTalkWindowB(
            /// <summary>会話テキスト</summary>
            string sText,
            /// <summary>話者の名前</summary>
            string sSpeakerName,
            /// <summary>ユニットID.</summary>
            eUNIT_NAME eUnitID,
            /// <summary>オペコか.</summary>
            bool bIsOpeko,
            /// <summary>キャラアイコン位置</summary>
            TalkIconPos eIconPos,
            /// <summary>フキダシ座標</summary>
            TalkWindowPos eWindowPos,
            /// <summary>カスタムフキダシポジションか.</summary>
            bool bCustomWindowPos,
            /// <summary>カスタムポジションの値</summary>
            float fCustomWindowPos,
            /// <summary>アイコンを非表示にするか</summary>
            bool bHideIcon,
            /// <summary>所属ピックアップチーム</summary>
            TalkBelong eBelongPT,
            /// <summary>表情</summary>
            TalkFaceExpression eFace,
            /// <summary>フルボディ表示するか</summary>
            bool bFullBody,
            /// <summary>瞬きのウェイト</summary>
            int iBlinkWait,
            /// <summary>瞬きの周期</summary>
            float fBlinkCycle,
            /// <summary>瞬きの有無</summary>
            bool bNoBlink,
            /// <summary>オペコのウィンドウ位置</summary>
            TalkWindowPos eOpekoWindowPos,
            /// <summary>テキスト送り速度</summary>
            float fScrollLetterSpeed,
            /// <summary>コライダーを止めるかどうか</summary>
            bool bNoColliderBlock,
            /// <summary>フキダシのポップアップを行うかどうか</summary>
            bool bPopUpTalkWindow,
            /// <summary>ヘルプアイコンの座標</summary>
            Vector2 vIconPos,
            /// <summary>オペコを反転させるかどうか</summary>
            bool bOpekoReverse,
            /// <summary>3人目か</summary>
            bool bIsThird,
            /// <summary>画像名</summary>
            string sImageName,
            /// <summary>つぶやきモード</summary>
            bool bTongari,
            /// <summary>★リプレイ用</summary>
            bool bTriangle,
            /// <summary>画面外からジワッとView切り替えするタイマー</summary>
            bool bViewTimer,
            /// <summary>Viewする時間</summary>
            float fOnTimer,
            /// <summary>View解除する時間</summary>
            float fOffTimer,
            /// <summary>協力者フェイスアイコン使用か.</summary>
            bool bUseSupporterIcon)
        {
            // When the supporter icon is not used, the supporter face is hidden at once; otherwise
            // it is filled later in the Opeko, non-full-body branch.
            m_bUseSupporterIcon = bUseSupporterIcon;
            if (false == bUseSupporterIcon)
                CUITheater.Instance.TalkWindow_Opeko.ViewSupporterFaceIcon(false);
           

            // 送りを飛ばす．
            if (m_bNowTyping) {
                // If the previous line is still typing, its stored state is restored first;
                // otherwise the snapshot below would capture the disabled-for-typing state and the
                // next button would stay off after this line.
                m_cNextCollider.GetComponent<Collider>().enabled = m_bClickEnableNextStore;
            }
            m_bNowTyping = true;

            // ヘルプアイコンの座標.
            m_vIconPos = vIconPos;

            // 三角形表示.
            CUITheater.Instance.TalkWindow.ViewEndMark(bTriangle);
            // Shows or hides the end mark on both window types; the help icon is always hidden
            // here and appears only once typing reaches an {i} marker.
            CUITheater.Instance.TalkWindow_Opeko.ViewEndMark(bTriangle);
            CUITheater.Instance.TalkWindow_Opeko.ViewHelpIcon(false, m_vIconPos);

            // フルテキストの登録.
            m_storageTime = 0.0f;
            // Seconds per character; with 0, the loop in UpdateTalkText advances one character per
            // pass and finishes the whole line in a single frame.
            m_letterTime = fScrollLetterSpeed;
            m_sFullText = sText;
            // Uses the player-name label text found by ClearWindow, so ClearWindow must have run
            // first.
            string _sUserName = m_cPlayerNameLabel.text;
            
            // The name is substituted before the length is taken, so typing counts the characters
            // of the real name rather than the placeholder.
            m_sFullText = m_sFullText.Replace("{user_name}", _sUserName);

            m_iFullTextLength = m_sFullText.Length;
            m_sNowText = string.Empty;
            m_iNowTextLength = 0;

            m_bNoColliderBlock = bNoColliderBlock;

            // Takes a copy of the current next-collider state; this is the value restored when
            // typing ends.
            m_bClickEnableNextStore = m_cNextCollider.GetComponent<Collider>().enabled;

            // Blocks the next button only for non-empty text when blocking is allowed; with empty
            // text the collider keeps its state, and the first typing step ends at once.
            if ((m_bNoColliderBlock == false) &&
                (sText.Length > 0)) {
                m_cNextCollider.GetComponent<Collider>().enabled = false;
            }

            // Resets the blink countdown to a full cycle, so every new line starts with open eyes
            // for fBlinkCycle seconds.
            m_bNoBlink = bNoBlink;
            m_fBlinkCycle = fBlinkCycle;
            this.nextBlink = m_fBlinkCycle;
            m_iBlinkWait = iBlinkWait;
            m_bFullBody = bFullBody;
            m_sTalkText = sText;
            m_eUnitID = eUnitID;
            m_bIsOpeko = bIsOpeko;
            m_bIsThird = bIsThird;


            // For Opeko in full body, the name is always shown in the no-face label form even when
            // bHideIcon is false.
            bool _bNoIcon = bHideIcon;
            if (m_bIsOpeko && m_bFullBody)
                _bNoIcon = true;

            // ３人目オペコ.
            CUITheater.Instance.TalkWindow_Opeko.ViewThirdFaceIcon(this.m_bIsThird);

            // オペコ反転有無.
            CUITheater.Instance.OpekoSprite.Reverse(bOpekoReverse);

            // オペコ
            CUITheater.Instance.OpekoSprite.View(m_bIsOpeko);
            CUITheater.Instance.OpekoSprite.ViewBase(m_bIsOpeko);
            CUITheater.Instance.OpekoSprite.ViewParts(m_bIsOpeko);
            CUITheater.Instance.OpekoSprite.ViewFaceIcon(m_bIsOpeko);

            #region 共通.
            // Third speakers and Opeko use the Opeko window and hide the balloon; everyone else
            // uses the balloon.
            if (m_bIsThird || m_bIsOpeko)
            {
                CUITheater.Instance.TalkWindow_Opeko.View(true);
                CUITheater.Instance.TalkWindow.View(false);

                CUITheater.Instance.TalkWindow_Opeko.SetWindowPos(eOpekoWindowPos);

                // Both name labels get the same text, and _bNoIcon picks which of the two is
                // visible.
                CUITheater.Instance.TalkWindow_Opeko.SetNameLabel_NoFace(sSpeakerName);
                CUITheater.Instance.TalkWindow_Opeko.SetNameLabel(sSpeakerName);


                CUITheater.Instance.TalkWindow_Opeko.ViewNameLabel_NoFace(_bNoIcon);
                CUITheater.Instance.TalkWindow_Opeko.ViewNameLabel(!_bNoIcon);

            }
            else
            {
                CUITheater.Instance.TalkWindow_Opeko.View(false);

                // Sets the balloon shape before showing it; the pop-up tween runs only when
                // requested.
                CUITheater.Instance.TalkWindow.SetBalloonMode(bTongari);
                CUITheater.Instance.TalkWindow.View(true);

                if (bPopUpTalkWindow) {
                    CUITheater.Instance.TalkWindow.TweenStart();
                }
            }

            #endregion
            #region 誰が話すか.

            // ３人目オペコ.
            if (m_bIsThird)
            {
                // The third speaker's face and message are placed on opposite sides: a LEFT icon
                // puts the message on the right.
                CUITheater.Instance.TalkWindow_Opeko.SetMessageSize(true);

                if (eIconPos == TalkIconPos.LEFT) {
                    CUITheater.Instance.TalkWindow_Opeko.SetThirdFacePos(ThirdIconPosLeft);
                    CUITheater.Instance.TalkWindow_Opeko.SetMessagePos_Right();
                } else {
                    CUITheater.Instance.TalkWindow_Opeko.SetThirdFacePos(ThirdIconPosRight);
                    CUITheater.Instance.TalkWindow_Opeko.SetMessagePos_Left();
                }

                // 名前.
                CUITheater.Instance.TalkWindow_Opeko.SetFaceTexture(sImageName);

                // Shared with the Opeko branch; see SetOpekoEndMark for the side rule.
                SetOpekoEndMark(eIconPos, bFullBody);

                if (bPopUpTalkWindow)
                    CUITheater.Instance.TalkWindow_Opeko.TweenStart();
            }
            // オペコ側で話すとき.
            else if (m_bIsOpeko)
            {
                // Clears the old message at once; UpdateTalkText fills it again from the next
                // frame.
                CUITheater.Instance.TalkWindow_Opeko.SetTalkLabel(string.Empty);

                // Must run before m_sBaseFaceString is used below and by UpdateBlink, which append
                // suffixes to it.
                SetBaseFaceName(eFace);

                // フルBODY.
                CUITheater.Instance.OpekoSprite.View(m_bFullBody);
                // Full body shows the sprite and hides the face icon; otherwise the face icon is
                // shown in the window.
                CUITheater.Instance.TalkWindow_Opeko.ViewFaceIcon(!m_bFullBody, bUseSupporterIcon);
                if (m_bFullBody)
                {
                    CUITheater.Instance.OpekoSprite.ViewParts(true);

                    CUITheater.Instance.TalkWindow_Opeko.SetMessageSize(false);
                    CUITheater.Instance.TalkWindow_Opeko.SetMessagePos_NoOpeko();

                    // Uses the same "_b" suffix as blink phase 0, so the first frame matches what
                    // UpdateBlink sets next.
                    CUITheater.Instance.OpekoSprite.SetFace(m_sBaseFaceString + "_b");
                }
                else
                {
                    // オペコの処理をons
                    CUITheater.Instance.TalkWindow_Opeko.SetMessageSize(true);

                    // Mirrors the third-speaker layout: the message goes opposite the icon side,
                    // and the supporter face takes the third-icon position.
                    if (eIconPos == TalkIconPos.LEFT) {
                        CUITheater.Instance.TalkWindow_Opeko.SetMessagePos_Right();
                        CUITheater.Instance.TalkWindow_Opeko.SetSupporterFacePos(ThirdIconPosLeft);
                    }
                    else {
                        CUITheater.Instance.TalkWindow_Opeko.SetMessagePos_Left();
                        CUITheater.Instance.TalkWindow_Opeko.SetSupporterFacePos(ThirdIconPosRight);
                    }

                    // オペコの顔アイコン
                    CUITheater.Instance.TalkWindow_Opeko.SetFaceIcon(m_sBaseFaceString + "_b");                    

                    if (m_bUseSupporterIcon)
                    {
                        // Builds a profile from the current player packet and looks up its
                        // FaceIcon id in the unit master to get the supporter's card image.
                        CProfileDetail _cProfile = new CProfileDetail();
                        _cProfile.SetPacket(CCLConnect.Listener.PlayerData);

                        MUnitListMasterData _cMaster = null;
                        MUnitListMaster.Instance.TryGetMasterData(_cProfile.FaceIcon, out _cMaster);

                        // 協力者の顔
                        string sSupporterFaceIcon = _cMaster.Id_card;
                        CUITheater.Instance.TalkWindow_Opeko.SetSupporterFaceTexture(sSupporterFaceIcon); 
                    }                    
                }

                // Applied after layout in both the full-body and icon cases.
                SetOpekoEndMark(eIconPos, bFullBody);

                if (bPopUpTalkWindow)
                    CUITheater.Instance.TalkWindow_Opeko.TweenStart();

            }
            // フキダシで話すとき.
            else
            {
                // 文字削除.
                CUITheater.Instance.TalkWindow.SetTalkLabel(string.Empty);

                // 本筋: フキダシアイコンにファイル名が入っている場合はそちらが優先される.
                CUITheater.Instance.TalkWindow.ViewIcon(!_bNoIcon);

                // Team colour and face texture are set only when the icon is visible.
                if (_bNoIcon == false)
                {
                    CUITheater.Instance.TalkWindow.SetTeamColor(eBelongPT);

                    MUnitListMasterData _cMaster = null;
                    MUnitListMaster.Instance.TryGetMasterData((int)m_eUnitID, out _cMaster);

                    string sUnitFaceIconFile = _cMaster.Id_card;

                    // A non-empty sImageName overrides the master card image for the face.
                    if (sImageName != string.Empty) {
                        sUnitFaceIconFile = sImageName;
                    }

                    if (sUnitFaceIconFile != null)
                        CUITheater.Instance.TalkWindow.SetFaceTexture(sUnitFaceIconFile);
                }

                // Sets the full text once; while typing, UpdateTalkText overwrites it each frame
                // with the partial text.
                CUITheater.Instance.TalkWindow.SetTalkLabel(this.m_sTalkText);


                // The balloon is flipped for every position other than UP.
                CUITheater.Instance.TalkWindow.Flip(!(TalkWindowPos.UP == eWindowPos));
                if (!bCustomWindowPos)
                {
                    if (eWindowPos == TalkWindowPos.UP)
                        CUITheater.Instance.TalkWindow.SetWindowPos(TalkWindowPosTop);
                    else
                        CUITheater.Instance.TalkWindow.SetWindowPos(TalkWindowPosDown);
                }
                else
                {

                    // The custom offset moves the base position on Y only: Down with -30 gives (0,
                    // -201, 0).
                    if (eWindowPos == TalkWindowPos.UP)
                        CUITheater.Instance.TalkWindow.SetWindowPos(TalkWindowPosTop + new Vector3(0f, fCustomWindowPos, 0f));
                    else
                        CUITheater.Instance.TalkWindow.SetWindowPos(TalkWindowPosDown + new Vector3(0f, fCustomWindowPos, 0f));
                }

                // LEFT: キャラアイコンが左側にいる場合.
                // RIGHT: キャラアイコンが右側にいる場合.
                if (eIconPos == TalkIconPos.RIGHT)
                {
                    // The message is placed opposite the icon, and the end-mark tween uses the
                    // pair for the message side.
                    CUITheater.Instance.TalkWindow.SetIconPosRight();
                    CUITheater.Instance.TalkWindow.SetMessagePosLeft();
                    CUITheater.Instance.TalkWindow.SetEndMarkTweenPos_Direct(EndMarkFromLeft, EndMarkToLeft);
                }
                else
                {
                    CUITheater.Instance.TalkWindow.SetIconPosLeft();
                    CUITheater.Instance.TalkWindow.SetMessagePosRight();
                    CUITheater.Instance.TalkWindow.SetEndMarkTweenPos_Direct(EndMarkFromRight, EndMarkToRight);
                }

                // For BEFORE, the given speaker name is always used, even if it is empty; for
                // other units, an empty name falls back to the unit's name from the text table.
                if (m_eUnitID == eUNIT_NAME.BEFORE)
                {
                    CUITheater.Instance.TalkWindow.SetNameLabel(sSpeakerName);
                }
                else
                {
                    // 文字があるなら表示するがそうじゃないならアイコン名.
                    if (sSpeakerName.Length == 0)
                        //テキスト名称を反映
                        CUITheater.Instance.TalkWindow.SetNameLabel(TextManager.Instance.GetText(eTEXT.UNIT_NAME, (int)m_eUnitID));
                    else
                        CUITheater.Instance.TalkWindow.SetNameLabel(sSpeakerName);
                }
            }
            #endregion

            #region 任意のタイミングでViewする機能
            // With the timer on, both windows are hidden at once; UpdateViewTimer shows the
            // matching one after fOnTimer and hides it after fOffTimer more seconds.
            this.m_bViewTimer = bViewTimer;

            if (m_bViewTimer == true)
            {
                CUITheater.Instance.TalkWindow.View(false);
                CUITheater.Instance.TalkWindow_Opeko.View(false);

                this.m_fOnTimer = fOnTimer;
                this.m_fOffTimer = fOffTimer;

                this.m_iViewTimerStep = 1;
            }
            #endregion
        }

        private void SetOpekoEndMark(TalkIconPos eIconPos, bool bFullBody)
        {
            // The end mark is placed on the right only for a RIGHT icon without full body; every
            // other case uses the left placement.
            bool _bRight = (eIconPos == TalkIconPos.RIGHT && bFullBody == false);
            CUITheater.Instance.TalkWindow_Opeko.SetEndMark(_bRight);
        }

        /// <summary>
        /// 顔表情を決める
        /// </summary>
        private void SetBaseFaceName(TalkFaceExpression eFace)
        {
            // Face expressions not listed here leave the previous base face string unchanged.
            if (eFace == TalkFaceExpression.NEUTRAL) {
                m_sBaseFaceString = "npc_N";
            }
            if (eFace == TalkFaceExpression.SMILE) {
                m_sBaseFaceString = "npc_S";
            }
            if (eFace == TalkFaceExpression.ANGRY) {
                m_sBaseFaceString = "npc_A";
            }
            if (eFace == TalkFaceExpression.T)
            {
                m_sBaseFaceString = "npc_T";
            }
            if (eFace == TalkFaceExpression.FUN)
            {
                m_sBaseFaceString = "npc_F";
            }
        }

        /// <summary>
        /// 会話ウィンドウの閉じ操作
        /// </summary>
        public void SetTalkWindowView(bool bView, bool isOpeko)
        {
            // Only the close request does anything; a show request returns at once.
            if (bView == true)
            { return; }

            // Acts only when the window of the given kind is active: it restores the stored next
            // state and resets the letter timer, but typing continues.
            if (isOpeko == true && CUITheater.Instance.TalkWindow_Opeko.isActive() == true ||
                isOpeko == false && CUITheater.Instance.TalkWindow.isActive() == true)
            {
                m_cNextCollider.GetComponent<Collider>().enabled = m_bClickEnableNextStore;
                this.m_storageTime = 0f;
            }
        }


        /// <summary>
        /// 文字送り.
        /// </summary>
        private void UpdateTalkText()
        {
            // The typing step runs only between SetTalkWindowB and the end of the line.
            if (m_bNowTyping)
            {
                // ユーザーの入力でテキストを一括に表示させる.
                if (CInputMan.Instance.IsJustPush(0))
                {
                    // {i}を削除.
                    m_sFullText = m_sFullText.Replace("{i}", "　");

                    if (m_sFullText.Length != m_iFullTextLength)
                    {
                        m_iFullTextLength = m_sFullText.Length;
                        CUITheater.Instance.TalkWindow_Opeko.ViewHelpIcon(true, m_vIconPos);
                    }

                    // Jumps to the end of the text; typing actually ends in the loop's end branch
                    // once enough time has built up, which can be this frame or a later one.
                    m_iNowTextLength = m_iFullTextLength;
                }

                // Time is built up and spent one letter interval at a time; with 0.1 s per letter
                // and a 0.25 s frame, two steps run and 0.05 s carries over.
                this.m_storageTime += Time.deltaTime;

                while (this.m_storageTime >= this.m_letterTime)
                {
                    this.m_storageTime -= this.m_letterTime;

                    // 文字数を次に送る.
                    if (this.m_iNowTextLength < this.m_iFullTextLength)
                    {
                        #region Flag決め.
                        // {i}が接近してきてるか.
                        bool bExpectI = false;

                        // {i}文字が接近してきていたら、文字送りを飛ばす・文字数を追加.
                        if ((m_iNowTextLength + 3 <= m_iFullTextLength) &&
                            (m_sFullText.Substring(m_iNowTextLength, 3) == "{i}"))
                            bExpectI = true;
                        #endregion

                        // Reaching {i} replaces every marker, shows the help icon, and refunds the
                        // interval so the replacement costs no time.
                        if (bExpectI)
                        {
                            // {i}を削除.
                            m_sFullText = m_sFullText.Replace("{i}", "　");
                            m_iFullTextLength = m_sFullText.Length;

                            // 表示.
                            CUITheater.Instance.TalkWindow_Opeko.ViewHelpIcon(true, m_vIconPos);

                            // 文字数を追加.
                            m_storageTime += m_letterTime;
                            continue;
                        }
                        else
                        if (m_sFullText.Substring(m_iNowTextLength, 1) == "[")
                        {
                            // [を通過した場合は高速表現に帰ます.
                            m_storageTime += m_letterTime;

                            // An opening bracket costs no time: "[-]" is skipped as three
                            // characters, and another tag is skipped as eight characters (the
                            // length of NGUI's [rrggbb]) when more than eight remain; otherwise
                            // one character is advanced.
                            if (this.m_iNowTextLength + 3 <= this.m_iFullTextLength)
                            {
                                if (m_sFullText.Substring(m_iNowTextLength, 3) == "[-]")
                                {
                                    m_iNowTextLength += 3; // カラーブロック.
                                    continue;
                                }
                                else
                                {
                                    if ((this.m_iNowTextLength + 8 < this.m_iFullTextLength))
                                    {
                                        m_iNowTextLength += 8; // カラーブロック.
                                        continue;
                                    }
                                }
                            }
                        }

                        // ここからは必ず1つ進める.
                        this.m_iNowTextLength += 1;
                    }

                    // 文字送りを終了する.
                    else
                    {
                        // At the end of the text, the stored next state is restored, the timer is
                        // reset and typing stops, so the next button works again.
                        m_cNextCollider.GetComponent<Collider>().enabled = m_bClickEnableNextStore;
                        m_storageTime = 0.0f;
                        m_bNowTyping = false;
                        break;
                    }
                }

                // Both labels get the same visible prefix, so whichever window is shown displays
                // the current text.
                m_sNowText = m_sFullText.Substring(0, m_iNowTextLength);
                CUITheater.Instance.TalkWindow_Opeko.SetTalkLabel(m_sNowText);
                CUITheater.Instance.TalkWindow.SetTalkLabel(m_sNowText);
            }
        }

        /// <summary>
        /// 瞬きタイミング判定.
        /// </summary>
        private void UpdateBlink()
        {

            // Blinking is skipped entirely when it is turned off, so the face is not rewritten
            // each frame.
            if (m_bNoBlink == false)
            {
                switch (NowBlinkPhase)
                {
                    case 0:
                        {
                            // Phase 0 counts down in seconds; when it drops below zero, the
                            // countdown resets and the frame-based phases start.
                            nextBlink -= Time.deltaTime; // 毎フレーム数値が減っていく

                            if (nextBlink < 0.0f)
                            {
                                nextBlink = m_fBlinkCycle; // nextBlinkをリセット
                                NowBlinkPhase += 1;
                                wait = m_iBlinkWait;
                            }
                        }
                        break;
                    case 1:
                        // Phases 1 to 3 each hold for m_iBlinkWait frames; phase 3 returns to 0
                        // without resetting wait, because phase 0 does not use it.
                        wait--;
                        if (wait <= 0)
                        {
                            NowBlinkPhase += 1;
                            wait = m_iBlinkWait;
                        }
                        break;
                    case 2:
                        wait--;
                        if (wait <= 0)
                        {
                            NowBlinkPhase += 1;
                            wait = m_iBlinkWait;
                        }

                        break;
                    case 3:
                        wait--;
                        if (wait <= 0)
                        {
                            NowBlinkPhase = 0;
                        }

                        break;
                    default:
                        break;
                }

                // The suffix follows the phase: "_b" in phase 0, "_h" in phases 1 and 3, and "_c"
                // in phase 2.
                string sFaceFile = m_sBaseFaceString;
                switch (NowBlinkPhase)
                {
                    case 0:
                        sFaceFile += "_b";
                        break;
                    case 1:
                        sFaceFile += "_h";
                        break;
                    case 2:
                        sFaceFile += "_c";
                        break;
                    case 3:
                        sFaceFile += "_h";
                        break;
                    default:
                        sFaceFile += "_b";
                        break;
                }

                // Full body updates the sprite face; otherwise the window face icon is updated,
                // except when it shows the supporter face.
                if (m_bFullBody)
                {
                    CUITheater.Instance.OpekoSprite.SetFace(sFaceFile);
                }
                else
                {
                    if(m_bUseSupporterIcon == false)
                        CUITheater.Instance.TalkWindow_Opeko.SetFaceIcon(sFaceFile);
                }
            }
        }

        /// <summary>
        /// 会話ウィンドウを指定時間後に表示・非表示にする処理
        /// </summary>
        public void UpdateViewTimer()
        {
            // Step 1 waits for the show timer and step 2 waits for the hide timer; step 0 does
            // nothing, so the window stays hidden.
            switch (m_iViewTimerStep)
            {
                case 1: //On待ち
                    m_fOnTimer -= Time.deltaTime;

                    if (m_fOnTimer <= 0f)
                    {
                        if (m_bIsThird || m_bIsOpeko)
                        {
                            CUITheater.Instance.TalkWindow_Opeko.View(true);
                        }
                        else
                        {
                            CUITheater.Instance.TalkWindow.View(true);
                        }
                        // Moves to the hide countdown, which starts only after the window has been
                        // shown.
                        m_iViewTimerStep = 2;
                    }
                    break;

                case 2: //Off待ち
                    m_fOffTimer -= Time.deltaTime;

                    if (m_fOffTimer <= 0f)
                    {
                        if (m_bIsThird || m_bIsOpeko)
                        {
                            CUITheater.Instance.TalkWindow_Opeko.View(false);
                        }
                        else
                        {
                            CUITheater.Instance.TalkWindow.View(false);
                        }
                        // Returns to idle; m_bViewTimer stays true, but step 0 makes every later
                        // call do nothing.
                        m_iViewTimerStep = 0;
                    }
                    break;

                default:
                    break;
            }
        }
        #endregion
    }
}
