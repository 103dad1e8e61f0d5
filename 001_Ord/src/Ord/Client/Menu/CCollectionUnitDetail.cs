/*
 * Runs the detail panel for one unit on the unit collection screen. A caller sets the IDs with
 * SetID, SetOriginalID and SetSpecialIDList, then calls BuildUI_Detail. BuildUI_Detail wires the
 * buttons and ends with SetMasterData, which fills the title, number, voices, illustration,
 * speech, episode scroll and profile, and marks the unit as viewed in local save data. Paging asks
 * the collection table for a neighbouring base ID. The skin button cycles through the obtained
 * special IDs. Two nested helpers, created lazily over the Filter_Detail and Filter_Episode
 * children, own those sub-panels, and Update lets the episode helper show its text lines one frame
 * at a time.
 */
using Ord.Client.Sound;
using Ord.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ord.Client.Menu
{
    public partial class CCollectionUnitDetail : MonoBehaviour
    {
        /// <summary>
        /// Read by BuildUI_Detail to show or hide the episode button.
        /// </summary>
        public bool OPTION_View_EpisodeButton 
            = true;
        /// <summary>
        /// When false, BuildUI_Detail disables the episode button and tints it to 0.25 grey so that
        /// it looks inactive.
        /// </summary>
        public bool OPTION_Enable_EpisodeButton 
            = true;
        /// <summary>
        /// Even when true, BuildUI_Detail only shows the voice button if the saved language is
        /// Japanese.
        /// </summary>
        public bool OPTION_View_VoiceButton
            = true;

        /// <summary>
        /// Fetched in OnEnable. It supplies the list of obtained special IDs, the conversion from a
        /// base ID to its special IDs, and the handler for the back button.
        /// </summary>
        CCollectionUnit m_cCollectionUnit;
        /// <summary>
        /// Looked up only in BuildUI_Detail, so SwitchRight, SwitchLeft and SwitchPage need
        /// BuildUI_Detail to have run first.
        /// </summary>
        CCollectionUnitTable m_cTable;

        /// <summary>
        /// Three voice cue names. SetMasterData resets them to empty, and PlayVoice picks one at
        /// random.
        /// </summary>
        string[] voiceNames;
        private string CardName;
        /// <summary>
        /// The ID now on screen. It equals m_iOriginalID for the normal look and holds a special ID
        /// while a skin is shown.
        /// </summary>
        int unitID;
        /// <summary>
        /// The base unit ID. Paging left and right always starts from this ID, even while a skin is
        /// shown.
        /// </summary>
        int m_iOriginalID;
        /// <summary>
        /// The special (skin) IDs of the base unit. SetMasterData reads Count, so this list must be
        /// set before BuildUI_Detail or SwitchPage loads data.
        /// </summary>
        List<int> m_SpecialIDList;

        string unitName;
        /// <summary>
        /// Used as the title while the episode view is open, in place of the short unit name.
        /// </summary>
        string fullName;

        CCollectionUnitDetail.CUnitDetail m_Detail;
        /// <summary>
        /// Creates the helper on first access and binds it to the Filter_Detail child. Later
        /// accesses return the same instance.
        /// </summary>
        CCollectionUnitDetail.CUnitDetail Detail
        {
            get
            {
                if (m_Detail == null)
                {
                    m_Detail = new CUnitDetail();
                    m_Detail.SetUIRoot(this.transform.FindChild("Filter_Detail"));
                    return m_Detail;
                }
                else
                    return m_Detail;
            }
        }

        CUnitEpisode m_Episode;
        /// <summary>
        /// Same lazy binding to Filter_Episode. Update reads this property every frame, so the
        /// helper exists from the first frame on.
        /// </summary>
        CUnitEpisode Episode
        {
            get
            {
                if (m_Episode == null)
                {
                    m_Episode = new CUnitEpisode();
                    m_Episode.SetUIRoot(this.transform.FindChild("Filter_Episode"));
                    return m_Episode;
                }
                else
                {
                    return m_Episode;
                }
            }
        }



        

        public void SetOriginalID(int id)
        {
            m_iOriginalID = id;
        }

        public void SetSpecialIDList(List<int> idList)
        {
            m_SpecialIDList = idList;
        }

        public void SetID(int x)
        {
            unitID = x;
        }
        /// <summary>
        /// Pads the number to at least three digits and prefixes "No.". For 7, both checks add a
        /// zero: "07", then "007", giving "No.007". For 42 only the second check applies: "No.042".
        /// For 123 neither applies: "No.123".
        /// </summary>
        private void SetCollectionIDText(int x)
        {
            string code = x.ToString();
            if (x < 10)
            {
                code = "0" + code;
            }
            if (x < 100)
            {
                code = "0" + code;
            }
            code = "No." + code;
            transform.FindChild("StoreID").GetComponent<UILabel>().text = code;
           
        }

        /// <summary>
        /// Playback handle of the most recent voice. voicePlayed stays false until the first play,
        /// so PlayVoice never checks the status of a handle that was never assigned.
        /// </summary>
        CriAtomExPlayback nowVoiceStatus;
        bool voicePlayed = false;

        /// <summary>
        /// Resolved again on every enable, so the reference follows the current UnitCollection
        /// object from the menu manager.
        /// </summary>
        void OnEnable()
        {
            m_cCollectionUnit = CMenuMan.Instance.GetGUIParts("MenuPanel/UnitCollection").GetComponent<global::Ord.Client.Menu.CCollectionUnit>();
        }

        /// <summary>
        /// Flick needs the horizontal drag delta to go beyond ±20 before it pages. bDragable allows
        /// only one page turn per drag gesture until FlickEnd resets it.
        /// </summary>
        float DragThreshold = 20;
        bool bDragable = true;
        void Start()
        {
            bDragable = true;
        }

        /// <summary>
        /// Drives the line-by-line reveal of the episode text.
        /// </summary>
        void Update()
        {
            Episode.Update();
        }

        /// <summary>
        /// Loads the collection master row for id. If a row exists, it fills every part of the
        /// detail view and records the view in save data. If not, it shows placeholder text. The
        /// voices are cleared before the lookup, so a missing row leaves PlayVoice with empty cue
        /// names.
        /// </summary>
        private void SetMasterData(int id)
        {
            MCollectionUnitMaster cunitMaster = MCollectionUnitMaster.Instance;
            MCollectionUnitMasterData cunitList;

            cunitMaster.TryGetMasterData(id, out cunitList);
            voiceNames = new string[3];
            voiceNames[0] = string.Empty;
            voiceNames[1] = string.Empty;
            voiceNames[2] = string.Empty;
            if (null != cunitList)
            {
                this.unitName = TextManager.Instance.GetText(eTEXT.UNIT_NAME, id);
                this.SetTitle(this.unitName);
                this.fullName = TextManager.Instance.GetText(eTEXT.UNIT_FULLNAME_COLLECTION, id);
                // Voices, number and illustration are set before the speech and episode texts.
                // None of these steps depends on another.
                SetVoiceFromMasterData(cunitList);
                SetCollectionIDText(cunitList.Collect_no);
                SetUnitIllustFromMasterData(cunitList);

                Detail.SetSpeechText(TextManager.Instance.GetText(eTEXT.UNIT_WORDS_COLLECTION, id));
                string epistext =TextManager.Instance.GetText(eTEXT.UNIT_EPISODE_COLLECTION, id);
                string proftext =TextManager.Instance.GetText(eTEXT.UNIT_INFO_COLLECTTION, id);
                // The info text is passed as SetScrollData's title argument and the episode text
                // as its body, so the episode text is split into lines and the info text becomes
                // the label under them.
                Episode.SetScrollData(proftext, epistext);
                Episode.SetProfile(cunitList);

                // Starts disabled and is re-enabled only if at least one of the special IDs is in
                // the obtained list. With an empty list, or none obtained, the skin button stays
                // greyed out.
                Detail.EnableSkinButton(false);
                if (m_SpecialIDList.Count == 0)
                {
                    Detail.EnableSkinButton(false);
                }
                else
                {
                    for (int i = 0; i < m_SpecialIDList.Count; i++)
                    {
                        if (m_cCollectionUnit.SpecialUnitIDList_Get.Contains(m_SpecialIDList[i]))
                        {
                            Detail.EnableSkinButton(true);
                        }

                    }
                }

                // localデータの中を確かめる。見たことあるのなら追加しない。
                if (!CLocalSaveData.m_SaveData.CollectionUnit.Viewed.Contains(id))
                {
                    CLocalSaveData.m_SaveData.CollectionUnit.Viewed.Add(id);
                    CLocalSaveData.Save(CLocalSaveData.eDATATYPE.COLLECTION_UNIT);

                }
            }
            else
            {
                // Without a master row, the other labels and the illustration keep whatever the
                // previous unit set.
                SetTitle("NoMasterData");
                transform.FindChild("Filter_Detail/Speech/Label").GetComponent<UILabel>().text = "No Master";
            }
        }

         

        void SetVoiceFromMasterData(MCollectionUnitMasterData collectionUnitMasterData)
        {
            if (collectionUnitMasterData == null) return;

            voiceNames[0] = collectionUnitMasterData.Voice1;
            voiceNames[1] = collectionUnitMasterData.Voice2;
            voiceNames[2] = collectionUnitMasterData.Voice3;
        }

        /// <summary>
        /// The card texture name is the unit list's Id_card plus "_L". Its loading runs in a
        /// coroutine, while the illustrator line is set at once from a text lookup by the
        /// illustrator value.
        /// </summary>
        void SetUnitIllustFromMasterData(MCollectionUnitMasterData collectionUnitMasterData)
        {
            if (collectionUnitMasterData == null) return;

            //使用するキャラ絵の設定
            MUnitListMaster datacard = MUnitListMaster.Instance;
            MUnitListMasterData idcard;
            datacard.TryGetMasterData(collectionUnitMasterData.ID, out idcard);
            CardName = idcard.Id_card + "_L";
            StartCoroutine(CoGetCardTex(CardName));
            
            //キャラクターイラストレーターコメント
            string Name = TextManager.Instance.GetText(eTEXT.ILLUSTRATOR, (int)collectionUnitMasterData.Illustrator);
            SetAuthor("Illustrator：" + Name);
        }

        /// <summary>
        /// Entry point of the detail view. It shows the detail panel, hides the episode panel,
        /// finds the list table, sets button visibility, rebinds every click handler and finally
        /// loads data for unitID. Loading comes last, so all IDs must already be set. The episode
        /// close button also calls this method, which reloads the data for the ID on screen.
        /// </summary>
        public void  BuildUI_Detail()
        {
            Detail.Activate(true);
            Episode.Activate(false);
            m_cTable = transform.parent.FindChild("UI_CollectionUnit_List/Table/Base").GetComponent<CCollectionUnitTable>();


            // With zero or one unit in the table there is nothing to page to. Hiding
            // SwitchingButton also hides its arrow buttons and its FlickCollider child.
            if (m_cTable.m_GetIDList.Count <= 1)
            {
                transform.FindChild("Filter_Detail/SwitchingButton").gameObject.SetActive(false);
            }
            else
            {
                transform.FindChild("Filter_Detail/SwitchingButton").gameObject.SetActive(true);
            }
            

            Episode.InitSpringPanel();
            this.gameObject.SetActive(true);
            UIButton back = transform.FindChild("BackButton").GetComponent<UIButton>();
            // EventDelegate.Set replaces the existing handler list, so calling BuildUI_Detail
            // again does not stack duplicate handlers on any of these buttons.
            EventDelegate.Set(back.onClick, m_cCollectionUnit.CloseUnitDetail);

            transform.FindChild("Filter_Detail/VoiceButton").gameObject.SetActive(OPTION_View_VoiceButton);
            // Voice playback is offered only for the Japanese language setting. Any other language
            // hides the button through Detail.
            if (OPTION_View_VoiceButton)
            {
                switch (CLocalSaveData.m_SaveData.Other.UseLanguage)
                {
                    case eLANGUAGE.JAPANESE:
                        //音声の設定
                        Detail.ViewVoiceButton(true);
                        break;
                    default:
                        Detail.ViewVoiceButton(false);
                        break;
                }
            }
            else
            {
                Detail.ViewVoiceButton(false);
            }

            //エピソードボタンの見た目調整
            if (OPTION_View_EpisodeButton)
            {
                Detail.ViewEpisodeButton();
            }
            else
            {
                Detail.HideEpisodeButton();
            }

            Detail.EnableEpisodeButton(OPTION_Enable_EpisodeButton);


            transform.FindChild("Filter_Detail/EpisodeButton").gameObject.GetComponent<UIButton>().enabled = OPTION_Enable_EpisodeButton;
            if (!OPTION_Enable_EpisodeButton)
            {
                transform.FindChild("Filter_Detail/EpisodeButton").gameObject.GetComponent<UIButton>().disabledColor = new Color(0.25f, 0.25f, 0.25f);
                transform.FindChild("Filter_Detail/EpisodeButton").gameObject.GetComponent<UISprite>().color = new Color(0.25f, 0.25f, 0.25f);
                transform.FindChild("Filter_Detail/EpisodeButton/Label").gameObject.GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
            }

            //エピソードボタンの演出制御
            EventDelegate.Set(transform.FindChild("Filter_Detail/EpisodeButton").GetComponent<UIButton>().onClick, BuildUI_Episode);
            EventDelegate.Set(transform.FindChild("Filter_Detail/ClearButton").GetComponent<UIButton>().onClick, illustViewButton);
            EventDelegate.Set(transform.FindChild("Filter_Detail/VoiceButton").GetComponent<UIButton>().onClick, PlayVoice);
            EventDelegate.Set(transform.FindChild("Filter_Detail/SwitchingButton/Right").GetComponent<UIButton>().onClick, SwitchRight);
            EventDelegate.Set(transform.FindChild("Filter_Detail/SwitchingButton/Left").GetComponent<UIButton>().onClick, SwitchLeft);
            // CDragFunc reports drag deltas to Flick and the end of a drag to FlickEnd.
            transform.FindChild("Filter_Detail/SwitchingButton/FlickCollider").GetComponent<CDragFunc>().SetFunc(Flick, FlickEnd);

            EventDelegate.Set(transform.FindChild("Filter_Detail/SkinSelectButton").GetComponent<UIButton>().onClick, ChangeSkin);

            
            //カード絵の設定
            SetMasterData(unitID);
        }

        /// <summary>
        /// A rightward drag past 20 pages left, and a leftward drag past -20 pages right. For
        /// example, delta.x = 25 calls SwitchLeft and locks paging until FlickEnd, while delta.x =
        /// 15 does nothing. Both ifs run in one call, but the lock only matters on later calls.
        /// </summary>
        void Flick(Vector2 delta)
        {
            if (bDragable)
            {
                if (delta.x > DragThreshold)
                {
                    SwitchLeft();
                    bDragable = false;
                }

                if (delta.x < -DragThreshold)
                {
                    SwitchRight();
                    bDragable = false;
                }
            }
        }

        void FlickEnd()
        {
            bDragable = true;
        }

        /// <summary>
        /// Uses the base ID, not unitID, so paging from a skin moves to the next unit rather than
        /// to another skin.
        /// </summary>
        void SwitchRight()
        {
            int b = m_cTable.GetRightID(m_iOriginalID);// 右ボタンを押し後の検索したいIDの作成
            SwitchPage(b); // ページ捲りの制御
        }

        void SwitchLeft()
        {
            int b = m_cTable.GetLeftID(m_iOriginalID);// 左ボタンを押し後の検索したいIDの作成
            SwitchPage(b); // ページ捲りの制御
        }

        /// <summary>
        /// Moves to another unit and resets it to its normal look by setting unitID and
        /// m_iOriginalID to the same value. The special ID list is rebuilt before SetMasterData
        /// because SetMasterData reads it to decide the skin button state. The table is told to
        /// drop the unit's new icon.
        /// </summary>
        void SwitchPage(int originalID)
        {
            unitID = originalID;
            m_cTable.HideNewIcon(originalID);               // 見て、新しいアイコンを消すようにテーブルに教える。
            m_iOriginalID = originalID;
            SetSpecialIDList(m_cCollectionUnit.ConvertCollectionUnitIDtoSpecialIDList(originalID));
            SetMasterData(originalID);// 表示を更新
            CSoundMan.Play("SE_c_0004");
        }

        /// <summary>
        /// Ignores presses while the last voice is still playing. Otherwise it picks index 0, 1 or
        /// 2 with equal chance. A new System.Random is created on each press.
        /// </summary>
        void PlayVoice()
        {
            if (this.voicePlayed && this.nowVoiceStatus.GetStatus() == CriAtomExPlayback.Status.Playing)
            {
                return;
            }

            System.Random random = new System.Random();
            int mode = random.Next(3);
            this.nowVoiceStatus = CSoundMan.Play(voiceNames[mode]);
            this.voicePlayed = true;

        }

        /// <summary>
        /// 現在のスキン以外で使用できるスキンに切り替えていきます
        /// 現在のスキンが通常で、スキンが3つ有った場合は
        /// スキンBへ->スキンCへ->スキンDへ->スキンBへ、の順に切り替えます。
        /// </summary>
        /// <returns> 次に使用するスキンのID</returns>
        int NextSkinID()
        {
            // Traced with specials [201, 202, 203], obtained {201, 203} and base 100. Showing 100
            // returns the first obtained ID, 201. Showing 201 skips 202, which is not obtained,
            // and returns 203. Showing 203 finds no later obtained ID and falls through to the
            // base ID 100. In the normal case with nothing obtained, it returns the first listed
            // special ID.
            bool gottenOriginal = false;
            int nextID = m_iOriginalID;
            if (unitID == m_iOriginalID) // 通常の場合
            {
                nextID = m_SpecialIDList[0]; // 一番先頭のスキン
                foreach (int id in m_SpecialIDList)
                {
                    if (m_cCollectionUnit.SpecialUnitIDList_Get.Contains(id))
                    {
                        nextID = id;
                        return id;
                    }
                }
            }
            else
            {
                foreach (int id in m_SpecialIDList)
                {
                    if (m_cCollectionUnit.SpecialUnitIDList_Get.Contains(id))
                    {
                        if (gottenOriginal)
                        {
                            nextID = id;
                            return nextID;
                        }
                        if (unitID == id)
                        {
                            gottenOriginal = true;
                        }
                    }
                }
            }

            return nextID;
        }

        /// <summary>
        /// スキンのボタンを押した時に呼ばれます。
        /// 引数が現在のスキン以外で使用できるスキンの時は、
        /// そのスキンのステータス(情報)を表示します。
        /// </summary>
        void ChangeSkin()
        {
            // Returns early on an empty list, because NextSkinID indexes m_SpecialIDList[0].
            if (m_SpecialIDList.Count == 0) return;
            unitID = NextSkinID();

            MCollectionUnitMaster cunitMaster = MCollectionUnitMaster.Instance;
            MCollectionUnitMasterData cunitList;

            // Refreshes the title, voices, number, illustration, speech and episode texts for the
            // new skin ID. The profile and the viewed list are left as SetMasterData set them.
            cunitMaster.TryGetMasterData(unitID, out cunitList);

            if (null != cunitList)
            {
                unitName = TextManager.Instance.GetText(eTEXT.UNIT_NAME, unitID);
                this.SetTitle(unitName);
                this.fullName = TextManager.Instance.GetText(eTEXT.UNIT_FULLNAME_COLLECTION, unitID);
                SetVoiceFromMasterData(cunitList);
                SetCollectionIDText(cunitList.Collect_no);

                SetUnitIllustFromMasterData(cunitList);

                Detail.SetSpeechText(TextManager.Instance.GetText(eTEXT.UNIT_WORDS_COLLECTION, unitID));
                string episodeText = TextManager.Instance.GetText(eTEXT.UNIT_INFO_COLLECTTION, unitID);
                string title = TextManager.Instance.GetText(eTEXT.UNIT_EPISODE_COLLECTION, unitID);
                // Same argument order as SetMasterData: the info text goes into the title
                // parameter and the episode text into the body parameter.
                Episode.SetScrollData(episodeText, title);
            }
        }

        /// <summary>
        /// Swaps to the episode panel, forces vertical-only scrolling and shows the full name as
        /// the title. The close button rebinds to BuildUI_Detail, which rebuilds the detail view
        /// and reloads data for unitID.
        /// </summary>
        void BuildUI_Episode()
        {
            this.gameObject.SetActive(true);

            Detail.Activate(false);
            Episode.Activate(true);

            transform.FindChild("Filter_Episode/BlackBoard/ScrollView").GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;

            EventDelegate.Set(transform.FindChild("Filter_Episode/CloseEpisodeButton").GetComponent<UIButton>().onClick, BuildUI_Detail);

            SetTitle(fullName);
        }

        void SetTitle(string newTitle)
        {
            transform.FindChild("UnitName").GetComponent<UILabel>().text = newTitle;
        }

        void SetAuthor(string name)
        {
            transform.FindChild("AuthorLabel").GetComponent<UILabel>().text = name;
        }


        //立ち絵確認ボタン
        void illustViewButton()
        {
            Detail.Activate(false);
            transform.FindChild("BackButton").gameObject.SetActive(false);
            transform.FindChild("StoreID").gameObject.SetActive(false);
            transform.FindChild("CancelCollider").gameObject.SetActive(true);
            EventDelegate.Set(transform.FindChild("CancelCollider").gameObject.GetComponent<UIButton>().onClick, CloseIllutViewButton);
            CSoundMan.Play("SE_c_0002");
        }
        
        void CloseIllutViewButton()
        { 
            Detail.Activate(true);
            transform.FindChild("BackButton").gameObject.SetActive(true);
            transform.FindChild("StoreID").gameObject.SetActive(true);
            transform.FindChild("CancelCollider").gameObject.SetActive(false);
            CSoundMan.Play("SE_c_0003");
        }

        /// <summary>
        /// Assigns whatever DownloadAndGetAsset returns right away. It also passes GetCardTex as
        /// the callback, which assigns the object it receives. Casting with "as" leaves the texture
        /// null if the object is not a Texture2D.
        /// </summary>
        IEnumerator CoGetCardTex(string TexName)
        {
            CardName = TexName;
            //アセットバンドルをDLしてもらって
            this.transform.FindChild("Illust/Texture").GetComponent<UITexture>().mainTexture = CAssetBundleManager.Instance.DownloadAndGetAsset(TexName, TexName, GetCardTex, 100, true) as Texture2D;
            yield return null;
        }
        void GetCardTex(UnityEngine.Object obj)
        {
            this.transform.FindChild("Illust/Texture").GetComponent<UITexture>().mainTexture = obj as Texture2D;
        }

        /// <summary>
        /// カード詳細画面のクラスです。
        /// 左側に２つあるウインドウのまわりです。
        /// </summary>
        public class CUnitDetail
        {
            public CUnitDetail()
            {
            }

            Transform m_tUIRoot; // 本体
            Transform m_tEpisodeButton; // 本体
            UILabel m_cSpeechLabel;
            Transform m_tSkinbutton;
            Transform m_tVoieceButton;
            /// <summary>
            /// 初期化関数
            /// この中にはInstantiate(Load)を行わないで
            /// 必要な個数を生成する以外の初期化しか入らない
            /// </summary>
            /// <param name="root"></param>
            public void SetUIRoot(Transform root)
            {
                // Caches the child transforms that the other methods use, so this must run before
                // any of them. The Detail property does this when it creates the instance. The
                // episode button label comes from a common window text entry.
                m_tUIRoot = root;
                m_tEpisodeButton = m_tUIRoot.FindChild("EpisodeButton");
                m_tEpisodeButton.FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 88);

                m_cSpeechLabel = m_tUIRoot.FindChild("Speech/Label").GetComponent<UILabel>();
                m_tSkinbutton = m_tUIRoot.FindChild("SkinSelectButton");
                m_tVoieceButton = m_tUIRoot.FindChild("VoiceButton");
            }

            /// <summary>
            /// 表示を制御するための関数
            /// 更新を設けることを前提とした造りなので
            /// 覚えて置いて
            /// </summary>
            /// <param name="active"></param>
            public void Activate(bool active)
            {
                // Does nothing until SetUIRoot has stored a root.
                if (m_tUIRoot != null)
                {
                    m_tUIRoot.gameObject.SetActive(active);
                }
            }

            public void ViewVoiceButton(bool active)
            {
                m_tVoieceButton.gameObject.SetActive(active);
            }

            public void HideEpisodeButton()
            {
                m_tEpisodeButton.gameObject.SetActive(false);
            }

            public void ViewEpisodeButton()
            {
                m_tEpisodeButton.gameObject.SetActive(true);
            }

            /// <summary>
            /// Disabling greys the button sprite and label to 0.25. Enabling restores them to
            /// white, so the button's look always matches the enabled flag.
            /// </summary>
            public void EnableEpisodeButton(bool enable)
            {
                m_tEpisodeButton.GetComponent<UIButton>().enabled = enable;
                if (!enable)
                {
                    m_tEpisodeButton.gameObject.GetComponent<UIButton>().disabledColor = new Color(0.25f, 0.25f, 0.25f);
                    m_tEpisodeButton.gameObject.GetComponent<UISprite>().color = new Color(0.25f, 0.25f, 0.25f);
                    m_tEpisodeButton.FindChild("Label").gameObject.GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
                }
                else
                {
                    m_tEpisodeButton.gameObject.GetComponent<UIButton>().disabledColor = new Color(1f, 1f, 1f);
                    m_tEpisodeButton.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1);
                    m_tEpisodeButton.FindChild("Label").gameObject.GetComponent<UILabel>().color = new Color(1, 1, 1);
                }
            }


            public void SetSpeechText(string text)
            {
                m_cSpeechLabel.text = text;
            }

            /// <summary>
            /// Switches the particle system, both effect children and the button together. When
            /// disabled, the label and sprite are greyed to 0.5.
            /// </summary>
            public void EnableSkinButton(bool enable)
            {
                m_tSkinbutton.FindChild("Particle System").gameObject.SetActive(enable);
                m_tSkinbutton.FindChild("Effect1").gameObject.SetActive(enable);
                m_tSkinbutton.FindChild("Effect2").gameObject.SetActive(enable);
                m_tSkinbutton.GetComponent<UIButton>().enabled = enable;
                if (!enable)
                {
                    m_tSkinbutton.FindChild("Label").GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
                    m_tSkinbutton.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                }
                else
                {
                    m_tSkinbutton.FindChild("Label").GetComponent<UILabel>().color = new Color(1, 1, 1);
                    m_tSkinbutton.GetComponent<UISprite>().color = new Color(1, 1, 1);
                    m_tSkinbutton.GetComponent<UIButton>().enabled = true;
                }
            }

        }

        public partial class CUnitEpisode
        {
            public CUnitEpisode()
            {
            }
            #region 必須関数


            Transform m_tUIRoot; // 本体
            Transform m_tScroll;
            Transform m_tBodyLabel;
            Transform m_tTitleLabel;
            UILabel m_cBodyLabel;
            UILabel m_cTitleLabel;
            UIScrollBar m_cScrollBar;
            UIScrollView m_cScrollView;
            Transform m_tContainer;
            UILabel ProfileLabel;

            /// <summary>
            /// One clone of the body template per text line. SetScrollData rebuilds this array, and
            /// Update walks it to show the lines one at a time.
            /// </summary>
            UILabel[] bodyLabels; // 本文（データクラスから渡されてきたデータを改行で区切ったもの）
            UILabel titleLabel; // タイトル（最下段に表示される。
            
            /// <summary>
            /// 表示を制御するための関数
            /// 更新を設けることを前提とした造りなので
            /// 覚えて置いて
            /// </summary>
            /// <param name="active"></param>
            public void Activate(bool active)
            { 
                if (m_tUIRoot != null)
                {
                    m_tUIRoot.gameObject.SetActive(active);
                }
            }

            /// <summary>
            /// 初期化関数
            /// この中にはInstantiate(Load)を行わないで
            /// 必要な個数を生成する以外の初期化しか入らない
            /// </summary>
            public void Initialize()
            {
            }


            /// <summary>
            /// Binds only once, and later calls return early. For English, a different TrueType
            /// font is loaded onto the body template, and every line cloned from it gets that font
            /// too.
            /// </summary>
            public void SetUIRoot(Transform root)
            {
                if (m_tUIRoot != null) return;

                m_tUIRoot = root;
                m_cScrollBar = m_tUIRoot.FindChild("BlackBoard/ScrollBar").GetComponent<UIScrollBar>();
                m_cScrollView = m_tUIRoot.FindChild("BlackBoard/ScrollView").GetComponent<UIScrollView>();
                m_tScroll = m_tUIRoot.FindChild("BlackBoard/ScrollView/Scroll");
                m_tBodyLabel = m_tScroll.FindChild("BodyLabel");
                m_tTitleLabel = m_tScroll.FindChild("TitleLabel");
                m_tContainer = m_tScroll.FindChild("Container");
                m_cBodyLabel = m_tBodyLabel.GetComponent<UILabel>();
                m_cTitleLabel = m_tTitleLabel.GetComponent<UILabel>();
                if (CLocalSaveData.m_SaveData.Other.UseLanguage == eLANGUAGE.ENGLISH)
                    m_cBodyLabel.trueTypeFont = Resources.Load("UI/UI_Uploader/Font/FOT-TsukuGoPr5-D") as Font;

                ProfileLabel = m_tUIRoot.FindChild("Profile/Label").GetComponent<UILabel>();

            }

            /// <summary>
            /// Fills the profile label from the unit's collection data, one line each: country,
            /// hometown, birthday (month/day), age, height and weight.
            /// </summary>
            public void SetProfile(MCollectionUnitMasterData data)
            {
                // Country and hometown are text lookups by ID. The other values are printed as
                // they are, with "cm" and "kg" added, so a height of 160 shows as "160cm".
                ProfileLabel.text = TextManager.Instance.GetText(eTEXT.UNIT_COUNTRY_COLLECTION, data.Country) + "\n"
                    + TextManager.Instance.GetText(eTEXT.HOMETOWN, data.Hometown) + "\n"
                    + data.Birthday + "/" + data.Birthday_2 + "\n"
                    + data.Age + "\n"
                    + data.Height + "cm\n"
                    + data.Weight + "kg";
            }





            /// <summary>
            /// While the scroll is visible, each frame turns on the first inactive body line,
            /// places it below the previous one and stops. The new y is prev.y - (prevHeight +
            /// height) / 2. For example, a line at y 0 and 40 high followed by a 20-high line puts
            /// the second at y -30. Once the last line is active, the title is turned on.
            /// </summary>
            public void Update()
            {
                if (m_tScroll.gameObject.activeInHierarchy)
                {
                    for (int i = 0; i < bodyLabels.Length; i++)
                    {
                        if (!bodyLabels[i].gameObject.activeInHierarchy)
                        {
                            bodyLabels[i].gameObject.SetActive(true);
                            if (i == 0)
                            {
                            }
                            else
                            {
                                Vector3 oldPosition = bodyLabels[i - 1].transform.localPosition;
                                oldPosition.y -= (bodyLabels[i - 1].height + bodyLabels[i].height) / 2;
                                bodyLabels[i].transform.localPosition = oldPosition;
                            }

                            bodyLabels[i].ResetAnchors();
                            bodyLabels[i].UpdateAnchors();
                            bodyLabels[i].autoResizeBoxCollider = true;
                            bodyLabels[i].ResizeCollider();

                            m_cScrollBar.value = 0f;
                            break;
                        }
                    }
                    if (!titleLabel.gameObject.activeInHierarchy)
                    {
                        if (bodyLabels[bodyLabels.Length - 1].gameObject.activeInHierarchy)
                        {
                            titleLabel.gameObject.SetActive(true);
                            titleLabel.ResetAnchors();
                            titleLabel.UpdateAnchors();
                            titleLabel.autoResizeBoxCollider = true;
                            titleLabel.ResizeCollider();
                        }


                        // The scrollbar is reset to the top on every frame the title is still
                        // hidden, so the view stays at the top while the lines appear.
                        m_cScrollBar.value = 0f;
                        m_cScrollBar.ForceUpdate();

                    }
                }

            }

            #endregion

            /// <summary>
            /// 表示に使用するスクロールバーを変更
            /// </summary>
            /// <param name="title">表示したいタイトル（原作者名等）</param>
            /// <param name="body">表示したい本文。改行は「\n」で行ってください</param>
            public void SetScrollData(string title, string body)
            {

                #region 古い表示を毎回削除
                foreach (Transform child in this.m_tContainer)
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
                #endregion

                float totalHeight = 0;

                #region 本文行数だけ行いたい処理
                string[] splitbody = body.Split('\n');
                bodyLabels = new UILabel[splitbody.Length];
                for (int i = 0; i < splitbody.Length; i++)
                {

                    #region インスタンス化/親の変更/座標調整
                    bodyLabels[i] = UILabel.Instantiate<UILabel>(m_cBodyLabel);
                    bodyLabels[i].name = i.ToString();

                    #region データクラスを経由したわけではないので、直接行を代入しています。
                    bodyLabels[i].text = splitbody[i]; // 本文代入
                    #endregion

                    bodyLabels[i].transform.parent = m_tContainer;

                    if (i == 0)
                    {
                        bodyLabels[0].transform.position = new Vector3(0, 0, 0);
                    }
                    bodyLabels[i].transform.localPosition = new Vector3(m_cBodyLabel.transform.localPosition.x, m_cBodyLabel.transform.localPosition.y, 0);
                    bodyLabels[i].transform.localScale = new Vector3(1, 1, 1);
                    #endregion

                    bodyLabels[i].ResizeCollider();
                    #region アンカー設定
                    if (i > 0)
                    {
                        bodyLabels[i].topAnchor.target = bodyLabels[i - 1].transform;
                        bodyLabels[i].topAnchor.relative = 0f;
                    }

                    if (i > 0)
                    {
                        // Stacks each line below the previous one with the same half-height
                        // formula that Update uses.
                        bodyLabels[i].transform.localPosition = new Vector3(m_cBodyLabel.transform.localPosition.x, bodyLabels[i - 1].transform.localPosition.y - (bodyLabels[i - 1].height + bodyLabels[i].height) / 2, 0);
                    }

                    #endregion

                    bodyLabels[i].ResetAnchors();
                    bodyLabels[i].UpdateAnchors();
                    bodyLabels[i].autoResizeBoxCollider = false;

                    // 合計表示量を求め、スクロールバー表示に使用している
                    totalHeight += bodyLabels[i].height;
                }
                #endregion

                #region タイトル作成
                titleLabel = UILabel.Instantiate<UILabel>(m_cTitleLabel);
                titleLabel.name = "title";
                titleLabel.text = title;
                titleLabel.transform.parent = m_tContainer;
                titleLabel.transform.localPosition = new Vector3(m_cTitleLabel.transform.localPosition.x, 0, 0);
                titleLabel.transform.localScale = new Vector3(1, 1, 1);
                titleLabel.ResizeCollider();
                // The title's top and bottom anchors both follow the last body line, with offsets
                // -23 and -46, so the title is 23 units tall.
                titleLabel.topAnchor.target = bodyLabels[(splitbody.Length - 1)].transform;
                titleLabel.topAnchor.relative = 0f;
                titleLabel.topAnchor.absolute = -23;
                titleLabel.bottomAnchor.target = bodyLabels[(splitbody.Length - 1)].transform;
                titleLabel.bottomAnchor.relative = 0f;
                titleLabel.bottomAnchor.absolute = -46;
                titleLabel.ResetAnchors();
                titleLabel.UpdateAnchors();
                titleLabel.autoResizeBoxCollider = false;
                #endregion

                #region スクロール位置を一番上にする。

                // スクロールの勢いを無くす。
                m_cScrollView.currentMomentum = new Vector3(0, 0, 0);

                // スクロールバーを一番上の位置に持ってくる。
                m_cScrollView.SetDragAmount(0, 0, false);

                m_cScrollBar.value = 0f;

                // スクロールビューを再起動？
                m_cScrollView.ResetPosition();

                #endregion

                #region ScrollView/のclip/positionを設定

                float addOffset = 250 - bodyLabels[0].height / 2;
                m_tUIRoot.FindChild("BlackBoard/ScrollView/").GetComponent<UIPanel>().clipOffset = new Vector2(0, -addOffset);
                m_tUIRoot.FindChild("BlackBoard/ScrollView/").localPosition = new Vector2(0, addOffset);
                #endregion

            }

            /// <summary>
            /// Disables any SpringPanel on the scroll view, if one is present, so a leftover spring
            /// animation does not move the scroll view.
            /// </summary>
            public void InitSpringPanel()
            {
                //スクロール戻りをOFF
                var spr = m_tUIRoot.FindChild("BlackBoard/ScrollView").GetComponent<SpringPanel>();
                if (spr != null)
                {
                    spr.enabled = false;
                }
            }



        }
    }
}
