/*
 * Runs the face icon selection screen on top of the home town prefab. Binding asks the server for
 * the owned icon list, and Update waits until CCLConnect.Instance.IsOnline reads false before it
 * fills CHomeTown's list. A click turns the list position back into a card number and sends the
 * change request. When that reply completes, Update shows the new illustration and jumps to
 * CSect_MyPage. m_bServerConnect blocks clicks and the back button while a request is pending, and
 * a dropped connection sends the player back to CSect_HomeTown.
 */
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Common;

namespace Ord.Client.Menu
{
    /// <summary>
    /// フェイスアイコン変更セクション
    /// </summary>
    [OrdMenuResist("CSect_FaceIcon")]
    public class CSect_FaceIcon : CSect_Base
    {
        /// <summary>サーバに接続中</summary>
        private bool m_bServerConnect;

        /// <summary>
        /// Null until the first Update after binding fetches it from m_oMyPrefabs[0].
        /// </summary>
        private CHomeTown m_cHomeTown;

        /// <summary>
        /// Keyed by position in the displayed icon list, with the card number as the value; for
        /// FaceIconData {101, 205} it holds 0→101 and 1→205.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> m_dicCardNo2SelectedId;

        /// <summary>アイコン一覧を設定するか</summary>
        private bool m_SetFaceIconIllust;

        /// <summary>アイコン設定を変更したか</summary>
        private bool m_bChangeFaceIcon;

        /// <summary>セットアイコンID</summary> 
        private int m_SetIconId;


        /// <summary>
        /// GUI初期化
        /// </summary>
        protected override void GUITable()
        {
            this.m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickBackButton"),
                new CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickJumpSect", Sect_MainMenu),
            };
        }

        /// <summary>
        /// バインド時に実行
        /// </summary>
        public override void OnBind()
        {
            // Emptied on every bind because Update adds keys with Add, which would throw on a key
            // left over from an earlier visit.
            if (null == this.m_dicCardNo2SelectedId)
            {
                this.m_dicCardNo2SelectedId
                    = new System.Collections.Generic.Dictionary<int, int>();
            }
            else
            {
                this.m_dicCardNo2SelectedId.Clear();
            }

            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);

            base.OnBind();

            // Starts the request that Update waits on; the flags below make Update build the list
            // once and not treat the reply as an icon change.
            CCLConnect.Instance.ConnectGetFaceIconData();
            this.m_bServerConnect = true;
            this.m_SetFaceIconIllust = true;
            this.m_bChangeFaceIcon = false;

            CMenuMan.BackBlack = true;
            if (CMenuMan.Header.HomeButton != null)
            {
                CMenuMan.Header.HomeButton.SetActive(true);
            }
            if (CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(false);
            }
        }

        /// <summary>
        /// 他セクションに遷移する時に実行
        /// </summary>
        public override void OnSeparate()
        {
            // Turns face icon mode back off, undoing the SetFaceIconMode(true) that Update
            // performs.
            m_cHomeTown.SetFaceIconMode(false);

            CMenuMan.Header.RootObj.SetActive(false);
            CMenuMan.BackBlack = false;
            if (CMenuMan.Header.HomeButton != null)
            {
                CMenuMan.Header.HomeButton.SetActive(true);
            }
            if (CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(true);
            }
        }

        public override string Caption()
        {
            string contentBase = TextManager.Instance.GetText(eTEXT.HOMETOWN, 24);
            return CTrs.T(contentBase);
        }

        public override void Update()
        {
            base.Update();

            // Index 0 matches the single entry in MyPrefabName.
            if (null == m_cHomeTown)
            {
                m_cHomeTown = m_oMyPrefabs[0].GetComponent<CHomeTown>();
            }

            if (this.m_bServerConnect)
            {
                // IsOnline reading false is taken to mean the pending request has finished; while
                // it is still true, only the listener is checked for a dropped connection.
                if (!CCLConnect.Instance.IsOnline)
                {
                    if (m_SetFaceIconIllust)
                    {
                        m_cHomeTown.SetFaceIconMode(true);
                        m_cHomeTown.ResetFaceIconListData();

                        // The number of icons received is also stored as ViewdFaceIconNum; loading
                        // MYPAGE first means the save writes back the rest of that record as it
                        // was stored.
                        int onlineDataCount = CCLConnect.Instance.FaceIconData.Length;
                        CLocalSaveData.Load(CLocalSaveData.eDATATYPE.MYPAGE);
                        CLocalSaveData.m_SaveData.MyPage.ViewdFaceIconNum = onlineDataCount;
                        CLocalSaveData.Save(CLocalSaveData.eDATATYPE.MYPAGE);

                        string[] onlineDataString = new string[onlineDataCount];
                        for (int index = 0; index < onlineDataCount; ++index)
                        {
                            var cardNo = CCLConnect.Instance.FaceIconData[index];
                            onlineDataString[index] = CRenderDef.GetCardNo2Name(cardNo);
                            // Maps list position index to its card number so OnClickFaceIconChange
                            // can turn a clicked index back into the id sent to the server.
                            m_dicCardNo2SelectedId.Add(index, cardNo);
                        }
                        m_cHomeTown.SetFaceIconListData(onlineDataCount, onlineDataString);
                        // Clearing both flags ends the initial load and unlocks clicks and the
                        // back button.
                        m_SetFaceIconIllust = false;
                        m_bServerConnect = false;
                    }
                    // Reached only after OnClickFaceIconChange set this flag and its set request
                    // has completed.
                    if (m_bChangeFaceIcon)
                    {
                        m_cHomeTown.SetFaceIconIllust
                            (CRenderDef.GetCardNo2Name(m_SetIconId));
                        m_bServerConnect = false;
                        m_bChangeFaceIcon = false;

                        CLocalSaveData.SaveRelayPoint("HomeTown");
                        OnClickJumpSect("CSect_MyPage");
                    }
                }
                else if (
                    !CCLConnect.Listener.Connected &&
                    CCLConnect.Listener.Disconnected == true
                )
                {
                    // On a dropped connection the pending state is abandoned and the section
                    // returns to the home town.
                    UnityEngine.Debug.Log("Connected Error");
                    this.m_bServerConnect = false;
                    CLocalSaveData.SaveRelayPoint("HomeTown");
                    OnClickJumpSect("CSect_HomeTown");
                }
            }
        }

        /// <summary>
        /// アイコンボタンイベント
        /// </summary>
        public void OnClickFaceIconChange(int id)
        {
            if (this.m_bServerConnect)
            {
                return;
            }

            // The indexer throws KeyNotFoundException for an id outside the loaded list, for
            // example 5 when only 0 and 1 were loaded.
            var selectedId = this.m_dicCardNo2SelectedId[id];
            CCLConnect.Instance.ConnectSetFaceIcon(selectedId);
            this.m_SetIconId = selectedId;

            // Both flags hand control to Update, which waits for the reply and then leaves for
            // CSect_MyPage.
            this.m_bServerConnect = true;
            m_bChangeFaceIcon = true;
        }

        public void OnClickBackButton()
        {
            // Back is refused while either the list load or an icon change is pending.
            if (this.m_bServerConnect)
            {
                return;
            }
            CLocalSaveData.SaveRelayPoint("HomeTown");
            OnClickJumpSect("CSect_MyPage");
        }

        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/HomeTown" };
        }
    }
}
