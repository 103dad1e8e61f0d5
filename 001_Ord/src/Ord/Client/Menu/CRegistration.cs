/*
 * Runs the tutorial's name entry screen. Start reports tutorial step 15, finds the entry window
 * and the confirm and error popups by child path, wires the NGUI input and buttons, and fills
 * every label. While typing, SaveName keeps the text in m_sSaveName, and each tap replays it into
 * the field. The OK button calls AskName, which validates through CheckName and opens either an
 * error popup or the confirm popup. The Yes button calls NameDecision, which sends the sign-up and
 * sets m_bConnect. Once the connection is no longer online, Update either closes the popups on
 * error or reports step 16 and fades out. FadeComp then waits and raises m_bJump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ord.Common;
using Ord.Client.Sound;
using Ord.Client.Menu;

namespace Ord.Client.Menu
{
    /// <summary>
    /// 名前入力
    /// </summary>
    public class CRegistration : MonoBehaviour
    {
        /// <summary>
        /// All window references are looked up by child path in Start, which overwrites anything
        /// set in the Inspector.
        /// </summary>
        public GameObject m_oAskWindow;
        public GameObject m_oNGWordWindow;
        public GameObject m_oNoNameWindow;
        public GameObject m_oBaseWindow;
        public GameObject m_oBaseOKWindow;
        public GameObject m_oCharacterOver;

        public UILabel m_lInput;

        /// <summary>
        /// The validated name. It is shown in the confirm popup and sent by NameDecision.
        /// </summary>
        private string m_UserName;

        /// <summary>
        /// Raised by CoFadeComp after sign-up completes. OnDisable clears it.
        /// </summary>
        public bool m_bJump;
        /// <summary>
        /// True from NameDecision until an error is handled or CoFadeComp finishes. While it is
        /// true, CloseWindow and NameDecision do nothing.
        /// </summary>
        private bool m_bConnect;
        /// <summary>
        /// Makes the step 16 report and the fade run only once per enable.
        /// </summary>
        private bool m_bFade;
        /// <summary>
        /// Last typed text. CoNameDisp restores it into the field on every tap.
        /// </summary>
        private string m_sSaveName;


        /// <summary>
        /// Set by OnEnable and consumed by the next Update to reset the windows.
        /// </summary>
        private bool m_bFirsRoop;

        /// <summary>
        /// True while a popup is open. CheckName then returns true at once, so AskName does
        /// nothing.
        /// </summary>
        private bool m_bActiveWindow;

        /// <summary>
        /// 初期化
        /// </summary>
	    void Start()
        {
            m_bActiveWindow = false;

            CCLConnect.Instance.ConnectTutorialProgressUpdate( 15 ); // 名前入力

            // ウィンドウ読み込み
            Transform tChild = this.transform;
            Transform windowTransform = tChild.FindChild("UI_registration_Entry");
            // Only the entry window is activated. The popups are hidden a few lines below.
            windowTransform.gameObject.SetActive(true);

            m_oBaseWindow       = windowTransform.FindChild("Contract_Sprite").gameObject;
            m_oBaseOKWindow     = windowTransform.FindChild("ok_Sprite").gameObject;

            m_oAskWindow        = tChild.FindChild("UI_registrationOK").gameObject;
            m_oCharacterOver    = tChild.FindChild("UI_registration_error_Character").gameObject;
            m_oNGWordWindow     = tChild.FindChild("UI_registration_error_NGword").gameObject;
            m_oNoNameWindow     = tChild.FindChild("UI_registration_error_Blank").gameObject;

            m_lInput            = m_oBaseWindow.transform.FindChild("Name_Entry/Label").GetComponent<UILabel>();

            // 入力コンポーネント
            m_UIInput = m_lInput.gameObject.GetComponent<UIInput>();
            // Pressing return submits the input.
            m_UIInput.onReturnKey = UIInput.OnReturnKey.Submit;

            // ウィンドウを消す
            m_oAskWindow.SetActive(false);
            m_oCharacterOver.SetActive(false);
            m_oNGWordWindow.SetActive(false);
            m_oNoNameWindow.SetActive(false);

            m_oBaseOKWindow.SetActive( true );
            m_oBaseWindow.SetActive( true );

            // 名前入力完了ボタン
            EventDelegate evt = new EventDelegate( this, "SaveName" );
            // SaveName runs on every text change.
            m_UIInput.onChange.Add( evt );

            evt = new EventDelegate( this, "AskName" );
            m_oBaseOKWindow.GetComponent<UIButton>().onClick.Add( evt );

            // 確認するボタン押下時のイベント
            evt = new EventDelegate(this, "CloseWindow");
            m_oAskWindow.transform.FindChild("no_Sprite").GetComponent<UIButton>().onClick.Add(evt);
            m_oNGWordWindow.transform.FindChild("error_window_Sprite/ok_Sprite").GetComponent<UIButton>().onClick.Add(evt);
            m_oNoNameWindow.transform.FindChild("error_window_Sprite/ok_Sprite").GetComponent<UIButton>().onClick.Add(evt);
            m_oCharacterOver.transform.FindChild("error_window_Sprite/ok_Sprite").GetComponent<UIButton>().onClick.Add(evt);

            // 確認するボタン決定時のイベント
            evt = new EventDelegate(this, "NameDecision");
            m_oAskWindow.transform.FindChild("ok_Sprite").GetComponent<UIButton>().onClick.Add(evt);

            // テキスト設定
            // 名前入力ControlWindow
            UILabel sLabel;
            sLabel      = m_oBaseWindow.transform.FindChild("Name_Label/Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 41); // 名前を入力して下さい。
            
            sLabel      = m_oBaseWindow.transform.FindChild("Notes").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 16); // 半角12文字までの小文字英数字＆記号、アカウント登録後に変更可能、他プレイヤーと同じ名前の設定が可能、『Fortified the zipang』内の呼び名となります。

            m_lInput.text = string.Empty;

            sLabel = m_oBaseOKWindow.transform.FindChild("Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 44); // 確認する

            // 名前入力確認ウィンドウ
            sLabel = m_oAskWindow.transform.FindChild("ask_window_Sprite/Name_Label/Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 10); // このユーザー名でよろしいですか？
            sLabel = m_oAskWindow.transform.FindChild("ask_window_Sprite/Notes").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 9); // ※ユーザー名は『Fortified the zipang』内の呼び名となります。

            sLabel = m_oAskWindow.transform.FindChild("ok_Sprite/Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 2); // はい
            sLabel = m_oAskWindow.transform.FindChild("no_Sprite/Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,3); // いいえ

            // 文字数オーバーウィンドウ
            sLabel = m_oCharacterOver.transform.FindChild("error_window_Sprite/ok_Sprite").FindChild("Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,44); // 確認する
            sLabel = m_oCharacterOver.transform.FindChild("error_window_Sprite/Character").FindChild("Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,15); // 入力可能な最大文字数は8文字です。再度ユーザー名を入力して下さい。

            // 空白文字オーバーウィンドウ
            Transform tNoBlankWindow = m_oNoNameWindow.transform.FindChild("error_window_Sprite/Name_Blank");
            // Relies on the first two children of Name_Blank being the two message labels, in this
            // order.
            sLabel = tNoBlankWindow.GetChild(0).GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,13); // ユーザー名が入力されていません。
            sLabel = tNoBlankWindow.GetChild(1).GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,14); // ユーザー名を入力して下さい。
            sLabel = m_oNoNameWindow.transform.FindChild("error_window_Sprite/ok_Sprite/Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,44); // 確認する

            // NG文字OKウィンドウ系
            Transform tNGWordWindow = m_oNGWordWindow.transform.FindChild("error_window_Sprite/NG_word");
            sLabel = tNGWordWindow.GetChild(0).GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,11); // 入力されたユーザー名には利用ができない文言が含まれているため、
            sLabel = tNGWordWindow.GetChild(1).GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE,12); // 変更のうえ再度入力して下さい。
            sLabel = m_oNGWordWindow.transform.FindChild("error_window_Sprite/ok_Sprite/Label").GetComponent<UILabel>();
            sLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW,44); // 確認する

            // Called here, before CheckName or CoCheckNameButton use CUserCharacterLimit.
            CUserCharacterLimit.InitHashSet();

            m_bJump = false;
            m_bConnect = false;
        }

        /// <summary>
        /// On first activation OnEnable runs before Start, so the window reset is left to Update,
        /// when the references exist. Clearing m_sSaveName means each visit starts with an empty
        /// name.
        /// </summary>
        void OnEnable()
        {
            m_bFirsRoop = true;

            m_bFade = false;
            m_sSaveName = string.Empty;
        }

        /// <summary>
        /// Clears both flags, so a re-enabled screen neither jumps nor treats a sign-up as pending.
        /// </summary>
        void OnDisable()
        {
            m_bJump    = false;
            m_bConnect = false;
        }

        // アップデート
        void Update()
        {
            // 接続後の処理
            if (m_bConnect && !CCLConnect.Instance.IsOnline )
            {
                // Runs once the sign-up request is no longer online. On error the windows close,
                // and the fade and step 16 are skipped.
                if ( CCLConnect.Instance.m_bConnectError )
                {
                    ConsoleInput.AddText( "Connected Error" );
                    // m_bConnect is cleared first because CloseWindow returns early while it is
                    // true.
                    m_bConnect = false;
                    CloseWindow();
                }

                else if (!m_bFade)
                {
                    // m_bConnect stays true until CoFadeComp, so this branch is reached every
                    // frame. The flag limits it to one fade and one progress report.
                    m_bFade = true;
                    CCLConnect.Instance.ConnectTutorialProgressUpdate( 16 ); // 名前登録完了

                    // Passes this object and the FadeComp method name along with the 0.2 duration.
                    CFadeManager.FadeOut( 0.2f, this.gameObject, "FadeComp" );
                }
            }

            // The first frame after each enable hides all popups and shows the entry window again.
            if (m_bFirsRoop)
            {
                m_bActiveWindow = false;

                // ウィンドウを消す
                m_oAskWindow.SetActive(false);
                m_oCharacterOver.SetActive(false);
                m_oNGWordWindow.SetActive(false);
                m_oNoNameWindow.SetActive(false);

                m_oBaseOKWindow.SetActive(true);
                m_oBaseWindow.SetActive(true);

                m_bFirsRoop = false;
            }

            // 初期クリック時の処理
            if (CInputMan.Instance.IsJustPush(0))
            {
                // Any fresh press of input 0, anywhere on screen, refills the field with the saved
                // name.
                StartCoroutine("CoNameDisp");
            }
        }

        /// <summary>
        /// 前回の名前を表示させる
        /// </summary>
        IEnumerator CoNameDisp()
        {
            // The label is written while UIInput is disabled. One frame later the value is set and
            // input re-enabled, so the label and UIInput.value hold the same text.
            m_UIInput.enabled = false;
            m_lInput.text = m_sSaveName;

            yield return 0;

            m_UIInput.value = m_sSaveName;
            m_UIInput.enabled = true;
        }

        /// <summary>
        /// 名前保持確認
        /// </summary>
        public void SaveName()
        {
            StartCoroutine("CoSaveName");
        }

        /// <summary>
        /// 前回の保存した名前の保持の関数
        /// </summary>
        IEnumerator CoSaveName()
        {
            // Waits one frame after the change event before reading the label.
            yield return 0;

            // キーボードが表示されていなければ終了
            if (!UnityEngine.TouchScreenKeyboard.visible)
            {
                yield break;
            }

            // 入力されたら変数に保存、空白も保存
            if (m_lInput.text.Length != 0 || (m_lInput.text.Length == 0 && m_sSaveName.Length == 1))
            {
                m_sSaveName = m_lInput.text;
            }

            if (m_lInput.text.Length == 0)
            {
                m_sSaveName = string.Empty;
            }
        }

        /// <summary>
        /// 文字列チェックを行う
        /// </summary>
        public void CheckNameButton()
        {
            StartCoroutine("CoCheckNameButton");
        }

        IEnumerator CoCheckNameButton()
        {
            if (m_sSaveName == null) yield break;

            // Writes the saved name into the field and waits two frames before validating it.
            m_UIInput.value = m_sSaveName;
            yield return 0;
            yield return 0;

            string input = m_sSaveName.Trim();
            string output = string.Empty;

            // 絵文字は除去を行う
            output = CUserCharacterLimit.EmojiTrim(input);
            // Same steps as CheckName, except that square brackets are not removed here.
            output = output.Replace("\r", string.Empty).Replace("\n", string.Empty);

            // 文字数制限チェック
            bool bCharacterOver = false;
            // Example: a 10-character result that exceeds the limit becomes its first 8
            // characters, since Remove(8) keeps indices 0 to 7.
            if (output.Length > CUserCharacterLimit.USER_NAMELIMIT / 2)
            {
                CSoundMan.Play("SE_b_0082");
                output = output.Remove( 8 );   // ユーザに見える文字数8文字に切り詰める
                bCharacterOver = true;
            }

            // NGワードチェック
            m_sSaveName = output;
            bool bNGword = false;
            bNGword = CUserCharacterLimit.CheckNGWord(output);

            // The checks run in a fixed order: NG word, then length, then blank. An NG word clears
            // the field. Too long keeps the truncated text for editing. Blank clears. Each error
            // disables the input and OK colliders until CloseWindow.
            if (bNGword)
            {
                CSoundMan.Play("SE_b_0082");
                m_bActiveWindow = true;
                m_oNGWordWindow.SetActive(true);
                m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;

                m_lInput.text = string.Empty;
                m_sSaveName = m_lInput.text;
                m_UIInput.value = string.Empty;

                yield break;
            }

            // 文字数制限チェック
            if (bCharacterOver)
            {
                CSoundMan.Play("SE_b_0082");
                m_bActiveWindow = true;
                m_oCharacterOver.SetActive(true);
                m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;

                m_lInput.text = output;
                m_sSaveName = output;
                m_UIInput.value = output;

                yield break;
            }

            // 空白文字チェック
            if (output.Length == 0)
            {
                CSoundMan.Play("SE_b_0082");
                m_bActiveWindow = true;
                m_oNoNameWindow.SetActive(true);
                m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;

                m_lInput.text = string.Empty;
                m_sSaveName = m_lInput.text;
                m_UIInput.value = string.Empty;

                yield break;
            }

            // Only a name that passes every check reaches here. It becomes m_UserName, and no
            // popup opens.
            m_lInput.text = output;
            m_UIInput.value = output;
            m_UserName = output;
        }
        /// <summary>
        /// 名前チェック
        /// </summary>
        /// <returns></returns>
        public bool CheckName()
        {
            // A true result means "do not continue". It is returned while a popup is open and on
            // every failed check. false is returned only for a valid name.
            if ( m_bActiveWindow )
            {
                return true;
            }

            // Validates the label text, not m_sSaveName.
            string input = m_lInput.text.Trim();
            string output = string.Empty;

            // 絵文字は除去を行う
            output = CUserCharacterLimit.EmojiTrim(input);
            // Square brackets are removed only on this path.
            output = output.Replace("[", string.Empty).Replace("]", string.Empty);
            output = output.Replace("\r", string.Empty).Replace("\n", string.Empty);

            // 文字数制限チェック
            bool bCharacterOver = false;
            // The same cut to 8 characters as in CoCheckNameButton, for example 10 characters
            // become 8.
            if (output.Length > CUserCharacterLimit.USER_NAMELIMIT / 2)
            {
                CSoundMan.Play("SE_b_0082");
                output = output.Remove( 8 );   // ユーザに見える文字数8文字に切り詰める
                bCharacterOver = true;
            }

            // NGワードチェック
            m_sSaveName = output;
            bool bNGword = false;
            bNGword = CUserCharacterLimit.CheckNGWord(output);

            // Same order and outcomes as the coroutine: an NG word clears the name, a name that is
            // too long is kept truncated, and a blank name is cleared.
            if (bNGword)
            {
                CSoundMan.Play("SE_b_0082");
                m_bActiveWindow = true;
                m_oNGWordWindow.SetActive(true);
                m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;

                m_lInput.text = string.Empty;
                m_sSaveName = m_lInput.text;
                m_UIInput.value = string.Empty;

                return true;
            }

            // 文字数制限チェック
            if (bCharacterOver)
            {
                CSoundMan.Play("SE_b_0082");
                m_bActiveWindow = true;
                m_oCharacterOver.SetActive(true);
                m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;

                m_lInput.text = output;
                m_sSaveName = output;
                m_UIInput.value = output;

                return true;
            }

            // 空白文字チェック
            if (output.Length == 0)
            {
                CSoundMan.Play("SE_b_0082");
                m_bActiveWindow = true;
                m_oNoNameWindow.SetActive(true);
                m_UIInput.GetComponent<Collider>().enabled = false;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = false;

                m_lInput.text = string.Empty;
                m_sSaveName = m_lInput.text;
                m_UIInput.value = string.Empty;

                return true;
            }

            m_lInput.text = output;
            m_UIInput.value = output;
            m_UserName = output;

            // The name is valid. m_UserName, the label and the input now hold the same cleaned
            // text.
            return false;
        }

        /// <summary>
        /// 名前確認ウィンドウを開く
        /// </summary>
        public void AskName()
        {
            // チェックOKの場合
            if ( !CheckName() )
            {
                CSoundMan.Play("SE_c_0002");

                m_bActiveWindow = true;
                // The confirm popup replaces the entry window and shows m_UserName. The input
                // collider stays off until NameDecision or CloseWindow turns it back on.
                m_oAskWindow.SetActive(true);              
                m_oAskWindow.transform.FindChild("ask_window_Sprite").FindChild("Player_Name").GetComponent<UILabel>().text
                    = m_UserName;

                m_oBaseWindow.SetActive(false);
                m_oBaseOKWindow.SetActive(false);
                m_UIInput.GetComponent<Collider>().enabled = false;
            }
        }

        /// <summary>
        /// ウィンドウを消す
        /// </summary>
        public void CloseWindow()
        {
            // Ignored while a sign-up is pending, so the entry window cannot reopen mid-request.
            if ( !m_bConnect )
            {
                CSoundMan.Play("SE_c_0002");

                m_bActiveWindow = false;
                m_oAskWindow.SetActive(false);
                m_oNGWordWindow.SetActive(false);
                m_oNoNameWindow.SetActive(false);
                m_oCharacterOver.SetActive(false);
                m_oBaseWindow.SetActive(true);
                m_oBaseOKWindow.SetActive(true);

                // Turns back on the colliders that the error and confirm paths disabled.
                m_UIInput.GetComponent<Collider>().enabled = true;
                m_oBaseOKWindow.GetComponent<Collider>().enabled = true;
            }
        }

        /// <summary>
        /// フェードの事後処理
        /// </summary>
        public void FadeComp()
        {
            StartCoroutine( CoFadeComp() );
        }

        /// <summary>
        /// 接続完了待ち
        /// </summary>
        private IEnumerator CoFadeComp()
        {
            // Waits until the connection is no longer online, then ends the pending state and
            // signals the jump.
            while ( CCLConnect.Instance.IsOnline )
            {
                yield return 0;
            }

            m_bConnect = false;
            m_bJump = true;
        }

        /// <summary>
        /// 名前決定
        /// </summary>
        public void NameDecision()
        {
            // The m_bConnect guard stops a second tap from sending the sign-up twice.
            if ( !m_bConnect )
            {
                m_UIInput.GetComponent<Collider>().enabled = true;
                CSoundMan.Play("SE_c_0002");
                CCLConnect.Instance.ConnectNameSignUp(m_UserName);
                m_bConnect = true;
                // The name is stored for CTitle as soon as the request is sent, before its result
                // is known.
                CTitle.s_UserName = m_UserName;
            }
        }

        /// <summary>
        /// 名前設定（認証エラー後）
        /// </summary>
        /// <param name="sName"></param>
        public void ForceNameSet( string sName )
        {
            System.DateTime dt = System.DateTime.Now;
            // The format gives day of month, hour, minute and second, two digits each, so the
            // result is always 8 digits and fits the 8-character cap.
            string sData = dt.ToString( "ddHHmmss" );
            m_lInput.text = sData;
            m_sSaveName = sData;
        }

        /// <summary>
        /// 入力コンポーネント
        /// </summary>
        public UIInput m_UIInput;
    }
}
